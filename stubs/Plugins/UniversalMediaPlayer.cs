// Stands in for the Universal Media Player component (UniversalMediaPlayer, a native player on
// Android/iOS). What a movie holds comes from MediaProbe (ffprobe); time and length are in
// milliseconds and volume 0..100, as MediaPlayerCtrl converts them; time runs in Update. An opened
// movie's picture goes onto RenderingObjects (set in the inspector).
using UnityEngine;

public class UniversalMediaPlayer : MonoBehaviour
{
	public class MediaTrackInfo
	{
		public string Name;
	}

	public string Path = string.Empty;
	public float Volume = 100;
	public bool IsPlaying;
	public MediaTrackInfo[] AudioTracks = new MediaTrackInfo[0];
	public MediaTrackInfo AudioTrack;
	public GameObject[] RenderingObjects;

	MediaProbe probe;
	float fTime;

	public bool IsReady
	{
		get { return probe != null; }
	}

	public long Length
	{
		get { return probe == null ? 0 : (long)(probe.fDuration * 1000.0); }
	}

	public long Time
	{
		get { return (long)(fTime * 1000.0); }
		set { fTime = Mathf.Clamp(value / 1000.0f, 0, Length / 1000.0f); }
	}

	public int VideoWidth
	{
		get { return probe == null ? 0 : probe.iWidth; }
	}

	public int VideoHeight
	{
		get { return probe == null ? 0 : probe.iHeight; }
	}

	/// <summary>
	/// Opens Path when nothing is open (a path that is not there gets the native could-not-open
	/// answer), then plays; a movie played to its end starts again.
	/// </summary>
	public void Play()
	{
		if (probe == null)
		{
			if (string.IsNullOrEmpty(Path))
			{
				return;
			}
			probe = MediaProbe.Probe(Path);
			if (probe == null)
			{
				MediaProbe.AnswerCouldNotOpen();
				return;
			}
			probe.RenderOnto(RenderingObjects);
			fTime = 0;
			AudioTracks = new MediaTrackInfo[probe.audioTracks.Count];
			for (int i = 0; i < AudioTracks.Length; i++)
			{
				AudioTracks[i] = new MediaTrackInfo { Name = probe.audioTracks[i].strName };
			}
			AudioTrack = AudioTracks.Length > 0 ? AudioTracks[0] : null;
		}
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

	/// <summary>
	/// Stops and releases the movie; the next Play opens Path again.
	/// </summary>
	public void Stop()
	{
		IsPlaying = false;
		fTime = 0;
		probe = null;
		AudioTracks = new MediaTrackInfo[0];
		AudioTrack = null;
	}

	void Update()
	{
		if (IsPlaying)
		{
			fTime += UnityEngine.Time.deltaTime;
			if (fTime >= Length / 1000.0f)
			{
				fTime = Length / 1000.0f;
				IsPlaying = false;
			}
		}
	}
}
