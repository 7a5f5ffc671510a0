using UnityEngine;

// Detects a horizontal swipe on the main Vive controller's touchpad, from the touch's first to its
// last position.

public class ViveSwipeDetector : MonoBehaviour
{
    public delegate void SwipeRightAction(float fStrength);
    public delegate void SwipeLeftAction(float fStrength);
    public event SwipeRightAction OnSwipeRightEvent;
    public event SwipeLeftAction OnSwipeLeftEvent;

    public CameraRigControllers cameraRigController;

    /// <summary>
    /// Touchpad x runs from -1 to 1; a shorter move is not a swipe.
    /// </summary>
    private const float fMinSwipeDistance = 0.5f;

    private SteamVR_Controller.Device device;
    private bool bIsTouching = false;
    private float fStartTouchX;
    private float fLastTouchX;

    void Update()
    {
        if (!cameraRigController.IsControllerEnabledAndActive())
            return;

        device = SteamVR_Controller.Input(cameraRigController.GetMainSteamControllerIndex());

        if (device.GetTouch(SteamVR_Controller.ButtonMask.Touchpad))
        {
            fLastTouchX = device.GetAxis(Valve.VR.EVRButtonId.k_EButton_Axis0).x;

            if (!bIsTouching)
            {
                bIsTouching = true;
                fStartTouchX = fLastTouchX;
            }
        }
        else if (bIsTouching)
        {
            // The swipe is judged when the finger leaves the touchpad.
            bIsTouching = false;
            float fSwipe = fLastTouchX - fStartTouchX;

            if (fSwipe > fMinSwipeDistance)
            {
                if (OnSwipeRightEvent != null)
                    OnSwipeRightEvent(fSwipe);
            }
            else if (fSwipe < -fMinSwipeDistance)
            {
                if (OnSwipeLeftEvent != null)
                    OnSwipeLeftEvent(-fSwipe);
            }
        }
    }
}
