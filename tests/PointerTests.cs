using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using EWindow = GUIWindowManager.EWindowType;
using ESystem = VR_System_Type.ESystemType;

// The pointer on each system's input path (accept key, gaze dwell, controller trigger),
// menu and back, the remote's panels, the virtual keyboard and the list scrolling and paging.
public class PointerTests : IDisposable
{
	readonly string strRoot = Path.Combine(Path.GetTempPath(), "pointer_" + Guid.NewGuid().ToString("N"));
	CinemaScene scene;

	public PointerTests()
	{
		Directory.CreateDirectory(Path.Combine(strRoot, "ext"));
		Environment.SetEnvironmentVariable("CINEMA_EXT_DIR", Path.Combine(strRoot, "ext"));
	}

	public void Dispose()
	{
		foreach (string strSetting in new[] { "CINEMA_EXT_DIR", "CINEMA_LAN_SHARES" })
		{
			Environment.SetEnvironmentVariable(strSetting, null);
		}
		try { Directory.Delete(strRoot, true); } catch (IOException) { }
	}

	void Start(ESystem eSystem = ESystem.STEAM_VR)
	{
		scene = CinemaScene.Build(new CinemaScene.Options { strDataPath = Path.Combine(strRoot, "data"), eSystemType = eSystem });
		scene.Wait(scene.options.fStartTime);
	}

	string Do(string strCommands)
	{
		StringWriter output = new StringWriter();
		foreach (string strLine in strCommands.Split('\n'))
		{
			scene.Execute(strLine, output);
		}
		Assert.False(Regex.IsMatch(output.ToString(), "nothing shown|out of reach| is behind |error:|unknown|no button"), output.ToString());
		return output.ToString();
	}

	static string Type(string strKeys)
	{
		StringBuilder commands = new StringBuilder();
		foreach (string strKey in strKeys.Split(' '))
		{
			commands.Append("aim " + strKey + "\nkey Return\n");
		}
		return commands.ToString();
	}

	static EWindow Window { get { return GUIWindowManager.instance.GetCurrentWindowType(); } }

	bool Shown(string strName) { return scene.ShownObjects().Any(go => go.name == strName); }

	string SearchText { get { return scene.Find("SearchText").GetComponent<TextMesh>().text; } }

	// Gamepad systems: an accept input (Return, Space, JoystickButton0 and mouse0 alike) chooses the
	// pointed item; dwelling on it does nothing.
	[Fact]
	public void AcceptInputChoosesThePointedItemOnGamepadSystems()
	{
		Start();
		Do("key Backspace\naim SearchObj\nwait 1.5");
		Assert.Equal(EWindow.EPOSTER_WINDOW, Window);
		Do("key JoystickButton0");
		Assert.Equal(EWindow.ESEARCH_WINDOW, Window);
		Assert.True(Shown("KeyboardObject"));
		Assert.False(Shown("PosterWindow"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// Cardboard and Daydream choose by gaze dwell alone.
	[Fact]
	public void GazeDwellChoosesTheItem()
	{
		Start(ESystem.DAYDREAM);
		Assert.True(Shown("RemoteObjectsLookDown"));
		Do("aim ChooseMovieOption\nwait 0.2");
		Assert.Equal(EWindow.ENONE_WINDOW, Window);
		Do("wait 1");
		Assert.Equal(EWindow.EPOSTER_WINDOW, Window);
		Assert.True(scene.Get<RemoteOptionsFade>().IsChooseMovieOptionActive());
		PointerAnim pointer = scene.Get<PointerAnim>();
		Assert.Equal(pointer.normalPointer, pointer.GetComponent<Renderer>().material.mainTexture);
		Assert.Empty(EngineHost.Exceptions);
	}

	// A new target starts its own dwell: the half-loaded one neither fires on it nor gets chosen.
	[Fact]
	public void DwellRestartsOnANewTarget()
	{
		Start(ESystem.CARDBOARD);
		Do("aim MoviePlayOptions\nwait 0.45");
		Assert.True(scene.Get<PointerAnim>().IsLoading());
		Do("aim SelectScenery\nwait 0.45");
		Assert.Equal(EWindow.ENONE_WINDOW, Window);
		Do("wait 1");
		Assert.Equal(EWindow.ESCENERYTYPE_WINDOW, Window);
		Assert.False(scene.Get<RemoteOptionsFade>().IsPlaybackOptionActive());
	}

	[Theory]
	[InlineData(ESystem.STEAM_VR)]
	[InlineData(ESystem.OCULUS)]
	[InlineData(ESystem.GEAR_VR)]
	public void TriggerChoosesThePointedItemOnControllerSystems(ESystem eSystem)
	{
		Start(eSystem);
		Do("button connect\nbutton menu\naim SearchObj\nwait 1.5");
		Assert.Equal(EWindow.EPOSTER_WINDOW, Window);
		Do("button trigger");
		Assert.Equal(EWindow.ESEARCH_WINDOW, Window);
		Assert.True(Shown("KeyboardObject"));
		// Back closes the window and shows the remote; with no window, the trigger at nothing
		// hides and shows the remote.
		Do("button back");
		Assert.Equal(EWindow.ENONE_WINDOW, Window);
		Assert.True(Shown("RemoteObjectsDontLookDown"));
		Do("button trigger");
		Assert.False(Shown("RemoteObjectsDontLookDown"));
		Do("button trigger");
		Assert.True(Shown("RemoteObjectsDontLookDown"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// Back with no window: shows the menu; in a window: closes it and shows the remote; with the
	// remote: hides it. Each back input takes a turn.
	[Fact]
	public void BackInputsCycleMenuRemoteAndNothing()
	{
		Start();
		Assert.False(Shown("RemoteObjectsDontLookDown") || Shown("RemoteObjectsLookDown"));
		Do("key Backspace");
		Assert.Equal(EWindow.EPOSTER_WINDOW, Window);
		Do("key JoystickButton1");
		Assert.Equal(EWindow.ENONE_WINDOW, Window);
		Assert.True(Shown("RemoteObjectsDontLookDown"));
		Do("key mouse1");
		Assert.False(Shown("RemoteObjectsDontLookDown"));
		Assert.Equal(EWindow.ENONE_WINDOW, Window);
		Do("key Backspace");
		Assert.Equal(EWindow.EPOSTER_WINDOW, Window);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Back from the movie-type window returns to the menu and drops the chosen movie: closing
	// the menu afterwards loads nothing.
	[Fact]
	public void BackFromMovieTypeReturnsToTheMenuWithoutPlaying()
	{
		System.Diagnostics.Process.Start("ffmpeg", "-v quiet -y -f lavfi -i testsrc=duration=1:size=160x120:rate=10 " + Path.Combine(strRoot, "ext", "clip.mp4")).WaitForExit();
		Start();
		Do("key Backspace\naim " + Path.Combine(strRoot, "ext") + "\nkey Return\nwait 1\naim clip.mp4\nkey Return\nwait 0.3");
		Assert.Equal(EWindow.EMOVIETYPE_WINDOW, Window);
		Do("key Backspace");
		Assert.Equal(EWindow.EPOSTER_WINDOW, Window);
		string strView = Do("key Backspace\nwait 0.5\nshow");
		Assert.Equal(EWindow.ENONE_WINDOW, Window);
		Assert.Contains("MovieScreen [1x1]", strView);
	}

	// The window back (the Back icon, the search's accept) leaves only the search window, to the
	// window it was opened from.
	[Fact]
	public void WindowBackLeavesTheSearchToWhereItWasOpened()
	{
		Start();
		Do("key Backspace\naim SearchObj\nkey Return\naim Back\nkey Return");
		Assert.Equal(EWindow.EPOSTER_WINDOW, Window);
		Do("aim Back\nkey Return");
		Assert.Equal(EWindow.EPOSTER_WINDOW, Window);
		Do("aim YoutubeCategory\nkey Return\nwait 0.5");
		Assert.Equal(EWindow.EYOUTUBE_WINDOW, Window);
		Do("aim SearchObj\nkey Return\naim Back\nkey Return");
		Assert.Equal(EWindow.EYOUTUBE_WINDOW, Window);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void RemotePanelsOpenTheirWindowsAndExitQuits()
	{
		Start();
		Do("key Backspace\nkey Backspace\naim ChooseMovieOption\nkey Return");
		Assert.Equal(EWindow.EPOSTER_WINDOW, Window);
		Assert.False(Shown("RemoteObjectsDontLookDown"));
		Do("key Backspace\naim MoviePlayOptions\nkey Return");
		Assert.Equal(EWindow.EMOVIEPLAYOPTIONS_WINDOW, Window);
		Assert.True(Shown("TimeBar"));
		Do("key Backspace\naim cinemaOptions\nkey Return");
		Assert.Equal(EWindow.ECINEMAOPTIONS_WINDOW, Window);
		Assert.True(Shown("NormalOptions") && !Shown("AdvancedOptions"));
		Do("aim AdvancedButton\nkey Return");
		Assert.Equal(EWindow.ECINEMAOPTIONSADVANCED_WINDOW, Window);
		Assert.True(Shown("AdvancedOptions") && !Shown("NormalOptions"));
		Do("key Backspace\naim SelectScenery\nkey Return");
		Assert.Equal(EWindow.ESCENERYTYPE_WINDOW, Window);
		Assert.True(Shown("SceneryWindow") && !Shown("NormalOptions") && !Shown("AdvancedOptions"));
		Do("key Backspace\naim Exit\nkey Return");
		Assert.Equal(EWindow.ENONE_WINDOW, Window);
		Assert.False(Shown("SceneryWindow") || Shown("RemoteObjectsDontLookDown"));
		Do("key Return\naim ExitApp\nkey Return");
		Assert.True(scene.bFinished && EngineHost.bQuit);
	}

	// A panel chosen again closes its window (its icon shows it open).
	[Fact]
	public void RemotePanelChosenAgainClosesItsWindow()
	{
		Start(ESystem.CARDBOARD);
		Do("aim MoviePlayOptions\nwait 1.2");
		Assert.Equal(EWindow.EMOVIEPLAYOPTIONS_WINDOW, Window);
		Assert.True(scene.Get<RemoteOptionsFade>().IsPlaybackOptionActive());
		Do("aim Exit\naim MoviePlayOptions\nwait 1.2");
		Assert.Equal(EWindow.ENONE_WINDOW, Window);
		Assert.False(scene.Get<RemoteOptionsFade>().IsPlaybackOptionActive());
	}

	// Exit and back close a panel's window without a click on it: its icon goes out and one click opens it again.
	[Fact]
	public void RemotePanelOpensOnTheFirstChoiceAfterExitOrBack()
	{
		Start(ESystem.CARDBOARD);
		Do("aim MoviePlayOptions\nwait 1.2\naim Exit\nwait 1.2");
		Assert.Equal("unactiveTexture", scene.Find("MoviePlayOptions").GetComponent<Renderer>().material.mainTexture.name);
		Do("aim MoviePlayOptions\nwait 1.2");
		Assert.True(Shown("TimeSlider"));
		Start();
		Do("key Backspace\nkey Backspace\naim SelectScenery\nkey Return\nkey Backspace\naim SelectScenery\nkey Return");
		Assert.Equal(EWindow.ESCENERYTYPE_WINDOW, Window);
	}

	[Fact]
	public void ShiftSwitchesCaseAndBackspaceAndSpaceEdit()
	{
		Start();
		Do("key Backspace\naim SearchObj\nkey Return\n" + Type("shift"));
		Assert.True(Shown("KeyboardShift") && !Shown("KeyboardNormal"));
		Do(Type("Q shift x space"));
		Assert.True(Shown("KeyboardNormal") && !Shown("KeyboardShift"));
		Assert.Equal("Qx ", SearchText);
		// A pressed key shrinks for a moment.
		Transform key = scene.Find("space").transform;
		Assert.True(key.localScale.x < 1f);
		Do("wait 0.3");
		Assert.Equal(Vector3.one, key.localScale);
		Do(Type("backspace backspace"));
		Assert.Equal("Q", SearchText);
		Do(Type("backspace backspace"));
		Assert.Equal(string.Empty, SearchText);
		Assert.Empty(EngineHost.Exceptions);
	}

	// The keyboard types into the chosen field and goes on from that field's text; its accept
	// logs in, and the search left open before ignores it.
	[Fact]
	public void KeyboardFillsTheUserDialogFieldsAndTheSearchIgnoresItsAccept()
	{
		Directory.CreateDirectory(Path.Combine(strRoot, "share", "Movies"));
		Environment.SetEnvironmentVariable("CINEMA_LAN_SHARES", "Box=" + Path.Combine(strRoot, "share") + "|bob|pw1");
		Start();
		Do("key Backspace\naim SearchObj\nkey Return\nkey Backspace\nkey Backspace\nkey Backspace\naim LanCategory\nkey Return\nwait 2\naim Box\nkey Return\nwait 1");
		Assert.Equal(EWindow.EUSERDIALOG_WINDOW, Window);
		Do("aim Username\nkey Return\n" + Type("b o") + "aim Password\nkey Return\n" + Type("p w 1") + "aim Username\nkey Return\n" + Type("b"));
		Assert.StartsWith("bob", scene.Find("UsernameText").GetComponent<TextMesh>().text);
		Assert.StartsWith("pw1", scene.Find("PasswordText").GetComponent<TextMesh>().text);
		string strView = Do("aim accept\nkey Return\nwait 2\nshow");
		Assert.Equal(EWindow.EPOSTER_WINDOW, Window);
		Assert.Contains("Text: Movies", strView);
		Assert.DoesNotContain("LoadingGameObject", strView);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Lists 15 folders, more than the window shows, and leaves the pointer on the list.
	void OpenFolderList(ESystem eSystem)
	{
		for (int i = 1; i <= 15; i++)
		{
			Directory.CreateDirectory(Path.Combine(strRoot, "ext", "Folder" + i.ToString("00")));
		}
		Start(eSystem);
		string strAccept = eSystem == ESystem.STEAM_VR ? "button trigger" : "key Return";
		Do((eSystem == ESystem.STEAM_VR ? "button connect\nbutton menu" : "key Backspace") + "\naim " + Path.Combine(strRoot, "ext") + "\n" + strAccept + "\nwait 1\naim Folder02");
		Assert.Null(scene.FindTarget("Folder15"));
	}

	void HoldScrollInput(Action<bool> setDown, int iFrames)
	{
		setDown(true);
		scene.Step(iFrames);
		setDown(false);
		scene.Wait(1f);
	}

	// The folder list scrolls to its last row by the Oculus remote's d-pad and by dragging on the
	// Vive touchpad.
	[Theory]
	[InlineData(ESystem.OCULUS)]
	[InlineData(ESystem.STEAM_VR)]
	public void FolderListScrollsToItsLastRow(ESystem eSystem)
	{
		OpenFolderList(eSystem);
		if (eSystem == ESystem.OCULUS)
		{
			HoldScrollInput(b => OVRInput.SetButton(OVRInput.Button.DpadDown, OVRInput.Controller.Remote, b), 3);
		}
		else
		{
			Do("button swipe down\nbutton swipe down\nbutton swipe down\nwait 2");
		}
		Do("aim Folder15");
		Assert.Empty(EngineHost.Exceptions);
	}

	// A gaze dwell on the scrollbar below its middle scrolls the list down, above it up.
	[Fact]
	public void ScrollbarScrollsTowardTheSideLookedAt()
	{
		for (int i = 1; i <= 15; i++) Directory.CreateDirectory(Path.Combine(strRoot, "ext", "Folder" + i.ToString("00")));
		Start(ESystem.CARDBOARD);
		Do("aim ChooseMovieOption\nwait 1.2\naim " + Path.Combine(strRoot, "ext") + "\nwait 2.2");
		Scrollbar scrollbar = scene.FindTarget("Scrollbar Vertical").GetComponent<Scrollbar>();
		Do("aim Scrollbar Vertical 0 -0.3\nwait 1.5");
		float fDown = scrollbar.value;
		Do("aim SearchObj\nwait 0.2\naim Scrollbar Vertical 0 0.3\nwait 1.5");
		Assert.True(fDown < 1f && scrollbar.value > fDown, fDown + " " + scrollbar.value);
		Assert.Empty(EngineHost.Exceptions);
	}

	// The gamepad axis scrolls only at full tilt and only the list the pointer is on (within the
	// Oculus entitlement's 10 s).
	[Fact]
	public void AxisScrollsAtFullTiltTheListThePointerIsOn()
	{
		OpenFolderList(ESystem.OCULUS);
		HoldScrollInput(b => Do("axis ScrollingAnaloglAxis " + (b ? "-0.9" : "0")), 5);
		Assert.Null(scene.FindTarget("Folder15"));
		Do("aim SearchObj");
		HoldScrollInput(b => Do("axis ScrollingAnaloglAxis " + (b ? "-1" : "0")), 5);
		Assert.Null(scene.FindTarget("Folder15"));
		Do("aim Folder02");
		HoldScrollInput(b => Do("axis ScrollingAnaloglAxis " + (b ? "-1" : "0")), 5);
		Do("aim Folder15");
	}

	// A horizontal swipe on the Vive touchpad pages the phone browser as its arrows do; a short or
	// vertical one does nothing, nor does any swipe in the LAN browser.
	[Fact]
	public void ViveSwipePagesThePhoneBrowser()
	{
		File.WriteAllBytes(Path.Combine(strRoot, "ext", "a.mp4"), new byte[0]);
		File.WriteAllBytes(Path.Combine(strRoot, "ext", "b.mp4"), new byte[0]);
		Environment.SetEnvironmentVariable("CINEMA_LAN_SHARES", "A=" + strRoot + ";B=" + strRoot);
		Start();
		Do("button connect\nbutton menu\naim " + Path.Combine(strRoot, "ext") + "\nbutton trigger\nwait 1\naim ChangeView\nbutton trigger\nwait 2.5");
		MenuAnimScript largeView = scene.Get<MenuAnimScript>();
		Assert.Equal("a.mp4", largeView.GetCurrentMainMenuFileDir().strName);
		Do("button swipe left\nwait 2");
		Assert.Equal("b.mp4", largeView.GetCurrentMainMenuFileDir().strName);
		Do("button swipe right\nwait 2\nbutton swipe up\nwait 2");
		SteamVR_Controller.Device main = SteamVR_Controller.Input(scene.Get<CameraRigControllers>().GetMainSteamControllerIndex());
		main.SetTouch(Valve.VR.EVRButtonId.k_EButton_SteamVR_Touchpad, true);
		foreach (float fX in new[] { -0.2f, 0f, 0.2f })
		{
			main.SetAxis(Valve.VR.EVRButtonId.k_EButton_Axis0, new Vector2(fX, 0f));
			scene.Step();
		}
		main.SetTouch(Valve.VR.EVRButtonId.k_EButton_SteamVR_Touchpad, false);
		Do("wait 2");
		Assert.Equal("a.mp4", largeView.GetCurrentMainMenuFileDir().strName);
		Do("aim LanCategory\nbutton trigger\nwait 5");
		Assert.Equal("A", largeView.GetCurrentMainMenuFileDir().strName);
		Do("button swipe left\nwait 2");
		Assert.Equal("A", largeView.GetCurrentMainMenuFileDir().strName);
		Assert.Empty(EngineHost.Exceptions);
	}
}
