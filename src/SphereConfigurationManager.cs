/*
 * Applies tilt, rotation and distance from three sliders to either a 180 or a 360 sphere. It
 * stores the values for each sphere type, so switching type writes that sphere's last values back
 * into the sliders and its transform. The slider handlers are subscribed in Start. Disabling the
 * component hides the config panel and remembers whether it was open, and enabling it restores
 * that state.
 */
using UnityEngine;

public class SphereConfigurationManager : MonoBehaviour {

    public enum ESphereType {
        ESPHERETYPE_NONE,
        ESPHERETYPE_180,
        ESPHERETYPE_360
    }
    public ESphereType eCurrentSphereType = ESphereType.ESPHERETYPE_NONE;


    public GameObject sphereConfigPanelObject;

    public FenredexSlider rotationSlider;
    public FenredexSlider tiltSlider;
    public FenredexSlider distanceSlider;

    public Transform sphere180Transform;
    public Transform sphere360Transform;
    /// <summary>
    /// Null for ESPHERETYPE_NONE, so the handlers then only update stored values, and those go to
    /// v180Settings because every type other than 360 writes there.
    /// </summary>
    private Transform currentSphereTransform;
    
    /// <summary>
    /// Each vector holds tilt in x, rotation in y and the raw, unscaled slider distance in z.
    /// </summary>
    [System.NonSerialized]public Vector3 v360Settings;
    [System.NonSerialized]public Vector3 v180Settings;

    // Start is called before the first frame update

    bool bWasEnabledSphereSettings = false;

    void Start()
    {
        rotationSlider.onSliderValueChange += RotateSphere;
        tiltSlider.onSliderValueChange += TiltSphere;
        distanceSlider.onSliderValueChange += ChangeDistance;
    }

    public void OnDisable()
    {
        bWasEnabledSphereSettings = sphereConfigPanelObject.active;
        sphereConfigPanelObject.active = false;

    }
    public void OnEnable()
    {
        sphereConfigPanelObject.active = bWasEnabledSphereSettings;

    }

    public void SetCurrentSphereType(ESphereType _eCurrentSphereType)
    {
        eCurrentSphereType = _eCurrentSphereType;
        switch (eCurrentSphereType)
        {
            case ESphereType.ESPHERETYPE_NONE:
                currentSphereTransform = null;
                break;
            case ESphereType.ESPHERETYPE_180:
                currentSphereTransform = sphere180Transform;
                // The handlers are then called directly, so the transform takes the stored values
                // whether or not setting a slider value reaches them. Tilt is applied first
                // because RotateSphere reads the current tilt.
                tiltSlider.mySlider.value = v180Settings.x;
                rotationSlider.mySlider.value = v180Settings.y;
                distanceSlider.mySlider.value = v180Settings.z;
                TiltSphere(v180Settings.x);
                RotateSphere(v180Settings.y);
                ChangeDistance(v180Settings.z);
                break;
            case ESphereType.ESPHERETYPE_360:
                currentSphereTransform = sphere360Transform;
                tiltSlider.mySlider.value = v360Settings.x;
                rotationSlider.mySlider.value = v360Settings.y;
                distanceSlider.mySlider.value = v360Settings.z;
                TiltSphere(v360Settings.x);
                RotateSphere(v360Settings.y);
                ChangeDistance(v360Settings.z);
                break;
            default:
                Debug.LogError(_eCurrentSphereType.ToString() + " has not been implemented yet!");
                break;
        }
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// These are static, so every instance shares them. Each handler rebuilds the whole rotation
    /// from both values, which means the value not being changed must already be current.
    /// </summary>
    private static float fCurrentRotation = 0.0f;
    private static float fCurrentTilt = 0.0f;

    private const float fMaximumDistance = 0.5f;
    private void RotateSphere(float fRotationValue) {
        if (eCurrentSphereType == ESphereType.ESPHERETYPE_360) {
            v360Settings.y = fRotationValue;
        } else {
            v180Settings.y = fRotationValue;
        }
        fCurrentRotation = fRotationValue;
        if (currentSphereTransform != null) {
            currentSphereTransform.localRotation = Quaternion.Euler(fCurrentTilt, fCurrentRotation, 0);
        }
    }

    private void TiltSphere(float fTiltValue) {
        if (eCurrentSphereType == ESphereType.ESPHERETYPE_360) {
            v360Settings.x = fTiltValue;
        } else {
            v180Settings.x = fTiltValue;
        }
        fCurrentTilt = fTiltValue;
        if (currentSphereTransform != null) {
            currentSphereTransform.localRotation = Quaternion.Euler(fCurrentTilt, fCurrentRotation, 0);
        }

    }

    private void ChangeDistance(float fDistanceValue) {
        if (eCurrentSphereType == ESphereType.ESPHERETYPE_360) {
            v360Settings.z = fDistanceValue;
        } else {
            v180Settings.z = fDistanceValue;
        }
        // The slider value becomes local z through 0.1 and then 0.5, so a slider value of 4 gives
        // 4 × 0.1 × 0.5 = 0.2. Only z changes, and x and y are kept.
        fDistanceValue *= 0.1f;
        fDistanceValue *= fMaximumDistance;
        
        if (currentSphereTransform != null) {
            Vector3 vTransform = currentSphereTransform.localPosition;
            currentSphereTransform.localPosition = new Vector3(vTransform.x, vTransform.y, fDistanceValue);
        }
    }

    /// <summary>
    /// Returns each of the three sliders to its default value through
    /// FenredexSlider.ResetSliderValue.
    /// </summary>
    void ResetSliders() {
        rotationSlider.ResetSliderValue();
        tiltSlider.ResetSliderValue();
        distanceSlider.ResetSliderValue();
    }





}
