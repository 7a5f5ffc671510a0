// Stands in for the Vlc.DotNet fork's player (libVLC's media player): Vlc.DotNet.Core.VlcMediaPlayer
// with its Audio part. What a loaded file holds comes from MediaProbe (ffprobe); time is in
// milliseconds and volume 0..100, as FenredexNativeRenderer converts them.
using Vlc.DotNet.Core.Interops;
using Vlc.DotNet.Core.Interops.Signatures;
using Vlc.DotNet.Core.Medias;

namespace Vlc.DotNet.Core
{
	public class VlcAudio
	{
		public int Volume = 100;
		public int Track = 0;   // index into the loaded movie's audio tracks
	}

	public class VlcMediaPlayer
	{
		public VlcManager Manager = new VlcManager();
		public VlcAudio Audio = new VlcAudio();
		public MediaProbe Probe;            // the loaded movie, null when none is loaded
		public bool IsPlaying;
		public int SubtitleTrack = -1;      // index into the loaded movie's subtitle tracks, -1 none
		public string SubtitleEncoding = string.Empty;
		float fTime;

		public long Length
		{
			get { return Probe == null ? 0 : (long)(Probe.fDuration * 1000.0); }
		}

		public long Time
		{
			get { return (long)(fTime * 1000.0); }
			set { fTime = UnityEngine.Mathf.Clamp(value / 1000.0f, 0, Length / 1000.0f); }
		}

		/// <summary>
		/// Opens a path or uri and plays it from the start; false (and the native could-not-open
		/// answer) when it is not there or not a movie.
		/// </summary>
		public bool Load(string strUri)
		{
			Probe = MediaProbe.Probe(strUri);
			IsPlaying = false;
			fTime = 0;
			Audio.Track = 0;
			SubtitleTrack = -1;
			if (Probe == null)
			{
				MediaProbe.AnswerCouldNotOpen();
				return false;
			}
			IsPlaying = true;
			return true;
		}

		/// <summary>
		/// Advances the playing movie; reaching its end stops playing there.
		/// </summary>
		public void Advance(float fDeltaTime)
		{
			if (!IsPlaying)
			{
				return;
			}
			fTime += fDeltaTime;
			if (fTime >= Length / 1000.0f)
			{
				fTime = Length / 1000.0f;
				IsPlaying = false;
			}
		}

		public void Play()
		{
			if (Probe == null)
			{
				return;
			}
			// A movie played to its end starts again.
			if (fTime >= Length / 1000.0f)
			{
				fTime = 0;
			}
			IsPlaying = true;
		}

		public void Pause()
		{
			IsPlaying = false;
		}

		public void Stop()
		{
			IsPlaying = false;
			fTime = 0;
		}

		public void SetMedia(VlcMedia media)
		{
		}

		/// <summary>
		/// Steers a disc's menus; a probed movie file has none, so nothing moves.
		/// </summary>
		public void Navigate(NavigateModes eMode)
		{
		}

		public void SetSubtitleEncoding(string strEncoding)
		{
			SubtitleEncoding = strEncoding;
		}
	}
}
