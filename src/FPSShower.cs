/*
 * Shows a frame rate on a TextMesh. Update counts frames; each time more than one second of
 * deltaTime has gathered, it keeps the count and starts again. The kept count is drawn in a colour
 * by band.
 */
using UnityEngine;

public class FPSShower : MonoBehaviour {

    float timeA;
    public int fps;
    public int lastFPS;

    public GUIStyle textStyle;

    public TextMesh textMesh;

    public bool bUseSimple;
	// Use this for initialization
	void Start () {
        timeA = Time.timeSinceLevelLoad;
    }

    float fCurTime;
    int iFPSCount;
    float fFpsCountTime;
    int iFpsCountCalculated;
    public int iTargetFPS = 60;
    // Update is called once per frame
    void Update () {

        fCurTime += Time.deltaTime;
        fFpsCountTime += Time.deltaTime;

        // The increment comes after the reset, so the frame that closes a window is counted in the
        // next one.
        if (fFpsCountTime > 1.0f)
        {
            fFpsCountTime = 0.0f;
            iFpsCountCalculated = iFPSCount;
            iFPSCount = 0;
        }

        iFPSCount += 1;

        int i = iFpsCountCalculated;

        if (textMesh == null)
        {
            return;
        }

        // Below 30 shows red, 30 to 54 yellow, 55 and above green.
        if (i < 30)
        {
            textMesh.color = Color.red;
        }
        else if (i < 55)
        {
            textMesh.color = Color.yellow;
        }
        else
        {
            textMesh.color = Color.green;
        }

        if (textMesh != null)
        {
            textMesh.text = i.ToString();
        }

		
	}

    void OnGUI()
    {
    }
     
}
