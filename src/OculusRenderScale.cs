using UnityEngine;
using Oculus.Platform;
using UnityEngine.XR;

public class OculusRenderScale : MonoBehaviour
{
    /************************************************
     * Enforces the render scale to a specific value *
     *************************************************/

    // Start is called before the first frame update

    public float fEyeResScale = 1.3f;

    void Start() {
        // This is applied once at start. For example, 1.3 renders each eye texture at 1.3 times
        // the default resolution.
        XRSettings.eyeTextureResolutionScale = fEyeResScale;

        if (OVRManager.display != null)
        {
            var availableFrequencies = OVRManager.display.displayFrequenciesAvailable;
            for (int i = 0; i < availableFrequencies.Length; i++)
            {
                // If any offered rate lies in [72, 90), the display is set to 72 Hz. Otherwise the
                // refresh rate is left unchanged.
                if (availableFrequencies[i] >= 72 && availableFrequencies[i] < 90)
                { 
                    OVRManager.display.displayFrequency = 72;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

}
