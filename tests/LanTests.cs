using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// The LAN shares (CINEMA_LAN_SHARES, served by the file-browser plug-in's replacement)
// with their login, and Plex behind its purchase, driven from the start as a user does.
public class LanTests : IDisposable
{
	readonly string strRoot = Path.Combine(Path.GetTempPath(), "lan_" + Guid.NewGuid().ToString("N"));
	readonly string strSharesBefore = Environment.GetEnvironmentVariable("CINEMA_LAN_SHARES");
	readonly NetworkReachability eReachability = Application.internetReachability;
	CinemaScene scene;

	public LanTests()
	{
		Directory.CreateDirectory(Path.Combine(strRoot, "open", "Sub"));
		Directory.CreateDirectory(Path.Combine(strRoot, "locked"));
		Directory.CreateDirectory(Path.Combine(strRoot, "data"));
		string strMovie = Path.Combine(strRoot, "open", "alpha.mp4");
		System.Diagnostics.Process.Start("ffmpeg", "-v quiet -y -f lavfi -i testsrc=duration=3:size=160x120:rate=10 " + strMovie).WaitForExit();
		File.Copy(strMovie, Path.Combine(strRoot, "open", "beta.mp4"));
		File.Copy(strMovie, Path.Combine(strRoot, "open", "Sub", "gamma.mp4"));
		File.Copy(strMovie, Path.Combine(strRoot, "locked", "secret.mp4"));
		Environment.SetEnvironmentVariable("CINEMA_LAN_SHARES", "Open=" + Path.Combine(strRoot, "open") + ";Locked=" + Path.Combine(strRoot, "locked") + "|bob|pw1");
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("CINEMA_LAN_SHARES", strSharesBefore);
		Application.internetReachability = eReachability;
		try { Directory.Delete(strRoot, true); } catch (IOException) { }	// a thumbnail may still be written
	}

	string SavedPairsFile { get { return Path.Combine(strRoot, "data", "cinemaLanPasswordsNew_2"); } }

	// Builds the scene (a restart when it was built before) and opens the LAN category.
	string StartInLan(string strWait = "wait 3")
	{
		scene = CinemaScene.Build(new CinemaScene.Options { strDataPath = Path.Combine(strRoot, "data") });
		StringWriter output = new StringWriter();
		scene.Run(new StringReader("key Backspace\naim LanCategory\nkey Return\n" + strWait + "\nshow\n"), output);
		return output.ToString();
	}

	string Do(string strCommands)
	{
		StringWriter output = new StringWriter();
		foreach (string strLine in strCommands.Split('\n'))
		{
			scene.Execute(strLine, output);
		}
		Assert.DoesNotMatch("nothing shown|out of reach| is behind |error:", output.ToString());
		return output.ToString();
	}

	// Clicks the virtual keyboard's keys.
	static string Type(string strText)
	{
		StringBuilder commands = new StringBuilder();
		foreach (char c in strText)
		{
			commands.Append("aim " + c + "\nkey Return\n");
		}
		return commands.ToString();
	}

	// The dialog keeps the user name typed before: null leaves it.
	static string Login(string strUser, string strPassword)
	{
		return (strUser == null ? string.Empty : "aim Username\nkey Return\n" + Type(strUser)) + "aim Password\nkey Return\n" + Type(strPassword) + "aim accept\nkey Return";
	}

	LanBrowser Lan { get { return scene.Get<BrowserSearcherManager>().lanBrowser; } }

	[Fact]
	public void SharesAreListedAndBrowsedWithBackHistory()
	{
		string strRootView = StartInLan();
		Assert.Contains("Text: Open", strRootView);
		Assert.Contains("Text: Locked", strRootView);

		string strOpen = Do("aim Open\nkey Return\nwait 2\nshow");
		Assert.Contains("Text: Sub", strOpen);
		Assert.Contains("Text: alpha.mp4", strOpen);
		Assert.Contains("Text: beta.mp4", strOpen);
		Assert.DoesNotContain("Text: Locked", strOpen);
		MenuFileDirPC movie = Lan.GetTileObjects().Single(t => t.strName == "beta.mp4");
		Assert.True(movie.bIsLanFile);
		Assert.Equal(MenuFileDirPC.EType.FILE, movie.type);
		Assert.Equal("smb://Open/beta.mp4", movie.strFullPath);

		Assert.Contains("Text: gamma.mp4", Do("aim Sub\nkey Return\nwait 2\nshow"));
		// Leaving LAN and coming back opens the same folder under its own name.
		Assert.Contains("Text: gamma.mp4", Do("aim PhoneCategory\nkey Return\nwait 1\naim LanCategory\nkey Return\nwait 2\nshow"));
		Assert.Equal("Sub", Lan.GetCurrentPathName());
		Assert.Contains("Text: beta.mp4", Do("aim Back\nkey Return\nwait 2\nshow"));
		Assert.Contains("Text: Locked", Do("aim Back\nkey Return\nwait 3\nshow"));
		// The root is the history's first entry: back there stays there.
		Assert.Contains("Text: Locked", Do("aim Back\nkey Return\nwait 3\nshow"));
		Assert.Equal(string.Empty, Lan.GetCurrentPath());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void SearchKeepsTheEntriesWhoseNamesHoldThePhrase()
	{
		StartInLan();
		Do("aim Open\nkey Return\nwait 2\naim SearchObj\nkey Return\n" + Type("ta") + "aim accept\nkey Return\nwait 1");
		Assert.Equal(new[] { "beta.mp4" }, Lan.GetTileObjects().Select(t => t.strName));
		Assert.DoesNotContain("LoadingGameObject", Do("show"));
		// A new listing drops the search.
		Do("aim Refresh\nkey Return\nwait 2");
		Assert.Equal(3, Lan.GetTileObjects().Length);
	}

	// A saved pair is tried first; when none works the dialog asks; the pair typed there lists the
	// share, goes with its tiles and is saved after the loaded ones, to be used after a restart,
	// where each protected share tries the saved pairs from the first.
	[Fact]
	public void ProtectedShareTriesSavedPairsThenAsksAndSavesThePairThatWorked()
	{
		Environment.SetEnvironmentVariable("CINEMA_LAN_SHARES", Environment.GetEnvironmentVariable("CINEMA_LAN_SHARES") + ";Vault=" + Path.Combine(strRoot, "locked") + "|eve|no");
		File.WriteAllText(SavedPairsFile, "1\neve\nno\n");
		StartInLan();
		Do("aim Locked\nkey Return\nwait 1");
		Assert.True(scene.Get<UserNameDialog>().IsVisible());
		Assert.DoesNotContain("secret.mp4", Do("show"));

		string strListed = Do(Login("bob", "pw1") + "\nwait 3\nshow");
		Assert.False(scene.Get<UserNameDialog>().IsVisible());
		Assert.Contains("Text: secret.mp4", strListed);
		MenuFileDirPC movie = Lan.GetTileObjects().Single();
		Assert.Equal(new[] { "bob", "pw1" }, new[] { movie.strUserName, movie.strPassword });
		Assert.Equal(new[] { "2", "eve", "no", "bob", "pw1" }, File.ReadAllLines(SavedPairsFile));

		StartInLan();
		Assert.Contains("Text: secret.mp4", Do("aim Locked\nkey Return\nwait 2\nshow"));
		Assert.False(scene.Get<UserNameDialog>().IsVisible());
		Assert.Contains("Text: secret.mp4", Do("aim Back\nkey Return\nwait 3\naim Vault\nkey Return\nwait 2\nshow"));
		Assert.False(scene.Get<UserNameDialog>().IsVisible());
		Assert.Empty(EngineHost.Exceptions);
	}

	// A wrong pair ends the browse with the auth failure for 3 s and is not saved; the share asks
	// again the next time.
	[Fact]
	public void WrongPairShowsAuthFailAndIsNotSaved()
	{
		StartInLan();
		Do("aim Locked\nkey Return\nwait 1");
		Assert.Contains("ErrorMessageQuad [authFail]", Do(Login("bob", "x") + "\nwait 0.5\nshow"));
		Assert.False(scene.Get<UserNameDialog>().IsVisible());
		Assert.Empty(Lan.GetTileObjects());
		Assert.DoesNotContain("ErrorMessageQuad", Do("wait 3\nshow"));
		Assert.False(File.Exists(SavedPairsFile));

		Do("aim Back\nkey Return\nwait 3\naim Locked\nkey Return\nwait 1");
		Assert.True(scene.Get<UserNameDialog>().IsVisible());
		Assert.Contains("Text: secret.mp4", Do(Login(null, "pw1") + "\nwait 3\nshow"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void LanWithoutSharesShowsItsEmptyResultMessage()
	{
		Environment.SetEnvironmentVariable("CINEMA_LAN_SHARES", null);
		Assert.DoesNotContain("EmptyResultLAN", StartInLan());
		Assert.Contains("EmptyResultLAN: No computers found in the LAN", Do("wait 1.5\nshow"));
		Assert.DoesNotContain("EmptyResultLAN", Do("wait 4\nshow"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void LanMoviePlaysIn2D()
	{
		StartInLan();
		Assert.Contains("2DMovieType", Do("aim Open\nkey Return\nwait 2\naim beta.mp4\nkey Return\nwait 0.5\nshow"));
		string strPlaying = Do("aim 2DMovieType\nkey Return\nwait 1\nshow");
		Assert.Contains("MovieScreen [160x120]", strPlaying);
		MediaPlayerCtrl mediaCtrl = scene.Get<MediaPlayerCtrl>();
		Assert.True(mediaCtrl.IsLoaded() && !mediaCtrl.IsPaused());
		Assert.Equal("smb://Open/beta.mp4", scene.Get<LastViewedBrowser>().GetTileObjects().First().strFullPath);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void NoInternetShowsTheErrorQuadForThreeSeconds()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		string strView = StartInLan("wait 2.8");
		Assert.Contains("Text: Open", strView);
		Assert.Contains("ErrorMessageQuad [noInternetTex]", strView);
		Assert.DoesNotContain("ErrorMessageQuad", Do("wait 0.5\nshow"));
	}

	// Unpaid, the category does nothing and the buy icon shows; once paid (the test's own call),
	// the Plex browser opens and, with no scanner on this machine, ends on its empty result.
	[Fact]
	public void PlexOpensOnlyOncePurchased()
	{
		StartInLan();
		string strUnpaid = Do("aim PlexCategory\nkey Return\nwait 1\nshow");
		Assert.Contains("PlexBuy3DIcon: Buy", strUnpaid);
		Assert.DoesNotContain("EmptyResultPlex", strUnpaid);
		Assert.Equal(BrowserSearcherManager.EBrowserType.LAN, scene.Get<BrowserSearcherManager>().GetCurrentBrowserType());

		GUIWindowManager.instance.bIsPlexPurchuased = true;
		string strPaid = Do("aim PlexCategory\nkey Return\nwait 1\nshow");
		Assert.DoesNotContain("PlexBuy3DIcon", strPaid);
		Assert.Contains("EmptyResultPlex: No Plex media found", strPaid);
		Assert.Equal(BrowserSearcherManager.EBrowserType.PLEX, scene.Get<BrowserSearcherManager>().GetCurrentBrowserType());
		Assert.Empty(scene.Get<BrowserSearcherManager>().plexBrowser.GetTileObjects());
		Assert.Empty(EngineHost.Exceptions);
	}
}
