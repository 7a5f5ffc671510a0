using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Movies played through the three media engines (options --engine), the play controls, audio
// tracks, subtitles and the demo limit, driven from the start as a user does.
public class PlayTests : IClassFixture<PlayTests.Movies>, IDisposable
{
	// Made once with ffmpeg: movie.mkv (20 s, two audio streams, the second "Commentary" in Polish,
	// one subtitle stream), one.mp4 (4 s, one audio stream), long.mkv (62 min, no sound), and
	// sub.srt in Windows-1250 (Hello at 1-2 s, Żółw at 3-4 s).
	public class Movies : IDisposable
	{
		public readonly string strDir = Path.Combine(Path.GetTempPath(), "play_movies_" + Guid.NewGuid().ToString("N"));

		public Movies()
		{
			Directory.CreateDirectory(strDir);
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			File.WriteAllText(Path.Combine(strDir, "sub.srt"), "1\n00:00:01,000 --> 00:00:02,000\nHello\n\n2\n00:00:03,000 --> 00:00:04,000\nŻółw\n", Encoding.GetEncoding("Windows-1250"));
			File.WriteAllText(Path.Combine(strDir, "track.srt"), "1\n00:00:01,000 --> 00:00:05,000\nInside\n");
			Ffmpeg("-f lavfi -i testsrc=duration=20:size=64x48:rate=5 -f lavfi -i sine=duration=20 -f lavfi -i sine=f=880:duration=20 -i track.srt -map 0 -map 1 -map 2 -map 3"
				+ " -c:v mpeg4 -c:a aac -c:s srt -metadata:s:a:1 title=Commentary -metadata:s:a:1 language=pol movie.mkv");
			Ffmpeg("-f lavfi -i testsrc=duration=4:size=64x48:rate=5 -f lavfi -i sine=duration=4 -c:v mpeg4 -c:a aac one.mp4");
			Ffmpeg("-f lavfi -i color=c=gray:s=16x16:r=1:d=3720 -c:v mpeg4 long.mkv");
		}

		void Ffmpeg(string strArgs)
		{
			System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("ffmpeg", "-v quiet -y " + strArgs) { WorkingDirectory = strDir }).WaitForExit();
		}

		public void Dispose()
		{
			Directory.Delete(strDir, true);
		}
	}

	readonly string strMovies;
	readonly string strRoot = Path.Combine(Path.GetTempPath(), "play_" + Guid.NewGuid().ToString("N"));
	readonly string strData;
	CinemaScene scene;
	MediaPlayerCtrl ctrl;

	public PlayTests(Movies movies)
	{
		strMovies = movies.strDir;
		strData = Path.Combine(strRoot, "data");
		Directory.CreateDirectory(strData);
		Environment.SetEnvironmentVariable("CINEMA_EXT_DIR", strMovies);
		Environment.SetEnvironmentVariable("CINEMA_LOCAL_DIR", null);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("CINEMA_EXT_DIR", null);
		try { Directory.Delete(strRoot, true); } catch (IOException) { }
	}

	// Starts the app with the engine chosen and opens the menu on the phone's root.
	void Start(MediaPlayerCtrl.EMediaPlayerType eEngine, VR_System_Type.ESystemType eSystem = VR_System_Type.ESystemType.STEAM_VR, bool bDemo = false, bool? bUseNativeCopy = null)
	{
		scene = CinemaScene.Build(new CinemaScene.Options { strDataPath = strData, eMediaPlayerType = eEngine, eSystemType = eSystem, bDemo = bDemo, bUseNativeCopy = bUseNativeCopy });
		ctrl = scene.Get<MediaPlayerCtrl>();
		scene.Run(new StringReader("key Backspace\nwait 0.5\n"), TextWriter.Null);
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

	// From the phone's root: the movies' folder, the movie, then its play type (the play-type window).
	void Play(string strMovie, string strType = "2DMovieType")
	{
		Do("aim " + strMovies + "\nkey Return\nwait 0.5\naim " + strMovie + "\nkey Return\nwait 0.3\naim " + strType + "\nkey Return\nwait 0.5");
	}

	// The menu's playback window, where the controls are.
	void OpenControls()
	{
		Do("key Return\naim MoviePlayOptions\nkey Return\nwait 0.3");
	}

	void LastViewed(params string[] strRecords)
	{
		File.WriteAllText(Path.Combine(strData, "cinemaLastViewed"), strRecords.Length + "\n" + string.Concat(strRecords));
	}

	static string Record(string strPath, string strSrt)
	{
		return Path.GetFileName(strPath) + "\n" + strPath + "\n\n\n\n0\nFalse\n\n\nFalse\nFalse\n" + strSrt + "\nFalse\n";
	}

	void WaitUntil(Func<bool> condition)
	{
		for (int i = 0; i < 300 && !condition(); i++)
		{
			scene.Step();
		}
		Assert.True(condition());
	}

	// What the engine in use holds, in its own units: time (ms), volume (0..100), audio and
	// subtitle track, subtitle encoding.
	(long lTime, float fVolume, int iAudio, int iSubtitle, string strEncoding) Engine()
	{
		switch (ctrl.eMediaPlayerType)
		{
			case MediaPlayerCtrl.EMediaPlayerType.E_VLC_WINDOWS:
				Vlc.DotNet.Wpf.VlcVideoSourceProvider provider = (Vlc.DotNet.Wpf.VlcVideoSourceProvider)typeof(FenredexNativeRenderer)
					.GetField("videoSourceProv", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ctrl.windowsFenredexMediaPlayer);
				Vlc.DotNet.Core.VlcMediaPlayer vlc = provider.MediaPlayer;
				return (vlc.Time, vlc.Audio.Volume, vlc.Audio.Track, vlc.SubtitleTrack, vlc.SubtitleEncoding);
			case MediaPlayerCtrl.EMediaPlayerType.E_UMP_ANROID_IOS:
				UniversalMediaPlayer ump = ctrl.universalMediaPlayer;
				return (ump.Time, ump.Volume, Array.IndexOf(ump.AudioTracks, ump.AudioTrack), -1, null);
			default:
				EasyMovieMediaPlayerCtrl easy = ctrl.easyMovieMediaPlayer;
				return (easy.GetSeekPosition(), easy.fVolume, easy.iAudioTrack, easy.iSubTrack, easy.strSubEncoding);
		}
	}

	// The entries a list holds (shown or not).
	string[] List(string strWindow)
	{
		return scene.Find(strWindow).GetComponentsInChildren<Text>(true).Where(text => text.transform.parent.gameObject.activeSelf).Select(text => text.text).ToArray();
	}

	string Text(string strName)
	{
		return scene.Find(strName).GetComponent<TextMesh>().text;
	}

	[Theory]
	[InlineData(MediaPlayerCtrl.EMediaPlayerType.E_VLC_WINDOWS)]
	[InlineData(MediaPlayerCtrl.EMediaPlayerType.E_UMP_ANROID_IOS)]
	[InlineData(MediaPlayerCtrl.EMediaPlayerType.E_EASY_MOVIE)]
	public void ChoosingMovieAsksPlayTypeSetsStereoModeAndPlays(MediaPlayerCtrl.EMediaPlayerType eEngine)
	{
		File.Copy(Path.Combine(strMovies, "one.mp4"), Path.Combine(strMovies, "gone.mp4"), true);
		Start(eEngine);
		Material screen = ctrl.m_TargetMaterial.GetComponent<Renderer>().sharedMaterial;
		Material sphere = ctrl.m_TargetMaterial360.GetComponent<Renderer>().sharedMaterial;
		foreach ((string strType, int iMode, string strKeyword) in new[] { ("3DMovieTypeOverUnder", 1, "_STEREOMODE_TOPBOTTOM"), ("3DMovieType", 2, "_STEREOMODE_LEFTRIGHT"), ("2DMovieType", 0, null) })
		{
			string strShown = Do((iMode == 1 ? "aim " + strMovies + "\nkey Return\nwait 0.5\n" : "") + "aim movie.mkv\nkey Return\nwait 0.3\nshow");
			Assert.Contains("3DMovieTypeOverUnder [", strShown);
			Assert.Contains("2DMovieType [", strShown);
			Do("aim " + strType + "\nkey Return\nwait 0.5");
			foreach (Material material in new[] { screen, sphere })
			{
				Assert.Equal(iMode, material.GetFloat("_StereoMode"));
				Assert.Equal(strKeyword == "_STEREOMODE_TOPBOTTOM", material.IsKeywordEnabled("_STEREOMODE_TOPBOTTOM"));
				Assert.Equal(strKeyword == "_STEREOMODE_LEFTRIGHT", material.IsKeywordEnabled("_STEREOMODE_LEFTRIGHT"));
			}
			Assert.True(ctrl.IsLoaded());
			Assert.Contains("MovieScreen [64x48]", Do("show"));
			Assert.False(ctrl.loadingNetworkFile.activeSelf);
			Assert.Equal(20f, ctrl.GetDuration(), 0.1f);
			float fPosition = ctrl.GetSeekPosition();
			Do("wait 1");
			Assert.InRange(ctrl.GetSeekPosition() - fPosition, 0.9f, 1.1f);
			Do("key Backspace\nwait 0.3");
		}

		// A movie gone since it was listed: the engine's could-not-open answer, for 3 s.
		File.Delete(Path.Combine(strMovies, "gone.mp4"));
		Do("aim gone.mp4\nkey Return\nwait 0.3\naim 2DMovieType\nkey Return\nwait 0.3");
		Assert.Contains("CouldNotOpenFileTryAgain: Could not open the file", Do("show"));
		Assert.False(ctrl.loadingNetworkFile.activeSelf);
		Do("wait 3");
		Assert.DoesNotContain("CouldNotOpenFileTryAgain", Do("show"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// Pause, Play, Stop, the sliders, fast-forward and rewind, the progress bar; the time and volume
	// in each engine's own units (ms, 0..100).
	[Theory]
	[InlineData(MediaPlayerCtrl.EMediaPlayerType.E_VLC_WINDOWS)]
	[InlineData(MediaPlayerCtrl.EMediaPlayerType.E_UMP_ANROID_IOS)]
	[InlineData(MediaPlayerCtrl.EMediaPlayerType.E_EASY_MOVIE)]
	public void ControlsDriveTheEngine(MediaPlayerCtrl.EMediaPlayerType eEngine)
	{
		Start(eEngine);
		Play("movie.mkv");
		OpenControls();
		Transform dot = scene.Find("LoadingDot").transform;

		Do("aim Pause\nkey Return\nwait 0.2");
		float fPaused = ctrl.GetSeekPosition();
		Do("wait 0.5");
		Assert.True(ctrl.IsPaused());
		Assert.Equal(fPaused, ctrl.GetSeekPosition());
		Assert.Contains("Play [", Do("show"));

		// The time slider seeks by the point aimed at; the time label (minutes:seconds) and the dot follow.
		Do("aim TimeSlider -0.2 0\nkey Return\nwait 0.1");
		float fSlider = scene.Find("TimeSlider").GetComponent<Slider>().value;
		Assert.InRange(fSlider, 0.28f, 0.32f);
		Assert.Equal(fSlider * ctrl.GetDuration(), ctrl.GetSeekPosition(), 0.01f);
		Assert.InRange(Engine().lTime - ctrl.GetSeekPosition() * 1000f, -1f, 1f);
		Assert.Equal("0:06", Text("LoadingTime"));
		Assert.Equal(2.22f * fSlider, dot.localPosition.x, 0.01f);

		// The volume slider: 0..1 here, 0..100 in each engine; Play sets it back to full.
		Do("aim VolumeSlider -0.25 0\nkey Return\nwait 0.1");
		float fVolume = scene.Find("VolumeSlider").GetComponent<Slider>().value;
		Assert.InRange(fVolume, 0.2f, 0.3f);
		Assert.InRange(Engine().fVolume, fVolume * 100f - 1f, fVolume * 100f);

		Do("aim Play\nkey Return\nwait 0.5");
		Assert.False(ctrl.IsPaused());
		Assert.Equal(100f, Engine().fVolume);
		Assert.InRange(ctrl.GetSeekPosition() - fSlider * ctrl.GetDuration(), 0.4f, 0.7f);

		Do("aim Stop\nkey Return\nwait 0.5");
		Assert.Equal(0f, ctrl.GetSeekPosition());
		Do("aim Play\nkey Return\nwait 0.5");
		Assert.InRange(ctrl.GetSeekPosition(), 0.4f, 0.7f);
		Assert.Equal("0:00", Text("LoadingTime"));
		Assert.InRange(dot.localPosition.x, 0.01f, 0.1f);

		// Fast-forward steps 5 s each 0.2 s until clicked again; rewind steps back.
		float fFrom = ctrl.GetSeekPosition();
		Do("aim RewindRight\nkey Return\nwait 0.5");
		Assert.InRange(ctrl.GetSeekPosition() - fFrom, 10f, 11f);
		Do("key Return\nwait 0.5");
		fFrom = ctrl.GetSeekPosition();
		Do("wait 0.5");
		Assert.InRange(ctrl.GetSeekPosition() - fFrom, 0.4f, 0.6f);
		Do("aim RewindLeft\nkey Return\nwait 0.5");
		Assert.InRange(fFrom - ctrl.GetSeekPosition(), 8f, 10f);
		// Pointing at another item stops it.
		Do("aim Pause\nwait 0.3");
		fFrom = ctrl.GetSeekPosition();
		Do("wait 0.5");
		Assert.InRange(ctrl.GetSeekPosition() - fFrom, 0.4f, 0.6f);

		// The progress bar's 74 parts: part 37 is the middle.
		scene.Aim(scene.FindAll("loadingPart").First(go => go.GetComponent<LoadingPart>().iIndex == 37));
		Do("key Return");
		Assert.InRange(ctrl.GetSeekPosition() - ctrl.GetDuration() / 2f, 0f, 0.2f);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Oculus only reports the headset's focus: losing it pauses a playing movie, regaining it
	// resumes only a movie that was playing (whichever the engine); so does sending the app to the
	// background and back.
	[Fact]
	public void LosingVrFocusPausesAndRegainingResumes()
	{
		Start(MediaPlayerCtrl.EMediaPlayerType.E_UMP_ANROID_IOS, VR_System_Type.ESystemType.OCULUS);
		Play("movie.mkv");
		OVRManager.hasVrFocus = false;
		Do("wait 0.2");
		float fPosition = ctrl.GetSeekPosition();
		Do("wait 0.5");
		Assert.True(ctrl.IsPaused());
		Assert.Equal(fPosition, ctrl.GetSeekPosition());
		OVRManager.hasVrFocus = true;
		Do("wait 0.5");
		Assert.False(ctrl.IsPaused());
		Assert.InRange(ctrl.GetSeekPosition() - fPosition, 0.4f, 0.6f);

		OpenControls();
		Do("aim Pause\nkey Return\nwait 0.2");
		fPosition = ctrl.GetSeekPosition();
		OVRManager.hasVrFocus = false;
		Do("wait 0.2");
		OVRManager.hasVrFocus = true;
		Do("wait 0.5");
		Assert.True(ctrl.IsPaused());
		Assert.Equal(fPosition, ctrl.GetSeekPosition());
		EngineHost.ApplicationPause(true);
		Do("wait 0.2");
		EngineHost.ApplicationPause(false);
		Do("wait 0.5");
		Assert.True(ctrl.IsPaused());
		Assert.Equal(fPosition, ctrl.GetSeekPosition());

		Do("aim Play\nkey Return\nwait 0.2");
		EngineHost.ApplicationPause(true);
		fPosition = ctrl.GetSeekPosition();
		Do("wait 0.5");
		Assert.Equal(fPosition, ctrl.GetSeekPosition());
		EngineHost.ApplicationPause(false);
		Do("wait 0.5");
		Assert.InRange(ctrl.GetSeekPosition() - fPosition, 0.4f, 0.6f);
		Assert.False(scene.bFinished);
	}

	// The VLC renderer without the native copy: the movie loads and plays; a new video size gets a
	// new texture and the old one is destroyed.
	[Fact]
	public void VlcWithoutNativeCopyPlaysAndReplacesTexture()
	{
		Start(MediaPlayerCtrl.EMediaPlayerType.E_VLC_WINDOWS, bUseNativeCopy: false);
		Material screen = ctrl.m_TargetMaterial.GetComponent<Renderer>().sharedMaterial;
		Texture placeholder = screen.mainTexture;
		Play("movie.mkv");
		Assert.True(ctrl.IsLoaded());
		Assert.Contains("MovieScreen [64x48]", Do("show"));
		float fPosition = ctrl.GetSeekPosition();
		Do("wait 1");
		Assert.InRange(ctrl.GetSeekPosition() - fPosition, 0.9f, 1.1f);
		Texture first = screen.mainTexture;
		Assert.True(placeholder == null);

		Do("key Backspace\nwait 0.3\naim long.mkv\nkey Return\nwait 0.3\naim 2DMovieType\nkey Return\nwait 0.5");
		Assert.Contains("MovieScreen [16x16]", Do("show"));
		Assert.True(first == null);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Holding fast-forward on a movie over an hour long: 5 s a step, then 20 s after 3 s, 45 s
	// after 6 s and 80 s after 9 s, the arrow showing each speed.
	[Fact]
	public void RewindSpeedRampsWithHoldTime()
	{
		Start(MediaPlayerCtrl.EMediaPlayerType.E_VLC_WINDOWS);
		Play("long.mkv");
		OpenControls();
		Do("aim RewindRight\nkey Return");
		foreach ((float fSpeed, string strArrow) in new[] { (5f, "RewindRight"), (20f, "rewindRightActive"), (45f, "rewindRight4Times"), (80f, "rewindRight8Times") })
		{
			Do("wait 1");
			float fFrom = ctrl.GetSeekPosition();
			Do("wait 1");
			Assert.InRange(ctrl.GetSeekPosition() - fFrom, 5 * fSpeed, 5 * fSpeed + 1.1f);
			Assert.Contains("RewindRight [" + strArrow + "]", Do("show"));
			Do("wait 1");
		}
	}

	[Theory]
	[InlineData(MediaPlayerCtrl.EMediaPlayerType.E_VLC_WINDOWS)]
	[InlineData(MediaPlayerCtrl.EMediaPlayerType.E_UMP_ANROID_IOS)]
	[InlineData(MediaPlayerCtrl.EMediaPlayerType.E_EASY_MOVIE)]
	public void AudioTracksListedAndChosen(MediaPlayerCtrl.EMediaPlayerType eEngine)
	{
		Start(eEngine);
		Play("one.mp4");
		Do("wait 3.2");
		Assert.Equal(new[] { "default" }, List("AudioChooseWindow"));

		Do("key Backspace\nwait 0.3\naim movie.mkv\nkey Return\nwait 0.3\naim 2DMovieType\nkey Return\nwait 3.2");
		Assert.Equal(new[] { "Track 1", "Commentary - [pol]" }, List("AudioChooseWindow"));
		OpenControls();
		SubtitleAudioWindowManager windows = scene.Get<SubtitleAudioWindowManager>();
		Assert.False(windows.IsAudioWindowActive());
		Do("aim AudioOption\nkey Return\nwait 0.2");
		Assert.True(windows.IsAudioWindowActive());
		Do("aim Commentary - [pol]\nkey Return\nwait 0.2");
		Assert.Equal(1, Engine().iAudio);
		Do("aim AudioOption\nkey Return\nwait 0.2");
		Assert.False(windows.IsAudioWindowActive());
		Assert.Empty(EngineHost.Exceptions);
	}

	// The movie's own track (none through Universal Media Player), then the last-viewed entry's
	// .srt shown in step with the movie, read again in the encoding chosen.
	[Theory]
	[InlineData(MediaPlayerCtrl.EMediaPlayerType.E_VLC_WINDOWS)]
	[InlineData(MediaPlayerCtrl.EMediaPlayerType.E_UMP_ANROID_IOS)]
	[InlineData(MediaPlayerCtrl.EMediaPlayerType.E_EASY_MOVIE)]
	public void SubtitlesChosenShownAndEncoded(MediaPlayerCtrl.EMediaPlayerType eEngine)
	{
		bool bTracks = eEngine != MediaPlayerCtrl.EMediaPlayerType.E_UMP_ANROID_IOS;
		LastViewed(Record(Path.Combine(strMovies, "movie.mkv"), Path.Combine(strMovies, "sub.srt")));
		Start(eEngine);
		Do("aim LastViewedCategory\nkey Return\nwait 0.5\naim movie.mkv\nkey Return\nwait 0.3\naim 2DMovieType\nkey Return\nwait 3.2");
		OpenControls();
		SubtitleAudioWindowManager windows = scene.Get<SubtitleAudioWindowManager>();
		Do("aim SubtitlesOption\nkey Return\nwait 0.2");
		Assert.True(windows.IsSubtitileWindowActive());
		Assert.True(windows.subtitleEncodingChooseWindow.IsVisible());
		Assert.Equal(bTracks ? new[] { "Track 1", "sub.srt" } : new[] { "sub.srt" }, List("SubtitleChooseWindow"));
		if (bTracks)
		{
			Do("aim Track 1\nkey Return\nwait 0.2");
			Assert.Equal(0, Engine().iSubtitle);
		}

		Do("aim sub.srt\nkey Return\naim loadingPart\nkey Return");
		Assert.Equal(-1, Engine().iSubtitle);
		WaitUntil(() => ctrl.GetSeekPosition() > 1.1f);
		Assert.Equal("Hello", Text("SubtitleText"));
		WaitUntil(() => ctrl.GetSeekPosition() > 2.1f);
		Assert.Equal(string.Empty, Text("SubtitleText"));
		WaitUntil(() => ctrl.GetSeekPosition() > 3.1f);
		Assert.Contains('\uFFFD', Text("SubtitleText"));
		Do("aim Windows-1250\nkey Return");
		Assert.Equal("Żółw", Text("SubtitleText"));
		Assert.Equal(bTracks ? "Windows-1250" : null, Engine().strEncoding);

		Do("aim SubtitlesOption\nkey Return\nwait 0.2");
		Assert.False(windows.IsSubtitileWindowActive());
		Assert.False(windows.subtitleEncodingChooseWindow.IsVisible());
		Assert.Empty(EngineHost.Exceptions);
	}

	// The demo build: 90 s from each load, then the overlays; a new load starts again (whichever the
	// engine).
	[Fact]
	public void DemoCountsDownFromEachLoad()
	{
		Start(MediaPlayerCtrl.EMediaPlayerType.E_VLC_WINDOWS, bDemo: true);
		Assert.Equal("Demo\n 90sec", Text("DemoCounter"));
		Play("movie.mkv");
		Do("wait 30");
		Assert.Equal("Demo\n 59sec", Text("DemoCounter"));
		Assert.DoesNotContain("DemoOverlay", Do("show"));
		Do("wait 60");
		Assert.Equal("Demo\n 0sec", Text("DemoCounter"));
		Assert.Contains("DemoOverlay [", Do("show"));

		Do("key Backspace\nwait 0.3\naim one.mp4\nkey Return\nwait 0.3\naim 2DMovieType\nkey Return\nwait 0.2");
		Assert.Equal("Demo\n 89sec", Text("DemoCounter"));
		Assert.DoesNotContain("DemoOverlay", Do("show"));
	}

	// An entry whose time can't be read is skipped with its text; a number right before a time
	// line starts the next entry; the text may run over lines; an entry ends where its time ends.
	[Fact]
	public void SrtParserSkipsMalformedEntry()
	{
		string strSrt = Path.Combine(strRoot, "bad.srt");
		File.WriteAllText(strSrt, "1\n00:00:01,000 --> 00:00:02,000\nFirst\n2\n00:00:0x,000 --> 00:00:04,000\nBroken\n\n3\n00:00:05,000 --> 00:00:06,500 X1:10\nTwo\nlines\n");
		SrtParser parser = new SrtParser(strSrt, "no-such-encoding");
		Assert.Equal(string.Empty, parser.GetSubtitleText(0.5f));
		Assert.Equal("First", parser.GetSubtitleText(1.5f));
		Assert.Equal(string.Empty, parser.GetSubtitleText(3.5f));
		Assert.Equal("Two\nlines", parser.GetSubtitleText(6.4f));
		Assert.Equal(string.Empty, parser.GetSubtitleText(6.5f));
	}
}
