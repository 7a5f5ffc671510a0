/*
 * Puts three interchangeable video backends behind one Unity component, chosen by
 * eMediaPlayerType, and forwards play, seek, volume, track and load calls to whichever backend is
 * active. Awake enables only that backend's GameObject. Update polls it every frame: it detects
 * when a load has finished so that audio and subtitle track lists can be handed to the audio and
 * subtitle managers, keeps the shader's video-size vector current, hides the loading indicator,
 * and pauses or resumes around loss of VR focus. YouTube playback resolves a stream path in a
 * coroutine before going through the same load path as files. The rendering methods switch mono,
 * stereo, 180 and 360 modes by writing keywords and floats on two shared materials. A demo timer
 * counts seconds from each load and reveals demo objects once fDemoMaxTime has passed.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
///
/// Media player class implement.
/// 
/// </summary>
/// 

public class MediaPlayerCtrl : MonoBehaviour
{
	/// <summary>
	/// Selects the backend. Every public method below branches on this value, and any value outside
	/// these three falls through to the method's default return.
	/// </summary>
	[SerializeField]
	public enum EMediaPlayerType
	{
		E_VLC_WINDOWS = 0,
		E_UMP_ANROID_IOS, 
		E_EASY_MOVIE
	};

	/// <summary>
	/// Its _bIsDemo flag decides whether the countdown meshes are shown and whether Update runs the
	/// demo timer.
	/// </summary>
	public VR_System_Type demoChecker;
	/// <summary>
	/// Polled every frame through HasVRFocus; each change between frames pauses or resumes
	/// playback.
	/// </summary>
	public CameraRigControllers	    cameraRigController;
	public AudioManager_Fenredex       audioManager;
	public SubtitleManager          subtitleManager;
	public EMediaPlayerType         eMediaPlayerType = EMediaPlayerType.E_VLC_WINDOWS;
	/// <summary>
	/// The Windows backend is the only one that raises OnMovieLoaded. The other two are detected by
	/// polling IsLoaded in Update.
	/// </summary>
	public FenredexNativeRenderer		windowsFenredexMediaPlayer;
	public UniversalMediaPlayer		universalMediaPlayer;
	public EasyMovieMediaPlayerCtrl	easyMovieMediaPlayer;
	public GameObject				menuObject;

    /* private file name after load function */
    private string m_strFileName;

    /* look if the movie is auto play */
    public bool m_bAutoPlay = true;

	/* sphere object material */
    public GameObject m_TargetMaterial;
	/// <summary>
	/// Changes go through sharedMaterial, so they reach every renderer using this material, and in
	/// the editor they also reach the material asset.
	/// </summary>
	public GameObject m_TargetMaterial360;

	/* If file could not open */
	public GameObject		couldNotOpenFileTryAgain;
	/// <summary>
	/// Shown from the moment a load starts until Update sees the load finish, or until
	/// CouldNotOpenFileTryAgainMessage replaces it with the error object.
	/// </summary>
	public GameObject		loadingNetworkFile;

    [HideInInspector] // UI for resize 
    public GameObject m_objResize;

    /* look if the movie is loop movie */
    public bool m_bLoop = false;

    /* some internal value after unload function */
	private bool m_bStop = false;
	/// <summary>
	/// Public so it can be set in the Inspector; none of the methods here read or write it.
	/// </summary>
	public Color avgColor;

    public Texture2D demoTexture;
	/// <summary>
	/// A value of -1 means nothing has been loaded yet, and Update then freezes the countdown at
	/// 90. LoadFile and LoadNotFile set it to 0, and Update adds deltaTime to it from then on.
	/// </summary>
	private float fTimeFromLoad				= -1;
	/// <summary>
	/// Holds last frame's focus state, so Update reacts only on the frame the focus changes.
	/// </summary>
	private bool bHadVRFocus				= true;
	/// <summary>
	/// Starts at 1x1 so that the first real size read in Update counts as a change, for example
	/// 1920x1080, and gets written to the shader.
	/// </summary>
	private int iLastWidth					= 1;
	private int iLastHeight					= 1;

    /// <summary>
    /// Seconds of playback allowed after each load before the demo objects appear. It is also the
    /// upper clamp of the countdown text.
    /// </summary>
    private float	fDemoMaxTime			= 90.0f;
	public GameObject[]		demoVersionsGameObjects;
	public TextMesh[]		demoCounterTextMesh;

    /// <summary>
    /// Runs before Start. It hides every demo object, sets each countdown mesh to match the demo
    /// flag, hides both status objects, and activates only the selected backend.
    /// </summary>
    public void Awake()
    {
		for (int x = 0; x < demoVersionsGameObjects.Length; x++)
		{
			demoVersionsGameObjects[x].SetActive(false);
		}
		for (int x = 0; x < demoCounterTextMesh.Length; x++)
		{
            demoCounterTextMesh[x].gameObject.SetActive(demoChecker._bIsDemo);
            demoCounterTextMesh[x].text = "Demo:\n 90sec";
		}

        couldNotOpenFileTryAgain.SetActive(false);
		loadingNetworkFile.SetActive(false);


		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			windowsFenredexMediaPlayer.gameObject.SetActive(true);
			universalMediaPlayer.gameObject.SetActive(false);
			easyMovieMediaPlayer.gameObject.SetActive(false);

			windowsFenredexMediaPlayer.OnMovieLoaded += OnMovieLoaded;
			// Only the Windows backend subscribes to the load event and receives both target
			// materials; the other backends need no setup here.
			windowsFenredexMediaPlayer.CreatePlayer(m_TargetMaterial.GetComponent<Renderer>().sharedMaterial, m_TargetMaterial360.GetComponent<Renderer>().sharedMaterial); 
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			windowsFenredexMediaPlayer.gameObject.SetActive(false);
			easyMovieMediaPlayer.gameObject.SetActive(false);
			universalMediaPlayer.gameObject.SetActive(true);
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			windowsFenredexMediaPlayer.gameObject.SetActive(false);
			easyMovieMediaPlayer.gameObject.SetActive(true);
			universalMediaPlayer.gameObject.SetActive(false);
		}
    }

	/// <summary>
	/// Forwards the subtitle text encoding to the backend. The UMP branch does nothing.
	/// </summary>
	internal void SetEncoding(string strCurrentEncoding) 
	{
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			windowsFenredexMediaPlayer.SetSubEncoding(strCurrentEncoding);
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{

		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			easyMovieMediaPlayer.SetSubEncoding(strCurrentEncoding);
		}
	}

    /// <summary>
    /// Event handler raised by the Windows backend once a movie is loaded. It fills the subtitle
    /// and audio menus straight from that backend's track lists.
    /// </summary>
    void OnMovieLoaded(object sender, EventArgs e)
    {
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			subtitleManager.SetMovieAvailableSubtitles(windowsFenredexMediaPlayer.GetSubtitleTracks(),
													   windowsFenredexMediaPlayer.GetSubtitleTracks(), false);
			audioManager.SetMovieAvailableAudioChannels(windowsFenredexMediaPlayer.GetAudioTracks());
		}
    }

	/// <summary>
	/// Called by Update exactly once per load, on the first frame IsLoaded turns true. It covers
	/// the two backends that raise no load event.
	/// </summary>
	private void OnMovieLoadedNotEvented()
	{
		if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			// Copies the track names in their original order, so a menu index stays the same as
			// the index SetAudioTrack later uses.
			string[] strAudioTracks = new string[universalMediaPlayer.AudioTracks.Length];
			for (int x = 0; x < universalMediaPlayer.AudioTracks.Length; x++)
			{
				strAudioTracks[x] = universalMediaPlayer.AudioTracks[x].Name;
			}
			audioManager.SetMovieAvailableAudioChannels(strAudioTracks);
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			// Invoke finds the method by its name string, so renaming
			// CheckSubtitleAndAudioCountDelayed silently stops this call. The three second delay
			// gives EasyMovie time before its track lists are read.
			Invoke("CheckSubtitleAndAudioCountDelayed", 3.0f);
		}
	}

	/// <summary>
	/// A null list from EasyMovie leaves the matching manager unchanged rather than clearing it.
	/// </summary>
	private void CheckSubtitleAndAudioCountDelayed()
	{
		if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			if (easyMovieMediaPlayer.GetSubTracks() != null)
			{
				string[] strSubsTracks = easyMovieMediaPlayer.GetSubTracks();
				subtitleManager.SetMovieAvailableSubtitles(strSubsTracks, strSubsTracks, false);
			}
			if (easyMovieMediaPlayer.GetAudioTracks() != null)
			{
				audioManager.SetMovieAvailableAudioChannels(easyMovieMediaPlayer.GetAudioTracks());
			}
		}
	}

    /// <summary>
    ///
    /// Check for network and search for poster and subtitle.
    /// 
    /// </summary>
    /// 
	void Start()
    {
		// The coroutine begins after Awake has picked the backend. RenderMovie2D puts both
		// materials into mono, unswapped mode before anything plays.
		StartCoroutine(InitOthers());
		RenderMovie2D();
	}

	IEnumerator InitOthers()
	{
		// Waits one second before checking the network.
		yield return new WaitForSeconds(1.0f);
		// The poster and subtitle searches run only when IsNetworkEnabled reports true.
		if (IsNetworkEnabled())
		{
			SearchForPosterTV("Avatar");
			SearchForSubtitle("Avatar", Application.persistentDataPath + "/temp.txt", "eng");
		}
	}

    /// <summary>
    ///
    /// If app quit delete the temp folder.
    /// 
    /// </summary>
    /// 
    void OnApplicationQuit()
    {
        // Recursively deletes the Data folder under persistentDataPath, including every file in
        // it, on each quit.
        if (Directory.Exists(Application.persistentDataPath + "/Data"))
        {
            Directory.Delete(Application.persistentDataPath + "/Data", true);
        }
    }

	/// <summary>
	/// The string argument is not used. Each call starts its own message coroutine.
	/// </summary>
	public void CouldNotOpenTheFile(string strEmpty)
	{
		StartCoroutine(CouldNotOpenFileTryAgainMessage());
	}

	/// <summary>
	/// Replaces the loading indicator with the error object for three seconds. If two calls land
	/// within that time, the first coroutine hides the message before the second one's three
	/// seconds are up.
	/// </summary>
	IEnumerator CouldNotOpenFileTryAgainMessage()
	{
		loadingNetworkFile.SetActive(false);
		couldNotOpenFileTryAgain.SetActive(true);
		yield return new WaitForSeconds(3);
		couldNotOpenFileTryAgain.SetActive(false);
	}

    /// <summary>
    ///
    /// Update video size for point filter stretch and detect if loaded
    /// 
    /// </summary>
    /// 
	int iVideoSizeChangedr = 0;
	/// <summary>
	/// Cleared by LoadMovieFile and LoadYoutube and set once IsLoaded turns true, so
	/// OnMovieLoadedNotEvented runs only once per load.
	/// </summary>
	bool bVideoLoaded = false;
	/// <summary>
	/// The order below is demo countdown, periodic size sync, load detection, loading indicator,
	/// then VR focus handling. bHadVRFocus is refreshed last so the next frame can compare against
	/// it.
	/// </summary>
	void Update()
    {
        //demo caption 
		if (demoChecker._bIsDemo)
		{
			// The timer only runs after a load has set fTimeFromLoad to 0 or more.
			if (fTimeFromLoad != -1)
			{
				fTimeFromLoad += Time.deltaTime;
				if (fTimeFromLoad > fDemoMaxTime)
				{
					if (demoVersionsGameObjects != null)
					{
						if (demoVersionsGameObjects.Length > 0)
						{
							// The first object stands in for the whole group, so the activation
							// loop runs once instead of on every frame after the limit.
							if (!demoVersionsGameObjects[0].active)
							{
								for (int x = 0; x < demoVersionsGameObjects.Length; x++)
								{
									demoVersionsGameObjects[x].SetActive(true);
								}
							}
						}
					}
				}
			}
			for (int x = 0; x < demoCounterTextMesh.Length; x++)
			{
				// Worked example: 47.6 seconds after load this is 42.4; the int cast gives 42 and
				// the text reads "Demo\n 42sec". Past 90 seconds the value turns negative and the
				// clamp shows 0.
				float fTimeToEnd = fDemoMaxTime - fTimeFromLoad;
				if (fTimeFromLoad == -1)
				{
					fTimeToEnd = 90;
				}
				demoCounterTextMesh[x].text = "Demo\n " + Mathf.Clamp((int)fTimeToEnd, 0, fDemoMaxTime).ToString() + "sec";
			}
        }

		// The counter goes up every frame, so the backend's size is queried on every tenth frame
		// (10, 20, ...) instead of every frame.
		iVideoSizeChangedr++;
		if (iVideoSizeChangedr % 10 == 0)
		{
			int iVideoWidth = GetVideoWidth();
			int iVideoHeight = GetVideoHeight();
			if (iLastWidth != iVideoWidth ||
				iLastHeight != iVideoHeight)
			{
				// The shader vector is written only when the size differs from the last query.
				m_TargetMaterial.GetComponent<Renderer>().sharedMaterial.SetVector("_videoSize", new Vector4(iVideoWidth, iVideoHeight, 0, 0));
			}
			iLastWidth = iVideoWidth;
			iLastHeight = iVideoHeight;
		}
		if (!bVideoLoaded)
		{
			bVideoLoaded = IsLoaded();
			if (bVideoLoaded)
			{
				OnMovieLoadedNotEvented();
			}
		}
		//loading
		if (bIsLoadedYoutube)
		{
			if (bYoutubeVideoLoaded) //loaded now
			{
				loadingNetworkFile.SetActive(false);
			}
		}
		else if (IsLoaded())
		{
			loadingNetworkFile.SetActive(false);
		}

		// Fires only on the frame focus changes. Losing focus records whether the movie was
		// playing and pauses it. Regaining focus resumes only if it was playing before.
		if (bHadVRFocus != cameraRigController.HasVRFocus()) //on pause when game menu on 
		{
			if (!cameraRigController.HasVRFocus())
			{
				bWasPlayingBeforePause = !IsPaused();
				Debug.LogError("PAUSE VR PLAYER wasPlaying" + bWasPlayingBeforePause);
				if (bWasPlayingBeforePause)
				{
					Pause();
				}
			}
			else //we got focus now
			{
				if (bWasPlayingBeforePause)
				{
					Debug.LogError("PLAY VR PLAYER");
					Play();
				}
			}
		}
		bHadVRFocus = cameraRigController.HasVRFocus();
	}


	/// <summary>
	/// Shared by the VR focus handling in Update and by OnApplicationPause, so whichever
	/// interruption happens last decides whether playback resumes.
	/// </summary>
	private bool bWasPlayingBeforePause = false;
	/// <summary>
	/// Unity passes true when the app is suspended and false when it comes back. Playback resumes
	/// on return only if it was playing when suspended.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			bWasPlayingBeforePause = !IsPaused();
			if (bWasPlayingBeforePause)
			{
				Pause();
			}
		}
		else if (bWasPlayingBeforePause)
		{
			Play();
		}
	}

	/// <summary>
	/// UnLoad runs before Destroy; neither method has a body.
	/// </summary>
	void OnDestroy()
    {
        UnLoad();
        Destroy();
    }

	/// <summary>
	/// Does nothing unless the current content came from LoadYoutube. Otherwise it hides every GUI
	/// window.
	/// </summary>
	public void ChooseYoutubeMovie()
	{
		if (!bIsLoadedYoutube)
		{
			return;
		}
		GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW); //no menu for now
	}

    /// <summary>
    ///
    /// Load movie/sound function support raw, wav, ogg, aif, mpg, mpeg, avi, 3gpp, mp3, dvd, m4v, mov, flv
    /// 
    /// </summary>
    /// 
    public void LoadMovieFile(string strFileName, bool bIsLAN = false)
	{
		// Resetting bVideoLoaded lets Update run the track setup again for this file.
		bVideoLoaded = false;
		loadingNetworkFile.SetActive(true);
		bIsLoadedLan = bIsLAN;
		bIsLoadedYoutube = false;
		// A YouTube path still being resolved must not load over this file.
		if (YoutubePathWaiterCoroutine != null)
		{
			StopCoroutine(YoutubePathWaiterCoroutine);
		}
        // Closes any open window before loading starts.
        GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);
        m_strFileName = strFileName;
        LoadFile(m_strFileName);
    }
	private bool bIsLoadedYoutube = false;
	private bool bIsLoadedLan = false;
	private bool bIS4KVideoLoaded = false;
	/// <summary>
	/// Records the request so Reload and RetryPlayYoutubeVideo can repeat it. The path is resolved
	/// in a coroutine, so the backend only receives the stream once YoutubePathWaiter finishes.
	/// </summary>
	public void LoadYoutube(string strFileName, bool bIS4K_Youtube)
	{
		bVideoLoaded = false;
		loadingNetworkFile.SetActive(true);
		bIsLoadedYoutube = true;
		bIsLoadedLan = false;
		m_strFileName = strFileName;
		bIS4KVideoLoaded = bIS4K_Youtube;
		bYoutubeVideoLoaded = false;
		if (YoutubePathWaiterCoroutine != null)
		{
			StopCoroutine(YoutubePathWaiterCoroutine);
		}
		// Keeps the handle so a later LoadYoutube or LoadMovieFile can stop this wait.
		YoutubePathWaiterCoroutine = StartCoroutine(YoutubePathWaiter(strFileName, bIS4K_Youtube));
	}

    /// <summary>
    /// Repeats the last request from the stored name. The file branch calls LoadFile directly, so
    /// the flags and loading indicator that LoadMovieFile sets are left as they are.
    /// </summary>
    public void Reload()
    {
		if (!bIsLoadedYoutube)
		{
			LoadFile(m_strFileName);
		}
		else
		{
			LoadYoutube(m_strFileName, bIS4KVideoLoaded);
		}
    }

	public void RetryPlayYoutubeVideo()
	{
		if (bIsLoadedYoutube)
		{
			LoadYoutube(m_strFileName, bIS4KVideoLoaded);
		}
	}

    /// <summary>
    ///
    /// Play the video/sound, also resume player
    /// 
    /// </summary>
    /// 
    public void Play()
    {
		// Every Play, including a resume after pause, first sets the volume back to full.
		Debug.LogError("Play");
		SetVolume(1);
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			windowsFenredexMediaPlayer.Play();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			universalMediaPlayer.Play();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			easyMovieMediaPlayer.Play();
		}
    }

    /// <summary>
    ///
    /// Stop the player (change player to stop state, destroy video tracks)
    /// 
    /// </summary>
    /// 
    public void Stop()
    {
        m_bStop = true;

		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			windowsFenredexMediaPlayer.Stop();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			universalMediaPlayer.Stop();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			easyMovieMediaPlayer.Stop();
		}
    }

    /// <summary>
    ///
    /// Pause the player (pause state, hold video tracks)
    /// 
    /// </summary>
    /// 
    public void Pause()
    {
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			windowsFenredexMediaPlayer.Pause();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			universalMediaPlayer.Pause();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			easyMovieMediaPlayer.Pause();
		}
	}

    /// <summary>
    ///
    /// Set the player volume
    /// 
    /// </summary>
    /// 
    public void SetVolume(float fVolume)
    {
		// The input is on a 0 to 1 scale. The Windows backend takes it unchanged; the other two
		// get it multiplied by 100, so SetVolume(1) sends them 100.
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			windowsFenredexMediaPlayer.SetVolume(fVolume);
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			universalMediaPlayer.Volume = fVolume * 100;
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			easyMovieMediaPlayer.SetVolume(fVolume * 100);
		}
	}

    /// <summary>
    ///
    /// Get movie length (seconds)
    /// 
    /// </summary>
    /// 
    public float GetMovieLength()
    {
		// The UMP and EasyMovie branches convert milliseconds to seconds using
		// fFromIntToFlaotMiliseconds.
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			return windowsFenredexMediaPlayer.GetMovieLength();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			// For example, a Length of 125000 ms times 0.001 gives 125 seconds.
			return (float)universalMediaPlayer.Length * fFromIntToFlaotMiliseconds;
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			return (float)easyMovieMediaPlayer.GetDuration() * fFromIntToFlaotMiliseconds;
		}
		return 0;
    }

    /// <summary>
    ///
    /// Get current seek position (seconds)
    /// 
    /// </summary>
    /// 
    public float GetSeekPosition()
    {
		// Returns seconds; the two non-Windows backends report milliseconds and are scaled by
		// 0.001.
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			return windowsFenredexMediaPlayer.GetSeekPosition();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			return (float)universalMediaPlayer.Time * fFromIntToFlaotMiliseconds;
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			return (float)easyMovieMediaPlayer.GetSeekPosition() * fFromIntToFlaotMiliseconds;
		}
		return 0;
    }

    /// <summary>
    ///
    /// Seek to normalized player seek bar (dragging)
    /// 
    /// </summary>
    /// 
    public void SeekToNormalized(float fValue)
    {
        // Turns a 0 to 1 bar value into seconds, for example 0.25 times a 200 second duration
        // gives 50 seconds, then forwards it to SeekTo.
        SeekTo(fValue * GetDuration());
    }

    /// <summary>
    ///
    /// Seek to some seek position
    /// 
    /// </summary>
    /// 
    public void SeekTo(float fSeek) 
	{
		// Takes seconds. The two non-Windows branches multiply by the reciprocal of the
		// millisecond factor, so 12.5 seconds becomes roughly 12500 ms.
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			windowsFenredexMediaPlayer.SeekTo(fSeek);
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			universalMediaPlayer.Time = (long)(fSeek * (1.0f / fFromIntToFlaotMiliseconds));
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			easyMovieMediaPlayer.SeekTo((int)(fSeek * (1.0f / fFromIntToFlaotMiliseconds)));
		}
	}

    /// <summary>
    ///
    /// Get seek length in seconds
    /// 
    /// </summary>
    /// 
    public float GetDuration() 
	{
		// For UMP and EasyMovie this returns the same value as GetMovieLength.
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			return windowsFenredexMediaPlayer.GetDuration();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			return (float)universalMediaPlayer.Length * fFromIntToFlaotMiliseconds;
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			return (float)easyMovieMediaPlayer.GetDuration() * fFromIntToFlaotMiliseconds;
		}
		return 0;
	}

    /// <summary>
    ///
    /// Get seek seek bar normalized
    /// 
    /// </summary>
    /// 
    public float GetCurrentSeekPercent()
    {
		// Returns a 0 to 1 fraction. Only the UMP branch computes it here, as Time divided by
		// Length.
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			return windowsFenredexMediaPlayer.GetCurrentSeekPercent();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			// Before the length is known it is 0, and the percent is 0 then rather than NaN.
			return universalMediaPlayer.Length > 0 ? (float)universalMediaPlayer.Time / (float)universalMediaPlayer.Length : 0;
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			return easyMovieMediaPlayer.GetSeekBarValue();
		}
		return 0;

	}

    /// <summary>
    ///
    /// Get video size
    /// 
    /// </summary>
    /// 
    public int GetVideoWidth()
    {
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			return windowsFenredexMediaPlayer.GetVideoWidth();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			return universalMediaPlayer.VideoWidth;
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			return easyMovieMediaPlayer.GetVideoWidth();
		}
		// Returns 0 when no backend type matches, so the size sync in Update then writes 0x0.
		return 0;
	}

    /// <summary>
    ///
    /// Get video size
    /// 
    /// </summary>
    /// 
    public int GetVideoHeight()
    {
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			return windowsFenredexMediaPlayer.GetVideoHeight();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			return universalMediaPlayer.VideoHeight;
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			return easyMovieMediaPlayer.GetVideoHeight();
		}
		return 0;
	}

	/// <summary>
	/// Returns track names in the order the backend lists them. Its position in this array is the
	/// index SetAudioTrack expects.
	/// </summary>
	public string[] GetAudioTracks()
	{
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			return windowsFenredexMediaPlayer.GetAudioTracks();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			string[] strAudioTracks = new string[universalMediaPlayer.AudioTracks.Length];
			for (int x = 0; x < universalMediaPlayer.AudioTracks.Length; x++)
			{
				strAudioTracks[x] = universalMediaPlayer.AudioTracks[x].Name;
			}
			return strAudioTracks;
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			return easyMovieMediaPlayer.GetAudioTracks();
		}
		// Returns null when no backend type matches.
		return null;
	}

	public void SetAudioTrack(int iIndex)
	{
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			windowsFenredexMediaPlayer.SetAudioTrack(iIndex);
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			// Picks the UMP track by its position in AudioTracks, the same order GetAudioTracks
			// uses.
			universalMediaPlayer.AudioTrack = universalMediaPlayer.AudioTracks[iIndex];
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			easyMovieMediaPlayer.SetAudioTrack(iIndex);
		}
	}

	/// <summary>
	/// The UMP branch does nothing and falls through to return null, as it does when no backend
	/// type matches.
	/// </summary>
	public string[] GetSubtitleTracks()
	{
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			return windowsFenredexMediaPlayer.GetSubtitleTracks();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			//no subs for UMP
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			return easyMovieMediaPlayer.GetSubTracks();
		}
		return null;
	}

	public void SetSubtitleTrack(int iIndex)
	{
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			windowsFenredexMediaPlayer.SetSubtitleTrack(iIndex);
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			//no subs for UMP
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			easyMovieMediaPlayer.SetSubTrack(iIndex);
		}
	}

    /// <summary>
    ///
    /// Release memory
    /// 
    /// </summary>
    /// 
    private void Destroy()
    {

    }

    /// <summary>
    ///
    /// Release memory
    /// 
    /// </summary>
    /// 
    private void UnLoad()
    {

    }

    /// <summary>
    ///
    /// look if network is enabled
	/// </summary>
	/// 
	public bool IsNetworkEnabled()
    {
		// Returns false unconditionally, so InitOthers never starts its searches.
		return false;
    }

	public bool CanPlayYoutube(string strName)
	{
		// Accepts every name.
		return true;
	}

	/// <summary>
	///
	/// Start searching for movie IMDB poster
	/// 
	/// </summary>
	/// 
	public void SearchForPosterIMDB(string strPosterSearch)
	{
	}

	/// <summary>
	///
	/// Start searching for movie online poster
	/// 
	/// </summary>
	/// 
	public void SearchForPosterTV(string strPosterSearch)
	{
	}

	/// <summary>
	///
	/// Get downloaded poster
	/// 
	/// </summary>
	/// 
	public string GetPosterPath(int iIndexPoster)
	{
		return string.Empty;
	}

    /// <summary>
    ///
    /// look if the movie is loaded
    /// 
    /// </summary>
    /// 
    public bool IsLoaded()
    {
		// Update calls this each frame, both to detect a finished load and to hide the loading
		// indicator.
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			return windowsFenredexMediaPlayer.IsMovieLoaded();

		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			return universalMediaPlayer.IsReady;
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			// EasyMovie counts as loaded while READY or PLAYING; any other state counts as not
			// loaded.
			return easyMovieMediaPlayer.GetCurrentState() == EasyMovieMediaPlayerCtrl.MEDIAPLAYER_STATE.READY ||
					easyMovieMediaPlayer.GetCurrentState() == EasyMovieMediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING;
		}
		// Returns true when no backend type matches.
		return true;
    }

    /// <summary>
    ///
    /// look if the movie is paused
    /// 
    /// </summary>
    /// 
    public bool IsPaused()
    {
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			return windowsFenredexMediaPlayer.IsPaused();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			// A UMP player that is not playing counts as paused, and that includes stopped or
			// still loading. Update and OnApplicationPause rely on this to decide whether to
			// resume.
			return !universalMediaPlayer.IsPlaying;
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			// For EasyMovie, only the PAUSED state counts; stopped or loading counts as not
			// paused.
			return easyMovieMediaPlayer.GetCurrentState() == EasyMovieMediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED;
		}
		return false;
    }

    /// <summary>
    ///
    /// Search for matching subtitle to the movie
    /// 
    /// </summary>
    /// 
    public void SearchForSubtitle(string strSearchSubtitle, string strSaveTo, string strLanguage)
    {
    }

    /// <summary>
    ///
    /// Search for matching subtitle to the movie on select SMB
    /// 
    /// </summary>
    /// 
    public void SearchForSubtitleSMB(string strSearchSubtitle, string strSaveTo, string strSRTSaveTo, string strUsername, string strPassword, string strLanguage)
    {
    }

    /// <summary>
    ///
    /// Look if the subtitle search ended
    /// 
    /// </summary>
    /// 
    public bool SearchForSubtitleEnded()
    {
		return true;
    }

    /// <summary>
    ///
    /// Look if the poster search finished
    /// 
    /// </summary>
    /// 
    public bool SearchForPosterFinished()
    {
		return true;
    }

	/// <summary>
	///
	/// Get the movie name from file windows only
	/// 
	/// </summary>
	/// 

	public string GetMovieNameFromFile()
	{
		return string.Empty;
	}

	/// <summary>
	///
	/// Get the movie name from file service
	/// 
	/// </summary>
	/// 
	public void SearchMovieNameFromFile(string strFilePath, string strUsername, string strPassword)
	{
	}

	/// <summary>
	///
	/// Get the first subtitle name that was found
	/// 
	/// </summary>
	/// 
	public string GetFirstSubtitleName()
	{
		return string.Empty;
	}

	/// <summary>
	///
	/// Call the voice search (android only)
	/// 
	/// </summary>
	/// 
	public void CallVoiceSearch()
	{
	}

	/// <summary>
	///
	/// Get voice search result (android only)
	/// 
	/// </summary>
	/// 
	public string GetVoiceSearchResult()
	{
		return string.Empty;
	}

    /// <summary>
    ///
    /// Get posters count that are downloaded
    /// 
    /// </summary>
    /// 
    private int GetPostersCount()
    {
		return 0;
    }

	public void ConnectToSMBFile(string strSmbPath, string strUserName, string strPassword)
	{
	}

	/// <summary>
	/// ===========================================================
	/// RENDERING FUNCTIONS
	/// ===========================================================
	/// </summary>
	/// 

	bool bMovieRendering3D = false;
	/// <summary>
	/// Clears both stereo keywords and sets _StereoMode to 0 on both materials, then resets the eye
	/// swap. Start calls it so playback begins in mono.
	/// </summary>
	public void RenderMovie2D()
	{
		bMovieRendering3D = false;
		m_TargetMaterial.GetComponent<Renderer>().sharedMaterial.DisableKeyword("_STEREOMODE_TOPBOTTOM");
		m_TargetMaterial.GetComponent<Renderer>().sharedMaterial.DisableKeyword("_STEREOMODE_LEFTRIGHT");

		m_TargetMaterial360.GetComponent<Renderer>().sharedMaterial.DisableKeyword("_STEREOMODE_TOPBOTTOM");
		m_TargetMaterial360.GetComponent<Renderer>().sharedMaterial.DisableKeyword("_STEREOMODE_LEFTRIGHT");

		m_TargetMaterial.GetComponent<Renderer>().sharedMaterial.SetFloat("_StereoMode", 0);
		m_TargetMaterial360.GetComponent<Renderer>().sharedMaterial.SetFloat("_StereoMode", 0);
		SwapEyes(false);
	}
	public void RenderMovie360()
	{
		// Only the 360 material carries _ImageType, where 0 selects full 360 and RenderMovie180
		// sets 1.
		m_TargetMaterial360.GetComponent<Renderer>().sharedMaterial.SetFloat("_ImageType", 0);
    }

	public void RenderMovie180()
	{
		m_TargetMaterial360.GetComponent<Renderer>().sharedMaterial.SetFloat("_ImageType", 1);
    }

	/// <summary>
	/// Exactly one of the two stereo keywords is enabled on each material. _StereoMode mirrors the
	/// choice: for example, RenderMovie3D(true) gives top-bottom and 1, and RenderMovie3D(false)
	/// gives left-right and 2.
	/// </summary>
	public void RenderMovie3D(bool _bOverUnder)
	{
		bMovieRendering3D = true;
		if (_bOverUnder)
		{
			m_TargetMaterial.GetComponent<Renderer>().sharedMaterial.EnableKeyword ("_STEREOMODE_TOPBOTTOM");
			m_TargetMaterial.GetComponent<Renderer>().sharedMaterial.DisableKeyword("_STEREOMODE_LEFTRIGHT");
			m_TargetMaterial360.GetComponent<Renderer>().sharedMaterial.EnableKeyword("_STEREOMODE_TOPBOTTOM");
			m_TargetMaterial360.GetComponent<Renderer>().sharedMaterial.DisableKeyword("_STEREOMODE_LEFTRIGHT");
		}
		else
		{
			m_TargetMaterial.GetComponent<Renderer>().sharedMaterial.DisableKeyword("_STEREOMODE_TOPBOTTOM");
			m_TargetMaterial.GetComponent<Renderer>().sharedMaterial.EnableKeyword	("_STEREOMODE_LEFTRIGHT");
			m_TargetMaterial360.GetComponent<Renderer>().sharedMaterial.DisableKeyword("_STEREOMODE_TOPBOTTOM");
			m_TargetMaterial360.GetComponent<Renderer>().sharedMaterial.EnableKeyword("_STEREOMODE_LEFTRIGHT");
		}
		m_TargetMaterial.GetComponent<Renderer>().sharedMaterial.SetFloat("_StereoMode", !_bOverUnder ? 2 : 1);
		m_TargetMaterial360.GetComponent<Renderer>().sharedMaterial.SetFloat("_StereoMode", !_bOverUnder ? 2 : 1);
	}

	bool bEyesSwapped = false;
	/// <summary>
	/// Writes _Swap as 0 or 1 to both materials and keeps the flag in bEyesSwapped.
	/// </summary>
	public void SwapEyes(bool bSwap)
	{
		bEyesSwapped = bSwap;
		m_TargetMaterial.GetComponent<Renderer>().sharedMaterial.SetFloat("_Swap", !bSwap ? 0 : 1);
		m_TargetMaterial360.GetComponent<Renderer>().sharedMaterial.SetFloat("_Swap", !bSwap ? 0 : 1);
	}

    /// <summary>
    /// Restarts the demo timer and hides the demo objects before handing the path to the backend.
    /// The Windows and EasyMovie loaders get an empty second argument. The return value is true in
    /// every case.
    /// </summary>
    private bool LoadFile(string strFileName)
    {
		fTimeFromLoad = 0;
		for (int x = 0; x < demoVersionsGameObjects.Length; x++)
		{
			demoVersionsGameObjects[x].SetActive(false);
		}

        string url = strFileName;
		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			windowsFenredexMediaPlayer.LoadMovie(url, string.Empty);
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			Debug.LogError("Load Android movie: " + url);
			// The new path is assigned before Stop and Play, so the restart picks up this source.
			universalMediaPlayer.Path = url;
			universalMediaPlayer.Stop();
			universalMediaPlayer.Play();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			easyMovieMediaPlayer.Load(url, string.Empty);
		}
		return true;
    }

    /// <summary>
    /// Used for resolved YouTube streams. It converts a null audio path to empty so both paths can
    /// be trimmed. The Windows and EasyMovie backends receive the separate audio URL; the UMP
    /// backend receives only the video path.
    /// </summary>
    private bool LoadNotFile(string strPath, string strAudioFilePath)
    {
		if (strAudioFilePath == null)
		{
			strAudioFilePath = string.Empty;
		}
		fTimeFromLoad = 0;
		for (int x = 0; x < demoVersionsGameObjects.Length; x++)
		{
			demoVersionsGameObjects[x].SetActive(false);
		}
        string url = strPath;

		if (eMediaPlayerType == EMediaPlayerType.E_VLC_WINDOWS)
		{
			windowsFenredexMediaPlayer.LoadMovie(url.Trim(), strAudioFilePath.Trim());
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_UMP_ANROID_IOS)
		{
			Debug.LogError("Load Android HTTP movie: " + url);
			universalMediaPlayer.Path = url.Trim();
			universalMediaPlayer.Stop();
			universalMediaPlayer.Play();
		}
		else if (eMediaPlayerType == EMediaPlayerType.E_EASY_MOVIE)
		{
			easyMovieMediaPlayer.Load(url.Trim(), strAudioFilePath.Trim());
		}

		return true;
    }

	/// <summary>
	/// ===========================================================
	/// YOUTUBE FUNCTIONS
	/// ===========================================================
	/// </summary>
	/// 
	public Search youtubeSearchDecodeID;
	/// <summary>
	/// Held so LoadYoutube and LoadMovieFile can stop a resolution still in progress before
	/// starting a new load.
	/// </summary>
	Coroutine YoutubePathWaiterCoroutine;
	IEnumerator YoutubePathWaiter(string strFileName, bool bIS4K)
	{
		// Starts resolving the ID. Its result appears in strCurrentYoutubePath, which the loop
		// below watches.
		youtubeSearchDecodeID.GetYoutubePathFromID(strFileName, bIS4K);
		// Polls once per frame until the resolver's path is no longer empty. A newer LoadYoutube
		// or LoadMovieFile call stops this wait through the stored coroutine.
		while (youtubeSearchDecodeID.strCurrentYoutubePath == string.Empty)
		{
			yield return new WaitForEndOfFrame();
		}
		// Only videos flagged as 3D change the render mode, with eye swap reset and over-under or
		// side-by-side chosen from layout3d. Other videos keep whatever mode was set before.
		if (youtubeSearchDecodeID.youtubePlayerUrlOnly.is3DLayoutVideo)
		{
			SwapEyes(false);
			if (youtubeSearchDecodeID.youtubePlayerUrlOnly.layout3d == YoutubePlayer.Layout3D.OverUnder)
			{
				RenderMovie3D(true);
			}
			else //SBS
			{
				RenderMovie3D(false);
			}

		}
		strLastPath = youtubeSearchDecodeID.strCurrentYoutubePath;
		string strFinalPath = strLastPath;
		// The video path and the separate audio URL from the resolver both go to LoadNotFile.
		LoadNotFile(strFinalPath, youtubeSearchDecodeID.youtubePlayerUrlOnly.audioUrl);
		// Tells Update the stream has been handed to the backend, which hides the loading
		// indicator.
		bYoutubeVideoLoaded = true;
	}

    /// <summary>
    /// Holds the last resolved YouTube path; none of the methods here read it.
    /// </summary>
    private string strLastPath = string.Empty;
	/// <summary>
	/// Cleared by LoadYoutube and set at the end of YoutubePathWaiter.
	/// </summary>
	private bool bYoutubeVideoLoaded = false; 
    /// <summary>
    /// ===========================================================
    /// PARAMETERS
    /// ===========================================================
    /// </summary>
    private float fFromIntToFlaotMiliseconds = 0.001f;
}
