// Stands in for Easy Movie Texture's player component (EasyMovieMediaPlayerCtrl, a native player on
// Android). What a movie holds comes from MediaProbe (ffprobe); positions are in milliseconds and
// volume 0..100, as MediaPlayerCtrl converts them; time runs in Update and the end calls OnEnd. A
// loaded movie's picture goes onto renderingObjects (set in the inspector).
using UnityEngine;

public class EasyMovieMediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE
	{
		NOT_READY = 0,
		READY,
		END,
		PLAYING,
		PAUSED,
		STOPPED,
		ERROR
	}

	public delegate void VideoEnd();
	public VideoEnd OnEnd;

	MEDIAPLAYER_STATE eCurrentState = MEDIAPLAYER_STATE.NOT_READY;
	MediaProbe probe;
	float fTime;
	public float fVolume = 100;
	public int iAudioTrack = 0;
	public int iSubTrack = -1;
	public string strSubEncoding = string.Empty;
	public GameObject[] renderingObjects;

	/// <summary>
	/// Opens a path or uri (a bare name from StreamingAssets) and plays it, as the player's auto play
	/// does; a path that is not there gets the native could-not-open answer.
	/// </summary>
	public void Load(string strFileName, string strAudioPath)
	{
		if (!strFileName.Contains("://") && !System.IO.Path.IsPathRooted(strFileName))
		{
			strFileName = Application.dataPath + "/StreamingAssets/" + strFileName;
		}
		probe = MediaProbe.Probe(strFileName);
		fTime = 0;
		iAudioTrack = 0;
		iSubTrack = -1;
		if (probe == null)
		{
			eCurrentState = MEDIAPLAYER_STATE.ERROR;
			MediaProbe.AnswerCouldNotOpen();
			return;
		}
		probe.RenderOnto(renderingObjects);
		eCurrentState = MEDIAPLAYER_STATE.READY;
		Play();
	}

	public void Play()
	{
		if (eCurrentState == MEDIAPLAYER_STATE.NOT_READY || eCurrentState == MEDIAPLAYER_STATE.ERROR)
		{
			return;
		}
		if (eCurrentState == MEDIAPLAYER_STATE.END)
		{
			fTime = 0;
		}
		eCurrentState = MEDIAPLAYER_STATE.PLAYING;
	}

	public void Pause()
	{
		if (eCurrentState == MEDIAPLAYER_STATE.PLAYING)
		{
			eCurrentState = MEDIAPLAYER_STATE.PAUSED;
		}
	}

	public void Stop()
	{
		if (probe != null)
		{
			eCurrentState = MEDIAPLAYER_STATE.STOPPED;
			fTime = 0;
		}
	}

	public MEDIAPLAYER_STATE GetCurrentState()
	{
		return eCurrentState;
	}

	public void SetVolume(float _fVolume)
	{
		fVolume = _fVolume;
	}

	public int GetDuration()
	{
		return probe == null ? 0 : (int)(probe.fDuration * 1000.0);
	}

	public int GetSeekPosition()
	{
		return (int)(fTime * 1000.0);
	}

	public void SeekTo(int iSeek)
	{
		fTime = Mathf.Clamp(iSeek / 1000.0f, 0, GetDuration() / 1000.0f);
	}

	public float GetSeekBarValue()
	{
		return GetDuration() == 0 ? 0 : GetSeekPosition() / (float)GetDuration();
	}

	public int GetVideoWidth()
	{
		return probe == null ? 0 : probe.iWidth;
	}

	public int GetVideoHeight()
	{
		return probe == null ? 0 : probe.iHeight;
	}

	public string[] GetAudioTracks()
	{
		return probe == null ? new string[0] : probe.GetAudioNames();
	}

	public void SetAudioTrack(int iIndex)
	{
		iAudioTrack = iIndex;
	}

	public string[] GetSubTracks()
	{
		return probe == null ? new string[0] : probe.GetSubtitleNames();
	}

	public void SetSubTrack(int iIndex)
	{
		iSubTrack = iIndex;
	}

	public void SetSubEncoding(string strEncoding)
	{
		strSubEncoding = strEncoding;
	}

	void Update()
	{
		if (eCurrentState == MEDIAPLAYER_STATE.PLAYING)
		{
			fTime += Time.deltaTime;
			if (fTime >= GetDuration() / 1000.0f)
			{
				fTime = GetDuration() / 1000.0f;
				eCurrentState = MEDIAPLAYER_STATE.END;
				if (OnEnd != null)
				{
					OnEnd();
				}
			}
		}
	}
}
