using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PlayTests : IDisposable
{
	readonly string strRoot = Path.Combine(Path.GetTempPath(), "play_" + Guid.NewGuid().ToString("N"));
	readonly ITestOutputHelper log;
	CinemaScene scene;

	public PlayTests(ITestOutputHelper _log)
	{
		log = _log;
		Directory.CreateDirectory(Path.Combine(strRoot, "ext"));
		Environment.SetEnvironmentVariable("CINEMA_EXT_DIR", Path.Combine(strRoot, "ext"));
		Environment.SetEnvironmentVariable("CINEMA_LOCAL_DIR", null);
		File.WriteAllText(Path.Combine(strRoot, "sub.srt"), "1\n00:00:01,000 --> 00:00:02,000\nHello\n\n2\n00:00:03,000 --> 00:00:04,000\nWorld\n");
		System.Diagnostics.Process.Start("ffmpeg", "-v quiet -y -f lavfi -i testsrc=duration=6:size=64x48:rate=5 -f lavfi -i sine=duration=6 -f lavfi -i sine=f=880:duration=6 -i " + Path.Combine(strRoot, "sub.srt")
			+ " -map 0 -map 1 -map 2 -map 3 -c:v mpeg4 -c:a aac -c:s srt -metadata:s:a:1 title=Commentary -metadata:s:a:1 language=pol " + Path.Combine(strRoot, "ext", "movie.mkv")).WaitForExit();
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("CINEMA_EXT_DIR", null);
		try { Directory.Delete(strRoot, true); } catch (IOException) { }
	}

	string Do(string strCommands)
	{
		StringWriter output = new StringWriter();
		foreach (string strLine in strCommands.Split('\n')) scene.Execute(strLine, output);
		return output.ToString();
	}

	[Theory]
	[InlineData(MediaPlayerCtrl.EMediaPlayerType.E_VLC_WINDOWS)]
	[InlineData(MediaPlayerCtrl.EMediaPlayerType.E_UMP_ANROID_IOS)]
	[InlineData(MediaPlayerCtrl.EMediaPlayerType.E_EASY_MOVIE)]
	public void Explore(MediaPlayerCtrl.EMediaPlayerType eEngine)
	{
		scene = CinemaScene.Build(new CinemaScene.Options { strDataPath = Path.Combine(strRoot, "data"), eMediaPlayerType = eEngine });
		scene.Run(new StringReader("key Backspace\nwait 1\n"), TextWriter.Null);
		log.WriteLine(Do("aim " + Path.Combine(strRoot, "ext") + "\nkey Return\nwait 1\naim movie.mkv\nkey Return\nwait 0.5\naim 3DMovieType\nkey Return\nwait 1"));
		MediaPlayerCtrl ctrl = scene.Get<MediaPlayerCtrl>();
		log.WriteLine("loaded " + ctrl.IsLoaded() + " paused " + ctrl.IsPaused() + " pos " + ctrl.GetSeekPosition() + " len " + ctrl.GetDuration() + " mat " + scene.Find("MovieScreen").GetComponent<Renderer>().sharedMaterial.GetFloat("_StereoMode"));
		log.WriteLine("loadingfile " + scene.Find("LoadingNetworkFile").activeSelf);
		log.WriteLine(Do("wait 4\nkey Return\naim MoviePlayOptions\nkey Return\nwait 1\nshow"));
		log.WriteLine("audio: " + string.Join(",", scene.Find("AudioChooseWindow").GetComponentsInChildren<UnityEngine.UI.Text>(true).Select(t => t.text + "/" + t.gameObject.activeInHierarchy)));
		log.WriteLine("subs: " + string.Join(",", scene.Find("SubtitleChooseWindow").GetComponentsInChildren<UnityEngine.UI.Text>(true).Select(t => t.text + "/" + t.gameObject.activeInHierarchy)));
		Func<string> st = () => "pos " + ctrl.GetSeekPosition() + " paused " + ctrl.IsPaused() + " loaded " + ctrl.IsLoaded() + " time " + scene.Find("LoadingTime").GetComponent<TextMesh>().text + " dot " + scene.Find("LoadingDot").transform.localPosition.x + " play " + scene.Find("Play").activeSelf + " pause " + scene.Find("Pause").activeSelf;
		log.WriteLine("A " + st());
		Do("aim Pause\nkey Return\nwait 1");
		log.WriteLine("paused " + st());
		Do("aim Play\nkey Return\nwait 0.5");
		log.WriteLine("played " + st());
		Do("aim Stop\nkey Return\nwait 0.5");
		log.WriteLine("stopped " + st());
		Do("aim Play\nkey Return\nwait 0.5");
		log.WriteLine("played " + st());
		scene.Aim(scene.FindAll("loadingPart").First(g => g.GetComponent<LoadingPart>().iIndex == 37)); Do("key Return\nwait 0.1");
		log.WriteLine("part37 " + st());
		Do("aim TimeSlider -0.4 0\nkey Return\nwait 0.1");
		log.WriteLine("slider " + st());
		Do("aim RewindRight\nkey Return\nwait 0.5");
		log.WriteLine("ff " + st());
		Do("aim RewindRight\nkey Return\nwait 0.5");
		log.WriteLine("ff stop " + st());
		Do("aim VolumeSlider -0.25 0\nkey Return\nwait 0.1");
		log.WriteLine("vol " + scene.Find("VolumeSlider").GetComponent<UnityEngine.UI.Slider>().value);
		log.WriteLine(string.Join("\n", EngineHost.Exceptions));
	}
}
