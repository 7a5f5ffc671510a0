using UnityEngine;
using UnityStandardAssets.Utility;

// Used in Detecting scrollrect window under vive controller, and to get what controller is pressed, so SctromScrollRect can be connected with Pos Controller

public class ViveTouchpadDetector : MonoBehaviour
{
    /// <summary>
    /// Refreshed every frame from the main controller index, so it follows that controller if it
    /// changes.
    /// </summary>
    private SteamVR_Controller.Device device;       // Controller Device we need to find
    ScrollRectScrolling currentScrollRectWindowScript;
    public CameraRigControllers cameraRigController;
    void Update()
    {
        // If our cameraRig is not have two active controllets we cant count
        if (!cameraRigController.IsControllerEnabledAndActive())
            return;

        // The ray runs before the touch check so that hover enter and exit still update when the
        // touchpad is not touched.
        RectTransformRaycastSearch();
        device = SteamVR_Controller.Input(cameraRigController.GetMainSteamControllerIndex());

        // if touchpad is touched
        if (device.GetTouch(SteamVR_Controller.ButtonMask.Touchpad))
        {
            // Scroll along the window
            Vector2 currentSteamControllerAxis = device.GetAxis(Valve.VR.EVRButtonId.k_EButton_Axis0);

            if (currentScrollRectWindowScript == null)
                return;

            currentScrollRectWindowScript.UpdateOnTouch(currentSteamControllerAxis);
        }
        else
        {
            // StoppedTouching is called on every frame without a touch, not only when a touch
            // ends.
            if (currentScrollRectWindowScript != null)
                currentScrollRectWindowScript.StoppedTouching();
        }
    }

    private void RectTransformRaycastSearch()
    {
        RaycastHit hit;
        // Only colliders on the ScrollRectWindowUI layer within 1000 units are hit.
        if (Physics.Raycast(cameraRigController.vrController.transform.position, cameraRigController.vrController.transform.forward, out hit, 1000f, 1 << LayerMask.NameToLayer("ScrollRectWindowUI")))
        {
            if (hit.collider != null)
            {
                if (currentScrollRectWindowScript == null)
                    currentScrollRectWindowScript = hit.collider.GetComponent<ScrollRectScrolling>();
                else if (hit.collider.gameObject.GetInstanceID() != currentScrollRectWindowScript.gameObject.GetInstanceID())
                {
                    currentScrollRectWindowScript.OnViveControllerPointerExit();
                    currentScrollRectWindowScript = hit.collider.GetComponent<ScrollRectScrolling>();
                }
            }
        }
        else
        {
            if(currentScrollRectWindowScript != null)
            {
                currentScrollRectWindowScript.OnViveControllerPointerExit();
                currentScrollRectWindowScript = null;
            }
        }
    }
}
