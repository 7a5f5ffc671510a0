using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Browsing the phone storage (CINEMA_EXT_DIR / CINEMA_LOCAL_DIR through the file-browser
// plug-in's replacement) in the three views, thumbnails, favourites and last viewed, driven from the
// start as a user does.
public class BrowseTests : IDisposable
{
	readonly string strRoot = Path.Combine(Path.GetTempPath(), "browse_" + Guid.NewGuid().ToString("N"));
	string strExt, strData;
	CinemaScene scene;

	// ext: Movies (alpha.mp4, beta.mp4, Sub/gamma.mp4, notes.txt), Other; local: Clips.
	public BrowseTests()
	{
		strExt = Path.Combine(strRoot, "ext");
		strData = Path.Combine(strRoot, "data");
		Directory.CreateDirectory(Path.Combine(strExt, "Movies", "Sub"));
		Directory.CreateDirectory(Path.Combine(strExt, "Other"));
		Directory.CreateDirectory(Path.Combine(strRoot, "local", "Clips"));
		string strMovie = Path.Combine(strExt, "Movies", "alpha.mp4");
		System.Diagnostics.Process.Start("ffmpeg", "-v quiet -y -f lavfi -i testsrc=duration=2:size=64x48:rate=5 " + strMovie).WaitForExit();
		File.Copy(strMovie, Path.Combine(strExt, "Movies", "beta.mp4"));
		File.Copy(strMovie, Path.Combine(strExt, "Movies", "Sub", "gamma.mp4"));
		File.WriteAllText(Path.Combine(strExt, "Movies", "notes.txt"), "not a movie");
		Environment.SetEnvironmentVariable("CINEMA_EXT_DIR", strExt);
		Environment.SetEnvironmentVariable("CINEMA_LOCAL_DIR", Path.Combine(strRoot, "local"));
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("CINEMA_EXT_DIR", null);
		Environment.SetEnvironmentVariable("CINEMA_LOCAL_DIR", null);
		try { Directory.Delete(strRoot, true); } catch (IOException) { }	// a thumbnail may still be written
	}

	// Builds the scene (a restart when built before) and opens the menu on the phone's root.
	void Start()
	{
		scene = CinemaScene.Build(new CinemaScene.Options { strDataPath = strData });
		scene.Run(new StringReader("key Backspace\nwait 1\n"), TextWriter.Null);
	}

	string Do(string strCommands)
	{
		StringWriter output = new StringWriter();
		foreach (string strLine in strCommands.Split('\n'))
		{
			scene.Execute(strLine, output);
		}
		return output.ToString();
	}

	// Aims at a shown text and accepts: opens a folder, plays a movie, or clicks a category / icon.
	void Open(string strTarget, float fWait = 1f)
	{
		Do("aim " + strTarget + "\nkey Return\nwait " + fWait.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	// The star of the new browser's tile showing that name.
	void ClickStar(string strName, int iTimes = 1)
	{
		Do("aim " + strName + " 0.42 0.37");
		for (int i = 0; i < iTimes; i++) Do("key Return");
		Do("wait 0.2");
	}

	// The texts shown inside the object of that name (a list, a view).
	string[] Shown(string strParent)
	{
		return scene.ShownObjects().Where(go => Under(go.transform, strParent)).Select(go =>
			go.GetComponent<Text>() != null ? go.GetComponent<Text>().text : go.GetComponent<TextMesh>() != null ? go.GetComponent<TextMesh>().text : null)
			.Where(s => !string.IsNullOrEmpty(s)).ToArray();
	}

	static bool Under(Transform tr, string strParent)
	{
		for (tr = tr.parent; tr != null; tr = tr.parent) if (tr.name == strParent) return true;
		return false;
	}

	string[] Dirs() { return Shown("DirectoriesScrollView"); }
	string[] Files() { return Shown("FileScrollView"); }

	ScrollViewItem Tile(string strName)
	{
		return scene.All<ScrollViewItem>().First(item => item.gameObject.activeInHierarchy && item.tItemText.text == strName);
	}

	Texture Thumb(string strName) { return Tile(strName).tItemImage.material.GetTexture("_MainTex2"); }

	void OpenMovies()
	{
		Open(strExt);
		Open("Movies");
	}

	void Play(string strMovie)
	{
		Open(strMovie, 0.5f);
		Open("2DMovieType", 1f);
		Do("key Backspace\nwait 0.5");
	}

	[Fact]
	public void BrowsesFoldersInTheNewBrowserAndBothOlderViews()
	{
		Start();
		Assert.Equal(new[] { "My Computer", strExt, Path.Combine(strRoot, "local") }, Dirs());

		OpenMovies();
		Assert.Equal(new[] { "My Computer", strExt, "Movies", "Sub" }, Dirs());
		Assert.Empty(scene.Get<MedaiPlayerSampleGUI>().localDiscoverer.GetMedias());	// the phone browser lists into its own
		Assert.Equal(new[] { "alpha.mp4", "beta.mp4" }, Files());

		Open("ChangeView", 2.5f);
		Assert.Equal("alpha.mp4", Shown("MenuLarge").Last());
		Open("MoveFileIconRight", 2f);
		Assert.Equal("beta.mp4", Shown("MenuLarge").Last());
		Open("ChangeView");
		Assert.Equal(new[] { "alpha.mp4", "beta.mp4", "My Computer", strExt.Substring(0, 13) + "...", "Movies", "Sub" }, Shown("MenuSmall"));
		Open("ChangeView");
		Assert.Equal(new[] { "alpha.mp4", "beta.mp4" }, Files());
		Assert.Contains(scene.ShownObjects(), go => go.name == "Favourite");

		Open("ChangeView", 2.5f);
		// A move shrinks the name to nothing before the next shows, never mirrored; a folder opened
		// during the move shows its own list.
		Transform name = scene.Find("FileDirNameText3D").transform;
		Do("aim MoveFileIconRight\nkey Return");
		for (int i = 0; i < 20; i++, scene.Step()) Assert.InRange(name.localScale.x, 0f, 1f);
		Open("Sub", 2.5f);
		Assert.Equal("gamma.mp4", Shown("MenuLarge").Last());
		Open("Back", 2.5f);
		Assert.Equal("alpha.mp4", Shown("MenuLarge").Last());
		// An empty list stays empty as the arrows are clicked.
		Open("LastViewedCategory", 2.5f);
		Open("MoveFileIconLeft", 2f);
		Open("MoveFileIconRight", 2f);
		Assert.Equal("Empty", Shown("MenuLarge").Last());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void MakesMissingThumbnailsAndLoadsMadeOnesAtOnce()
	{
		Start();
		OpenMovies();
		Assert.Equal(string.Empty, Thumb("alpha.mp4").name);	// a copy of the default movie icon
		for (int i = 0; i < 100 && (Thumb("alpha.mp4").width != 330 || Thumb("beta.mp4").width != 330); i++)
		{
			Thread.Sleep(100);
			scene.Wait(0.2f);
		}
		Assert.Equal(new[] { 330, 190 }, new[] { Thumb("beta.mp4").width, Thumb("beta.mp4").height });
		Assert.True(File.Exists(Path.Combine(strData, "alpha.mp4" + ThumbCreator.normalEXT + ThumbCreator.rawEXT)));

		Start();
		OpenMovies();
		Assert.Equal(330, Thumb("alpha.mp4").width);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void StarsKeepFavouritesAndFiveMoreClicksToggleTheFpsDisplay()
	{
		Start();
		OpenMovies();
		ClickStar("alpha.mp4");
		ClickStar("Sub");
		Assert.Equal("favOn", Tile("alpha.mp4").tItemFavouriteText.sprite.name);
		Assert.Equal("favOff", Tile("beta.mp4").tItemFavouriteText.sprite.name);

		Start();
		Open("FavorouitesCategory");
		Assert.Equal(new[] { "Favourites Movies", "Sub" }, Dirs());
		Assert.Equal(new[] { "alpha.mp4" }, Files());
		Open("Sub");
		Assert.Equal(new[] { "gamma.mp4" }, Files());
		Open("Favourites Movies");
		Assert.Equal(new[] { "alpha.mp4" }, Files());

		// The first click on a star only marks it; the fifth click after that toggles the display.
		GameObject fps = Camera.main.GetComponentInChildren<FPSShower>(true).gameObject;
		bool bShown = fps.activeSelf;
		ClickStar("alpha.mp4", 5);
		Assert.Equal(bShown, fps.activeSelf);
		Do("key Return\nwait 0.2");
		Assert.Equal(!bShown, fps.activeSelf);
		ClickStar("alpha.mp4", 5);
		Assert.Equal(bShown, fps.activeSelf);

		// Eleven clicks toggled it off: the saved list lost alpha.mp4.
		Start();
		Open("FavorouitesCategory");
		Assert.Empty(Files());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PlayedMoviesComeFirstInLastViewedAlsoAfterRestart()
	{
		Start();
		OpenMovies();
		Play("beta.mp4");
		Play("alpha.mp4");
		Assert.True(scene.Get<MediaPlayerCtrl>().GetDuration() > 0);
		Open("LastViewedCategory");
		Assert.Equal(new[] { "alpha.mp4", "beta.mp4" }, Files());

		Start();
		Open("LastViewedCategory");
		Assert.Equal(new[] { "alpha.mp4", "beta.mp4" }, Files());
		Play("beta.mp4");	// played again: moved to the front, not listed twice
		Open("PhoneCategory");
		Open("LastViewedCategory");
		Assert.Equal(new[] { "beta.mp4", "alpha.mp4" }, Files());
		Assert.Empty(EngineHost.Exceptions);
	}

	// The back history: a folder already in it cuts it back to that entry, the root restarts it,
	// and Back never leaves the root.
	[Fact]
	public void BackHistoryIsCutToAFolderOpenedAgainAndStopsAtTheRoot()
	{
		Start();
		float fWidth = Tile(Path.Combine(strRoot, "local")).GetComponent<RectTransform>().sizeDelta.x;
		OpenMovies();
		Open("Sub");
		PhoneBrowser phone = scene.Get<PhoneBrowser>();
		Assert.Equal(3, phone.iBackHistoryCurIndex);
		Open(strExt);
		Assert.Equal(1, phone.iBackHistoryCurIndex);
		Assert.Equal(new[] { "My Computer", strExt, "Movies", "Other" }, Dirs());
		Open("Movies");
		Open("My Computer");
		Assert.Equal(0, phone.iBackHistoryCurIndex);
		Open("Back");
		Assert.Equal(0, phone.iBackHistoryCurIndex);
		Assert.Equal(new[] { "My Computer", strExt, Path.Combine(strRoot, "local") }, Dirs());
		Assert.Equal(fWidth, Tile(Path.Combine(strRoot, "local")).GetComponent<RectTransform>().sizeDelta.x);	// not narrowed as a back tile was
		// Posters are searched for the list they were asked for, also when another opens meanwhile.
		OpenMovies();
		Do("aim DownloadPosters\nkey Return");
		Open("LastViewedCategory", 3f);
		Assert.False(scene.Find("DownloadPosterMessageObj").activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	// 19 tiles a page: 20 movies and 3 history tiles give two pages; paging stops at both ends,
	// and the carousel wraps from the first item to the last.
	[Fact]
	public void SmallViewPagesStopAtTheEndsAndTheCarouselWraps()
	{
		string strMany = Path.Combine(strExt, "Many");
		Directory.CreateDirectory(strMany);
		for (int i = 0; i < 20; i++) File.WriteAllBytes(Path.Combine(strMany, "m" + i.ToString("00") + ".mp4"), new byte[0]);
		Start();
		Open(strExt);
		Open("Many");
		Open("ChangeView", 2.5f);
		Open("MoveFileIconLeft", 2f);
		Assert.Equal("Many", Shown("MenuLarge").Last());
		Open("ChangeView");
		Assert.Equal(19, Shown("MenuSmall").Length);
		Open("MoveFileIconLeft");
		Assert.Equal("m00.mp4", Shown("MenuSmall")[0]);
		Open("MoveFileIconRight");
		Assert.Equal(new[] { "m19.mp4", "My Computer", strExt.Substring(0, 13) + "...", "Many" }, Shown("MenuSmall"));
		Open("MoveFileIconRight");
		Assert.Equal(4, Shown("MenuSmall").Length);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Save writes 13 lines; a record without its last line still loads (4K false). The thumbnail is
	// loaded from the raw file beside the named one.
	[Fact]
	public void MenuFileDirPCLoadsAShortRecordAndItsRawThumbnail()
	{
		Start();
		string strThumb = Path.Combine(strData, "x.new.png");
		File.WriteAllBytes(strThumb + ThumbCreator.rawEXT, new byte[ThumbCreator.iWidth * ThumbCreator.iHeight * 4]);
		MenuFileDirPC saved = new MenuFileDirPC { strName = "x", strFullPath = "file:///x.mp4", strThubnail = strThumb, type = MenuFileDirPC.EType.FILE, bIS4KYoutube = true, strSubtitlePath = "/x.srt" };
		using (StreamWriter writer = new StreamWriter(strThumb + ".rec"))
		{
			saved.Save(writer);
		}
		string[] strLines = File.ReadAllLines(strThumb + ".rec");
		Assert.Equal(13, strLines.Length);

		MenuFileDirPC loaded = Load(strLines.Take(12));
		Assert.Equal(new object[] { "x", "file:///x.mp4", MenuFileDirPC.EType.FILE, "/x.srt", false }, new object[] { loaded.strName, loaded.strFullPath, loaded.type, loaded.strSubtitlePath, loaded.bIS4KYoutube });
		Assert.Equal(ThumbCreator.iWidth, loaded.thumbnailTex.width);
		Assert.True(Load(strLines).bIS4KYoutube);
	}

	MenuFileDirPC Load(IEnumerable<string> strLines)
	{
		File.WriteAllLines(Path.Combine(strData, "short.rec"), strLines);
		MenuFileDirPC fileDir = new MenuFileDirPC();
		using (StreamReader reader = new StreamReader(Path.Combine(strData, "short.rec")))
		{
			fileDir.Load(reader);
		}
		return fileDir;
	}

	// The named file comes first (an encoded image); else name+RAW holds RGBA pixels, taken in
	// reverse order (Unity's rows are bottom-up); an empty named file, or neither, gives null.
	[Fact]
	public void InitTextureFromFileReadsTheNamedFileFirstThenReversedRawPixels()
	{
		Start();
		string strRaw = Path.Combine(strData, "r.png");
		File.WriteAllBytes(strRaw + ThumbCreator.rawEXT, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
		Color32[] pixels = ThumbCreator.InitTextureFromFile(strRaw, 2, 1).GetPixels32();
		Assert.Equal(new byte[] { 5, 6, 7, 8, 1, 2, 3, 4 }, new[] { pixels[0].r, pixels[0].g, pixels[0].b, pixels[0].a, pixels[1].r, pixels[1].g, pixels[1].b, pixels[1].a });

		File.WriteAllBytes(strRaw, new byte[0]);
		Assert.Null(ThumbCreator.InitTextureFromFile(strRaw, 2, 1));
		Assert.Null(ThumbCreator.InitTextureFromFile(Path.Combine(strData, "none.png"), 2, 1));
	}

	// The favourites file holds the favourites without the header tile, newest first; a removal
	// saves at once.
	[Fact]
	public void FavouritesFileLeavesOutTheHeaderAndKeepsNewestFirst()
	{
		Start();
		OpenMovies();
		ClickStar("beta.mp4");
		ClickStar("alpha.mp4");
		ClickStar("Sub");
		string strFile = Path.Combine(strData, "cinemaFavourites_3");
		Assert.Equal("3", File.ReadLines(strFile).First());
		ClickStar("alpha.mp4");
		string[] strLines = File.ReadAllLines(strFile);
		Assert.Equal(new[] { "2", "Sub" }, strLines.Take(2));
		Assert.Equal("beta.mp4", strLines[14]);
		Assert.DoesNotContain("Favourites Movies", strLines);
		Assert.True(scene.Get<FavouritesBrowser>().IsFavourite(new MenuFileDirPC { strFullPath = "Favourites Movies" }));
		Assert.Empty(EngineHost.Exceptions);
	}
}
