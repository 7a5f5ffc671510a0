/*
 * Builds a fresh CinemaScene per test under a temp root and drives it with text commands (aim,
 * key, wait, gui), then checks sceneries, seats, sphere settings, the saved options file, the void
 * screen icons, head tracking, the Oculus entitlement countdown, the media sample screen and
 * self-running components. Start must run before Run, Click, Find or Saved, since they all go
 * through the scene field, and a second Start replaces that scene. Every command writes into one
 * shared output, so NoFaults at a test's end covers all commands since construction, restarts
 * included. Dispose clears the LAN share variable and removes the temp root.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.XR;
using Xunit;

public class SceneryTests : IDisposable
{
	/// <summary>
	/// Scenery roots that Sceneries() filters by activeSelf; the order here is the order of the
	/// returned array.
	/// </summary>
	static readonly string[] strSceneries = { "Cinema", "Void", "Batman", "Pool", "Morgue", "Sphere360", "Sphere180" };
	/// <summary>
	/// A new GUID per test instance gives each test its own data directory, so an options file
	/// saved in one test is never loaded by another.
	/// </summary>
	readonly string strRoot = Path.Combine(Path.GetTempPath(), "scenery_" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Kept for the whole test and never cleared, so output from before a Shutdown and restart
	/// still reaches NoFaults.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	CinemaScene scene;

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("CINEMA_LAN_SHARES", null);
		// The Exists check covers tests that fail before anything is written under the root.
		if (Directory.Exists(strRoot)) Directory.Delete(strRoot, true);
	}

	/// <summary>
	/// Null eEngine and strApp are passed straight into Options; the wait lets startup finish
	/// before any command runs.
	/// </summary>
	void Start(VR_System_Type.ESystemType eSystem = VR_System_Type.ESystemType.STEAM_VR, MediaPlayerCtrl.EMediaPlayerType? eEngine = null, string strApp = null)
	{
		scene = CinemaScene.Build(new CinemaScene.Options { strDataPath = Path.Combine(strRoot, "data"), eSystemType = eSystem, eMediaPlayerType = eEngine, strAppPath = strApp });
		scene.Wait(scene.options.fStartTime);
	}

	void Run(params string[] strLines)
	{
		// Lines run in order, each through scene.Execute, with their messages appended to the
		// shared output.
		foreach (string strLine in strLines) scene.Execute(strLine, output);
	}

	void Click(params string[] strTargets)
	{
		// A target may carry two numbers after its name, such as "Rotation 0.25 0", which pass
		// through unchanged in the aim command.
		foreach (string strTarget in strTargets) Run("aim " + strTarget, "key Return");
	}

	// The void scenery chosen, its window closed and the remote hidden.
	void ShowVoidScreen()
	{
		Start();
		Run("key Return");
		Click("SelectScenery", "VoidScenery");
		Run("key Backspace", "key Backspace");
	}

	/// <summary>
	/// Degrees between two rotations from 2·acos(|dot|); Abs treats q and −q as one rotation, and
	/// Min keeps rounding above 1 from making acos NaN. Example: identity against 90° about y gives
	/// dot ≈ 0.7071, acos ≈ 0.7854 rad, doubled 1.5708 rad, which is 90°.
	/// </summary>
	static float Angle(Quaternion a, Quaternion b) { return (float)(2.0 * Math.Acos(Math.Min(1.0, Math.Abs(Quaternion.Dot(a, b)))) * 180.0 / Math.PI); }
	GameObject Find(string strName) { return scene.Find(strName); }
	bool IsOn(string strIcon) { return Find(strIcon).GetComponent<IconActiveState>().IsActive(); }
	/// <summary>
	/// Only an object's own activeSelf flag counts here, not whether its parents are active.
	/// </summary>
	string[] Sceneries() { return strSceneries.Where(strName => Find(strName).activeSelf).ToArray(); }
	/// <summary>
	/// File lines joined by spaces, so "0 5 6 7 4 6 0" means a seven-line file.
	/// </summary>
	string Saved() { return string.Join(" ", File.ReadAllLines(Path.Combine(strRoot, "data", "cinemaOptions3_3"))); }

	void NoFaults()
	{
		Assert.DoesNotContain("nothing shown", output.ToString());
		Assert.DoesNotContain("error:", output.ToString());
		Assert.Empty(EngineHost.Exceptions);
	}

	void Movie(string strPath, string strSize)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(strPath));
		// A 2 s, 10 fps test pattern at the given size; the output path is quoted, and WaitForExit
		// makes sure the file is complete before the scene is built.
		Process.Start(new ProcessStartInfo("ffmpeg", "-loglevel error -f lavfi -i testsrc=duration=2:size=" + strSize + ":rate=10 -pix_fmt yuv420p \"" + strPath + "\"") { UseShellExecute = false }).WaitForExit();
	}

	[Fact]
	public void SceneriesSeatsAndSwapEyesChosenByPointer()
	{
		Start();
		Run("key Return");
		Click("SelectScenery");
		foreach (var choice in new[] { ("BatmanScenery", "Batman"), ("BoatScenery", "Pool"), ("VoidScenery", "Void"), ("MorgueScenery", "Morgue"), ("CinemaScenery", "Cinema") })
		{
			Click(choice.Item1);
			Assert.Equal(new[] { choice.Item2 }, Sceneries());
			// The ?. skips shown objects that have no Renderer, so the check only needs one object
			// drawing with the movie screen's material.
			Assert.Contains(scene.ShownObjects(), go => go.GetComponent<Renderer>()?.sharedMaterial == Find("MovieScreen").GetComponent<Renderer>().sharedMaterial);
			// The high seat is hidden only while the Morgue scenery is on.
			Assert.Equal(choice.Item2 != "Morgue", Find("HighSeatPosition").activeSelf);
		}
		Transform rig = Find("MenuAndCameras").transform;
		foreach (var seat in new[] { ("LowSeatPosition", -0.4f), ("HighSeatPosition", 0.4f), ("MiddleSeatPosition", 0f) })
		{
			Click(seat.Item1);
			// Seats move the rig to y −0.4, 0.4 and 0, compared to three decimals.
			Assert.Equal(seat.Item2, rig.localPosition.y, 3);
			Assert.Equal(new[] { seat.Item1 }, new[] { "LowSeatPosition", "MiddleSeatPosition", "HighSeatPosition" }.Where(IsOn).ToArray());
		}

		Run("key Backspace", "aim MoviePlayOptions", "key Return", "aim SwapEyeOption", "key Return");
		Assert.Equal(1f, Find("MovieScreen").GetComponent<Renderer>().sharedMaterial.GetFloat("_Swap"));
		// The pointer is still on SwapEyeOption, so this second Return toggles _Swap back to 0.
		Run("key Return");
		Assert.Equal(0f, Find("MovieScreen").GetComponent<Renderer>().sharedMaterial.GetFloat("_Swap"));
		NoFaults();
	}

	[Fact]
	public void SpheresSetTheImageTypeAndKeepTheirOwnSliderSettings()
	{
		Start();
		Run("key Return");
		Click("SelectScenery", "VoidScenery", "360_View", "360MovieType");
		Material material = Find("Sphere360").GetComponent<Renderer>().sharedMaterial;
		Transform sphere360 = Find("Sphere360").transform, sphere180 = Find("Sphere180").transform;
		Assert.Equal(new[] { "Sphere360" }, Sceneries());
		Assert.Equal(0f, material.GetFloat("_ImageType"));

		// A hit a quarter right of a slider's middle sets three quarters of its range.
		Click("SphereSettings", "Rotation 0.25 0", "Tilt -0.25 0", "Distance 0.4 0");
		// Unity reports euler angles in [0, 360), so the windows of ±3° around 270 and 315 are
		// checked that way; 315 is a tilt of −45°.
		Assert.InRange(sphere360.localEulerAngles.y, 267f, 273f);
		Assert.InRange(sphere360.localEulerAngles.x, 312f, 318f);
		Assert.InRange(sphere360.localPosition.z, 0.43f, 0.47f);

		Click("180MovieType");
		Assert.Equal(new[] { "Sphere180" }, Sceneries());
		Assert.Equal(1f, material.GetFloat("_ImageType"));
		// The 180 sphere shows its own slider at 0, not the 360 sphere's setting.
		Assert.Equal(0f, scene.Get<SphereConfigurationManager>().rotationSlider.mySlider.value);
		Click("Rotation -0.25 0");
		Assert.InRange(sphere180.localEulerAngles.y, 87f, 93f);

		Click("360MovieType");
		// Back on 360, the earlier rotation and tilt are still in place.
		Assert.InRange(sphere360.localEulerAngles.y, 267f, 273f);
		Assert.InRange(sphere360.localEulerAngles.x, 312f, 318f);

		Click("Reset");
		Assert.Equal(0f, Angle(Quaternion.identity, sphere360.localRotation), 2);
		Assert.Equal(0f, sphere360.localPosition.z, 3);

		// Closing the sphere choices goes back to the scenery before the spheres.
		Click("360_View");
		Assert.Equal(new[] { "Void" }, Sceneries());
		Assert.False(Find("SphereTypes").activeSelf);
		NoFaults();
	}

	[Fact]
	public void CinemaOptionsChosenSavedAndLoadedAfterARestart()
	{
		Start(eEngine: MediaPlayerCtrl.EMediaPlayerType.E_EASY_MOVIE);
		// A first start with no options file writes the defaults as seven lines.
		Assert.Equal("0 5 6 7 4 6 0", Saved());
		Run("key Return");
		Click("cinemaOptions", "Drift_3", "Gamma_7", "Volume_2", "AdvancedButton");
		Assert.False(Find("NormalOptions").activeSelf);
		Assert.True(Find("AdvancedOptions").activeSelf);
		Click("Distortion_3", "IPD_6", "FOV_2", "Aspect_1");
		// Line order is drift, gamma, volume, distortion, IPD, FOV, aspect, matching the icons:
		// Drift_3 Gamma_7 Volume_2 Distortion_3 IPD_6 FOV_2 Aspect_1 become "3 7 2 3 6 2 1".
		Assert.Equal("3 7 2 3 6 2 1", Saved());
		Assert.Equal(1.4f, SetAVGColor.fGammaLevel, 3);
		Assert.Equal(3f, scene.Get<CardboardHead>().GetDriftCorrectionStrength());
		Assert.Equal(40f, Find("EasyMoviePlayer").GetComponent<EasyMovieMediaPlayerCtrl>().fVolume, 3);
		Assert.Equal(80f, Find("SteamHead").GetComponent<Camera>().fieldOfView);

		Click("restoreDefault");
		// Pressed while the advanced page is shown, restoreDefault resets only the last four
		// values; drift, gamma and volume stay 3 7 2.
		Assert.Equal("3 7 2 7 4 6 0", Saved());
		Assert.Equal(110f, Find("SteamHead").GetComponent<Camera>().fieldOfView);

		scene.Shutdown();
		// fGammaLevel is static and would survive the restart, so it is reset here; the 1.4 read
		// later must then come from the loaded file.
		SetAVGColor.fGammaLevel = 1f;
		Start(eEngine: MediaPlayerCtrl.EMediaPlayerType.E_EASY_MOVIE);
		Run("key Return");
		Click("cinemaOptions");
		Assert.All(new[] { "Drift_3", "Gamma_7", "Volume_2", "Distortion_7", "IPD_4", "FOV_6", "Aspect_0" }, strIcon => Assert.True(IsOn(strIcon), strIcon));
		Assert.Equal(1.4f, SetAVGColor.fGammaLevel, 3);
		Assert.Equal(3f, scene.Get<CardboardHead>().GetDriftCorrectionStrength());
		Assert.Equal(40f, Find("EasyMoviePlayer").GetComponent<EasyMovieMediaPlayerCtrl>().fVolume, 3);
		Assert.Equal(110f, Find("SteamHead").GetComponent<Camera>().fieldOfView);
		NoFaults();
	}

	// Lines missing at the end of the saved file load as 0; loading writes nothing.
	[Fact]
	public void OptionsLoadedFromAShortFile()
	{
		Directory.CreateDirectory(Path.Combine(strRoot, "data"));
		File.WriteAllText(Path.Combine(strRoot, "data", "cinemaOptions3_3"), "2\n3\n");
		Start(eEngine: MediaPlayerCtrl.EMediaPlayerType.E_EASY_MOVIE);
		// Still two lines: loading the short file leaves it as written.
		Assert.Equal("2 3", Saved());
		Assert.All(new[] { "Drift_2", "Gamma_3", "Volume_0", "Distortion_0", "IPD_0", "FOV_0", "Aspect_0" }, strIcon => Assert.True(IsOn(strIcon), strIcon));
		// Gamma step 3 gives 0.6 here and step 7 gives 1.4 in the test above, 0.2 per step; volume
		// step 2 gave 40 and step 0 gives 0.
		Assert.Equal(0.6f, SetAVGColor.fGammaLevel, 3);
		Assert.Equal(2f, scene.Get<CardboardHead>().GetDriftCorrectionStrength());
		Assert.Equal(0f, Find("EasyMoviePlayer").GetComponent<EasyMovieMediaPlayerCtrl>().fVolume);
		Assert.Empty(EngineHost.Exceptions);
	}

	// The rig moves by the chosen seat anchor's negated offset; a new scenery keeps the chosen
	// height, the void keeps the seat, the morgue places the rig though its seat icons are hidden.
	[Fact]
	public void SeatOffsetsFollowTheSceneryAndKeepTheChosenHeight()
	{
		Start();
		Find("BatmanSeatHigh").transform.localPosition = new Vector3(0f, 1.2f, -3f);
		Find("BoatSeatHigh").transform.localPosition = new Vector3(1f, 0.5f, 2f);
		Find("MorgueSeatHigh").transform.localPosition = new Vector3(0f, -0.8f, 0f);
		Transform rig = Find("MenuAndCameras").transform;
		Run("key Return");
		Click("SelectScenery", "LowSeatPosition");
		// Choosing the low seat first puts the rig at y −0.4.
		Assert.Equal(new Vector3(0f, -0.4f, 0f), rig.localPosition);
		// Each expected position is the negated anchor set above: Boat (1, 0.5, 2) gives (−1,
		// −0.5, −2), and Void repeats the Boat position.
		foreach (var seat in new[] { ("BatmanScenery", new Vector3(0f, -1.2f, 3f)), ("BoatScenery", new Vector3(-1f, -0.5f, -2f)), ("VoidScenery", new Vector3(-1f, -0.5f, -2f)), ("MorgueScenery", new Vector3(0f, 0.8f, 0f)) })
		{
			Click(seat.Item1);
			Assert.Equal(seat.Item2, rig.localPosition);
		}
		NoFaults();
	}

	[Fact]
	public void VoidScreenScaledAndGrabbedByItsIcons()
	{
		ShowVoidScreen();
		Transform screen = Find("VoidScreen").transform;
		Material icon = Find("VoidScreenScaleChange").GetComponent<Renderer>().material;

		// Held on the scale icon, the screen grows while the pointer is below the icon, shrinks while above.
		Run("aim VoidScreenScaleChange", "key Return down");
		Assert.Equal("activeTexture", icon.mainTexture.name);
		Run("aim VoidScreenGrab 0 -0.5", "wait 0.5", "key Return up");
		float fGrown = screen.localScale.x;
		// Half a unit below the grab icon for 0.5 s must grow the screen past 1.05, and never past
		// the 1.8 limit.
		Assert.InRange(fGrown, 1.05f, 1.8f);
		Assert.Equal("inactiveTexture", icon.mainTexture.name);
		Run("aim VoidScreenScaleChange", "key Return down", "aim VoidScreenGrab 0 0.5", "wait 0.5", "key Return up");
		Assert.InRange(screen.localScale.x, 0.2f, fGrown - 0.05f);

		// Held on the grab icon, the screen follows the pointer; released, it stays there.
		Vector3 vBefore = screen.position;
		Run("aim VoidScreenGrab", "key Return down");
		// While held, the screen is parented to the controller and moves with it; on release it
		// goes back under Void.
		Assert.Equal("VRController", screen.parent.name);
		// This aim's messages are dropped, so they never reach NoFaults.
		scene.Execute("aim VoidScreenScaleChange", TextWriter.Null);
		Run("key Return up");
		Assert.Equal("Void", screen.parent.name);
		Assert.True((screen.position - vBefore).magnitude > 0.3f);
		NoFaults();
	}

	// A pointer swept far past the scale icon stops the screen at 1.8 and 0.2 of its size; the
	// idle icon shrinks as the pointer turns away from it.
	[Fact]
	public void VoidScreenScaleStaysWithinItsLimits()
	{
		ShowVoidScreen();
		Transform screen = Find("VoidScreen").transform, icon = Find("VoidScreenScaleChange").transform, pointer = scene.GetPointer();
		// Pointing along +x turns the pointer away from the icon, and the idle icon must then
		// shrink to between 0.4 and 0.9.
		pointer.rotation = Quaternion.LookRotation(Vector3.right);
		scene.Step(2);
		Assert.InRange(icon.localScale.x, 0.4f, 0.9f);

		Run("aim VoidScreenScaleChange", "key Return down");
		// Once held, the icon is back at full scale 1.
		Assert.Equal(1f, icon.localScale.x, 3);
		Vector3 vStart = icon.position;
		foreach (float fStep in new[] { -0.02f, 0.02f })
		{
			// Each sweep moves the aim point 150 steps of 0.02, three units below the icon and
			// then three units above, and the scale is checked to stay inside [0.2, 1.8] on every
			// frame.
			for (int i = 1; i <= 150; i++)
			{
				pointer.rotation = Quaternion.LookRotation(vStart + Vector3.up * (fStep * i) - pointer.position);
				scene.Step();
				Assert.InRange(screen.localScale.x, 0.2f, 1.8f);
			}
			// After the downward sweep the screen should sit near the upper limit (1.6–1.8), and
			// after the upward sweep near the lower one (0.2–0.4).
			Assert.InRange(screen.localScale.x, fStep < 0 ? 1.6f : 0.2f, fStep < 0 ? 1.8f : 0.4f);
		}
		Run("key Return up");
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void RecenterAndLocksShowTheirInfoAndCountDown()
	{
		Start(VR_System_Type.ESystemType.CARDBOARD);
		GameObject info = Find("CameraRecenterObject");
		Transform head = Find("CardboardHead").transform;
		// Read before recentering, so the check below confirms exactly one recenter took place.
		int iRecenters = InputTracking.iRecenterCount;
		Run("aim cinemaOptions", "wait 1", "aim Recenter", "wait 1");
		Assert.True(info.activeSelf);
		Assert.Equal("VRHead", info.transform.parent.name);
		// The countdown digits come from a texture whose name starts with numberTextures.
		Assert.StartsWith("numberTextures", Find("NumberObject").GetComponent<Renderer>().material.mainTexture.name);
		Run("wait 3");
		Assert.False(info.activeSelf);
		Assert.Equal(iRecenters + 1, InputTracking.iRecenterCount);

		// Lock: the view holds still after the countdown until the head rolls past 30 degrees.
		Run("aim cinemaOptions", "wait 1", "aim SelectScenery", "wait 1", "aim cinemaOptions", "wait 1", "aim Lock", "wait 1");
		Assert.True(info.activeSelf);
		Assert.True(Find("CameraRollUnlockObject").activeSelf);
		Run("wait 4");
		Assert.False(info.activeSelf);
		Assert.False(Find("CameraRollUnlockObject").activeSelf);
		Quaternion view = head.localRotation;
		Cardboard.SDK.SetHeadOrientation(Quaternion.Euler(0f, 40f, 0f));
		scene.Step(3);
		// Locked, a 40° yaw of the pose moves the view by under half a degree.
		Assert.InRange(Angle(view, head.localRotation), 0f, 0.5f);
		// The 45° roll passes the 30° threshold; after it, the check expects the view about 30°
		// from the held view.
		Cardboard.SDK.SetHeadOrientation(Quaternion.Euler(0f, 40f, 45f));
		scene.Step(3);
		Cardboard.SDK.SetHeadOrientation(Quaternion.Euler(0f, 70f, 0f));
		scene.Step(3);
		Assert.InRange(Angle(view, head.localRotation), 29.5f, 30.5f);

		// LockRecenter: the view turns to straight ahead and holds there.
		Run("aim cinemaOptions", "wait 1", "aim SelectScenery", "wait 1", "aim cinemaOptions", "wait 1", "aim LockRecenter", "wait 5");
		Cardboard.SDK.SetHeadOrientation(Quaternion.Euler(10f, 20f, 0f));
		scene.Step(3);
		Assert.InRange(Angle(Quaternion.identity, head.localRotation), 0f, 0.5f);
		NoFaults();
	}

	// The head follows the pose; a roll past 60 degrees recenters the yaw; a slow drift moves the
	// view until the drift option is on and the head has been still.
	[Fact]
	public void CardboardHeadTracksResetsOnRollAndRemovesDrift()
	{
		Start(VR_System_Type.ESystemType.CARDBOARD);
		Transform head = Find("CardboardHead").transform;
		Cardboard.SDK.SetHeadOrientation(Quaternion.Euler(10f, 30f, 0f));
		scene.Step(2);
		Assert.InRange(Angle(Quaternion.Euler(10f, 30f, 0f), head.localRotation), 0f, 0.5f);
		// A 70° roll passes 60° and recenters the yaw, so going back to yaw 30 with no roll leaves
		// the head at identity.
		Cardboard.SDK.SetHeadOrientation(Quaternion.Euler(5f, 30f, 70f));
		scene.Step();
		Cardboard.SDK.SetHeadOrientation(Quaternion.Euler(0f, 30f, 0f));
		scene.Step();
		Assert.InRange(Angle(Quaternion.identity, head.localRotation), 0f, 0.5f);

		Func<float> drift = () =>
		{
			Vector3 vPose = Cardboard.SDK.HeadPose.Orientation.eulerAngles;
			Quaternion view = head.localRotation;
			// 60 frames at 0.05° each add 3° of slow yaw, which is why the uncorrected result is
			// expected in [2.5, 3.5].
			for (int i = 1; i <= 60; i++)
			{
				Cardboard.SDK.SetHeadOrientation(Quaternion.Euler(vPose.x, vPose.y + 0.05f * i, vPose.z));
				scene.Step();
			}
			return Angle(view, head.localRotation);
		};
		Assert.InRange(drift(), 2.5f, 3.5f);
		// The extra wait gives the head time to stay still before the drift correction takes
		// effect.
		Run("aim cinemaOptions", "wait 1", "aim Drift_3", "wait 1", "wait 2");
		Assert.Equal(3f, scene.Get<CardboardHead>().GetDriftCorrectionStrength());
		Assert.InRange(drift(), 0f, 0.5f);
		NoFaults();
	}

	// OculusRenderScale sets 72 Hz when a rate in [72, 90) is offered.
	[Fact]
	public void OculusEntitlementIsRefusedCountsDownAndQuits()
	{
		// 90 Hz is offered along with 72, so the scale code is expected to set 72 Hz.
		OVRManager.display = new OVRDisplay { displayFrequenciesAvailable = new[] { 60f, 72f, 90f }, displayFrequency = 90f };
		XRSettings.eyeTextureResolutionScale = 1f;
		scene = CinemaScene.Build(new CinemaScene.Options { strDataPath = Path.Combine(strRoot, "data"), eSystemType = VR_System_Type.ESystemType.OCULUS });
		scene.Run(new StringReader("show\nwait 4\nshow\nwait 10\nshow\n"), output);
		string[] strShows = output.ToString().Split('\n').Where(strLine => strLine.StartsWith("EntitlementCheckText")).ToArray();
		// Only two of the three shows print the entitlement text, and the quit is expected between
		// 8.5 and 9 s of scene time.
		Assert.Equal(2, strShows.Length);
		Assert.Equal("EntitlementCheckText: Oculus Entitlement Checking...", strShows[0].Trim());
		Assert.Contains("Oculus Entitlement check failed. \\nClosing Game in: ", strShows[1]);
		Assert.True(scene.bFinished && EngineHost.bQuit);
		Assert.InRange(Time.time, 8.5f, 9f);
		Assert.EndsWith("Closing Game in: 0 sec", Find("EntitlementCheckText").GetComponent<TextMesh>().text);
		Assert.Equal(1.3f, XRSettings.eyeTextureResolutionScale);
		Assert.Equal(72f, OVRManager.display.displayFrequency);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void SampleScreenBrowsesLoadsAndPlays()
	{
		string strShare = Path.Combine(strRoot, "share"), strApp = Path.Combine(strRoot, "app");
		Movie(Path.Combine(strShare, "clip.mp4"), "160x120");
		Movie(Path.Combine(strShare, "sub", "other.mp4"), "160x120");
		Movie(Path.Combine(strApp, "StreamingAssets", "EasyMovieTexture.mp4"), "96x64");
		Environment.SetEnvironmentVariable("CINEMA_LAN_SHARES", "movies=" + strShare);
		Start(strApp: strApp);
		MedaiPlayerSampleGUI sample = scene.Get<MedaiPlayerSampleGUI>();
		// Titles from the local discoverer, joined by spaces in listed order.
		Func<string> listed = () => string.Join(" ", sample.localDiscoverer.GetMedias().Select(media => media.strTitle));

		Run("gui Browse Network Dirs #2", "wait 1");
		Assert.Equal("movies", string.Join(" ", sample.networkDiscoverer.GetMedias().Select(media => media.strTitle)));
		Run("gui Browse Network Dirs", "wait 1");
		Assert.Equal("movies", listed());
		Run("gui movies", "wait 1");
		// Folders and files of the share are listed together: clip.mp4 and the sub folder.
		Assert.Equal("clip.mp4 sub", listed());
		Run("gui sub", "wait 1");
		Assert.Equal("other.mp4", listed());
		Run("gui movies", "wait 1");
		Assert.Equal("clip.mp4 sub", listed());

		Run("gui clip.mp4", "gui Play", "wait 1");
		Assert.Contains("Width: 160 Height: 120", GUI.DrawnTexts);
		Assert.False(sample.m_bFinish);
		// The 2 s clip has finished after two more seconds, which sets m_bFinish.
		Run("wait 2");
		Assert.True(sample.m_bFinish);
		// Load plays the 96×64 sample movie written under the app's StreamingAssets.
		Run("gui Load", "wait 0.5");
		Assert.Contains("Width: 96 Height: 64", GUI.DrawnTexts);
		Assert.False(sample.m_bFinish);
		NoFaults();
	}

	[Fact]
	public void ComponentsThatRunByThemselvesDoTheirWork()
	{
		Start();
		Find("SteamHead").transform.localPosition = new Vector3(2f, 0f, 0f);
		// The FPS display starts hidden; the app shows it on the fifth click of a favourite's star.
		Camera.main.GetComponentInChildren<FPSShower>(true).gameObject.SetActive(true);
		Run("wait 2");
		// The FPS text must read 29–31 after two seconds.
		Assert.InRange(int.Parse(Find("FPS").GetComponent<TextMesh>().text), 29, 31);
		Assert.False(Find("CameraSBS1").activeSelf);
		Assert.InRange(Find("SubtitleText").transform.eulerAngles.y, 344f, 347f);
		Assert.Equal(TransparencySortMode.Orthographic, Find("SteamHead").GetComponent<Camera>().transparencySortMode);
		Assert.Equal(100, Find("ThumbnailCamera").GetComponent<Camera>().targetTexture.width);
		Assert.Equal(32, Find("AvgColorCamera").GetComponent<Camera>().targetTexture.width);
		// After the camera renders, the colour source is blitted through its material.
		BlitColorPostRender blit = Find("AvgColorCamera").GetComponent<BlitColorPostRender>();
		blit.sourceTex = new Texture2D(4, 4);
		blit.matToUse = new Material((Shader)null);
		Run("wait 0.1");
		Assert.Same(blit.sourceTex, blit.matToUse.mainTexture);
		Assert.Contains(((double)Time.time).ToString(), GUI.DrawnTexts);
		// 0.0333 is about 1/30 s, in line with the FPS reading near 30.
		Assert.Contains(GUI.DrawnTexts, strText => strText.StartsWith("0.0333"));

		Run("key Return");
		Click("SelectScenery", "360_View", "360MovieType");
		// Only the first uv of the 360 sphere's mesh is checked.
		Assert.Equal(new Vector2(1f, 0f), Find("Sphere360").GetComponent<MeshFilter>().sharedMesh.uv[0]);
		NoFaults();
	}
}
