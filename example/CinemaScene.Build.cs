// The app's scene as the engine would load it: every object with its components, the names, tags,
// layers and values the scripts read, and the inspector events. Unset references are left to
// FillReferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public partial class CinemaScene
{
	/// <summary>
	/// Encoding names, each used three ways in BuildPlayOptions: as the name of a pickable quad, as
	/// its visible label, and as the MovieEmbededResource path. They are laid out two per row, so
	/// the order here sets their place on the grid.
	/// </summary>
	static readonly string[] strEncodings = { "UTF-8", "Windows-1250", "Windows-1251", "Windows-1252", "ISO-8859-1", "ISO-8859-2" };
	/// <summary>
	/// Each character becomes one key on both keyboard layers. The shift layer upper-cases rows 1
	/// to 3 but keeps the digit row, and ToUpperInvariant leaves '.' and '-' unchanged.
	/// </summary>
	static readonly string[] strKeyRows = { "1234567890", "qwertyuiop", "asdfghjkl", "zxcvbnm.-" };

	/// <summary>
	/// Builds the scene (forgetting any earlier one) and activates it: Awake and OnEnable have run,
	/// Start runs with the first frame.
	/// </summary>
	public static CinemaScene Build(Options options)
	{
		CinemaScene scene = new CinemaScene();
		// A null argument falls back to a default Options. BuildScene reads options throughout, so
		// this must be set before it runs.
		scene.options = options ?? new Options();
		// Construction and activation happen together here, so the returned scene has already run
		// Awake and OnEnable on every active object.
		scene.BuildScene();
		return scene;
	}

	void BuildScene()
	{
		// Host and input state left over from an earlier build is cleared before any object of the
		// new scene is created.
		EngineHost.Reset();
		Cardboard.ResetHostState();
		OVRInput.ResetHostState();
		SteamVR_Controller.ResetHostState();
		GvrControllerInput.ResetHostState();
		// VR focus starts as granted, so scripts that check it see a focused headset from the
		// first frame.
		OVRManager.hasVrFocus = true;

		// Without an explicit path, persistent data goes to a "cinema_data" folder under the user
		// profile.
		Application.persistentDataPath = options.strDataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "cinema_data");
		// The app path defaults to the base directory with any trailing '/' removed, so scripts
		// that append "/name" don't produce a double slash.
		Application.dataPath = options.strAppPath ?? AppContext.BaseDirectory.TrimEnd('/');
		// CreateDirectory does nothing when the folder already exists, so building again over the
		// same paths is harmless.
		Directory.CreateDirectory(Application.persistentDataPath);
		Directory.CreateDirectory(Application.dataPath);

		root = new GameObject("Scene");
		// The root stays inactive while components are added, so no Awake runs on a half-wired
		// scene. It is switched on only after FillReferences at the end of BuildScene.
		root.SetActive(false);
		prefabRoot = new GameObject("Prefabs");
		// prefabRoot is never activated here, so the list templates built under it (TilePrefab,
		// ResourcePrefab) stay dormant and run none of their scripts.
		prefabRoot.SetActive(false);

		// Hierarchy order is Awake order: the window manager first, BrowserSearcherManager (whose
		// Awake opens the first window) last. Component order is Start order: MenuController last.
		GameObject managers = Make("Managers", root.transform);
		GUIWindowManager windowManager = managers.AddComponent<GUIWindowManager>();
		managers.AddComponent<AudioSource>();
		managers.AddComponent<SoundPlayer>();
		VR_System_Type systemType = managers.AddComponent<VR_System_Type>();
		// The VR system type is overwritten only when the options name one; otherwise the
		// component keeps its own default.
		if (options.eSystemType.HasValue)
		{
			systemType.eSystemType = options.eSystemType.Value;
		}
		systemType._bIsDemo = options.bDemo;
		SceneryManager sceneryManager = managers.AddComponent<SceneryManager>();
		SubtitleAudioWindowManager subAudioManager = managers.AddComponent<SubtitleAudioWindowManager>();
		CameraRigControllers rig = managers.AddComponent<CameraRigControllers>();
		managers.AddComponent<RaycastEyeController>();
		managers.AddComponent<ViveSwipeDetector>();
		managers.AddComponent<ViveTouchpadDetector>();
		managers.AddComponent<DontDestroy>();
		VRDevice_Decider decider = managers.AddComponent<VRDevice_Decider>();
		MenuSceneryManager menuSceneryManager = managers.AddComponent<MenuSceneryManager>();
		managers.AddComponent<time>();
		managers.AddComponent<SrtSubtitleGenerator>();
		managers.AddComponent<Purchaser>();
		managers.AddComponent<SubtitleEncodingManager>();

		// ---- viewer: rigs of each VR system, the shared head and controller, the pointer ----
		GameObject menuAndCameras = Make("MenuAndCameras", root.transform);
		Transform tr = menuAndCameras.transform;
		// vrHead and vrController are plain shared transforms, separate from the per-system heads
		// and controllers below.
		rig.vrHead = Make("VRHead", tr).transform;
		rig.vrController = Make("VRController", tr).transform;

		GameObject steamRig = Make("SteamVR", tr);
		rig.headSteamVR = MakeHead("SteamHead", steamRig.transform);
		// Controllers sit 0.2 to each side, 0.3 below and 0.3 ahead of their rig; the other rigs
		// reuse the same offsets.
		rig.controllerSteamVR_L = Make("SteamControllerLeft", steamRig.transform, -0.2f, -0.3f, 0.3f).transform;
		rig.controllerSteamVR_R = Make("SteamControllerRight", steamRig.transform, 0.2f, -0.3f, 0.3f).transform;
		// Left is tracked-device index 1 and right is index 2.
		rig.controllerSteamVR_L.gameObject.AddComponent<SteamVR_TrackedController>().controllerIndex = 1;
		rig.controllerSteamVR_R.gameObject.AddComponent<SteamVR_TrackedController>().controllerIndex = 2;
		// SteamVR shows a controller's object once the controller is on ("button connect").
		rig.controllerSteamVR_L.gameObject.SetActive(false);
		rig.controllerSteamVR_R.gameObject.SetActive(false);

		GameObject oculusRig = Make("OculusRig", tr);
		rig.headOculus = MakeHead("OculusHead", oculusRig.transform);
		rig.controllerOculus_L = Make("OculusControllerLeft", oculusRig.transform, -0.2f, -0.3f, 0.3f).transform;
		rig.controllerOculus_R = Make("OculusControllerRight", oculusRig.transform, 0.2f, -0.3f, 0.3f).transform;
		// Label places text at z -0.01, so the position is reset to put the entitlement message
		// 1.5 units in front of the Oculus head.
		Label("EntitlementCheckText", rig.headOculus, 0f, 0f, string.Empty).transform.localPosition = new Vector3(0f, 0f, 1.5f);
		oculusRig.AddComponent<OculusEntitlementCheck>();
		oculusRig.AddComponent<OculusRenderScale>();

		GameObject gearRig = Make("GearVRRig", tr);
		rig.headGearVR = MakeHead("GearVRHead", gearRig.transform);
		rig.controllerGearVR_R = Make("GearVRControllerRight", gearRig.transform, 0.2f, -0.3f, 0.3f).transform;
		rig.controllerGearVR_L = Make("GearVRControllerLeft", gearRig.transform, -0.2f, -0.3f, 0.3f).transform;

		GameObject daydreamRig = Make("DaydreamRig", tr);
		rig.headDeaydream = MakeHead("DaydreamHead", daydreamRig.transform);
		// Daydream has a single controller, stored in the left-hand slot.
		rig.controllerDeydream_L = Make("DaydreamController", daydreamRig.transform, -0.2f, -0.3f, 0.3f).transform;

		GameObject cardboardRig = Make("CardboardRig", tr);
		rig.headCardboard = MakeHead("CardboardHead", cardboardRig.transform);
		// Only the Cardboard head gets CardboardHead; the other heads carry just the components
		// MakeHead adds.
		rig.headCardboard.gameObject.AddComponent<CardboardHead>();

		// Each system's object list holds exactly its own rig. The PC and mobile lists are empty,
		// so toggling them changes nothing.
		systemType.steamVRObjects = new[] { steamRig };
		systemType.oculusVRObjects = new[] { oculusRig };
		systemType.gearVRObjects = new[] { gearRig };
		systemType.daydreamVRObjects = new[] { daydreamRig };
		systemType.cardboardVRObjects = new[] { cardboardRig };
		systemType.pcObjects = new GameObject[0];
		systemType.mobileObjects = new GameObject[0];
		// The decider gets direct references to the Oculus and SteamVR rigs.
		decider.oculusSDK = oculusRig;
		decider.viveSDK = steamRig;

		GameObject loadingCircle = Make("LoadingCircle", tr, 0f, 0f, 3f);
		// A null texture name gives the loading circle a plain unlit material with no placeholder
		// art.
		Render(loadingCircle, null);
		loadingCircle.AddComponent<LineRenderer>();
		PointerAnim pointerAnim = loadingCircle.AddComponent<PointerAnim>();
		// The pointer frame arrays hold 10 and 30 slots, all null until something fills them.
		pointerAnim.activePointer = new Texture2D[10];
		pointerAnim.loadingPointer = new Texture2D[30];
		// The recenter object sits 2 units ahead of the viewer; its NumberObject child hangs 0.3
		// below it.
		GameObject recenter = Picture("CameraRecenterObject", tr, 0f, 0f, 2f);
		Picture("NumberObject", recenter.transform, 0f, -0.3f, 0f);
		// Label's own z is overwritten so the unlock text sits 0.4 below and 2 units ahead, level
		// with the recenter object.
		Label("CameraRollUnlockObject", tr, 0f, -0.4f, "Roll your head to unlock the view").transform.localPosition = new Vector3(0f, -0.4f, 2f);

		// ---- the menu: the windows GUIWindowManager shows, the remote, the messages ----
		GameObject menu = Make("Menu", tr);
		NewMenuFileBrowserAnim newBrowser = menu.AddComponent<NewMenuFileBrowserAnim>();

		// Each menu window sits 3 units in front of the viewer.
		GameObject poster = Make("PosterWindow", menu.transform, 0f, 0f, 3f);
		GameObject upIcons = Make("UpIcons", poster.transform);
		string[] strCategories = { "PhoneCategory", "LanCategory", "PlexCategory", "YoutubeCategory", "YoutubeCategory3D", "YoutubeCategory4K", "FavorouitesCategory", "LastViewedCategory" };
		for (int i = 0; i < strCategories.Length; i++)
		{
			// Eight category icons are spaced 0.4 apart starting at x -1.4. For example, i = 7
			// gives -1.4 + 2.8 = 1.4, so the row is centred.
			Icon(strCategories[i], upIcons.transform, -1.4f + 0.4f * i, 1.25f, 0.3f, 0.2f);
		}
		// This runs only after the loop above, because it finds PlexCategory by name.
		Label("PlexBuy3DIcon", Find("PlexCategory").transform, 0f, -0.15f, "Buy");
		// This array runs parallel to strCategories: entry i is the browser type of the icon named
		// strCategories[i].
		BrowserSearcherManager.EBrowserType[] eCategoryTypes = { BrowserSearcherManager.EBrowserType.PHONE, BrowserSearcherManager.EBrowserType.LAN,
			BrowserSearcherManager.EBrowserType.PLEX, BrowserSearcherManager.EBrowserType.YOUTUBE, BrowserSearcherManager.EBrowserType.YOUTUBE3D,
			BrowserSearcherManager.EBrowserType.YOUTUBE_4K, BrowserSearcherManager.EBrowserType.FAVOURITES, BrowserSearcherManager.EBrowserType.LASTVIEWED };
		// The array is sized by the enum's __COUNT and indexed by enum value. Slots for types that
		// have no icon here stay null.
		IconActiveState[] browserIcons = new IconActiveState[(int)BrowserSearcherManager.EBrowserType.__COUNT];
		for (int i = 0; i < strCategories.Length; i++)
		{
			// For example, PlexCategory at i = 2 is stored at browserIcons[(int)PLEX], not at
			// index 2.
			browserIcons[(int)eCategoryTypes[i]] = Find(strCategories[i]).GetComponent<IconActiveState>();
		}
		GameObject otherIcons = Make("OtherIcons", poster.transform);
		string[] strTools = { "Back", "Refresh", "ChangeView", "SearchObj", "Voice", "DownloadSubtitles", "DownloadPosters" };
		for (int i = 0; i < strTools.Length; i++)
		{
			// Seven tool quads are spaced 0.35 apart from x -1.6, so the last (DownloadPosters, i
			// = 6) sits at 0.5, leaving room for the search text at 1.2.
			Quad(strTools[i], otherIcons.transform, -1.6f + 0.35f * i, 0.95f, 0.25f, 0.15f);
		}
		Label("SearchTextMesh", otherIcons.transform, 1.2f, 0.95f, string.Empty);
		Quad("MoveFileIconLeft", poster.transform, -2f, 0.1f, 0.25f, 0.4f);
		Quad("MoveFileIconRight", poster.transform, 2f, 0.1f, 0.25f, 0.4f);

		// The large view: a carousel of 7 quads around the main one.
		GameObject large = Make("MenuLarge", poster.transform, 0f, 0.1f, 0f);
		MenuAnimScript menuAnim = large.AddComponent<MenuAnimScript>();
		menuAnim.MenuQuads = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			// Indices 0–3 map to slots 0–3 and 4–6 map to slots -3 to -1, so the quads spread to
			// both sides of the centre one at slot 0.
			int iSlot = i <= 3 ? i : i - 7;
			GameObject quad = Quad("MenuQuad" + i, large.transform, 0.5f * iSlot, 0f, 0.45f, 0.6f, "DirFileQuadPoster");
			// Quad always places at z 0, so z is reset here: the further a slot is from the
			// centre, the further back it sits. For example, i = 5 gives slot -2, so x = -1.0 and
			// z = 0.3.
			quad.transform.localPosition = new Vector3(0.5f * iSlot, 0f, 0.15f * Math.Abs(iSlot));
			Picture("Favourite", quad.transform, 0.17f, 0.25f, -0.02f);
			Label("MovieNameText3D", quad.transform, 0f, -0.4f, string.Empty);
			Picture("SrtIcon", quad.transform, -0.17f, 0.25f, -0.01f);
			quad.AddComponent<FileDirIcon3D>();
			menuAnim.MenuQuads[i] = quad;
		}
		Label("FileDirNameText3D", large.transform, 0f, -0.55f, string.Empty);
		// The curve starts at 1, drops to 0 by 0.4, holds 0 until 0.6, then rises back to 1 at the
		// end.
		menuAnim.curve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.4f, 0f), new Keyframe(0.6f, 0f), new Keyframe(1f, 1f));

		// The small view: pages of 19 tiles.
		GameObject small = Make("MenuSmall", poster.transform, 0f, 0.1f, 0f);
		TileMenu tileMenu = small.AddComponent<TileMenu>();
		// TileMenu allocates guiTiles itself; its length decides how many tiles are made and
		// filled here.
		for (int i = 0; i < tileMenu.guiTiles.Length; i++)
		{
			// Tiles are laid out five per row, 0.7 apart, with rows 0.4 apart. For example, i = 7
			// is column 2, row 1, giving x 0 and y 0.15.
			GameObject tile = Quad("Tile" + i, small.transform, -1.4f + 0.7f * (i % 5), 0.55f - 0.4f * (i / 5), 0.6f, 0.3f, "DirFileQuadPoster");
			Label("MovieName", tile.transform, 0f, -0.12f, string.Empty);
			tile.AddComponent<FileDirIcon3D>();
			tileMenu.guiTiles[i] = tile;
		}

		// The new browser: folders on the left, movies on the right.
		GameObject tilePrefab = TilePrefab();
		// One template serves both lists, shown two per row with a pool of 30 items each.
		newBrowser.directoriesScrollView = ScrollView("DirectoriesScrollView", poster.transform, -0.9f, -0.05f, 600f, 800f, tilePrefab, 2, 30);
		newBrowser.fileScrollView = ScrollView("FileScrollView", poster.transform, 0.55f, -0.05f, 600f, 800f, tilePrefab, 2, 30);
		// ScrollView returns the list's manager, and the hider sits on the same window object, so
		// GetComponent finds it there.
		newBrowser.directoriesScrollViewHider = newBrowser.directoriesScrollView.GetComponent<AntUI_Hider>();
		newBrowser.fileScrollViewHider = newBrowser.fileScrollView.GetComponent<AntUI_Hider>();

		GameObject youtube = Make("YoutubeBrowserMenu", menu.transform, 0f, 0f, 3f);
		Quad("YoutubeMoveLeft", youtube.transform, -2f, -0.5f, 0.25f, 0.3f);
		Quad("YoutubeMoveRight", youtube.transform, 2f, -0.5f, 0.25f, 0.3f);
		Quad("YoutubeAcceptQuad", youtube.transform, 1.6f, -1.05f, 0.4f, 0.2f);
		// Kept to hand to BrowserSearcherManager as its 3D YouTube swap-eye button.
		GameObject swapEyeYoutube = Icon("SwapEyeOption", youtube.transform, -1.8f, -1.05f, 0.25f, 0.2f);
		GameObject youtubeFavourite = Picture("YoutubeFavourite", youtube.transform, 1.2f, -1.05f, 0f);
		Label("YoutubeNameTextMesh", youtube.transform, 0f, -1.3f, string.Empty);
		// The four search slots are plain holders with no collider, spaced 0.6 apart from x -1.1.
		// Each shows a movie picture and a rotation circle in front of it.
		GameObject[] searchQuads = new GameObject[4];
		for (int i = 0; i < searchQuads.Length; i++)
		{
			searchQuads[i] = Make("SearchQuad" + i, youtube.transform, -1.1f + 0.6f * i, -1.05f, 0f);
			Picture("YoutubeMovieQuad", searchQuads[i].transform, 0f, 0f, 0f);
			Picture("RotationCircle", searchQuads[i].transform, 0f, 0f, -0.01f);
		}

		GameObject movieType = Make("MovieTypeWindow", menu.transform, 0f, 0f, 3f);
		Quad("2DMovieType", movieType.transform, -0.6f, 0.2f, 0.5f, 0.3f);
		Quad("3DMovieType", movieType.transform, 0f, 0.2f, 0.5f, 0.3f);
		Quad("3DMovieTypeOverUnder", movieType.transform, 0.6f, 0.2f, 0.5f, 0.3f);

		// This call also fills the subtitle, audio and encoding fields of subAudioManager.
		GameObject playOptions = BuildPlayOptions(menu.transform, subAudioManager);
		GameObject sceneryWindow = BuildSceneryWindow(menu.transform);
		GameObject cinemaOptions = BuildCinemaOptions(menu.transform);

		GameObject userDialog = Make("UserDialog", menu.transform, 0f, 0f, 3f);
		userDialog.AddComponent<UserNameDialog>();
		// The username and password texts are children of pickable quads, so a click lands on the
		// quad and the text shows on top of it.
		Label("UsernameText", Quad("Username", userDialog.transform, -0.5f, 1f, 0.8f, 0.15f).transform, 0f, 0f, string.Empty);
		Label("PasswordText", Quad("Password", userDialog.transform, 0.5f, 1f, 0.8f, 0.15f).transform, 0f, 0f, string.Empty);
		Label("InvalidUserNamePassword", userDialog.transform, 0f, 1.25f, "Invalid user name or password");

		GameObject searchDialog = Make("SearchDialog", menu.transform, 0f, 0f, 3f);
		searchDialog.AddComponent<SearchTextDialog>();
		Label("SearchText", searchDialog.transform, 0f, 1f, string.Empty);
		Quad("Back", searchDialog.transform, -1.6f, 0.95f, 0.25f, 0.15f);	// MenuController's Back leaves the search window (WindowBackAction)

		// One keyboard serves two windows: both the user dialog and the search window list it.
		GameObject keyboard = BuildKeyboard(menu.transform);

		// Remote gives IconActiveState only to its first four buttons. Those are the four looked
		// up below.
		RemoteOptionsFade remoteOptions = Remote("RemoteObjectsLookDown", menu.transform, -1.6f, 1.2f).AddComponent<RemoteOptionsFade>();
		remoteOptions.chooseMovieOption = Find("ChooseMovieOption").GetComponent<IconActiveState>();
		remoteOptions.playbackOption = Find("MoviePlayOptions").GetComponent<IconActiveState>();
		remoteOptions.settingsOption = Find("cinemaOptions").GetComponent<IconActiveState>();
		remoteOptions.chooseSceneryOption = Find("SelectScenery").GetComponent<IconActiveState>();
		// The second remote carries the same six button names but gets no RemoteOptionsFade.
		Remote("RemoteObjectsDontLookDown", menu.transform, -1f, 2f);

		GameObject messages = Make("Messages", menu.transform, 0f, 0f, 2.9f);
		// The error quad starts hidden; the other messages start active.
		Picture("ErrorMessageQuad", messages.transform, 0f, 1.5f, 0f).SetActive(false);
		Label("ConnectingGameObject", messages.transform, -0.4f, -0.95f, "Connecting...");
		Label("LoadingGameObject", messages.transform, 0.4f, -0.95f, "Loading...");
		Label("EmptyResultLAN", messages.transform, 0f, 0.1f, "No computers found in the LAN");
		Label("EmptyResultPlex", messages.transform, 0f, 0.1f, "No Plex media found");
		Label("ConnectionProblemHitRefresh", messages.transform, 0f, 0f, "Connection problem, hit Refresh");
		Label("DownloadPosterMessageObj", messages.transform, 0f, 1.4f, "Downloading posters...");
		Label("DownloadSubtitlesMessageObj", messages.transform, 0f, 1.35f, "Downloading subtitles...");
		Label("CouldNotOpenFileTryAgain", messages.transform, 0f, 0.2f, "Could not open the file, try again");
		Label("LoadingNetworkFile", messages.transform, 0f, 0.3f, "Loading...");

		windowManager.posterWindowObjects = new[] { poster };
		// The YouTube window also lists the poster window, so both show together.
		windowManager.youtubeWindowObjects = new[] { poster, youtube };
		windowManager.movieTypeWindowObjects = new[] { movieType };
		windowManager.userDialogWindowObjects = new[] { userDialog, keyboard };
		windowManager.searchWindowObjects = new[] { searchDialog, keyboard };
		windowManager.moviePlayOptionsWindowObjects = new[] { playOptions };
		windowManager.sceneryTypeWindowObjects = new[] { sceneryWindow };

		// ---- sceneries, seats and spheres ----
		GameObject sceneries = Make("Sceneries", root.transform);
		CinemaPosManager posManager = sceneries.AddComponent<CinemaPosManager>();
		// Flat screens share movieMaterial and the spheres share movie360Material. A texture set
		// on either reaches every object using it.
		Material movieMaterial = new Material(Shader.Find("Unlit/Texture")) { name = "MovieMaterial" };
		Material movie360Material = new Material(Shader.Find("Unlit/Texture")) { name = "Movie360Material" };
		GameObject cinema = Make("Cinema", sceneries.transform);
		// The cinema screen sits 8 units ahead and 1.5 up, in the same space as the player's
		// subtitle and demo objects, which sit just in front of it.
		GameObject movieScreen = Picture("MovieScreen", cinema.transform, 0f, 1.5f, 8f);
		movieScreen.GetComponent<Renderer>().sharedMaterial = movieMaterial;
		movieScreen.AddComponent<ScreenAspectManager>();
		movieScreen.AddComponent<SetAVGColor>();
		// Seats returns low, middle and high seats in that order.
		posManager.cinemaPositions = Seats("Cinema", cinema.transform);
		GameObject voidScenery = Make("Void", sceneries.transform);
		GameObject voidScreen = Picture("VoidScreen", voidScenery.transform, 0f, 0.3f, 4.5f);
		voidScreen.GetComponent<Renderer>().sharedMaterial = movieMaterial;
		// The two handles are set 0.05 in front of the void screen so they sit over its face.
		Quad("VoidScreenScaleChange", voidScreen.transform, 1.1f, -0.7f, 0.2f, 0.2f).transform.localPosition = new Vector3(1.1f, -0.7f, -0.05f);
		Quad("VoidScreenGrab", voidScreen.transform, -1.1f, -0.7f, 0.2f, 0.2f).transform.localPosition = new Vector3(-1.1f, -0.7f, -0.05f);
		VoidScreenConfigurationManager voidConfig = voidScreen.AddComponent<VoidScreenConfigurationManager>();
		// The scale handle is looked up by name, so it must be made first.
		voidConfig.scaleScreenIcon = Find("VoidScreenScaleChange").transform;
		voidConfig.oculusObject = oculusRig;
		GameObject batman = Make("Batman", sceneries.transform);
		GameObject batmanScreen = Picture("BatmanScreen", batman.transform, 0f, 1.5f, 8f);
		posManager.theaterPositions = Seats("Batman", batman.transform);
		GameObject pool = Make("Pool", sceneries.transform);
		GameObject poolScreen = Picture("PoolScreen", pool.transform, 0f, 2f, 10f);
		posManager.boatPositions = Seats("Boat", pool.transform);
		GameObject morgue = Make("Morgue", sceneries.transform);
		GameObject morgueScreen = Picture("MorgueScreen", morgue.transform, 0f, 1f, 5f);
		posManager.morguePositions = Seats("Morgue", morgue.transform);
		GameObject sphere360 = Sphere("Sphere360", sceneries.transform, movie360Material);
		GameObject sphere180 = Sphere("Sphere180", sceneries.transform, movie360Material);
		foreach (GameObject screen in new[] { batmanScreen, poolScreen, morgueScreen })
		{
			screen.GetComponent<Renderer>().sharedMaterial = movieMaterial;
		}
		// This one array becomes the rendering-object list for both the UMP and EasyMovie players
		// further down.
		GameObject[] screens = { movieScreen, voidScreen, batmanScreen, poolScreen, morgueScreen, sphere360, sphere180 };
		posManager.menuAndCameras = menuAndCameras;
		// These seat icons come from BuildSceneryWindow, which has already run, so the lookups
		// succeed.
		posManager.lowIconActiveState = Find("LowSeatPosition").GetComponent<IconActiveState>();
		posManager.middleIconActiveState = Find("MiddleSeatPosition").GetComponent<IconActiveState>();
		posManager.highIconActiveState = Find("HighSeatPosition").GetComponent<IconActiveState>();
		sceneryManager.cinemaObjects = new[] { cinema };
		sceneryManager.voidObjects = new[] { voidScenery };
		sceneryManager.batmanObjects = new[] { batman };
		sceneryManager.poolObjects = new[] { pool };
		sceneryManager.morgueObjects = new[] { morgue };
		sceneryManager.sphere360Objects = new[] { sphere360 };
		sceneryManager.sphere180Objects = new[] { sphere180 };
		// BuildSceneryWindow returns only the window, so its SphereConfigurationManager is fetched
		// back here to receive the sphere transforms.
		SphereConfigurationManager sphereConfig = sceneryWindow.GetComponent<SphereConfigurationManager>();
		sphereConfig.sphere180Transform = sphere180.transform;
		sphereConfig.sphere360Transform = sphere360.transform;

		// ---- the player and its three engines ----
		GameObject player = Make("Player", root.transform);
		player.tag = "mediaControl";
		MediaPlayerCtrl mediaCtrl = player.AddComponent<MediaPlayerCtrl>();
		// The player type is overwritten only when the options name one.
		if (options.eMediaPlayerType.HasValue)
		{
			mediaCtrl.eMediaPlayerType = options.eMediaPlayerType.Value;
		}
		player.AddComponent<Search>();
		// The subtitle and audio lists were made under the play options window, so they exist by
		// now.
		player.AddComponent<AudioManager_Fenredex>().scrollViewObjectManagerScript = Find("AudioChooseWindow").GetComponent<ScrollViewObjectManager>();
		player.AddComponent<SubtitleManager>().scrollViewObjectManagerScript = Find("SubtitleChooseWindow").GetComponent<ScrollViewObjectManager>();
		FenredexNativeRenderer vlcRenderer = Make("VLCPlayer", player.transform).AddComponent<FenredexNativeRenderer>();
		// Native copy is set on the VLC renderer only when the options specify it.
		if (options.bUseNativeCopy.HasValue)
		{
			vlcRenderer.bUseNativeCopy = options.bUseNativeCopy.Value;
		}
		Make("UMPPlayer", player.transform).AddComponent<UniversalMediaPlayer>().RenderingObjects = screens;
		Make("EasyMoviePlayer", player.transform).AddComponent<EasyMovieMediaPlayerCtrl>().renderingObjects = screens;
		GameObject subtitleText = Label("SubtitleText", player.transform, 0f, 0.5f, string.Empty);
		// Subtitles sit at z 7.9, 0.1 in front of the cinema screen at z 8, since both parents sit
		// at the origin.
		subtitleText.transform.localPosition = new Vector3(0f, 0.5f, 7.9f);
		subtitleText.AddComponent<SubtitleReader>().subtitleTextMesh = subtitleText.GetComponent<TextMesh>();
		subtitleText.AddComponent<FaceCamera>().targetFace = rig.vrHead.gameObject;
		mediaCtrl.menuObject = menu;
		mediaCtrl.m_TargetMaterial = movieScreen;
		mediaCtrl.m_TargetMaterial360 = sphere360;
		mediaCtrl.demoVersionsGameObjects = new[] { Picture("DemoOverlay", player.transform, 0f, 1.5f, 7.8f) };
		// Render gives every Picture its own material, so this texture appears only on the demo
		// overlay.
		mediaCtrl.demoVersionsGameObjects[0].GetComponent<Renderer>().sharedMaterial.mainTexture = Placeholder("DemoOverlay");
		mediaCtrl.demoCounterTextMesh = new[] { Label("DemoCounter", player.transform, 1.5f, 0f, string.Empty).GetComponent<TextMesh>() };
		mediaCtrl.demoCounterTextMesh[0].transform.localPosition = new Vector3(1.5f, 2.5f, 7.8f);

		// ---- the browsers ----
		GameObject browsers = Make("Browsers", root.transform);
		Make("MediaFileBrowser", browsers.transform).AddComponent<MediaPlayerCtrl_FileBrowser>();
		Make("ThumbCreator", browsers.transform).AddComponent<ThumbCreator>();
		GameObject phone = Make("PhoneBrowser", browsers.transform);
		// The phone browser's local discoverer is the Ant_Discoverer on its own object.
		phone.AddComponent<PhoneBrowser>().localDiscoverer = phone.AddComponent<Ant_Discoverer>();
		GameObject lan = Make("LanBrowser", browsers.transform);
		lan.AddComponent<LanBrowser>();
		lan.AddComponent<Ant_Discoverer>();
		GameObject plex = Make("PlexBrowser", browsers.transform);
		// Plex uses the same LanBrowser type as LAN, told apart only by bIsPlex.
		plex.AddComponent<LanBrowser>().bIsPlex = true;
		plex.AddComponent<Ant_Discoverer>();
		Make("FavouritesBrowser", browsers.transform).AddComponent<FavouritesBrowser>();
		Make("LastViewedBrowser", browsers.transform).AddComponent<LastViewedBrowser>();
		// Three YouTube browsers are made, named YoutubeBrowser, YoutubeBrowser3D and
		// YoutubeBrowser4K. Each sets at most one of the two mode flags.
		foreach (string strMode in new[] { string.Empty, "3D", "4K" })
		{
			GameObject youtubeBrowserObject = Make("YoutubeBrowser" + strMode, browsers.transform);
			YoutubeBrowser youtubeBrowser = youtubeBrowserObject.AddComponent<YoutubeBrowser>();
			youtubeBrowserObject.AddComponent<Search>();
			youtubeBrowser.bIs3DYoutube = strMode == "3D";
			youtubeBrowser.bIs4KYoutube = strMode == "4K";
			// All three share the same four search quads, favourite picture and arrow quads.
			youtubeBrowser.SearchQuad = searchQuads;
			youtubeBrowser.favouriteQuadObj = youtubeFavourite;
			youtubeBrowser.moveLeftGUI = Find("YoutubeMoveLeft");
			youtubeBrowser.moveRightGUI = Find("YoutubeMoveRight");
		}

		// The media player sample screen (its own player and discoverers).
		GameObject sample = Make("SampleGUI", root.transform);
		MedaiPlayerSampleGUI sampleGUI = sample.AddComponent<MedaiPlayerSampleGUI>();
		sample.AddComponent<MediaFileBrowserManager>();
		// The sample screen has its own player and three discoverers, separate from the main
		// player above.
		sampleGUI.mediaPlayer = Make("SamplePlayer", sample.transform).AddComponent<EasyMovieMediaPlayerCtrl>();
		sampleGUI.localDiscoverer = Make("LocalDiscoverer", sample.transform).AddComponent<Ant_Discoverer>();
		sampleGUI.networkDiscoverer = Make("NetworkDiscoverer", sample.transform).AddComponent<Ant_Discoverer>();
		sampleGUI.favouriteDiscoverer = Make("FavouriteDiscoverer", sample.transform).AddComponent<Ant_Discoverer>();
		Label("FpsTextMesh", sample.transform, 0f, 0f, string.Empty);

		// ---- cameras that render to textures, and the side-by-side menu cameras ----
		GameObject cameras = Make("Cameras", root.transform);
		GameObject thumbnailCamera = Make("ThumbnailCamera", cameras.transform);
		thumbnailCamera.AddComponent<Camera>();
		thumbnailCamera.AddComponent<ThumbnailReadPixels>();
		// The thumbnail material sits 50 units below the rest of the scene.
		Picture("ThumnailVideoMat", cameras.transform, 0f, -50f, 0f).AddComponent<ThumbData>();
		GameObject avgCamera = Make("AvgColorCamera", cameras.transform);
		avgCamera.AddComponent<Camera>();
		avgCamera.AddComponent<AvgColorFromTex>();
		avgCamera.AddComponent<BlitColorPostRender>();
		// The four side-by-side and normal menu cameras get only a Camera here.
		foreach (string strCamera in new[] { "CameraSBS1", "CameraSBS2", "CameraSBS3", "CameraNormal" })
		{
			Make(strCamera, cameras.transform).AddComponent<Camera>();
		}
		menuSceneryManager.menuObject = menu;
		menuSceneryManager.sceneryObject = sceneries;

		// ---- last in the hierarchy: the browser manager ----
		BrowserSearcherManager browserManager = Make("BrowserSearcherManager", root.transform).AddComponent<BrowserSearcherManager>();
		// The manager gets the enum-indexed icon array built from the category row.
		browserManager.browserIcons = browserIcons;
		browserManager.backIconObject = Find("Back");
		browserManager.swapEyeButtonYoutube3D = swapEyeYoutube;

		// MenuController is added only here, after the other manager components.
		managers.AddComponent<MenuController>();
		// The eye controller added with the managers gets the menu root.
		Get<RaycastEyeController>().menuFileChoose = menu;

		// Remaining unset references are filled while the root is still inactive, so every Awake
		// that runs on activation sees them.
		FillReferences();
		root.SetActive(true);
	}

	/// <summary>
	/// Builds the playback window and, as a side effect, wires the subtitle, audio and encoding
	/// choosers into subAudioManager.
	/// </summary>
	GameObject BuildPlayOptions(Transform menu, SubtitleAudioWindowManager subAudioManager)
	{
		GameObject window = Make("PlayOptionsWindow", menu, 0f, 0f, 3f);
		VideoOptionsScreen videoOptions = window.AddComponent<VideoOptionsScreen>();
		videoOptions.rewindLeftObject = Quad("RewindLeft", window.transform, -0.6f, -0.2f, 0.25f, 0.2f);
		videoOptions.playObject = Quad("Play", window.transform, -0.3f, -0.2f, 0.25f, 0.2f);
		// Play and Pause share one spot; Play starts hidden, so Pause shows first.
		videoOptions.playObject.SetActive(false);
		videoOptions.pauseObject = Quad("Pause", window.transform, -0.3f, -0.2f, 0.25f, 0.2f);
		Quad("Stop", window.transform, 0f, -0.2f, 0.25f, 0.2f);
		videoOptions.rewindRightObject = Quad("RewindRight", window.transform, 0.3f, -0.2f, 0.25f, 0.2f);

		// The time bar: 74 parts to seek by, the dot and the time label moving along it.
		GameObject timeBar = Make("TimeBar", window.transform, -1.11f, 0.2f, 0f);
		DotMove dotMove = timeBar.AddComponent<DotMove>();
		dotMove.fStartDotPos = 0f;
		// The dot travels from 0 to 2.22, which is exactly the width covered by the 74 parts
		// below.
		dotMove.fEndDotPos = 2.22f;
		// The bar's centre at 1.11 is half of 2.22. Because the time bar itself sits at x -1.11,
		// the whole bar is centred on the window.
		Picture("LoadingBar", timeBar.transform, 1.11f, 0f, 0.01f);
		Picture("LoadingDot", timeBar.transform, 0f, 0f, -0.01f);
		Label("LoadingTime", timeBar.transform, 0f, 0.08f, string.Empty);
		for (int i = 0; i < 74; i++)
		{
			// Parts are 0.03 wide, centred at 0.015 + 0.03i. Part 0 spans 0 to 0.03 and part 73
			// ends at 2.22.
			GameObject part = Quad("loadingPart", timeBar.transform, 0.015f + 0.03f * i, 0f, 0.03f, 0.06f);
			// Quad put placeholder art on each part's own material; clearing it leaves the parts
			// with no texture.
			part.GetComponent<Renderer>().sharedMaterial.mainTexture = null;
			part.AddComponent<LoadingPart>().iIndex = i;
		}
		videoOptions.dotMoveObject = dotMove;

		Slider timeSlider = Quad("TimeSlider", window.transform, 0f, 0.45f, 2.2f, 0.08f).AddComponent<Slider>();
		// The media controller is resolved each time the value changes, not when the listener is
		// added.
		timeSlider.onValueChanged.AddListener(fValue => Get<MediaPlayerCtrl>().SeekToNormalized(fValue));
		Slider volumeSlider = Quad("VolumeSlider", window.transform, 1.2f, -0.55f, 0.6f, 0.1f).AddComponent<Slider>();
		// The start value is set before the listener is added, so building the window never calls
		// SetVolume.
		volumeSlider.value = 1f;
		volumeSlider.onValueChanged.AddListener(fValue => Get<MediaPlayerCtrl>().SetVolume(fValue));

		subAudioManager.subtitleIcon = Icon("SubtitlesOption", window.transform, -1.5f, -0.55f, 0.25f, 0.15f).GetComponent<IconActiveState>();
		subAudioManager.audioIcon = Icon("AudioOption", window.transform, -1.2f, -0.55f, 0.25f, 0.15f).GetComponent<IconActiveState>();
		// This second SwapEyeOption icon is not stored anywhere in this file.
		Icon("SwapEyeOption", window.transform, -0.9f, -0.55f, 0.25f, 0.15f);

		GameObject resourcePrefab = ResourcePrefab();
		// Both resource lists share one template, one item per row with a pool of 10.
		subAudioManager.subtitleChooseWindow = ScrollView("SubtitleChooseWindow", window.transform, -1.3f, -1.2f, 500f, 300f, resourcePrefab, 1, 10).GetComponent<AntUI_Hider>();
		subAudioManager.audioChooseWindow = ScrollView("AudioChooseWindow", window.transform, 0.9f, -1.2f, 500f, 300f, resourcePrefab, 1, 10).GetComponent<AntUI_Hider>();
		GameObject encodings = Make("SubtitleEncodingChooseWindow", window.transform, -0.2f, -1.2f, 0f);
		subAudioManager.subtitleEncodingChooseWindow = encodings.AddComponent<AntUI_Hider>();
		for (int i = 0; i < strEncodings.Length; i++)
		{
			// Encodings form two columns 0.44 apart, with rows 0.2 apart. For example, i = 3 is
			// column 1, row 1, giving x 0.22 and y 0.0.
			GameObject encoding = Quad(strEncodings[i], encodings.transform, -0.22f + 0.44f * (i % 2), 0.2f - 0.2f * (i / 2), 0.4f, 0.15f, "movieEmbededResource");
			Label("Text", encoding.transform, 0f, 0f, strEncodings[i]);
			MovieEmbededResource resource = encoding.AddComponent<MovieEmbededResource>();
			resource.eResourceType = MovieEmbededResource.EResourceType.ENCODING;
			// For encoding entries the subtitle path field carries the encoding name.
			resource.strSubtitlePath = strEncodings[i];
		}
		return window;
	}

	GameObject BuildSceneryWindow(Transform menu)
	{
		GameObject window = Make("SceneryWindow", menu, 0f, 0f, 3f);
		SphereConfigurationManager sphereConfig = window.AddComponent<SphereConfigurationManager>();
		string[] strSceneries = { "CinemaScenery", "VoidScenery", "BatmanScenery", "BoatScenery", "MorgueScenery" };
		for (int i = 0; i < strSceneries.Length; i++)
		{
			// Five scenery quads are spaced 0.6 apart, from x -1.2 to 1.2.
			Quad(strSceneries[i], window.transform, -1.2f + 0.6f * i, 0.8f, 0.5f, 0.3f);
		}
		Icon("LowSeatPosition", window.transform, -0.6f, 0.35f, 0.4f, 0.25f);
		Icon("MiddleSeatPosition", window.transform, 0f, 0.35f, 0.4f, 0.25f);
		Icon("HighSeatPosition", window.transform, 0.6f, 0.35f, 0.4f, 0.25f);

		// 360_View's first child holds the sphere choices, shown while 360_View is on.
		GameObject view360 = Icon("360_View", window.transform, -1.2f, -0.1f, 0.4f, 0.25f);
		// The 360 icon has no children before this, so SphereTypes becomes its first child.
		GameObject sphereTypes = Make("SphereTypes", view360.transform, 0f, -0.35f, 0f);
		Scenery360Manager scenery360 = view360.AddComponent<Scenery360Manager>();
		scenery360.activeState360Icon = Icon("360MovieType", sphereTypes.transform, -0.25f, 0f, 0.2f, 0.2f).GetComponent<IconActiveState>();
		scenery360.activeState180Icon = Icon("180MovieType", sphereTypes.transform, 0.25f, 0f, 0.2f, 0.2f).GetComponent<IconActiveState>();
		Icon("SphereSettings", sphereTypes.transform, 0f, -0.3f, 0.3f, 0.2f);
		// The sphere choices start hidden.
		sphereTypes.SetActive(false);

		GameObject sphereSettings = Make("SphereSettingsParent", window.transform, 0.6f, -0.3f, 0f);
		sphereConfig.sphereConfigPanelObject = sphereSettings;
		// Ranges: rotation 0–360, tilt -90–90, distance 0–10. They are stored on each
		// FenredexSlider.
		sphereConfig.rotationSlider = SphereSlider(sphereSettings.transform, 0f, "Rotation", 0f, 360f);
		sphereConfig.tiltSlider = SphereSlider(sphereSettings.transform, -0.2f, "Tilt", -90f, 90f);
		sphereConfig.distanceSlider = SphereSlider(sphereSettings.transform, -0.4f, "Distance", 0f, 10f);
		// The reset button shares the name "SphereOptions" with the three sliders.
		GameObject reset = Quad("SphereOptions", sphereSettings.transform, 0f, -0.6f, 0.4f, 0.12f);
		Label("Text", reset.transform, 0f, 0f, "Reset");
		reset.AddComponent<Reset360SliderOptions>().sphereOptions = new[] { sphereConfig.rotationSlider, sphereConfig.tiltSlider, sphereConfig.distanceSlider };
		return window;
	}

	GameObject BuildCinemaOptions(Transform menu)
	{
		GameObject window = Make("CinemaOptionsWindow", menu, 0f, 0f, 3f);
		CinemaOptionsManager manager = window.AddComponent<CinemaOptionsManager>();
		// Normal and advanced options are sibling groups under the window, each with rows at
		// falling y.
		GameObject normal = Make("NormalOptions", window.transform);
		// Drift values 0–5 give six icons, gamma 1–9 gives nine, and volume 0–10 gives eleven.
		manager.driftItems = OptionRow(normal.transform, "Drift", OptionValue.EType.EDRIFT_CORRECTION, 0, 5, 0.8f);
		manager.gammaItems = OptionRow(normal.transform, "Gamma", OptionValue.EType.EGAMMA, 1, 9, 0.55f);
		manager.volumeItems = OptionRow(normal.transform, "Volume", OptionValue.EType.EVOLUME, 0, 10, 0.3f);
		Quad("AdvancedButton", normal.transform, -1f, 0f, 0.4f, 0.15f);
		Quad("Recenter", normal.transform, -0.4f, 0f, 0.4f, 0.15f);
		Quad("Lock", normal.transform, 0.2f, 0f, 0.4f, 0.15f);
		Quad("LockRecenter", normal.transform, 0.8f, 0f, 0.4f, 0.15f);
		GameObject advanced = Make("AdvancedOptions", window.transform);
		// Distortion 0–9, IPD 0–10, FOV 0–8 and aspect 0–3, on rows 0.25 apart from y 0.8.
		manager.distortItems = OptionRow(advanced.transform, "Distortion", OptionValue.EType.EDISTORTION, 0, 9, 0.8f);
		manager.ipdItems = OptionRow(advanced.transform, "IPD", OptionValue.EType.EIPD, 0, 10, 0.55f);
		manager.fovItems = OptionRow(advanced.transform, "FOV", OptionValue.EType.EFOV, 0, 8, 0.3f);
		manager.aspectItems = OptionRow(advanced.transform, "Aspect", OptionValue.EType.EASPECT_RATIO, 0, 3, 0.05f);
		Quad("restoreDefault", advanced.transform, -1f, -0.25f, 0.4f, 0.15f, "optionObject");
		return window;
	}

	/// <summary>
	/// Makes one label and one tagged icon for every value from iFrom to iTo inclusive. It returns
	/// their IconActiveStates in value order, so index k holds value iFrom + k. If iTo is below
	/// iFrom, only the label is made and an empty array is returned.
	/// </summary>
	IconActiveState[] OptionRow(Transform parent, string strOption, OptionValue.EType eType, int iFrom, int iTo, float fY)
	{
		Label(strOption + "Label", parent, -1.5f, fY, strOption);
		List<IconActiveState> icons = new List<IconActiveState>();
		for (int i = iFrom; i <= iTo; i++)
		{
			// x depends on i - iFrom, so every row's first icon sits at -1.1. For example, gamma 1
			// is at -1.1 and gamma 9 at 0.5; icons are named like "Gamma_9".
			GameObject icon = Icon(strOption + "_" + i, parent, -1.1f + 0.2f * (i - iFrom), fY, 0.16f, 0.16f);
			icon.tag = "optionObject";
			OptionValue value = icon.AddComponent<OptionValue>();
			value.eOptionType = eType;
			value.iValue = i;
			// Icon has already added the IconActiveState, so this fetches it rather than adding a
			// second one.
			icons.Add(icon.GetComponent<IconActiveState>());
		}
		return icons.ToArray();
	}

	GameObject BuildKeyboard(Transform menu)
	{
		GameObject keyboard = Make("KeyboardObject", menu, 0f, 0f, 3f);
		VirtualKeyboard virtualKeyboard = keyboard.AddComponent<VirtualKeyboard>();
		virtualKeyboard.keyboardNormal = Make("KeyboardNormal", keyboard.transform);
		virtualKeyboard.keyboardShift = Make("KeyboardShift", keyboard.transform);
		for (int iRow = 0; iRow < strKeyRows.Length; iRow++)
		{
			for (int i = 0; i < strKeyRows[iRow].Length; i++)
			{
				string strKey = strKeyRows[iRow][i].ToString();
				// Keys are 0.18 apart from x -0.81, so the ten-key digit row spans -0.81 to 0.81.
				// Rows fall by 0.2 from y 0.6.
				Key(strKey, virtualKeyboard.keyboardNormal.transform, -0.81f + 0.18f * i, 0.6f - 0.2f * iRow, 0.16f);
				Key(iRow == 0 ? strKey : strKey.ToUpperInvariant(), virtualKeyboard.keyboardShift.transform, -0.81f + 0.18f * i, 0.6f - 0.2f * iRow, 0.16f);
			}
		}
		// Only the normal layer shows at first.
		virtualKeyboard.keyboardShift.SetActive(false);
		// The four special keys hang off the keyboard root, not a layer, so they stay visible
		// whichever layer is shown.
		Key("shift", keyboard.transform, -0.9f, -0.2f, 0.3f);
		Key("space", keyboard.transform, -0.2f, -0.2f, 0.7f);
		Key("backspace", keyboard.transform, 0.5f, -0.2f, 0.3f);
		Key("accept", keyboard.transform, 0.9f, -0.2f, 0.3f);
		return keyboard;
	}

	GameObject Key(string strKey, Transform parent, float fX, float fY, float fWidth)
	{
		// Each key is named by its character or word and tagged KeyboardKey, 0.16 high.
		GameObject key = Quad(strKey, parent, fX, fY, fWidth, 0.16f, "KeyboardKey");
		key.AddComponent<KeyboardKeyAnim>();
		return key;
	}

	GameObject Remote(string strName, Transform parent, float fY, float fZ)
	{
		GameObject remote = Make(strName, parent, 0f, fY, fZ);
		// Six buttons are spaced 0.18 apart from x -0.45, ending at 0.45.
		string[] strButtons = { "ChooseMovieOption", "MoviePlayOptions", "cinemaOptions", "SelectScenery", "Exit", "ExitApp" };
		for (int i = 0; i < strButtons.Length; i++)
		{
			GameObject button = Quad(strButtons[i], remote.transform, -0.45f + 0.18f * i, 0f, 0.15f, 0.15f);
			// Only the first four get IconActiveState; Exit and ExitApp have none.
			if (i < 4)
			{
				button.AddComponent<IconActiveState>();
			}
		}
		return remote;
	}

	FenredexSlider SphereSlider(Transform parent, float fY, string strOption, float fMin, float fMax)
	{
		GameObject sliderObject = Quad("SphereOptions", parent, 0f, fY, 1f, 0.12f);
		FenredexSlider slider = sliderObject.AddComponent<FenredexSlider>();
		// The engine Slider sits on the same quad as the FenredexSlider that drives it.
		slider.mySlider = sliderObject.AddComponent<Slider>();
		slider.sliderNameText = Make("Name", sliderObject.transform, -0.7f, 0f, 0f).AddComponent<Text>();
		slider.sliderNameText.text = strOption;
		slider.sliderValueText = Make("Value", sliderObject.transform, 0.6f, 0f, 0f).AddComponent<Text>();
		slider.sOptionName = strOption;
		slider.fMinValue = fMin;
		slider.fMaxValue = fMax;
		// The listener ignores the new value and calls SliderValueChanged, which reads the slider
		// itself.
		slider.mySlider.onValueChanged.AddListener(fValue => slider.SliderValueChanged());
		return slider;
	}

	GameObject[] Seats(string strScenery, Transform parent)
	{
		// The middle seat sits at the scenery origin, with the low and high seats 0.4 below and
		// above it.
		return new[] { Make(strScenery + "SeatLow", parent, 0f, -0.4f, 0f), Make(strScenery + "SeatMiddle", parent), Make(strScenery + "SeatHigh", parent, 0f, 0.4f, 0f) };
	}

	GameObject Sphere(string strName, Transform parent, Material material)
	{
		// Picture gives the sphere its own material, which the next line replaces with the shared
		// one.
		GameObject sphere = Picture(strName, parent, 0f, 0f, 0f);
		sphere.GetComponent<Renderer>().sharedMaterial = material;
		// The mesh is named after the sphere and carries four UV corners from (0,0) to (1,1).
		sphere.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = strName, uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) } };
		sphere.AddComponent<SphereMirror>();
		return sphere;
	}

	Transform MakeHead(string strName, Transform parent)
	{
		GameObject head = Make(strName, parent);
		// Every head is tagged MainCamera, one per rig, so there are five tagged heads in all.
		head.tag = "MainCamera";
		head.AddComponent<Camera>();
		head.AddComponent<PostRenderCamera>();
		head.AddComponent<TimeWarp>();
		GameObject fps = Label("FPS", head.transform, 0.3f, 0.3f, string.Empty);
		// The FPS text sits 1 unit in front of the head and starts hidden.
		fps.transform.localPosition = new Vector3(0.3f, 0.3f, 1f);
		fps.AddComponent<FPSShower>().textMesh = fps.GetComponent<TextMesh>();
		fps.SetActive(false);
		return head.transform;
	}

	// A poster tile of the new browser's lists.
	GameObject TilePrefab()
	{
		// Units here are UI units: the tile is 260 × 150, with its collider 2 deep.
		GameObject tile = MakeRect("FileDirTile", prefabRoot.transform, 0f, 0f, 260f, 150f);
		tile.tag = "DirFileQuadPoster";
		tile.layer = iLayerUI;
		ScrollViewItem item = tile.AddComponent<ScrollViewItem>();
		item.itemCollider = Box(tile, 260f, 150f, 2f);
		item.tItemImage = MakeRect("Image", tile.transform, 0f, 10f, 240f, 110f).AddComponent<Image>();
		item.tItemImage.material = new Material(Shader.Find("UI/Poster")) { name = "PosterMaterial" };
		item.tDirQuadImage = MakeRect("DirQuad", tile.transform, 0f, 10f, 240f, 110f).AddComponent<Image>();
		item.tItemText = MakeRect("Text", tile.transform, 0f, -60f, 240f, 30f).AddComponent<Text>();
		item.tItemSRTIcon = MakeRect("SrtIcon", tile.transform, -110f, 55f, 30f, 30f).AddComponent<Image>();
		GameObject favourite = MakeRect("Favourite", tile.transform, 110f, 55f, 40f, 40f);
		// The favourite badge is 3 units off the tile along z, so its 2-deep box does not overlap
		// the tile's box.
		favourite.transform.localPosition = new Vector3(110f, 55f, -3f);
		favourite.layer = iLayerUI;
		item.favCollider = Box(favourite, 40f, 40f, 2f);
		item.tItemFavouriteText = favourite.AddComponent<Image>();
		// The tile's colliders are meant to be off outside y ±400.
		item.iMaxPosYToDisableCollider = 400;
		item.iMinPosYToDisableCollider = -400;
		tile.AddComponent<FileDirIcon3D>();
		return tile;
	}

	// An entry of the subtitle and audio lists.
	GameObject ResourcePrefab()
	{
		GameObject entry = MakeRect("ResourceItem", prefabRoot.transform, 0f, 0f, 460f, 50f);
		entry.tag = "movieEmbededResource";
		entry.layer = iLayerUI;
		ScrollViewItem item = entry.AddComponent<ScrollViewItem>();
		// A single box serves as both the item collider and the favourite collider.
		item.itemCollider = item.favCollider = Box(entry, 460f, 50f, 2f);
		item.tItemText = MakeRect("Text", entry.transform, 0f, 0f, 440f, 40f).AddComponent<Text>();
		// A narrower range than poster tiles, ±150, to match the 300-high resource lists.
		item.iMaxPosYToDisableCollider = 150;
		item.iMinPosYToDisableCollider = -150;
		entry.AddComponent<MovieEmbededResource>();
		return entry;
	}

	/// <summary>
	/// A world-space list (1 unit = 2 mm): the window (scrolled on the ScrollRectWindowUI layer),
	/// its viewport, the content the tiles go in from the top, and the vertical scrollbar.
	/// </summary>
	ScrollViewObjectManager ScrollView(string strName, Transform parent, float fX, float fY, float fWidth, float fHeight, GameObject prefab, int iInRow, int iPool)
	{
		GameObject window = MakeRect(strName, parent, fX, fY, fWidth, fHeight);
		// At 0.002 scale, the 600-unit-wide lists come out 1.2 units wide.
		window.transform.localScale = new Vector3(0.002f, 0.002f, 0.002f);
		window.layer = LayerMask.NameToLayer("ScrollRectWindowUI");
		Box(window, fWidth, fHeight, 1f);
		window.AddComponent<AntUI_Hider>();
		GameObject viewport = MakeRect("Viewport", window.transform, 0f, 0f, fWidth, fHeight);
		// The content starts with zero height, anchored and pivoted at the top centre, so items
		// are added downward from the top edge.
		RectTransform content = (RectTransform)MakeRect("Content", viewport.transform, 0f, 0f, fWidth, 0f).transform;
		content.anchorMin = content.anchorMax = new Vector2(0.5f, 1f);
		content.pivot = new Vector2(0.5f, 1f);
		content.anchoredPosition = Vector2.zero;
		// The scrollbar sits 20 units right of the window's edge. For a 600-wide list, its centre
		// is at x 320.
		GameObject scrollbarObject = MakeRect("Scrollbar Vertical", window.transform, fWidth * 0.5f + 20f, 0f, 30f, fHeight);
		scrollbarObject.layer = iLayerUI;
		Box(scrollbarObject, 30f, fHeight, 2f);
		Scrollbar scrollbar = scrollbarObject.AddComponent<Scrollbar>();
		ScrollRect scrollRect = window.AddComponent<ScrollRect>();
		scrollRect.content = content;
		scrollRect.verticalScrollbar = scrollbar;
		ScrollRectScrolling scrolling = window.AddComponent<ScrollRectScrolling>();
		scrolling.myScrollRect = scrollRect;
		// fScrollSensitivity is private, so it is set by reflection. If the field is absent,
		// GetField returns null and SetValue throws.
		typeof(ScrollRectScrolling).GetField("fScrollSensitivity", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(scrolling, 50f);
		// The value is ignored; ScrollBarChangeValue reads the scrollbar state itself.
		scrollbar.onValueChanged.AddListener(fValue => scrolling.ScrollBarChangeValue());
		ScrollViewObjectManager manager = window.AddComponent<ScrollViewObjectManager>();
		manager.objectPrefab = prefab;
		manager.contentParent = content;
		manager.iHowManyObjectsInRow = iInRow;
		// Items are placed with 20-unit gaps on both axes and a 20-unit gap above the first row.
		manager.fOffsetX = 20f;
		manager.fOffsetY = 20f;
		manager.fStartOffsetY = 20f;
		manager.iObjectBufforSize = iPool;
		return manager;
	}

	// ---- plain makers ----

	static GameObject Make(string strName, Transform parent, float fX = 0f, float fY = 0f, float fZ = 0f)
	{
		GameObject go = new GameObject(strName);
		// Passing false keeps the new object's local values, so the localPosition set next is
		// relative to the parent.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(fX, fY, fZ);
		return go;
	}

	static GameObject MakeRect(string strName, Transform parent, float fX, float fY, float fWidth, float fHeight)
	{
		// The RectTransform is given at construction, so the cast below always succeeds.
		GameObject go = new GameObject(strName, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		((RectTransform)go.transform).sizeDelta = new Vector2(fWidth, fHeight);
		go.transform.localPosition = new Vector3(fX, fY, 0f);
		return go;
	}

	static BoxCollider Box(GameObject go, float fWidth, float fHeight, float fDepth)
	{
		// The box is centred on the object and sized in its local units.
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(fWidth, fHeight, fDepth);
		return box;
	}

	Renderer Render(GameObject go, string strTexture)
	{
		MeshRenderer renderer = go.AddComponent<MeshRenderer>();
		// Every call creates a new material named after the object, so changing one object's
		// sharedMaterial texture affects no other.
		renderer.sharedMaterial = new Material(Shader.Find("Unlit/Texture")) { name = go.name };
		// A null name leaves the material without placeholder art.
		if (strTexture != null)
		{
			renderer.sharedMaterial.mainTexture = Placeholder(strTexture);
		}
		return renderer;
	}

	// Something to see, that the pointer can't hit.
	GameObject Picture(string strName, Transform parent, float fX, float fY, float fZ)
	{
		// No collider and no layer change, unlike Quad.
		GameObject go = Make(strName, parent, fX, fY, fZ);
		Render(go, null);
		return go;
	}

	// Something the pointer can hit: a box on the UI layer, showing the art named after it.
	GameObject Quad(string strName, Transform parent, float fX, float fY, float fWidth, float fHeight, string strTag = null)
	{
		// z is always 0 here; callers that need depth reset localPosition afterwards.
		GameObject go = Make(strName, parent, fX, fY, 0f);
		Render(go, strName);
		// The box is 0.02 deep, and the object goes on the UI layer.
		Box(go, fWidth, fHeight, 0.02f);
		go.layer = iLayerUI;
		// The tag changes only when one is given; otherwise the object keeps its default tag.
		if (strTag != null)
		{
			go.tag = strTag;
		}
		return go;
	}

	GameObject Icon(string strName, Transform parent, float fX, float fY, float fWidth, float fHeight)
	{
		// Quad already supplies the art, box and layer, so an Icon differs only in its
		// IconActiveState.
		GameObject go = Quad(strName, parent, fX, fY, fWidth, fHeight);
		go.AddComponent<IconActiveState>();
		return go;
	}

	static GameObject Label(string strName, Transform parent, float fX, float fY, string strText)
	{
		// The text sits 0.01 in front of its parent's plane. It gets no collider and keeps its
		// default layer, so the pointer does not hit it.
		GameObject go = Make(strName, parent, fX, fY, -0.01f);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<TextMesh>().text = strText;
		return go;
	}
}
