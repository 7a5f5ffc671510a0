/*
 * Runs the Oculus platform entitlement check at start and shows its status in a text mesh. On
 * success the text is cleared and its object deactivated. If platform setup throws a
 * UnityException or the check returns an error, a coroutine shows a countdown and then quits the
 * application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Oculus.Platform;
using Oculus.Platform.Models;

public class OculusEntitlementCheck : MonoBehaviour
{

    public TextMesh EntitlementCheckText;

    private bool bEntintleCheckFinished = false;

    // Start is called before the first frame update
    void Start()
    {
        EntitlementCheckText.text = "Oculus Entitlement Checking...";
        try
        {
            Core.AsyncInitialize();
            // OnComplete only registers callbackMethod, so Start returns before the result is
            // known.
            Entitlements.IsUserEntitledToApplication().OnComplete(callbackMethod);
            EntitlementCheckText.text = "Oculus Entitlement Checking...";
        }
        catch (UnityException e)
        {
            Debug.LogError("Oculus platform failed to initialize " + e.Message);
            Debug.LogError("Oculus platform failed to initialize with exception " + e.Message);
            StartCoroutine(QuitApplicationNotChecked());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void callbackMethod(Message msg)
    {
        if (!msg.IsError)
        {
            EntitlementCheckText.text = "";
            EntitlementCheckText.gameObject.active = false;
            bEntintleCheckFinished = true;
        }
        else
        {
            Debug.LogError("Entitlement check failed - Not Loading Scene");
            StartCoroutine(QuitApplicationNotChecked());
            bEntintleCheckFinished = true;
        }
    }

    /// <summary>
    /// Waits one second, then counts down from eight using unscaled time, so a paused game still
    /// counts, and forces timeScale back to 1 on each pass. The label truncates, so 7.9 seconds
    /// shows "7 sec". The loop ends once the time is at or below 0.5, so "0 sec" shows for about
    /// half a second before Quit.
    /// </summary>
    IEnumerator QuitApplicationNotChecked()
    {
        yield return new WaitForSeconds(1.0f);
        float fTIme = 8;
        while (true)
        {
            Time.timeScale = 1.0f;
            fTIme -= Time.unscaledDeltaTime;
            EntitlementCheckText.text = "Oculus Entitlement check failed. \nClosing Game in: " + (int)fTIme + " sec";

            yield return new WaitForEndOfFrame();

            if (fTIme <= (0.5f))
            {
                break;
            }
        }
        Application.Quit();
        yield break;
    }
}
