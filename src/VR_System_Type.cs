/*
 * Holds the chosen VR platform and switches scene objects to match it. The inspector value is
 * copied into a static field that other scripts switch on. Every platform group is then
 * deactivated, and the PC or mobile group plus the matching platform group are reactivated.
 * Because the script also runs in edit mode, changing the type in the inspector re-toggles objects
 * without entering play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VR_System_Type : MonoBehaviour {

    public enum ESystemType
    {
        STEAM_VR,
        OCULUS,
        GEAR_VR,
        DAYDREAM,
		CARDBOARD,
        NONE,
        __COUNT
    }

    /// <summary>
    /// Static copy read by other components; it changes only in SystemTypeChanged.
    /// </summary>
    public static ESystemType eStaticSystemType;

    public ESystemType eSystemType;
    public bool _bIsDemo;

    public GameObject[] steamVRObjects;
    public GameObject[] oculusVRObjects;
    public GameObject[] gearVRObjects;
    public GameObject[] daydreamVRObjects;
	public GameObject[] cardboardVRObjects;

    public GameObject[] pcObjects;
    public GameObject[] mobileObjects;


    /// <summary>
    /// Starts at __COUNT, which no real choice equals, so the first Update always reapplies the
    /// type even though Awake already did.
    /// </summary>
    private ESystemType ePrevSystemType = ESystemType.__COUNT;

    void Awake()
    {
        SystemTypeChanged();
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (ePrevSystemType != eSystemType)
        {
            SystemTypeChanged();
        }


        ePrevSystemType = eSystemType;
	}



    private void DemoTypeChanged()
    {
    }


    private void EnablePCObjects(bool bEnable)
    {
        foreach(GameObject go in pcObjects)
        {
            go.SetActive (bEnable);
        }
    }

    private void EnableMobileObjects(bool bEnable)
    {
        foreach(GameObject go in mobileObjects)
        {
            go.SetActive (bEnable);
        }
    }
    
   

    private void SystemTypeChanged()
    {
        // Set first, so readers see the new type by the time objects are re-enabled.
        eStaticSystemType = eSystemType;


        // Every array must be assigned and free of null entries, because each element is toggled
        // unconditionally.
        foreach(var go in steamVRObjects)
        {
            go.SetActive(false);
        }

        foreach(var go in oculusVRObjects)
        {
            go.SetActive(false);
        }

        foreach(var go in gearVRObjects)
        {
            go.SetActive(false);
        }

        foreach(var go in daydreamVRObjects)
        {
            go.SetActive(false);
        }

		foreach(var go in cardboardVRObjects)
		{
			go.SetActive(false);
		}

		EnablePCObjects(false);
        EnableMobileObjects(false);
      
        // NONE and __COUNT match no case, so every group stays inactive.
        switch(eSystemType)
        {
            case ESystemType.STEAM_VR:

                EnablePCObjects(true);

                foreach(var go in steamVRObjects)
                {
                    go.SetActive(true);
                }

                break;

            case ESystemType.OCULUS:
                EnablePCObjects(true);

                foreach(var go in oculusVRObjects)
                {
                    go.SetActive(true);
                }

                break;

            case ESystemType.GEAR_VR:
                EnableMobileObjects(true);

                foreach(var go in gearVRObjects)
                {
                    go.SetActive(true);
                }

                break;

            case ESystemType.DAYDREAM:
                EnableMobileObjects(true);

                foreach(var go in daydreamVRObjects)
                {
                    go.SetActive(true);
                }

                break;

			case ESystemType.CARDBOARD:
				EnableMobileObjects(true);

				foreach(var go in cardboardVRObjects)
				{
					go.SetActive(true);
				}

				break;

        }
    }
}
