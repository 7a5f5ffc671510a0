/*
 * Keeps seven viewing options (drift correction, gamma, volume, distortion, IPD, field of view and
 * aspect) as integer indices and highlights the chosen icon in each row. It applies some of them
 * to the head tracker, a shared gamma level, the media player or the main camera, and keeps all
 * seven in a text file. Start, and OnLevelWasLoaded for level 3, find the main camera before
 * loading the file, so the loaded field of view can reach it. Clicks go through
 * OptionObjectClicked to one Set method per option. Each Set method stores, highlights, applies
 * and, outside loading, rewrites the whole file from the Get methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class CinemaOptionsManager : MonoBehaviour {


    /// <summary>
    /// Two panels; the Show methods turn both off before turning one on, so at most one is visible.
    /// </summary>
    public GameObject normalOptions;
    public GameObject advancedOptions;

	public MediaPlayerCtrl mediaCtrl;
    public ScreenAspectManager screenAspectManager;
    public CardboardHead cardboardHead;


	/// <summary>
	/// Each array is a row of icons; every element needs an OptionValue on the same object, because
	/// the setters find the icon for an index by reading its iValue.
	/// </summary>
	public IconActiveState[] driftItems;
	public IconActiveState[] gammaItems;
    public IconActiveState[] volumeItems;
    public IconActiveState[] distortItems;
    public IconActiveState[] ipdItems;
    public IconActiveState[] fovItems;
    public IconActiveState[] aspectItems;

    /// <summary>
    /// These indices, not the derived values, are what gets saved and reloaded.
    /// </summary>
    private int iDriftCorrectionIndex;
	private int iGammaIndex;
    private int iVolumeIndex;
    private int iDistortIndex;
    private int iIPDIndex;
    private int iFovIndex;
    private int iAspectIndex;
    /// <summary>
    /// Appended to Application.persistentDataPath; the file holds seven lines, one integer each, in
    /// the order drift, gamma, volume, distortion, IPD, FOV, aspect.
    /// </summary>
    private string strFileOptionsSave = "/cinemaOptions3_3";

    /// <summary>
    /// Stays null when no object is tagged MainCamera; SetFov then skips the camera.
    /// </summary>
    private Camera cardboardMainCamera;
    /// <summary>
    /// Holds the raw volume index as a float, not the value sent to the player.
    /// </summary>
    private float fVolume;

    bool bIsNormalOptions = true;


	// Use this for initialization
	void Start () {
        GameObject obj = GameObject.FindGameObjectWithTag("MainCamera");
        if (obj != null)
        {
            cardboardMainCamera = obj.GetComponent<Camera>();
        }

        LoadFileSavedOptions();
    }   

    void OnLevelWasLoaded(int level)
    {
        Debug.Log("dev load options");

        // Only scene index 3 refreshes the camera and reloads options; other levels keep the old
        // camera reference.
        if (level == 3)
        {
            GameObject obj = GameObject.FindGameObjectWithTag("MainCamera");
            if (obj != null)
            {
                cardboardMainCamera = obj.GetComponent<Camera>();
            }

            LoadFileSavedOptions();
        }
    }

    /// <summary>
    /// Returns false after writing defaults when the file is missing, true after applying saved
    /// values; the setters get bInit true so loading does not rewrite the file once per option.
    /// </summary>
    bool LoadFileSavedOptions()
    {
        if (!System.IO.File.Exists(Application.persistentDataPath + strFileOptionsSave))
        {
            //create new file
            SetDriftCorrection(0, null, true);
            // Default indices: gamma 5 gives level 1.0, volume 6 gives 1.2, FOV 6 gives 110
            // degrees.
            SetGamma(5, null, true);
            SetVolume(6, null, true);
            SetDistortion(7, null, true);
            SetIPD(4, null, true);
            SetFov(6, null, true);
            SetAspect(0, null, true);
            SaveOptionsToFile();

            return false;
        }

            //load file
        System.IO.StreamReader file = new System.IO.StreamReader(Application.persistentDataPath + strFileOptionsSave);

        // Lines are read in the order SaveOptionsToFile writes them; a missing line comes back
        // null, which Convert.ToInt32 turns into 0, while non-numeric text throws.
        int iDrifCorrection = System.Convert.ToInt32(file.ReadLine());
        int iGamma = System.Convert.ToInt32(file.ReadLine());
        int iVolume = System.Convert.ToInt32(file.ReadLine());
        int iDistort = System.Convert.ToInt32(file.ReadLine());
        int iIPD = System.Convert.ToInt32(file.ReadLine());
        int iFov = System.Convert.ToInt32(file.ReadLine());
        int iAspect = System.Convert.ToInt32(file.ReadLine());

        // The reader is closed before the setters run, so no later save overlaps the open file.
        file.Close();

        SetDriftCorrection(iDrifCorrection, null, true);
        SetGamma(iGamma, null, true);
        SetVolume(iVolume, null, true);
        SetDistortion(iDistort, null, true);
        SetIPD(iIPD, null, true);
        SetFov(iFov, null, true);
        SetAspect(iAspect, null, true);

        return true;
    }

    /// <summary>
    /// Overwrites the whole file; keep the line order identical to LoadFileSavedOptions.
    /// </summary>
    void SaveOptionsToFile()
    {
        System.IO.StreamWriter file = new System.IO.StreamWriter(Application.persistentDataPath + strFileOptionsSave);


        file.WriteLine(GetDrifftCorrection());
        file.WriteLine(GetGamma());
        file.WriteLine(GetVolume());
        file.WriteLine(GetDistortion());
        file.WriteLine(GetIPD());
        // GetFov returns the index as a float, and a whole float such as 6 prints as "6", so the
        // line still parses back as an integer.
        file.WriteLine(GetFov());
        file.WriteLine(GetAspect());

        file.Close();
        Debug.Log("Saved aspecT: " + GetAspect());
    }

    public void ShowOptions() {
        normalOptions.active = false;
        advancedOptions.active = false;

        normalOptions.active = true;
    }

    public void ShowAdvancedOptions() {
        normalOptions.active = false;
        advancedOptions.active = false;

        advancedOptions.active = true;
    }

    public void HideOptions() {
        normalOptions.active = false;
        advancedOptions.active = false;
    }
    /// <summary>
    /// An object named restoreDefault resets only distortion, IPD, FOV and aspect, leaving drift,
    /// gamma and volume alone, and each of those setters saves the file. Any other clicked object
    /// must carry an OptionValue; types not listed in the switch are ignored.
    /// </summary>
    public void OptionObjectClicked(GameObject optionObject)
    {
        if (optionObject.name == "restoreDefault")
        {
            SetDistortion(7, null, false);
            SetIPD(4, null, false);
            SetFov(6, null, false);
            SetAspect(0, null, false);
            return;
        }

        OptionValue optionValue = optionObject.GetComponent<OptionValue>();

        switch (optionValue.eOptionType)
        {
            case OptionValue.EType.EDRIFT_CORRECTION:
				// Passing the clicked object highlights it directly instead of searching the row
				// for a matching value.
				SetDriftCorrection (optionValue.iValue, optionObject);
				break;
            case OptionValue.EType.EGAMMA:
                SetGamma(optionValue.iValue, optionObject);
                break;
            case OptionValue.EType.EVOLUME:
                SetVolume(optionValue.iValue, optionObject);
                break;
            case OptionValue.EType.EDISTORTION:
                SetDistortion(optionValue.iValue, optionObject);
                break;
            case OptionValue.EType.EIPD:
                SetIPD(optionValue.iValue, optionObject);
                break;
            case OptionValue.EType.EFOV:
                SetFov(optionValue.iValue, optionObject);
                break;
            case OptionValue.EType.EASPECT_RATIO:
                SetAspect(optionValue.iValue, optionObject);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The same steps run in every setter: store the index, clear every icon in the row, then, if
    /// no object was passed, take the icon whose iValue equals the index (the last match wins). If
    /// none matches, nothing is highlighted but the index is still stored and saved.
    /// </summary>
    void SetDriftCorrection(int iIndex, GameObject optionObject = null, bool bInit = false)
    {
        iDriftCorrectionIndex = iIndex;

        foreach (IconActiveState iconState in driftItems)
        {
            iconState.SetUnactive();

            if (optionObject == null)
            {
                if (iconState.GetComponent<OptionValue>().iValue == iIndex)
                {
					optionObject = iconState.gameObject;
                }
            }
        }

		float fValue = iIndex;
		// The index is used as the strength unchanged, so index 3 gives 3.0.
		cardboardHead.SetDriftCorrectionStrength(fValue);

		if (optionObject != null)
        {
            // The chosen object must also carry an IconActiveState to be highlighted.
            optionObject.GetComponent<IconActiveState>().SetActive();
        }

        // During loading bInit is true and the save is left to the caller.
        if (bInit == false)
        {
            SaveOptionsToFile();
        }
    }

    int GetDrifftCorrection()
	{
        return iDriftCorrectionIndex;
    }

    void SetGamma(int iIndex, GameObject optionObject = null, bool bInit = false)
	{
        iGammaIndex = iIndex;

        foreach (IconActiveState iconState in gammaItems)
        {
            iconState.SetUnactive();

            if (optionObject == null)
            {
                if (iconState.GetComponent<OptionValue>().iValue == iIndex)
                {
					optionObject = iconState.gameObject;
                }
            }
        }

        if (optionObject != null)
        {
            optionObject.GetComponent<IconActiveState>().SetActive();
        }

        float fValue = iIndex;

        // Shared static level scaled by five: index 5 gives 1.0, index 2 gives 0.4.
        SetAVGColor.fGammaLevel = fValue / 5f;

        if (bInit == false)
        {
            SaveOptionsToFile();
        }
    }

    int GetGamma()
    {
        return iGammaIndex;
    }

    void SetVolume(int iIndex, GameObject optionObject = null, bool bInit = false)
    {
        iVolumeIndex = iIndex;

        foreach (IconActiveState iconState in volumeItems)
        {
            iconState.SetUnactive();

            if (optionObject == null)
            {
                if (iconState.GetComponent<OptionValue>().iValue == iIndex)
                {
                    optionObject = iconState.gameObject;
                }
            }
        }

        if (optionObject != null)
        {
            optionObject.GetComponent<IconActiveState>().SetActive();
        }

        float fValue = iIndex;
        fVolume = fValue;
        // Scaled by five, so index 5 plays at 1.0 and the default 6 at 1.2.
        mediaCtrl.SetVolume(fValue / 5.0f);

        if (bInit == false)
        {
            SaveOptionsToFile();
        }
    }

    int GetVolume()
    {
        return iVolumeIndex;
    }

    void SetDistortion(int iIndex, GameObject optionObject = null, bool bInit = false)
    {
        iDistortIndex = iIndex;

        foreach (IconActiveState iconState in distortItems)
        {
            iconState.SetUnactive();

            if (optionObject == null)
            {
                if (iconState.GetComponent<OptionValue>().iValue == iIndex)
                {
					optionObject = iconState.gameObject;
                }
            }
        }

        if (optionObject != null)
        {
            optionObject.GetComponent<IconActiveState>().SetActive();
        }

        float fValue = 0.0f;

        // Index 0 gives 0, indices 1 to 9 give 0.5 to 1.3 in steps of 0.1 (7 gives 1.1); any other
        // index leaves 0.
        switch (iIndex)
        {
            case 0:
                {
                    fValue = 0.0f;
                    break;
                }
            case 1:
                {
                    fValue = 0.5f;
                    break;
                }
            case 2:
                {
                    fValue = 0.6f;
                    break;
                }
            case 3:
                {
                    fValue = 0.7f;
                    break;
                }
            case 4:
                {
                    fValue = 0.8f;
                    break;
                }
            case 5:
                {
                    fValue = 0.9f;
                    break;
                }
            case 6:
                {
                    fValue = 1.0f;
                    break;
                }
            case 7:
                {
                    fValue = 1.1f;
                    break;
                }
            case 8:
                {
                    fValue = 1.2f;
                    break;
                }
            case 9:
                {
                    fValue = 1.3f;
                    break;
                }
        }

        if (bInit == false)
        {
            SaveOptionsToFile();
        }
    }

    int GetDistortion()
    {
        return iDistortIndex;
    }

    void SetIPD(int iIndex, GameObject optionObject = null, bool bInit = false)
    {
        iIPDIndex = iIndex;

        foreach (IconActiveState iconState in ipdItems)
        {
            iconState.SetUnactive();

            if (optionObject == null)
            {
                if (iconState.GetComponent<OptionValue>().iValue == iIndex)
                {
					optionObject = iconState.gameObject;
                }
            }
        }

        if (optionObject != null)
        {
            optionObject.GetComponent<IconActiveState>().SetActive();
        }

        float fValue = 0.0f;

        // Maps index 0 to 10 onto 60 to 70 in steps of 1, so the default 4 gives 64; any other
        // index leaves 0.
        switch (iIndex)
        {
            case 0:
                {
                    fValue = 60.0f;
                    break;
                }
            case 1:
                {
                    fValue = 61.0f;
                    break;
                }
            case 2:
                {
                    fValue = 62.0f;
                    break;
                }
            case 3:
                {
                    fValue = 63.0f;
                    break;
                }
            case 4:
                {
                    fValue = 64.0f;
                    break;
                }
            case 5:
                {
                    fValue = 65.0f;
                    break;
                }
            case 6:
                {
                    fValue = 66.0f;
                    break;
                }
            case 7:
                {
                    fValue = 67.0f;
                    break;
                }
            case 8:
                {
                    fValue = 68.0f;
                    break;
                }
            case 9:
                {
                    fValue = 69.0f;
                    break;
                }
            case 10:
                {
                    fValue = 70.0f;
                    break;
                }
        }

        if (bInit == false)
        {
            SaveOptionsToFile();
        }
    }

    int GetIPD()
    {
        return iIPDIndex;
    }

    /// <summary>
    /// Only stores, highlights and saves the index; nothing else is set here.
    /// </summary>
    void SetAspect(int iIndex, GameObject optionObject = null, bool bInit = false)
    {
        iAspectIndex = iIndex;

        foreach (IconActiveState iconState in aspectItems)
        {
            iconState.SetUnactive();

            if (optionObject == null)
            {
                if (iconState.GetComponent<OptionValue>().iValue == iIndex)
                {
					optionObject = iconState.gameObject;
                }
            }
        }

        if (optionObject != null)
        {
            optionObject.GetComponent<IconActiveState>().SetActive();
        }

        if (bInit == false)
        {
            SaveOptionsToFile();
        }
    }

    int GetAspect()
    {
        return iAspectIndex;
    }

    void SetFov(int iIndex, GameObject optionObject = null, bool bInit = false)
    {
        iFovIndex = iIndex;

        foreach (IconActiveState iconState in fovItems)
        {
            iconState.SetUnactive();

            if (optionObject == null)
            {
                if (iconState.GetComponent<OptionValue>().iValue == iIndex)
                {
                    optionObject = iconState.gameObject;
                }
            }
        }

        if (optionObject != null)
        {
            optionObject.GetComponent<IconActiveState>().SetActive();
        }

        float fValue = 0.0f;

        // Indices 0 to 4 step by 10 from 60 to 100 degrees, 5 to 8 step by 5 from 105 to 120, so 6
        // gives 110; any other index leaves 0, which is still assigned to the camera.
        switch (iIndex)
        {
            case 0:
                {
                    fValue = 60.0f;
                    break;
                }
            case 1:
                {
                    fValue = 70.0f;
                    break;
                }
            case 2:
                {
                    fValue = 80.0f;
                    break;
                }
            case 3:
                {
                    fValue = 90.0f;
                    break;
                }
            case 4:
                {
                    fValue = 100.0f;
                    break;
                }
            case 5:
                {
                    fValue = 105.0f;
                    break;
                }
            case 6:
                {
                    fValue = 110.0f;
                    break;
                }
            case 7:
                {
                    fValue = 115.0f;
                    break;
                }
            case 8:
                {
                    fValue = 120.0f;
                    break;
                }
        }

        // Without a camera the index is still stored and saved, so it takes effect after the next
        // load that finds one.
        if (cardboardMainCamera != null)
        {
            cardboardMainCamera.fieldOfView = fValue;
        }

        if (bInit == false)
        {
            SaveOptionsToFile();
        }
    }

    /// <summary>
    /// Returns the index, not the degrees, widened to float.
    /// </summary>
    float GetFov()
    {
        return iFovIndex;
    }

    // Update is called once per frame
    void Update () {
    }
}
