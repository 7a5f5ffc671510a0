/*
 * Mirrors the head and main hand controller of whichever VR platform
 * VR_System_Type.eStaticSystemType selects onto the shared vrHead and vrController transforms. It
 * also turns that platform's buttons, sticks or touchpad into a common set of EventHandler
 * callbacks. Start caches the Steam controller components and tells the raycast controller whether
 * a gamepad button counts as accept; Update then copies poses, polls input for the platform and
 * raises the handlers. Every per-platform choice is a switch on the same static type, so the type
 * must be set before Start runs. Directional events share one cooldown timer, so a held stick
 * repeats rather than firing every frame.
 */
using UnityEngine;

public class CameraRigControllers : MonoBehaviour {

    /// <summary>
    /// Copy target for the active platform's head pose, written every Update, so other code can
    /// follow it without knowing the platform.
    /// </summary>
    public Transform vrHead;



    /// <summary>
    /// Copy target for the main controller pose; on platforms or states with no tracked hand it
    /// receives a head pose instead.
    /// </summary>
    public Transform vrController;


	[Header("Steam")]
    public Transform headSteamVR;
    public Transform controllerSteamVR_L;
    public Transform controllerSteamVR_R;
    /// <summary>
    /// Device index used to poll SteamVR input; it is assigned only in IsControllerEnabledAndActive
    /// and stays 0 until that runs.
    /// </summary>
    int iMainSteamControllerIndex;

    /// <summary>
    /// Cached in Start from the Steam controller transforms; read by GetMainControllerTransform and
    /// IsControllerEnabledAndActive.
    /// </summary>
    SteamVR_TrackedController steamControlerL;
    SteamVR_TrackedController steamControlerR;

    [Header("Oculus")]
    public Transform headOculus;
    public Transform controllerOculus_L;
    public Transform controllerOculus_R;

	[Header("GearVR")]
	public Transform headGearVR;
	public Transform controllerGearVR_R;
	public Transform controllerGearVR_L;

	[Header("Daydream")]
	public Transform headDeaydream;
	public Transform controllerDeydream_L;

	[Header("Cardboard")]
	public Transform headCardboard;

	[Header("Workers")]
    public RaycastEyeController raycastController;

    /// <summary>
    /// Callbacks raised with null sender and args. The trigger, untrigger and menu handlers are
    /// called without a null check, so each needs a subscriber before that input can arrive; the
    /// four move handlers are checked and may stay null.
    /// </summary>
    public System.EventHandler triggerClickedEventHandler= null, triggerUnClickedEventHandler= null, menuButtonClickedEventHandler= null, moveRightButtonClickedEventHandler= null, moveLeftButtonClickedEventHandler = null, moveUpButtonClickedEventHandler = null, moveDownButtonClickedEventHandler = null;


    public int GetMainSteamControllerIndex()
    {
        return iMainSteamControllerIndex;
    }

    /// <summary>
    /// Returns false, so every Daydream branch below takes its non-running path: no gamepad accept,
    /// and the head transform used as controller.
    /// </summary>
    private bool IsRunningDaydream()
    {
		return false;
    }

    // Use this for initialization
    void Start() {
        // Chooses, per platform, whether the raycast controller treats a gamepad button as accept;
        // NONE and __COUNT match no case and leave it unchanged.
        switch (VR_System_Type.eStaticSystemType)
        {
            case VR_System_Type.ESystemType.STEAM_VR:

                // GetComponent yields null if the transform lacks SteamVR_TrackedController, and
                // later reads of these fields would then throw.
                steamControlerL = controllerSteamVR_L.GetComponent<SteamVR_TrackedController>();
                steamControlerR = controllerSteamVR_R.GetComponent<SteamVR_TrackedController>();



                raycastController.UseGamepadAsAccept(true);
                break;

            case VR_System_Type.ESystemType.OCULUS:

                raycastController.UseGamepadAsAccept(true);
                break;

            case VR_System_Type.ESystemType.GEAR_VR:

                raycastController.UseGamepadAsAccept(true);
                break;

            case VR_System_Type.ESystemType.DAYDREAM:
                {
                    if (IsRunningDaydream())
                    {
                        raycastController.UseGamepadAsAccept(true);
                    }
                    else
                    {
                        // Since IsRunningDaydream returns false, Daydream always ends here, the
                        // same as Cardboard.
                        raycastController.UseGamepadAsAccept(false);
                    }
                }
                break;


            case VR_System_Type.ESystemType.CARDBOARD:

                raycastController.UseGamepadAsAccept(false);
                break;



        }
    }

    // Update is called once per frame
    void Update() {
        // GetCameraTransform returns null for NONE, so these copies need one of the five platform
        // types to be selected.
        vrHead.transform.position   = GetCameraTransform().position;
        vrHead.transform.rotation   = GetCameraTransform().rotation;
                      
        // For Oculus with no Touch connected, and for Daydream and Cardboard, this copies a head
        // pose, so vrController coincides with vrHead.
        vrController.transform.position = GetMainControllerTransform().position;
        vrController.transform.rotation = GetMainControllerTransform().rotation;



        // Per-frame input polling; Cardboard has no case here and raises no events.
        switch (VR_System_Type.eStaticSystemType)
        {
            case VR_System_Type.ESystemType.DAYDREAM:
                {
                    if (GvrControllerInput.ClickButtonDown)
                    {
						triggerClickedEventHandler(null, null);
                    }

                    if (GvrControllerInput.ClickButtonUp)
                    {
						triggerUnClickedEventHandler(null, null);
                    }

                    if (GvrControllerInput.AppButtonDown)
                    {
						menuButtonClickedEventHandler(null, null);
                    }
                }
                break;
            case VR_System_Type.ESystemType.OCULUS:
                {
                    // Each Touch trigger raises the same click pair, so pressing both in one frame
                    // fires the click handler twice.
                    if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.LTouch))
					{
						triggerClickedEventHandler(null, null);
                    }


                    if (OVRInput.GetUp(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.LTouch))
                    {
						triggerUnClickedEventHandler(null, null);
                    }



                    if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.RTouch))
                    {
                        triggerClickedEventHandler(null, null);
                    }

                    if (OVRInput.GetUp(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.RTouch))
                    {
                        triggerUnClickedEventHandler(null, null);
                    }




                    // Any of A, B, X or Y raises the menu handler, each tested separately, so two
                    // pressed in the same frame fire it twice.
                    if (OVRInput.GetDown(OVRInput.RawButton.A, OVRInput.Controller.Active))
                    {
                        menuButtonClickedEventHandler(null, null);
                    }


                    if (OVRInput.GetDown(OVRInput.RawButton.X, OVRInput.Controller.Active))
                    {
                        menuButtonClickedEventHandler(null, null);
                    }


                    if (OVRInput.GetDown(OVRInput.RawButton.B, OVRInput.Controller.Active))
                    {
                        menuButtonClickedEventHandler(null, null);
                    }

                    if (OVRInput.GetDown(OVRInput.RawButton.Y, OVRInput.Controller.Active))
                    {
                        menuButtonClickedEventHandler(null, null);
                    }



                    // Both thumbsticks are read so either hand can navigate; each direction test
                    // below ORs the two.
                    Vector2 v2PrimaryAxis = OVRInput.Get(OVRInput.Axis2D.PrimaryThumbstick, OVRInput.Controller.Active);
                    Vector2 v2PrimaryAxisRight = OVRInput.Get(OVRInput.Axis2D.SecondaryThumbstick, OVRInput.Controller.Active);


                    // The cooldown reuses the 0.5 threshold as seconds. A direction fires only
                    // when more than 0.5 s have passed since the last move and an axis exceeds
                    // ±0.5, and firing resets the timer. Holding the stick right at 60 fps thus
                    // fires about every 31 frames, roughly twice a second. All four tests run in
                    // the same pass, so a diagonal of (0.7, 0.7) fires both right and up.
                    if (fLastTimeFromThumbClicked > threshold)
                    {
                        if (v2PrimaryAxis.x < -threshold || v2PrimaryAxisRight.x < -threshold)
                        {
                            fLastTimeFromThumbClicked = 0;

                            if (moveLeftButtonClickedEventHandler != null)
								moveLeftButtonClickedEventHandler(null, null);
                        }

                        if (v2PrimaryAxis.x > threshold || v2PrimaryAxisRight.x > threshold)
                        {
                            fLastTimeFromThumbClicked = 0;

                            if (moveRightButtonClickedEventHandler != null)
								moveRightButtonClickedEventHandler(null, null);
                        }

                        if (v2PrimaryAxis.y > threshold || v2PrimaryAxisRight.y > threshold)
                        {
                            fLastTimeFromThumbClicked = 0;

                            if (moveUpButtonClickedEventHandler != null)
								moveUpButtonClickedEventHandler(null, null);
                        }



                        if (v2PrimaryAxis.y < -threshold || v2PrimaryAxisRight.y < -threshold)
                        {
                            fLastTimeFromThumbClicked = 0;

                            if (moveDownButtonClickedEventHandler != null)
								moveDownButtonClickedEventHandler(null, null);
                        }



                    }

                }
                break;
            case VR_System_Type.ESystemType.GEAR_VR:
                {
                    if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.Active))
                    {
                        triggerClickedEventHandler(null, null);
                    }
                        

                    if (OVRInput.GetUp(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.Active))
                    {
						triggerUnClickedEventHandler(null, null);
                    }
                        


                    if (OVRInput.GetDown(OVRInput.Button.PrimaryTouchpad, OVRInput.Controller.Active))
                    {
						menuButtonClickedEventHandler(null, null);
                    }



                    // GearVR drives the same four-way logic from the touchpad axis instead of
                    // thumbsticks.
                    Vector2 v2PrimaryAxis = OVRInput.Get(OVRInput.Axis2D.PrimaryTouchpad, OVRInput.Controller.Active);
                    Vector2 v2PrimaryAxisRight = OVRInput.Get(OVRInput.Axis2D.PrimaryTouchpad, OVRInput.Controller.Active);


                    if (fLastTimeFromThumbClicked > threshold)
                    {
                        if (v2PrimaryAxis.x < -threshold || v2PrimaryAxisRight.x < -threshold)
                        {
                            fLastTimeFromThumbClicked = 0;

                            if (moveLeftButtonClickedEventHandler != null)
								moveLeftButtonClickedEventHandler(null, null);
                        }

                        if (v2PrimaryAxis.x > threshold || v2PrimaryAxisRight.x > threshold)
                        {
                            fLastTimeFromThumbClicked = 0;

                            if (moveRightButtonClickedEventHandler != null)
								moveRightButtonClickedEventHandler(null, null);
                        }

                        if (v2PrimaryAxis.y > threshold || v2PrimaryAxisRight.y > threshold)
                        {
                            fLastTimeFromThumbClicked = 0;

                            if (moveUpButtonClickedEventHandler != null)
								moveUpButtonClickedEventHandler(null, null);
                        }



                        if (v2PrimaryAxis.y < -threshold || v2PrimaryAxisRight.y < -threshold)
                        {
                            fLastTimeFromThumbClicked = 0;

                            if (moveDownButtonClickedEventHandler != null)
								moveDownButtonClickedEventHandler(null, null);
                        }

                    }

                }
                break;
            case VR_System_Type.ESystemType.STEAM_VR:
                {
                    // Steam polls only the device at iMainSteamControllerIndex, so the other
                    // hand's buttons are ignored.
                    if (SteamVR_Controller.Input(iMainSteamControllerIndex).GetPressDown(Valve.VR.EVRButtonId.k_EButton_Axis1))
                    {
						triggerClickedEventHandler(null, null);
                    }

                    if (SteamVR_Controller.Input(iMainSteamControllerIndex).GetPressUp(Valve.VR.EVRButtonId.k_EButton_Axis1))
                    {
						triggerUnClickedEventHandler(null, null);
                    }

                    if (SteamVR_Controller.Input(iMainSteamControllerIndex).GetPressDown(Valve.VR.EVRButtonId.k_EButton_ApplicationMenu))
                    {
						menuButtonClickedEventHandler(null, null);
                    }



                    // GetDPadPress returns true for at most one direction per frame, so, unlike
                    // the stick platforms, Steam never fires two moves at once.
                    bool bClickDown = GetDPadPress(SteamVR_Controller.Input(iMainSteamControllerIndex), Valve.VR.EVRButtonId.k_EButton_DPad_Down);
                    bool bClickUp = GetDPadPress(SteamVR_Controller.Input(iMainSteamControllerIndex), Valve.VR.EVRButtonId.k_EButton_DPad_Up);
                    bool bClickLeft = GetDPadPress(SteamVR_Controller.Input(iMainSteamControllerIndex), Valve.VR.EVRButtonId.k_EButton_DPad_Left);
                    bool bClickRight = GetDPadPress(SteamVR_Controller.Input(iMainSteamControllerIndex), Valve.VR.EVRButtonId.k_EButton_DPad_Right);




                    if (fLastTimeFromThumbClicked > threshold)
                    {
                        if (bClickLeft)
                        {
                            fLastTimeFromThumbClicked = 0;

                            if (moveLeftButtonClickedEventHandler != null)
								moveLeftButtonClickedEventHandler(null, null);
                        }

                        if (bClickRight)
                        {
                            fLastTimeFromThumbClicked = 0;

                            if (moveRightButtonClickedEventHandler != null)
								moveRightButtonClickedEventHandler(null, null);
                        }

                        if (bClickUp)
                        {
                            fLastTimeFromThumbClicked = 0;

                            if (moveUpButtonClickedEventHandler != null)
								moveUpButtonClickedEventHandler(null, null);
                        }



                        if (bClickDown)
                        {
                            fLastTimeFromThumbClicked = 0;

                            if (moveDownButtonClickedEventHandler != null)
								moveDownButtonClickedEventHandler(null, null);
                        }

                    }
                }
                break;
        }




        // Advanced after every branch, including platforms without directional input, so the timer
        // keeps growing while nothing fires.
        fLastTimeFromThumbClicked += Time.deltaTime;


      
    }



    /// <summary>
    /// Treats a pressed touchpad as a four-way pad and returns true only if the pad is pressed and
    /// its position falls in the requested direction. Y is tested before x, so (0.6, 0.9) counts as
    /// up, (0.7, 0.3) as right, and (0.3, 0.2) as no direction.
    /// </summary>
    public static bool GetDPadPress(SteamVR_Controller.Device device, Valve.VR.EVRButtonId dPadButtonId)
    {
        if (device.GetPress(Valve.VR.EVRButtonId.k_EButton_SteamVR_Touchpad))
        {
            Vector2 padState = device.GetAxis(Valve.VR.EVRButtonId.k_EButton_Axis0);
            if (padState.y > 0.5f) // up
            {
                return dPadButtonId == Valve.VR.EVRButtonId.k_EButton_DPad_Up;
            }
            else if (padState.y < -0.5f) // down
            {
                return dPadButtonId == Valve.VR.EVRButtonId.k_EButton_DPad_Down;
            }
            else if (padState.x > 0.5f) // right
            {
                return dPadButtonId == Valve.VR.EVRButtonId.k_EButton_DPad_Right;
            }
            else if (padState.x < -0.5f) // left
            {
                return dPadButtonId == Valve.VR.EVRButtonId.k_EButton_DPad_Left;
            }
        }

        return false;
    }



    /// <summary>
    /// Used both as the axis dead zone and as the cooldown length in seconds.
    /// </summary>
    private const float threshold = 0.5f;

   

    /// <summary>
    /// Seconds since the last directional event; it starts at 0, so the first move can fire only
    /// after half a second of play.
    /// </summary>
    private float fLastTimeFromThumbClicked = 0;



    /// <summary>
    /// Maps the selected platform to its head transform, or to null for any other value.
    /// </summary>
    private Transform GetCameraTransform()
    {
        switch (VR_System_Type.eStaticSystemType)
        {
            case VR_System_Type.ESystemType.STEAM_VR:
                return headSteamVR;
               
            case VR_System_Type.ESystemType.OCULUS:
                return headOculus;
               
            case VR_System_Type.ESystemType.GEAR_VR:
                return headGearVR;
               
            case VR_System_Type.ESystemType.DAYDREAM:
                return headDeaydream;

            case VR_System_Type.ESystemType.CARDBOARD:
                return headCardboard;
               


            default:
                return null;
                
        }
    }

    /// <summary>
    /// Picks the transform the pointer follows: the tracked hand when one is known, otherwise a
    /// head transform.
    /// </summary>
    private Transform GetMainControllerTransform()
    {
        switch (VR_System_Type.eStaticSystemType)
        {
            case VR_System_Type.ESystemType.STEAM_VR:

                // The Steam choice follows the index set by IsControllerEnabledAndActive; if
                // neither controller matches it, the right hand is used.
                if (iMainSteamControllerIndex == steamControlerR.controllerIndex)
                    return controllerSteamVR_R;
                

                if (iMainSteamControllerIndex == steamControlerL.controllerIndex)
                    return controllerSteamVR_L;
                

                return controllerSteamVR_R;


            case VR_System_Type.ESystemType.OCULUS:

                // Right Touch wins over left when both are connected; with neither, the head is
                // returned.
                if(OVRInput.IsControllerConnected(OVRInput.Controller.RTouch))
                    return controllerOculus_R;


                if (OVRInput.IsControllerConnected(OVRInput.Controller.LTouch))
                    return controllerOculus_L;


                return GetCameraTransform();


            case VR_System_Type.ESystemType.GEAR_VR:

                      // The left remote is returned whenever the right one is not connected,
                      // whether or not the left one is.
                      if (OVRInput.IsControllerConnected(OVRInput.Controller.RTrackedRemote))
                        return controllerGearVR_R;

                      return controllerGearVR_L;


            case VR_System_Type.ESystemType.DAYDREAM:

				if (IsRunningDaydream())
					return controllerDeydream_L;

				return headDeaydream;

                
			case VR_System_Type.ESystemType.CARDBOARD:
			   return headCardboard;


            default:
                return null;

        }
    }


	/// <summary>
	/// Reports whether a hand controller is usable; Daydream, Cardboard and any other type always
	/// report false. For Steam it also picks the main controller, so it must be called before Steam
	/// input or controller poses mean anything.
	/// </summary>
	public bool IsControllerEnabledAndActive()
    {
        switch (VR_System_Type.eStaticSystemType)
        {
            case VR_System_Type.ESystemType.STEAM_VR:

                // Right is preferred when it is active; otherwise the left index is used, even if
                // the left is also inactive.
                if (steamControlerR.isActiveAndEnabled)
                    iMainSteamControllerIndex = (int)steamControlerR.controllerIndex;
                else
                    iMainSteamControllerIndex = (int)steamControlerL.controllerIndex;

                return steamControlerL.isActiveAndEnabled || steamControlerR.isActiveAndEnabled;


            case VR_System_Type.ESystemType.OCULUS:

                return OVRInput.IsControllerConnected(OVRInput.Controller.RTouch) || OVRInput.IsControllerConnected(OVRInput.Controller.LTouch);


            case VR_System_Type.ESystemType.GEAR_VR:

                
                    return OVRInput.IsControllerConnected(OVRInput.Controller.RTrackedRemote) || OVRInput.IsControllerConnected(OVRInput.Controller.LTrackedRemote);
                
                		

            case VR_System_Type.ESystemType.DAYDREAM:

                return false;


            case VR_System_Type.ESystemType.CARDBOARD:
                return false;


            default:
                return false;

        }
    }




	/// <summary>
	/// Only Oculus asks the runtime for focus; every other platform reports true.
	/// </summary>
	public bool HasVRFocus()
	{
		switch (VR_System_Type.eStaticSystemType)
		{
		case VR_System_Type.ESystemType.STEAM_VR:

			return true;


		case VR_System_Type.ESystemType.OCULUS:

			return OVRManager.hasVrFocus;


		case VR_System_Type.ESystemType.GEAR_VR:

			return true;


		case VR_System_Type.ESystemType.DAYDREAM:

			return true;


		case VR_System_Type.ESystemType.CARDBOARD:
			return true;


		default:
			return true;

		}


	}


	public void DrawVRCursor(bool bDraw)
	{
	}
}
