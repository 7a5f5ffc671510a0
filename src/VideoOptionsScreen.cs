/*
 * Drives the playback controls: play, pause, stop, jump to a percentage and a held seek in either
 * direction. RewindLeftConstant or RewindRightConstant start SeekCoroutine, which steps the
 * position every 0.2 s and raises the step size the longer it runs; pressing again stops it.
 * SetRewindSpeedIndex swaps the arrow textures, and Update feeds length and progress to the dot
 * bar.
 */
using UnityEngine; using System.Collections; using System.Runtime.InteropServices; using System.Text;
public class VideoOptionsScreen : MonoBehaviour {
    public MediaPlayerCtrl mediaCtrl; public DotMove dotMoveObject;
    public GameObject playObject; public GameObject pauseObject; public GameObject rewindRightObject; public GameObject rewindLeftObject;
    bool bIsSeeking = false; float fSeekDirection; public Texture2D rewindRightDisabled; public Texture2D rewindRightActive; public Texture2D rewindLeftDisabled; public Texture2D rewindLeftActive;
    public Texture2D rewindRight4Times; public Texture2D rewindRight8Times; public Texture2D rewindLeft4Times; public Texture2D rewindLeft8Times; int RewindSpeedIndex = 0; public BrowserSearcherManager browserSearchManager;
    bool bIsStop = false;
    void Start() {}
    /// <summary>
    /// The length is stored divided by 60, and progress is read only when that length is nonzero.
    /// </summary>
    void Update() { if (!rewindRightObject.active) { rewindRightObject.active = true; rewindLeftObject.active = true; } dotMoveObject.fMovieLength = mediaCtrl.GetMovieLength() / 60.0f; if (dotMoveObject.fMovieLength != 0) { dotMoveObject.fProgress = mediaCtrl.GetCurrentSeekPercent(); } }
    /// <summary>
    /// Step size is 5×(index+1)², giving 5, 20, 45 and 80 for indexes 0 to 3, added in
    /// fSeekDirection to the current position. The bIsSeeking check stops a second coroutine from
    /// starting.
    /// </summary>
    IEnumerator SeekCoroutine() { if (!bIsSeeking) { bIsSeeking = true; while (bIsSeeking) { int iTimeMulti = 1; yield return new WaitForSeconds(0.2f * iTimeMulti); fCurrentRewindingTime += 0.2f * iTimeMulti; int iSeconds = 5 * (RewindSpeedIndex + 1) * (RewindSpeedIndex + 1) * iTimeMulti; float fProgress = 0.0f;  long iNewSeek = 0; float fNewSeek = 0.0f; fNewSeek = mediaCtrl.GetSeekPosition() + (iSeconds * fSeekDirection); fProgress = mediaCtrl.GetCurrentSeekPercent();
                // Speed grows with elapsed time: with fMovieLength over 60 it steps up after 3, 6
                // and 9 s. The new index takes effect on the next tick, because fNewSeek is
                // already computed.
                if (dotMoveObject.fMovieLength > 60) { if (fCurrentRewindingTime > 9) { SetRewindSpeedIndex(3); } else if (fCurrentRewindingTime > 6) { SetRewindSpeedIndex(2); } else if (fCurrentRewindingTime > 3) { SetRewindSpeedIndex(1); } else { SetRewindSpeedIndex(0); } } else if (dotMoveObject.fMovieLength > 30) { if (fCurrentRewindingTime > 6) { SetRewindSpeedIndex(2); } else if (fCurrentRewindingTime > 3) { SetRewindSpeedIndex(1); } else { SetRewindSpeedIndex(0); } } else if (dotMoveObject.fMovieLength > 5) { if (fCurrentRewindingTime > 3) { SetRewindSpeedIndex(1); } else { SetRewindSpeedIndex(0); } } else { SetRewindSpeedIndex(0); }
                // After StopRewind the loop resets the controls and exits on its next tick.
                // Progress outside 0 to 1 reseeks the current position instead of stepping.
                if (!bIsSeeking) { fCurrentRewindingTime = 0; ResetOptions(); break; } if (fProgress > 1 || fProgress < 0) { mediaCtrl.SeekTo(mediaCtrl.GetSeekPosition()); } else { mediaCtrl.SeekTo(fNewSeek); } } } }
    public void Play() { ResetOptions(); mediaCtrl.Play(); }
    public void Pause() { mediaCtrl.Pause(); playObject.active = true; pauseObject.active = false; }
    public void StopAndPlay() { mediaCtrl.SeekTo(0.0f); ResetOptions(); }
    public void Stop() { ResetOptions(); mediaCtrl.Stop(); playObject.active = true; pauseObject.active = false; }
    public void ResetOptions() { bIsSeeking = false; RewindSpeedIndex = 0; rewindRightObject.GetComponent<Renderer>().material.mainTexture = rewindRightDisabled; rewindLeftObject.GetComponent<Renderer>().material.mainTexture = rewindLeftDisabled; playObject.active = false; pauseObject.active = true; }
    /// <summary>
    /// A press while seeking stops the seek and disables rewinding until SetRewindEnabled(true) is
    /// called again.
    /// </summary>
    public void RewindLeftConstant() { if (!bRewindEnabled) { return; } if (bIsSeeking) { StopRewind(); return; } fSeekDirection = -1.0f; if (!bIsSeeking) { StartCoroutine(SeekCoroutine()); } }
    public void RewindRightConstant() { if (!bRewindEnabled) { return; } if (bIsSeeking) { StopRewind(); return; } fSeekDirection = 1.0f; if (!bIsSeeking) { StartCoroutine(SeekCoroutine()); } }
    bool bRewindEnabled = false;
    public void SetRewindEnabled(bool bEnabled) { bRewindEnabled = bEnabled; }
    bool IsRewindEnabled() { return bRewindEnabled; }
    float fCurrentRewindingTime = 0.0f;
    public void StopRewind() { bRewindEnabled = false; bIsSeeking = false; RewindSpeedIndex = 0; fCurrentRewindingTime = 0f; }
    /// <summary>
    /// Takes a fraction of the movie length, e.g. 0.5 for the midpoint.
    /// </summary>
    public void RewindToPercentage(float fPercentage) { playObject.active = false; pauseObject.active = true; mediaCtrl.Play(); mediaCtrl.SeekTo(mediaCtrl.GetMovieLength() * fPercentage); }
    /// <summary>
    /// Equal indexes return early, and only the arrow for the current direction changes.
    /// </summary>
    void SetRewindSpeedIndex(int iIndex) { if (RewindSpeedIndex == iIndex) { return; } RewindSpeedIndex = iIndex; if (fSeekDirection == 1.0f) { switch (iIndex) { case 0: rewindRightObject.GetComponent<Renderer>().material.mainTexture = rewindRightDisabled; break; case 1: rewindRightObject.GetComponent<Renderer>().material.mainTexture = rewindRightActive; break; case 2: rewindRightObject.GetComponent<Renderer>().material.mainTexture = rewindRight4Times; break; case 3: rewindRightObject.GetComponent<Renderer>().material.mainTexture = rewindRight8Times; break; } } else if (fSeekDirection == -1.0f) { switch (iIndex) { case 0: rewindLeftObject.GetComponent<Renderer>().material.mainTexture = rewindLeftDisabled; break; case 1: rewindLeftObject.GetComponent<Renderer>().material.mainTexture = rewindLeftActive; break; case 2: rewindLeftObject.GetComponent<Renderer>().material.mainTexture = rewindLeft4Times; break; case 3: rewindLeftObject.GetComponent<Renderer>().material.mainTexture = rewindLeft8Times; break; } } }
}
