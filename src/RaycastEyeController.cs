/*
 * Each frame, Update casts a ray from the VR controller pose onto the UI layer, moves a loading
 * circle and a line to the hit point, and records which object is aimed at. A choice is made in
 * one of three ways: SteamVR trigger events once a tracked controller is active, key, joystick or
 * mouse presses when gamepad-as-accept is on, or a dwell in which pointerAnim loads until Loaded()
 * reports true. Every path leads into ChooseOptionMenu, which dispatches on the hit object's name
 * or tag to windows, scenery, playback, sliders, the virtual keyboard or the menu controller.
 * RayCastTarget fills hittedTarget and vHittedTargetWorldPoint, and the slider and scrollbar math
 * reads them later. Update also runs the timed recenter and camera-lock info panels.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.XR;

public class RaycastEyeController : MonoBehaviour
{
	public CameraRigControllers			 cameraRigController;
	public SubtitleAudioWindowManager	 subAudioManager;
	public SubtitleEncodingManager		 subEncodingManager;

	/// <summary>
	/// False means selection happens by dwell. True means key presses select, and both remote
	/// object groups are hidden.
	/// </summary>
	bool								bUseGamepadAsAccept = false;
	/// <summary>
	/// Latched to true in Update the first time the rig reports an active controller. Nothing in
	/// this class sets it back to false.
	/// </summary>
	bool								bIsControllerActiveAndEnabled = false;
	public ViveSwipeDetector			viveControllerSwipeDetector;
	public GameObject					loadingCircle;
	public GameObject 					menuFileChoose;
	public MenuController				menuController;
	public VideoOptionsScreen			videoOptionsScreen;
	public BrowserSearcherManager		browserManager;
	public CinemaOptionsManager			cinemaOptionsManager;
	public RemoteOptionsFade			remoteOptions;
	public VirtualKeyboard				virtualKeyboard;
	public SceneryManager				sceneryManager;
	public PointerAnim					pointerAnim;
	public GameObject					remoteObjectsLookDown;
	public GameObject					remoteObjectsDontLookDown;
	public VoidScreenConfigurationManager voidScreenConfig;

	/// <summary>
	/// Anchor point for the dwell stability check. Vector3.zero means unset, and RayCastTarget then
	/// fills it with the current ray point. It is re-anchored whenever the ray drifts 0.1 or more
	/// from it.
	/// </summary>
	Vector3								vLastRayPoint = Vector3.zero;
	/// <summary>
	/// The circle is rescaled only when the ray point differs from this value.
	/// </summary>
	Vector3								vLastHitPoint = Vector3.zero;
	/// <summary>
	/// Used only as the divisor that fades the circle from white to green. With 1, the circle is
	/// fully green after 1 s of progress.
	/// </summary>
	float								fLoadTime = 1f;
	float								fLoadTimeKeyboard = 0.5f;
	/// <summary>
	/// Seconds the pointer animation has been active on the current target. Past 0.2 s the dwell
	/// stability check starts.
	/// </summary>
	float								fLoadProgress = 0f;
	/// <summary>
	/// The previous frame's target, used to detect a change. It is set to null to force the same
	/// object to count as newly hit.
	/// </summary>
	GameObject							lastHittedTarget = null;
	
	//------ Recenter Info
	bool								bShowRecenterInfo = false;
	/// <summary>
	/// Advances at 1.5 times real time, so the recenter countdown ends at 4, about 2.7 s.
	/// </summary>
	float								fRecenterInfoTime = 0;
	bool								bShowLockInfo = false;
	/// <summary>
	/// Set by the Lock or LockRecenter button and passed to CardboardHead.LockCamera when the lock
	/// countdown ends.
	/// </summary>
	bool								bLockRecenter = false;
	float								fLockInfoTime = 0;
	public GameObject					cameraRecenterObject;
	public GameObject					cameraRollUnlockObject;
	/// <summary>
	/// The info panel is reparented to the head while shown, and this parent is restored when a
	/// countdown ends.
	/// </summary>
	Transform							cameraRecenterObjectOldParent;
	public GameObject					numberObject;
	/// <summary>
	/// Indexed by the whole number of countdown units elapsed to show the current countdown digit.
	/// </summary>
	public Texture2D[]					numberTextures = new Texture2D[4];
	public Texture2D					recenterInfoText;
	public Texture2D					camLockInfoText;
	bool								bUseGamepadController = false;
	/// <summary>
	/// World point of the most recent successful raycast hit. A miss leaves it unchanged.
	/// </summary>
	public Vector3						vHittedTargetWorldPoint;
	GameObject							hittedTarget;
	/// <summary>
	/// Set by the rewind buttons so Update doesn't call StopRewind while the same arrow stays aimed
	/// at. Cleared when a new target is hit.
	/// </summary>
	bool								bIsRewinding = false;

	/// <summary>
	/// The one scroll window currently flagged active for scrolling, or null.
	/// </summary>
	ScrollRectScrolling					currentScrollRectWindowScript = null;
	/// <summary>
	/// Ray end point for this frame: the hit point, or 3 units ahead of the controller on a miss.
	/// </summary>
	Vector3								vCurrentRayPoint = Vector3.zero;

	/// <summary>
	/// Both branches hide the DontLookDown group. True also hides LookDown, and false shows it.
	/// </summary>
	public void UseGamepadAsAccept(bool bUse)
	{
		bUseGamepadAsAccept = bUse;

		if(bUseGamepadAsAccept)
		{
			remoteObjectsDontLookDown.active = false;
			remoteObjectsLookDown.active = false;
		}
		else
		{
			remoteObjectsDontLookDown.active = false;
			remoteObjectsLookDown.active = true;
		}
	}

	/// <summary>
	/// Hooks the rig's trigger and menu events and the swipe events, then hides both info objects.
	/// The parent is cached before anything reparents the panel.
	/// </summary>
	void Start()
	{
		cameraRigController.triggerClickedEventHandler		+= ViveTriggerClicked;
		cameraRigController.triggerUnClickedEventHandler	+= ViveTriggerUnClicked;
		cameraRigController.menuButtonClickedEventHandler	+= ViveMenuClicked;

		cameraRecenterObjectOldParent = cameraRecenterObject.transform.parent;
		cameraRollUnlockObject.active = false;
		cameraRecenterObject.active	= false;
		viveControllerSwipeDetector.OnSwipeRightEvent += new ViveSwipeDetector.SwipeRightAction(OnSteamSwipeRight);
		viveControllerSwipeDetector.OnSwipeLeftEvent += new ViveSwipeDetector.SwipeLeftAction(OnSteamSwipeLeft);

		// Applies the default of false, which leaves only the LookDown remote group visible.
		UseGamepadAsAccept(bUseGamepadAsAccept);
	}

	/// <summary>
	/// Only for SteamVR. Pulses the device at index 0 once per frame until about 0.1 s of frame
	/// time has passed.
	/// </summary>
	IEnumerator ShakeSteamController()
	{		
		if(VR_System_Type.eStaticSystemType == VR_System_Type.ESystemType.STEAM_VR)
		{
			int iControllerIndex = 0;

			var device = SteamVR_Controller.Input(iControllerIndex);
			float fTime = 0.0f;

			while(fTime < 0.1f)
			{
				fTime+=Time.deltaTime;
				device.TriggerHapticPulse(500, Valve.VR.EVRButtonId.k_EButton_Axis0);
				yield return new WaitForEndOfFrame();
			}
		}

		yield return null;
	}

	/// <summary>
	/// Back or menu action. If a window is open, the movie-type window steps back to the poster
	/// window and any other window closes and reveals the remote group. With no window, a visible
	/// remote group is hidden. Otherwise the YouTube window or the poster window opens, depending
	/// on the browser type.
	/// </summary>
	void ViveMenuClicked(object sender, System.EventArgs e)
	{
		SoundPlayer.instance.FolderWyborPlay();

		if(GUIWindowManager.instance.GetCurrentWindowType() != GUIWindowManager.EWindowType.ENONE_WINDOW)
		{
			if(GUIWindowManager.instance.GetCurrentWindowType() == GUIWindowManager.EWindowType.EMOVIETYPE_WINDOW)
			{
				menuController.StopWaitingForChooseMovieType();
				GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EPOSTER_WINDOW);
				((LineRenderer)pointerAnim.GetComponent<LineRenderer>()).enabled = cameraRigController.IsControllerEnabledAndActive();
			}
			else
			{
				GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);
				((LineRenderer)pointerAnim.GetComponent<LineRenderer>()).enabled = cameraRigController.IsControllerEnabledAndActive();	

				// The remote group becomes visible again after the window closes.
				remoteObjectsDontLookDown.active = true;
			}
		}
		else
		{
			if(remoteObjectsDontLookDown.active == true)
			{
				remoteObjectsDontLookDown.active = false;
				((LineRenderer)pointerAnim.GetComponent<LineRenderer>()).enabled = false;
			}
			else
			{
				if(browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE ||
				   browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE3D ||
				   browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE_4K)
				{
					GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EYOUTUBE_WINDOW);
				}
				else	
				{
					GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EPOSTER_WINDOW);
				}
				
				((LineRenderer)pointerAnim.GetComponent<LineRenderer>()).enabled = cameraRigController.IsControllerEnabledAndActive();

				
			}
		}
	}

	/// <summary>
	/// Releasing the trigger ends any void-screen scale or grab drag started by ChooseOptionMenu.
	/// </summary>
	void ViveTriggerUnClicked(object sender, System.EventArgs e)
	{
		voidScreenConfig.SetDragState(VoidScreenConfigurationManager.EVoidScreenChangeState.ESTATE_NONE);
	}

	/// <summary>
	/// Acts only after the controller flag is latched. hittedTarget comes from the previous
	/// Update's raycast.
	/// </summary>
	void ViveTriggerClicked(object sender, System.EventArgs e)
	{
		if(bIsControllerActiveAndEnabled)
		{
			Debug.LogError("Vive Trigger clicked with enabled controller" +
			               "+ windowType: " + GUIWindowManager.instance.GetCurrentWindowType() +
			               " hitted Target: " + hittedTarget );

			if(hittedTarget != null)
			{
				StartCoroutine(ShakeSteamController());
				ChooseOptionMenu(hittedTarget);

				// The listed targets keep the remote group open after a click, and any other
				// target hides it.
				if((hittedTarget.name != "SphereOptions")		&&
				   (hittedTarget.name != "SphereSettings")		&&
				   (hittedTarget.name != "360_View")	&& 
				   (hittedTarget.name != "360MovieType")		&&
				   (hittedTarget.name != "180MovieType")		)
				{
					remoteObjectsDontLookDown.active = false;
				}
			}
			else
			{	
				// Clicking at nothing while no window is open toggles the remote group, and the
				// pointer line follows its visibility.
				if(GUIWindowManager.instance.GetCurrentWindowType() == GUIWindowManager.EWindowType.ENONE_WINDOW)
				{			
					remoteObjectsDontLookDown.active = !remoteObjectsDontLookDown.active;

					if(remoteObjectsDontLookDown.active == false)
					{
						((LineRenderer)pointerAnim.GetComponent<LineRenderer>()).enabled = false;
					}
					else
					{
						((LineRenderer)pointerAnim.GetComponent<LineRenderer>()).enabled = cameraRigController.IsControllerEnabledAndActive();
					}
				}
			}
		}
	}

	void OnLevelWasLoaded(int level)
	{
	}

	/// <summary>
	/// Returns the point set by the latest RayCastTarget call.
	/// </summary>
	public Vector3 GetCurrentRayPoint()
	{
		return vCurrentRayPoint;
	}

	public void UseGamepadController(bool bUsingGamepad)
	{
		bUseGamepadController = bUsingGamepad;
	}

	/// <summary>
	/// Only for the phone, favourites and last-viewed browsers. A temporary object named
	/// MoveFileIconLeft is passed to menuController.ClickAction as if it had been hit, then
	/// destroyed, so a right swipe acts like the left file icon.
	/// </summary>
	public void OnSteamSwipeRight(float fStrength)
	{
		if(bIsControllerActiveAndEnabled)
		{
			if(browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.PHONE	 ||
			   browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.FAVOURITES	 ||
			   browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.LASTVIEWED	 )
			{
				GameObject fakeHittedObject = new GameObject("MoveFileIconLeft");
				menuController.ClickAction(fakeHittedObject);
				Destroy(fakeHittedObject);

				StartCoroutine(ShakeSteamController());

			}
		}
	}

	/// <summary>
	/// Mirror of the right swipe: a left swipe acts like a click on MoveFileIconRight.
	/// </summary>
	public void OnSteamSwipeLeft(float fStrength)
	{
		if(browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.PHONE	||
		   browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.FAVOURITES	||
		   browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.LASTVIEWED	)
		{
			GameObject fakeHittedObject = new GameObject("MoveFileIconRight");
			menuController.ClickAction(fakeHittedObject);
			Destroy(fakeHittedObject);

			StartCoroutine(ShakeSteamController());
		}
	}

	/// <summary>
	/// Clears the choose-movie toggle and closes all windows together, so the next
	/// ChooseMovieOption click opens the menu again.
	/// </summary>
	public void HideMenuFromGamepad()
	{
		remoteOptions.SetChooseMovieOptionActive(false);

		GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);	
	}

	/// <summary>
	/// Dispatch on the hit object. The first match wins, in source order. Name checks up to
	/// MorgueScenery come before the optionObject tag, so a tagged object with one of those names
	/// goes to the name branch. Anything unmatched falls through to menuController.ClickAction.
	/// </summary>
	public void ChooseOptionMenu(GameObject _hittedTarget)
	{
		// Toggle: the remoteOptions flag records whether this panel is open. A second click clears
		// it and closes all windows.
		if(_hittedTarget.name == "ChooseMovieOption")
		{
			SoundPlayer.instance.FolderWyborPlay();

			if(remoteOptions.IsChooseMovieOptionActive())
			{
				remoteOptions.SetChooseMovieOptionActive(false);
		
				GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);	
			}
			else
			{	
				remoteOptions.SetChooseMovieOptionActive(true);

				if(browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE	||
				   browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE3D	||
				   browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE_4K)
				{
					GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EYOUTUBE_WINDOW);		
				}
				else
				{
					GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EPOSTER_WINDOW);
			
				}
			}

			// Resets dwell progress and hides the circle, so the same target must dwell again
			// before it fires a second time.
			HideLoadingCircle(_hittedTarget);
		}
		else if(_hittedTarget.name == "MoviePlayOptions")
		{
			SoundPlayer.instance.FolderWyborPlay();

			if(remoteOptions.IsPlaybackOptionActive())
			{
				remoteOptions.SetPlaybackOptionActive(false);

				GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);	
			}
			else
			{	
				remoteOptions.SetPlaybackOptionActive(true);

				GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EMOVIEPLAYOPTIONS_WINDOW);	
			}

			HideLoadingCircle(_hittedTarget);
		}
		else if(_hittedTarget.name == "cinemaOptions")
		{
			SoundPlayer.instance.FolderWyborPlay();

			if(remoteOptions.IsSettingsOptionActive())
			{
				remoteOptions.SetSettingsOptionActive(false);

				GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);
			}
			else
			{	
				remoteOptions.SetSettingsOptionActive(true);
				GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ECINEMAOPTIONS_WINDOW);
			}

			HideLoadingCircle(_hittedTarget);
		}
		else if(_hittedTarget.name == "AdvancedButton")
		{
			SoundPlayer.instance.FolderWyborPlay();

			GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ECINEMAOPTIONSADVANCED_WINDOW);	

			HideLoadingCircle(_hittedTarget);
		}
		else if(_hittedTarget.name == "SelectScenery")
		{
			SoundPlayer.instance.FolderWyborPlay();

			if(remoteOptions.IsChooseSceneryOptionActive())
			{
				remoteOptions.SetChooseSceneryOptionActive(false);

				GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);	
			}
			else
			{	
				remoteOptions.SetChooseSceneryOptionActive(true);

				GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ESCENERYTYPE_WINDOW);	
			}	

			HideLoadingCircle(_hittedTarget);
		}
		else if(_hittedTarget.name == "CinemaScenery")
		{
			SoundPlayer.instance.FolderWyborPlay();

			HideLoadingCircle(_hittedTarget);

			sceneryManager.ShowScenery(SceneryManager.ESceneryType.ESCENERY_CINEMA);
		}
		else if(_hittedTarget.name == "VoidScenery")
		{
			SoundPlayer.instance.FolderWyborPlay();

			HideLoadingCircle(_hittedTarget);

			sceneryManager.ShowScenery(SceneryManager.ESceneryType.ESCENERY_VOID);
		}
		else if(_hittedTarget.name == "BatmanScenery")
		{
			SoundPlayer.instance.FolderWyborPlay();

			HideLoadingCircle(_hittedTarget);

			sceneryManager.ShowScenery(SceneryManager.ESceneryType.ESCENERY_BATMAN);
		}
		else if(_hittedTarget.name == "BoatScenery")
		{
			SoundPlayer.instance.FolderWyborPlay();

			HideLoadingCircle(_hittedTarget);

			sceneryManager.ShowScenery(SceneryManager.ESceneryType.ESCENERY_POOL);
		}
		else if(_hittedTarget.name == "MorgueScenery")
		{
			SoundPlayer.instance.FolderWyborPlay();

			HideLoadingCircle(_hittedTarget);

			sceneryManager.ShowScenery(SceneryManager.ESceneryType.ESCENERY_MORGUE);
		}
		else if(_hittedTarget.tag == "optionObject")
		{
				SoundPlayer.instance.FolderWyborPlay();

				HideLoadingCircle(_hittedTarget);

				cinemaOptionsManager.OptionObjectClicked(_hittedTarget);
		}
		else if(_hittedTarget.name == "Play")
		{
			SoundPlayer.instance.FolderWyborPlay();

			HideLoadingCircle(_hittedTarget);

			videoOptionsScreen.Play();
		}
		else if(_hittedTarget.name == "RewindLeft")
		{
			SoundPlayer.instance.FolderWyborPlay();

			// Rewind targets do not hide the loading circle. bIsRewinding keeps the Update loop
			// from stopping the rewind while the arrow stays the target.
			videoOptionsScreen.SetRewindEnabled(true);
			videoOptionsScreen.RewindLeftConstant();
			bIsRewinding = true;
		}
		else if(_hittedTarget.name == "RewindRight")
		{
			SoundPlayer.instance.FolderWyborPlay();

			videoOptionsScreen.SetRewindEnabled(true);
			videoOptionsScreen.RewindRightConstant();
			bIsRewinding = true;
		}
		else if(_hittedTarget.name == "Stop")
		{
			SoundPlayer.instance.FolderWyborPlay();

			HideLoadingCircle(_hittedTarget);

			videoOptionsScreen.Stop();
		}
		else if(_hittedTarget.name == "Txt")
		{
			SoundPlayer.instance.FolderWyborPlay();
			
			HideLoadingCircle(_hittedTarget);
		}
		else if(_hittedTarget.name == "ExitApp")
		{
			SoundPlayer.instance.FolderWyborPlay();

			HideLoadingCircle(_hittedTarget);

            Application.Quit();
		}
		else if(_hittedTarget.name == "Pause")
		{
			SoundPlayer.instance.FolderWyborPlay();

			HideLoadingCircle(_hittedTarget);

			videoOptionsScreen.Pause();
		}
		else if(_hittedTarget.name == "loadingPart")
		{
			SoundPlayer.instance.FolderWyborPlay();

			HideLoadingCircle(_hittedTarget);

			// Seek bar segment: iIndex / 74 is the target fraction. For example, index 37 gives
			// 0.5, which rewinds to the middle.
			LoadingPart loadingPartScript = _hittedTarget.GetComponent<LoadingPart>();

			// 74 step
			float fPercentage = (((float)(loadingPartScript.iIndex))/74);

			videoOptionsScreen.RewindToPercentage(fPercentage);
		}
		else if(_hittedTarget.name == "Exit")
		{
			SoundPlayer.instance.FolderWyborPlay();
			
			GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);	

			HideLoadingCircle(_hittedTarget);
		}
		else if(_hittedTarget.name == "Recenter")
		{
			SoundPlayer.instance.FolderWyborPlay();

			GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);	

			// Starts the recenter countdown. The info panel is parented to the head, placed 1 unit
			// along its forward and facing the same way. Update then shows the digits and calls
			// InputTracking.Recenter when the countdown ends.
			bShowRecenterInfo = true;
			fRecenterInfoTime = 0;
			cameraRecenterObject.active = true;
			cameraRecenterObject.GetComponent<Renderer>().material.mainTexture = recenterInfoText;
			cameraRecenterObject.transform.parent = cameraRigController.vrHead.transform;
			cameraRecenterObject.transform.position = cameraRigController.vrHead.transform.position +cameraRigController.vrHead.transform.forward;
			cameraRecenterObject.transform.forward = cameraRigController.vrHead.transform.forward;

			HideLoadingCircle(_hittedTarget);
		}
		else if((_hittedTarget.name == "Lock") ||
				(_hittedTarget.name == "LockRecenter"))
		{
			SoundPlayer.instance.FolderWyborPlay();

			// LockRecenter stores true and Lock stores false. The value is applied to the camera
			// lock only after the countdown.
			if(_hittedTarget.name == "LockRecenter")
			{
				bLockRecenter = true;
			}
			else
			{
				bLockRecenter = false;
			}

			GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);	

			bShowLockInfo = true;
			fLockInfoTime = 0;
			cameraRecenterObject.active = true;
			cameraRecenterObject.GetComponent<Renderer>().material.mainTexture = camLockInfoText;
			cameraRecenterObject.transform.parent = cameraRigController.vrHead.transform;
			cameraRecenterObject.transform.position = cameraRigController.vrHead.transform.position +cameraRigController.vrHead.transform.forward;
			cameraRecenterObject.transform.forward = cameraRigController.vrHead.transform.forward;
			cameraRollUnlockObject.active = true;

			HideLoadingCircle(_hittedTarget);
		}
		else if(_hittedTarget.tag == "KeyboardKey")
		{
			SoundPlayer.instance.KlawPlay();

			virtualKeyboard.KeyClicked(_hittedTarget);

			HideLoadingCircle(null);
		}
		else if(_hittedTarget.name == "VoidScreenScaleChange")
		{
			SoundPlayer.instance.FolderWyborPlay();

			voidScreenConfig.SetDragState(VoidScreenConfigurationManager.EVoidScreenChangeState.ESTATE_SCALING);

			HideLoadingCircle(null);
		}
		else if(_hittedTarget.name == "VoidScreenGrab")
		{
			SoundPlayer.instance.FolderWyborPlay();

			voidScreenConfig.SetDragState(VoidScreenConfigurationManager.EVoidScreenChangeState.ESTATE_GRAB);

			HideLoadingCircle(null);
		}
		else if(_hittedTarget.name == "SubtitlesOption")
		{
			// These toggles leave the dwell progress and circle as they are.
			SoundPlayer.instance.FolderWyborPlay();

			subAudioManager.ShowSubtitleWindow(!subAudioManager.IsSubtitileWindowActive());
		}
		else if(_hittedTarget.name == "AudioOption")
		{
			SoundPlayer.instance.FolderWyborPlay();
			
			subAudioManager.ShowAudioWindow(!subAudioManager.IsAudioWindowActive());
		}
		else if(_hittedTarget.name == "SphereOptions")
		{
			Slider selectedSlider = _hittedTarget.GetComponentInChildren<Slider>();

			if(selectedSlider != null)
			{
				BoxCollider boxCollider = _hittedTarget.GetComponent<BoxCollider>();

				if(boxCollider != null)
				{
					SetSliderValueFromRaycast(selectedSlider, boxCollider);

					SoundPlayer.instance.FolderWyborPlay();
				}
			}
			else
			{
				if(_hittedTarget.GetComponent<Reset360SliderOptions>() != null)
				{
					SoundPlayer.instance.FolderWyborPlay();
					
					_hittedTarget.GetComponent<Reset360SliderOptions>().Reset360SliderOptionsFunc();
				}
			}
		}
		else if(_hittedTarget.name == "VolumeSlider")
		{
			Slider selectedSlider = _hittedTarget.GetComponentInChildren<Slider>();

			if(selectedSlider != null)
			{
				BoxCollider boxCollider = _hittedTarget.GetComponent<BoxCollider>();

				if(boxCollider != null)
				{
					SetSliderValueFromRaycast(selectedSlider, boxCollider);
					
					SoundPlayer.instance.FolderWyborPlay();
				}
			}
		}
		else if(_hittedTarget.name == "Scrollbar Vertical")
		{
			if(!bUseGamepadAsAccept)
			{
				BoxCollider boxCollider = _hittedTarget.GetComponent<BoxCollider>();

				if(boxCollider != null)
				{
					Vector3 vWorldScale = GetWorldScale(boxCollider.transform);

					// Half the collider height in world units, measured along transform.up around
					// the transform position.
					float fColliderScaleRaycastPos = ((boxCollider.size.y*0.5f)*vWorldScale.y);

					Vector3 vSliderScaleStart	= boxCollider.transform.position - boxCollider.transform.up*fColliderScaleRaycastPos;
					Vector3 vSliderScaleEnd		= boxCollider.transform.position + boxCollider.transform.up*fColliderScaleRaycastPos;
					Vector3 vSliderHittedPoint	= vHittedTargetWorldPoint;

					Vector3 vColliderPoint = boxCollider.transform.position;

					// Straight-line distance from the top end divided by the full length. Example:
					// a height of 2 with a hit 0.5 below the top gives 0.25, which the flip below
					// makes 0.75, so the value steps up.
					float fDist = Vector3.Magnitude(vSliderHittedPoint-vSliderScaleEnd)/Vector3.Magnitude(vSliderScaleStart-vSliderScaleEnd);

					// Flipped, fDist is 1 at the top end and 0 at the bottom end: a hit below the
					// middle steps the scrollbar down, and a hit above it steps it up.
					fDist = (1.0f-Mathf.Clamp01(fDist));

					Scrollbar scrollbarScript = _hittedTarget.GetComponent<Scrollbar>();

					float fScrollableSize		= 1.0f-scrollbarScript.size;

					// The step grows with the handle size. A size of 0.2 gives 0.03 + 0.67 × 0.2 =
					// 0.164 per click.
					float fStepSize = Mathf.Lerp(0.03f, 0.7f, scrollbarScript.size);

					Debug.LogError(	"Bos Scale: " + fColliderScaleRaycastPos +
									" dist: " + fDist + 
									" fStepSize: " + fStepSize);

					if(scrollbarScript != null)
					{	
						// A hit in the lower half lowers the value, and the result is clamped to
						// [0,1].
						if(fDist < 0.5f)
						{
							scrollbarScript.value = Mathf.Clamp01(scrollbarScript.value - fStepSize);
						}
						else
						{
							scrollbarScript.value = Mathf.Clamp01(scrollbarScript.value + fStepSize);
						}

						SoundPlayer.instance.FolderWyborPlay();
					}
				}
			}
		}
		else if(_hittedTarget.name == "TimeSlider")
		{
			Slider selectedSlider = _hittedTarget.GetComponentInChildren<Slider>();

			if(selectedSlider != null)
			{
				BoxCollider boxCollider = _hittedTarget.GetComponent<BoxCollider>();

				if(boxCollider != null)
				{
					SetSliderValueFromRaycast(selectedSlider, boxCollider);

					SoundPlayer.instance.FolderWyborPlay();
				}
			}
		}
		else
		{
			// Default branch: the object is handed to the menu controller.
			HideLoadingCircle(null);

			menuController.ClickAction(_hittedTarget);
			
			if((_hittedTarget.name == "MoveFileIconRight") ||
			   (_hittedTarget.name == "MoveFileIconLeft"))//if next previous folder click need to rehit target
			{
				// Clearing lastHittedTarget makes the next Update treat the same icon as a new
				// target, which restarts the dwell so repeated file moves need a fresh wait.
				lastHittedTarget = null;
			}
		}
	}

	/// <summary>
	/// Maps the hit point to a slider position along the collider's width, measured along
	/// transform.right around the transform position. The collider's center offset isn't used.
	/// Example: size.x 1 and a world scale x of 2 give ends 1 unit on each side, and a hit 0.5 from
	/// the left end yields 0.5 / 2 = 0.25. The distance is straight-line, so hits off the axis read
	/// farther. The result is clamped to [0,1].
	/// </summary>
	public void SetSliderValueFromRaycast(Slider _slider, BoxCollider boxCollider)
	{
		Vector3 vWorldScale = GetWorldScale(boxCollider.transform);

		float fColliderScaleRaycastPos = ((boxCollider.size.x*0.5f)*vWorldScale.x);

		Vector3 vSliderScaleStart	= boxCollider.transform.position - boxCollider.transform.right*fColliderScaleRaycastPos;
		Vector3 vSliderScaleEnd		= boxCollider.transform.position + boxCollider.transform.right*fColliderScaleRaycastPos;
		Vector3 vSliderHittedPoint	= vHittedTargetWorldPoint;

		float fSliderNormalizedPos = ((vSliderHittedPoint-vSliderScaleStart).magnitude/(vSliderScaleEnd-vSliderScaleStart).magnitude);

		fSliderNormalizedPos = Mathf.Clamp01(fSliderNormalizedPos);

		_slider.normalizedValue = fSliderNormalizedPos;
	}

	/// <summary>
	/// Multiplies local scales component-wise up the parent chain, without considering rotation.
	/// Example: (1,2,1) under a parent of (2,2,2) gives (2,4,2).
	/// </summary>
	public static Vector3 GetWorldScale(Transform transform) 
	{
		Vector3 worldScale = transform.localScale;
		Transform parent = transform.parent;

		while (parent != null) 
		{
			worldScale = Vector3.Scale(worldScale,parent.localScale);
			parent = parent.parent;
		}

		return worldScale;
	}

	/// <summary>
	/// Per-frame order: scroll-window search, key input, controller latch, cursor, countdowns,
	/// raycast, circle facing, then dwell. Key input acts on the target from the previous frame,
	/// because the raycast runs later.
	/// </summary>
	void Update()
	{
		RectTransformRaycastSearch();

		if(!bIsControllerActiveAndEnabled)
		{
			if(bUseGamepadAsAccept)
			{
				// Accept keys: Return, Space, joystick button 0 or a left mouse press.
				if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetMouseButtonDown(0))
				{

					if(hittedTarget != null)
					{
						ChooseOptionMenu(hittedTarget);
					
						if((hittedTarget.name != "SphereOptions")		&&
						   (hittedTarget.name != "SphereSettings")		&&
						   (hittedTarget.name != "360_View")	&& 
						   (hittedTarget.name != "360MovieType")		&&
						   (hittedTarget.name != "180MovieType")		)
						{
							remoteObjectsDontLookDown.active = false;
						}
					}
					else
					{	
						if(GUIWindowManager.instance.GetCurrentWindowType() == GUIWindowManager.EWindowType.ENONE_WINDOW)
						{			
							remoteObjectsDontLookDown.active = !remoteObjectsDontLookDown.active;
						}
					}
				}
				else if(Input.GetKeyUp(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetMouseButtonUp(1))
				{
					SoundPlayer.instance.FolderWyborPlay();

					if(GUIWindowManager.instance.GetCurrentWindowType() != GUIWindowManager.EWindowType.ENONE_WINDOW)
					{
						if(GUIWindowManager.instance.GetCurrentWindowType() == GUIWindowManager.EWindowType.EMOVIETYPE_WINDOW)
						{
							menuController.StopWaitingForChooseMovieType();
							GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EPOSTER_WINDOW);
						}
						else
						{
							GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);

							remoteObjectsDontLookDown.active = true;
						}
					}
					else
					{
						if(remoteObjectsDontLookDown.active == true)
						{
							remoteObjectsDontLookDown.active = false;
						}
						else
						{
							if(browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE ||
							   browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE3D ||
							   browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE_4K)
							{
								GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EYOUTUBE_WINDOW);
							}
							else	
							{
								GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EPOSTER_WINDOW);
							}
						}
					}
				}
			}
		}

		// Once a controller is active, both remote object groups are hidden through
		// UseGamepadAsAccept(true).
		if(bIsControllerActiveAndEnabled && !bUseGamepadAsAccept)
		{
			UseGamepadAsAccept(true);
		}

		// One-time latch. The cursor is forced on when a controller first appears.
		if(bIsControllerActiveAndEnabled == false && cameraRigController.IsControllerEnabledAndActive() == true)
		{
			cameraRigController.DrawVRCursor(true);

			bIsControllerActiveAndEnabled = true;
		}

		// With no window open, the cursor follows the remote group's visibility. With a window
		// open, it is always drawn.
		if(GUIWindowManager.instance.GetCurrentWindowType() == GUIWindowManager.EWindowType.ENONE_WINDOW)
		{
			if(bIsControllerActiveAndEnabled)
			{
				cameraRigController.DrawVRCursor(remoteObjectsDontLookDown.active);
			}
		}
		else
		{
			if(bIsControllerActiveAndEnabled)
			{
				cameraRigController.DrawVRCursor(true);
			}
		}

		if(bShowRecenterInfo)
		{
			// At 1.5 times speed, 4 units take about 2.7 s. The digit index is the whole part, 0
			// to 3.
			fRecenterInfoTime += Time.deltaTime * 1.5f;

			if(fRecenterInfoTime >= 4)
			{
				fRecenterInfoTime = 0;
				bShowRecenterInfo = false;

				cameraRecenterObject.active = false;
				// The panel returns to its cached parent before the recenter call.
				cameraRecenterObject.transform.parent = cameraRecenterObjectOldParent;
				
				#pragma warning disable 0618
				InputTracking.Recenter();
				#pragma warning restore 0618

			}
			else
			{
				int iNumIdx = (int)fRecenterInfoTime;
				
				// Guards an array shorter than four textures.
				if(iNumIdx < numberTextures.Length)
				{
					numberObject.GetComponent<Renderer>().material.mainTexture = numberTextures[iNumIdx];
				}
			}
		}

		if(bShowLockInfo)
		{
			// Real-time countdown of just over 4 s. The camera lock is applied once it ends.
			fLockInfoTime += Time.deltaTime;
			
			if(fLockInfoTime > 4)
			{
				fLockInfoTime = 0;
				bShowLockInfo = false;
				
				cameraRecenterObject.active = false;
				cameraRecenterObject.transform.parent = cameraRecenterObjectOldParent;

				cameraRollUnlockObject.active = false;				
				cameraRigController.headCardboard.GetComponent<CardboardHead>().LockCamera(bLockRecenter);
			}
			else
			{
				// The digit shown is the number of whole seconds elapsed.
				numberObject.GetComponent<Renderer>().material.mainTexture = numberTextures[(int)fLockInfoTime];
			}
		}

		// Computed after input handling, so button and key presses in this frame used last frame's
		// target.
		hittedTarget = RayCastTarget();

		FaceCamera();

		// In gamepad-controller mode, the circle is hidden and the dwell, pointer-animation and
		// rewind-stop logic below are all skipped.
		if(bUseGamepadController == true)
		{
			loadingCircle.GetComponent<MeshRenderer>().enabled = false;	
			return;
		}
		
		// A new non-null target restarts the dwell and shows the circle again, and lets the
		// rewind stop.
		if(hittedTarget != lastHittedTarget && hittedTarget != null)
		{
			bIsRewinding = false;
			fLoadProgress = 0;
			loadingCircle.GetComponent<MeshRenderer>().enabled = true;
		}
		
		// Pointer state changes only when the target changes. Background colliders and misses
		// deactivate it, and a miss while already inactive returns it to normal.
		if(lastHittedTarget != hittedTarget)
		{
			if(hittedTarget != null)
			{
				if(hittedTarget.tag == "backgroundCollider")
				{
					if(pointerAnim.IsActive() == true)
					{
						pointerAnim.SetUnActive();
					}
				}
				else
				{
					pointerAnim.SetActive();
				}
			}
			else
			{
				if(pointerAnim.IsActive() == true)
				{
					pointerAnim.SetUnActive();
				}
				else
				{
					pointerAnim.SetNormal();
				}
			}	
		}
		
		// Progress accumulates only while the pointer is active, and any other state resets it.
		if(pointerAnim.IsActive())
		{
			fLoadProgress+=Time.deltaTime;
		}
		else if(pointerAnim.IsActive() == false)
		{
			fLoadProgress = 0.0f;
		}
		
		if (hittedTarget != null)
		{
			loadingCircle.GetComponent<MeshRenderer>().enabled = true;

			lastHittedTarget = hittedTarget;
			
			// After 0.2 s on target, a ray that stays within 0.1 of the anchor starts loading with
			// 5 for keyboard keys, 10 for the file-move icons and 2.2 otherwise. Larger movement
			// re-anchors, resets progress and cancels loading.
			if(fLoadProgress > 0.2f)
			{
				float fDist = Vector3.Distance(vLastRayPoint, GetCurrentRayPoint());
				if(fDist < 0.1f)
				{
					if(bIsControllerActiveAndEnabled == false && bUseGamepadAsAccept == false)
					{
						if(hittedTarget.tag == "KeyboardKey")
						{
							pointerAnim.SetLoading(5.0f);
						}
						else if((hittedTarget.name == "MoveFileIconRight") ||
						        (hittedTarget.name == "MoveFileIconLeft"))
						{
							pointerAnim.SetLoading(10);
						}
						else
						{
							pointerAnim.SetLoading(2.2f);
						}
					}
				}
				else
				{
					vLastRayPoint = GetCurrentRayPoint();
					fLoadProgress = 0;		
					
					if(pointerAnim.IsLoading())
					{
						pointerAnim.SetActive();
					}
				}
			}
			
			// Dwell selection fires only without a controller and without gamepad-as-accept.
			if(bIsControllerActiveAndEnabled == false && bUseGamepadAsAccept == false)
			{
				if(pointerAnim.Loaded() == true)
				{
					ChooseOptionMenu(hittedTarget);
				}
			}

			// Rewind continues only while bIsRewinding is set, which lasts until a different
			// target is hit.
			if(bIsRewinding == false)
			{
				videoOptionsScreen.StopRewind();
			}
		}
		else
		{
			// On a miss, rewind stops, the null target is recorded and the circle is hidden.
			videoOptionsScreen.StopRewind();
			
			lastHittedTarget = hittedTarget;
			
			HideLoadingCircle(null);
		}
	}
	
	/// <summary>
	/// Triggers the key animation when the clicked object has one, then resets dwell progress and
	/// hides the circle.
	/// </summary>
	private void HideLoadingCircle(GameObject clickedObject)
	{
		if(clickedObject != null)
		{
			if(clickedObject.GetComponent<KeyboardKeyAnim>() != null)
			{
				clickedObject.GetComponent<KeyboardKeyAnim>().AnimKey();
			}
		}

		fLoadProgress = 0.0f;
		loadingCircle.GetComponent<MeshRenderer>().enabled = false;	
	}
	
	/// <summary>
	/// Casts up to 5.5 units from the controller on the UI layer and places the circle and line. It
	/// returns the hit object, or null on a miss.
	/// </summary>
	private GameObject RayCastTarget()
	{
		loadingCircle.GetComponent<Renderer>().material.color = Color.Lerp(Color.white, Color.green, fLoadProgress / fLoadTime);
		
		Vector3 forward		= cameraRigController.vrController.forward;
		forward.Normalize();

		RaycastHit theInfo;
		Ray sweepRay		= new Ray(cameraRigController.vrController.position, cameraRigController.vrController.forward);
		Physics.Raycast(sweepRay, out theInfo, 0.0f + 5.5f, 1<<LayerMask.NameToLayer("UI"));
		
		// Fallback end point 3 units ahead of the controller, used when nothing is hit.
		Vector3 vRayPoint		= cameraRigController.vrController.position +  cameraRigController.vrController.forward * 3;
		float fLoadingCircleScale = 3.0f;

		if (theInfo.collider != null)
		{
			vRayPoint				= theInfo.point;
			// Circle scale is 0.15 × the hit distance so its apparent size stays roughly constant.
			// At 2 units it scales to 0.3.
			fLoadingCircleScale		= theInfo.distance;
		}
		
		loadingCircle.transform.position = vRayPoint;

		loadingCircle.GetComponent<LineRenderer>().useWorldSpace = true;
		loadingCircle.GetComponent<LineRenderer>().SetPosition(0, cameraRigController.vrController.position);
		loadingCircle.GetComponent<LineRenderer>().SetPosition(1, vRayPoint);


		// Read before the miss relocation below, so on a miss the current ray point is the 3-unit
		// fallback, not the hidden position.
		vCurrentRayPoint = loadingCircle.transform.position;

		if(vLastRayPoint == Vector3.zero)
		{
			vLastRayPoint = vCurrentRayPoint;
		}

		if(vLastHitPoint != vRayPoint)
		{
			loadingCircle.transform.localScale = new Vector3(fLoadingCircleScale * 0.15f, fLoadingCircleScale * 0.15f, 1);
			vLastHitPoint = vRayPoint;
		}
		
		if(theInfo.collider == null)
		{
			// On a miss, the circle is moved far out of view, but the line still ends at the
			// fallback point.
			loadingCircle.transform.position = new Vector3(0, -99999, 0);//hide it when no hit object
		}
		
		if (theInfo.collider == null)
		{
			return null;
		}
		else
		{
			vHittedTargetWorldPoint = theInfo.point;

			return theInfo.collider.gameObject;
		}
	}

	/// <summary>
	/// Keeps at most one scroll window flagged active. The flag moves when the ray, cast up to 1000
	/// units on that layer, hits a different object, and is cleared when it hits nothing.
	/// </summary>
	private void RectTransformRaycastSearch()
	{
		RaycastHit theInfo;
		if (Physics.Raycast(cameraRigController.vrController.position, cameraRigController.vrController.forward, out theInfo, 1000.0f, 1 << LayerMask.NameToLayer("ScrollRectWindowUI")))
		{
			if (theInfo.collider != null)
			{
				if (currentScrollRectWindowScript == null)
				{
					currentScrollRectWindowScript = theInfo.collider.GetComponent<ScrollRectScrolling>();
					currentScrollRectWindowScript.SetWindowActiveForScroll(true);
				}
				else if (theInfo.collider.gameObject.GetInstanceID() != currentScrollRectWindowScript.gameObject.GetInstanceID())
				{
					currentScrollRectWindowScript.SetWindowActiveForScroll(false);
					currentScrollRectWindowScript = theInfo.collider.GetComponent<ScrollRectScrolling>();
					currentScrollRectWindowScript.SetWindowActiveForScroll(true);
				}
			}
		}
		else
		{
			if (currentScrollRectWindowScript != null)
			{
				currentScrollRectWindowScript.SetWindowActiveForScroll(false);
				currentScrollRectWindowScript = null;
			}
		}
	}
	
	/// <summary>
	/// Turns the circle to face along the head's forward while keeping its current z roll, so any
	/// spin around its own axis carries over between frames.
	/// </summary>
	private void FaceCamera()
	{
		float currentZRotation = loadingCircle.transform.rotation.eulerAngles.z;
		loadingCircle.transform.forward = cameraRigController.vrHead.transform.forward;
		
		Vector3 newRot = loadingCircle.transform.rotation.eulerAngles;
		newRot.z = currentZRotation;
		loadingCircle.transform.rotation = Quaternion.Euler(newRot.x, newRot.y, newRot.z);
	}
}
