using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The YouTube browsers over a catalogue of tiny movies, each with its thumbnail beside it.
public class YoutubeCatalogue : IDisposable
{
	public readonly string strDir = Path.Combine(Path.GetTempPath(), "ytcat_" + Guid.NewGuid().ToString("N"));

	public YoutubeCatalogue()
	{
		Directory.CreateDirectory(strDir);
		foreach (string strName in new[] { "cats playing", "cats jumping SBS", "cats sleeping OU", "dogs running" })
		{
			Ffmpeg("-f lavfi -i testsrc=duration=2:size=160x120:rate=10 -pix_fmt yuv420p", strName + ".mp4");
			Ffmpeg("-f lavfi -i testsrc=size=64x48 -frames:v 1", strName + ".png");
		}
	}

	void Ffmpeg(string strArgs, string strOut)
	{
		using (Process process = Process.Start(new ProcessStartInfo("ffmpeg", "-v error -y " + strArgs + " \"" + Path.Combine(strDir, strOut) + "\"")))
		{
			process.WaitForExit();
			Assert.Equal(0, process.ExitCode);
		}
	}

	public void Dispose()
	{
		Directory.Delete(strDir, true);
	}
}

public class YoutubeTests : IClassFixture<YoutubeCatalogue>, IDisposable
{
	readonly string strData = Path.Combine(Path.GetTempPath(), "ytdata_" + Guid.NewGuid().ToString("N"));

	public YoutubeTests(YoutubeCatalogue catalogue)
	{
		Environment.SetEnvironmentVariable("CINEMA_YOUTUBE_DIR", catalogue.strDir);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("CINEMA_YOUTUBE_DIR", null);
		if (Directory.Exists(strData))
		{
			Directory.Delete(strData, true);
		}
	}

	CinemaScene Start()
	{
		CinemaScene scene = CinemaScene.Build(new CinemaScene.Options { strDataPath = strData });
		scene.Wait(0.5f);
		return scene;
	}

	static string Do(CinemaScene scene, string strCommands)
	{
		StringWriter output = new StringWriter();
		foreach (string strLine in strCommands.Split('\n'))
		{
			scene.Execute(strLine, output);
		}
		return output.ToString();
	}

	// The menu opened on a YouTube category, a phrase typed on the virtual keyboard and accepted.
	static string Search(string strCategory, string strPhrase)
	{
		return "key Backspace\naim " + strCategory + "\nkey Return\nwait 0.5\naim SearchObj\nkey Return\n"
			+ string.Concat(strPhrase.Select(c => "aim " + c + "\nkey Return\n")) + "aim accept\nkey Return\nwait 2";
	}

	static string[] Lines(string strShown)
	{
		return strShown.Split('\n');
	}

	string[] HistoryNames(string strFile)
	{
		string[] strLines = File.ReadAllLines(Path.Combine(strData, strFile));
		return Enumerable.Range(0, int.Parse(strLines[0])).Select(i => strLines[1 + 13 * i]).ToArray();
	}

	// A phrase typed and accepted lists the matching videos with their thumbnails after the
	// history tiles and joins the history, which a restart keeps and whose tile searches again.
	[Fact]
	public void KeyboardSearchListsResultsAfterHistoryKeptAfterRestart()
	{
		CinemaScene scene = Start();
		Assert.Equal("", Do(scene, Search("YoutubeCategory", "cat")));
		string[] strShown = Lines(scene.Show());
		Assert.Equal(new[] { "cat" }, HistoryNames("cinemaYoutubeHistory_3"));
		Assert.Single(strShown, "Text: cat");
		foreach (string strVideo in new[] { "cats playing", "cats jumping SBS", "cats sleeping OU" })
		{
			Assert.True(Array.IndexOf(strShown, "Text: " + strVideo) > Array.IndexOf(strShown, "Text: cat"), strVideo);
			Assert.Contains("Image [" + strVideo + ".png]", strShown);
		}
		Assert.DoesNotContain("Text: dogs running", strShown);
		Assert.False(scene.Find("LoadingGameObject").activeSelf);

		scene = Start();
		Do(scene, "key Backspace\naim YoutubeCategory\nkey Return\nwait 0.5");
		strShown = Lines(scene.Show());
		Assert.Contains("Text: cat", strShown);
		Assert.DoesNotContain("Text: cats playing", strShown);
		Do(scene, "aim cat\nkey Return\nwait 2");
		strShown = Lines(scene.Show());
		Assert.Single(strShown, "Text: cat");
		Assert.Contains("Image [cats playing.png]", strShown);
		Assert.Empty(EngineHost.Exceptions);
	}

	// The page arrows rebuild the listing, history first, and paging left stops at the first page.
	[Fact]
	public void PageArrowsRebuildTheListingAndLeftStopsAtTheFirstPage()
	{
		CinemaScene scene = Start();
		Do(scene, Search("YoutubeCategory", "cat"));
		foreach (string strArrow in new[] { "YoutubeMoveRight", "YoutubeMoveLeft", "YoutubeMoveLeft" })
		{
			Do(scene, "aim " + strArrow + "\nkey Return\nwait 0.05");
			Assert.DoesNotContain("Text: cats playing", Lines(scene.Show()));
			Do(scene, "wait 2");
			string[] strShown = Lines(scene.Show());
			Assert.Single(strShown, "Text: cat");
			Assert.Equal(3, strShown.Count(s => s.StartsWith("Image [cats ")));
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	// The 3D and 4K browsers search with their own query suffixes and keep their own history,
	// shown when their category is chosen again; plain YouTube's history stays apart.
	[Theory]
	[InlineData("YoutubeCategory3D", "cat", "cinemaYoutubeHistory_33D", new[] { "cats jumping SBS", "cats sleeping OU" }, "cats playing")]
	[InlineData("YoutubeCategory4K", "dog", "cinemaYoutubeHistory_34k", new[] { "dogs running" }, "cats playing")]
	public void ModeSearchListsItsVideosAndKeepsItsOwnHistory(string strCategory, string strPhrase, string strHistory, string[] strVideos, string strNotListed)
	{
		CinemaScene scene = Start();
		Do(scene, Search(strCategory, strPhrase));
		string[] strShown = Lines(scene.Show());
		foreach (string strVideo in strVideos)
		{
			Assert.Contains("Image [" + strVideo + ".png]", strShown);
		}
		Assert.DoesNotContain("Text: " + strNotListed, strShown);
		Assert.Equal(new[] { strPhrase }, HistoryNames(strHistory));
		Assert.False(File.Exists(Path.Combine(strData, "cinemaYoutubeHistory_3")));

		Do(scene, "aim YoutubeCategory\nkey Return\nwait 0.5");
		Assert.DoesNotContain("Text: " + strPhrase, Lines(scene.Show()));
		Do(scene, "aim " + strCategory + "\nkey Return\nwait 0.5");
		Assert.Contains("Text: " + strPhrase, Lines(scene.Show()));
		Assert.Empty(EngineHost.Exceptions);
	}

	// A played result loads through LoadYoutube and plays, the loading indicator hides once its
	// path is known, the favourite quad tells the playing video's favourite state, and the accept
	// quad closes the menu again.
	[Fact]
	public void PlayedResultPlaysAndShowsItsFavouriteQuad()
	{
		CinemaScene scene = Start();
		Do(scene, Search("YoutubeCategory", "cat"));
		ScrollViewItem tile = scene.All<ScrollViewItem>().First(item => item.gameObject.activeInHierarchy && item.tItemText.text == "cats playing");
		Assert.Null(scene.Aim(tile.favCollider.gameObject));
		scene.PressKey(KeyCode.Return);
		Do(scene, "aim cats playing\nkey Return");
		MediaPlayerCtrl mediaCtrl = scene.Get<MediaPlayerCtrl>();
		Assert.False(scene.Find("LoadingNetworkFile").activeSelf);
		Assert.Equal(GUIWindowManager.EWindowType.ENONE_WINDOW, GUIWindowManager.instance.GetCurrentWindowType());
		Do(scene, "wait 0.5");
		float fSeek = mediaCtrl.GetSeekPosition();
		Do(scene, "wait 0.5");
		Assert.True(mediaCtrl.GetSeekPosition() > fSeek);
		Assert.Contains("MovieScreen [160x120]", Lines(scene.Show()));

		Do(scene, "key Backspace\nwait 0.5");
		Assert.Equal(GUIWindowManager.EWindowType.EYOUTUBE_WINDOW, GUIWindowManager.instance.GetCurrentWindowType());
		Assert.Contains("YoutubeFavourite [favActiveTexture]", Lines(scene.Show()));
		Do(scene, "aim YoutubeAcceptQuad\nkey Return");
		Assert.Equal(GUIWindowManager.EWindowType.ENONE_WINDOW, GUIWindowManager.instance.GetCurrentWindowType());
		Assert.False(mediaCtrl.IsPaused());
		Assert.Empty(EngineHost.Exceptions);
	}

	// A 3D video sets its layout from its name (2 side by side, 1 over/under); a plain one plays flat.
	[Theory]
	[InlineData("YoutubeCategory", "cats playing", 0f)]
	[InlineData("YoutubeCategory3D", "cats jumping SBS", 2f)]
	[InlineData("YoutubeCategory3D", "cats sleeping OU", 1f)]
	public void PlayedVideoSetsItsStereoLayout(string strCategory, string strVideo, float fStereoMode)
	{
		CinemaScene scene = Start();
		Do(scene, Search(strCategory, "cat") + "\naim " + strVideo + "\nkey Return\nwait 0.2");
		Material material = scene.Find("MovieScreen").GetComponent<Renderer>().sharedMaterial;
		Assert.Equal(fStereoMode, material.GetFloat("_StereoMode"));
		Assert.Equal(fStereoMode == 1f, material.IsKeywordEnabled("_STEREOMODE_TOPBOTTOM"));
		Assert.Equal(fStereoMode == 2f, material.IsKeywordEnabled("_STEREOMODE_LEFTRIGHT"));
	}

	// A repeated phrase moves to the front without a copy; the history stops growing at 51
	// entries, dropping the oldest, and a restart loads it in that order.
	[Fact]
	public void HistoryMovesRepeatedPhraseToFrontAndStopsAtFiftyOne()
	{
		CinemaScene scene = Start();
		YoutubeBrowser browser = scene.Get<BrowserSearcherManager>().GetYoutubeBrowser();
		for (int i = 0; i < 53; i++)
		{
			browser.SearchYoutube("q" + i);
		}
		string[] strExpected = Enumerable.Range(2, 51).Reverse().Select(i => "q" + i).ToArray();
		Assert.Equal(strExpected, browser.GetTileObjects().Select(tile => tile.strName));
		browser.SearchYoutube("q30");
		strExpected = new[] { "q30" }.Concat(strExpected.Where(s => s != "q30")).ToArray();
		Assert.Equal(strExpected, browser.GetTileObjects().Select(tile => tile.strName));
		Assert.Equal(strExpected, HistoryNames("cinemaYoutubeHistory_3"));

		scene = Start();
		Assert.Equal(strExpected, scene.Get<BrowserSearcherManager>().GetYoutubeBrowser().GetTileObjects().Select(tile => tile.strName));
		Assert.Empty(EngineHost.Exceptions);
	}

	// A new search replaces the earlier results, also with none found.
	[Fact]
	public void SearchWithoutMatchLeavesOnlyTheHistory()
	{
		CinemaScene scene = Start();
		Do(scene, Search("YoutubeCategory", "cat"));
		Do(scene, "aim SearchObj\nkey Return\naim z\nkey Return\naim accept\nkey Return\nwait 2");
		string[] strShown = Lines(scene.Show());
		Assert.Contains("Text: z", strShown);
		Assert.Contains("Text: cat", strShown);
		Assert.DoesNotContain(strShown, s => s.StartsWith("Image [cats "));
		Assert.Equal(new[] { "z", "cat" }, scene.Get<BrowserSearcherManager>().GetYoutubeBrowser().GetTileObjects().Select(tile => tile.strName));
	}

	// A result whose video is gone by the time it plays ends in the could-not-open message, and the
	// loading indicator hides.
	[Fact]
	public void ResultWhoseVideoIsGoneTellsItCannotOpen()
	{
		CinemaScene scene = Start();
		Do(scene, Search("YoutubeCategory", "cat"));
		Environment.SetEnvironmentVariable("CINEMA_YOUTUBE_DIR", Path.Combine(strData, "gone"));
		Do(scene, "aim cats playing\nkey Return\nwait 0.5");
		Assert.True(scene.Find("CouldNotOpenFileTryAgain").activeSelf);
		Assert.False(scene.Find("LoadingNetworkFile").activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}
}
