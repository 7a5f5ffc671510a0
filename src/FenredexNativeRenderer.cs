/*
 * Plays video through a VLC video source provider and shows each decoded frame on a texture shared
 * by two materials and an optional MeshRenderer. CreatePlayer builds the texture, the optional
 * native renderer and the provider, and starts a coroutine. After every frame that coroutine
 * copies the latest frame and runs any pending LoadMovie request. Frames are copied either by a
 * native render plugin on the render thread or by LoadRawTextureData. Controller events and arrow
 * keys are turned into libVLC navigate commands. Update reads the provider and both materials, so
 * CreatePlayer has to run before the first Update.
 */
using UnityEngine;
using System.Collections;

public class FenredexNativeRenderer : MonoBehaviour
{
    /// <summary>
    /// Recreated whenever the video size changes; the materials and the native renderer are
    /// repointed at each new texture.
    /// </summary>
    Texture2D            texture;
    Material            materialToSetTexture;
    Material            materialToSetTexture360;

    public CameraRigControllers cameraRigControllers = null;

    public System.EventHandler  OnMovieLoaded;

    public Ant_VLCWindowsMediaBrowser vlcWindowsMediaBrowser = null;

    public bool bAutoPlayDebug = false;

    bool bLoadMovie = false;

    public int          rendererId;
    int                 strides;
    bool                bFrameCreated = false;

    /// <summary>
    /// Start at 1x1, so CreatePlayer builds a one-pixel grey placeholder until real frame sizes are
    /// known.
    /// </summary>
    private int iWidth = 1;
    private int iHeight = 1;
    private TextureFormat format = TextureFormat.BGRA32;
    private int iColorCount = 4;

    
    string          strMoviePath = string.Empty;
    string          strMovieAudioPath = string.Empty;

    /// <summary>
    /// When true, frames are copied into the texture by the native render plugin; when false, they
    /// are copied on the CPU in RenderFrame.
    /// </summary>
    public bool     bUseNativeCopy = true;
    

    /// <summary>
    /// Both materials are stored before CreateTex, because CreateTex assigns the texture to them.
    /// </summary>
    public void CreatePlayer(Material _materialToSetTexture, Material _materialToSetTexture360)
    {
        materialToSetTexture    = _materialToSetTexture;
        materialToSetTexture360 = _materialToSetTexture360;
        
        CreateTex(iWidth, iHeight, iColorCount);

        if (bUseNativeCopy)
        {
            rendererId = RenderPlugin.CreateRenderer();
            Debug.LogError("Creating renderer: {0}" + rendererId);
        }
        // The frame-copy coroutine starts here and runs for the object's lifetime, so LoadMovie
        // and rendering work only after CreatePlayer.
        StartCoroutine(WaitForEndOfFrameCoroutine());
        string strMovieLocalPath = "file:///E:/Torrenty/Deadpool.2016.UHD.2160p.BluRay.Hindi.Tamil.Telugu.Eng.AC3.x264-ETRG/Deadpool.2016.UHD.2160p.BluRay.Hindi.Tamil.Telugu.Eng.AC3.x264-ETRG.mkv";
        string strMovieLocalPath4 = "file:///E:/Torrenty/Alien Covenant 2017 2160p 4K UHD Light BluRay HEVC HDR10 DDS5.1-DT0ne/Alien Covenant 2017 2160p 4K UHD Light BluRay HEVC HDR10 DDS5.1-DT0ne.mkv";
        string strMovieLocalPath3 = "file:///E:/Torrenty/Planet Earth II S01E01 HEVC 2160p UHD BluRay HDR DTSHD5.1-DDR/sample-Planet Earth II S01E01 HEVC 2160p UHD BluRay HDR DTSHD5.1-DDR.mkv";
        string strMovieLocalPath2 = "file:///E:/Torrenty/Moana 2016 1080p BluRay x264 DTS-JYK/Moana 2016 1080p BluRay x264 DTS-JYK.mkv";

        string strMoviePath = string.Empty;

        string movieTestStream360 = "http://streams.videolan.org/streams/3d/stereo3d-flagged.webm";
        movieTestStream360 = "https://r6---sn-u2oxu-3ufs.googlevideo.com:443/videoplayback?mime=video/mp4&pcm2cms=yes&ip=203.0.113.10&ms=au,rdu&source=youtube&dur=226.905&mv=u&id=o-AJe434O6tRsMtq8hHDAodebE7me5GXlCcGO9l3PcI4Pf&key=yt6&mm=31,29&ipbits=0&c=WEB&mn=sn-u2oxu-3ufs,sn-4g5e6nz7&expire=1521575440&pl=24&sparams=dur,ei,id,ip,ipbits,itag,lmt,mime,mm,mn,ms,mv,pcm2cms,pl,ratebypass,requiressl,source,expire&requiressl=yes&lmt=1507319626608757&itag=22&ei=rxGxWqjONpGt1gKu3ICoDA&mt=1521553094&ratebypass=yes&fvip=5&signature=SIGNATURE_PLACEHOLDER";

        movieTestStream360 = "https://s3.amazonaws.com/x265.org/video/Tears_400_x265.mp4";

        // This local shadows the field. Spaces are encoded as %20 so the path is a valid file URI,
        // and it is used only when bAutoPlayDebug is set.
        strMoviePath = strMovieLocalPath; strMoviePath = strMoviePath.Replace(" ", "%20");
        
        videoSourceProv = new Vlc.DotNet.Wpf.VlcVideoSourceProvider(this);
        
        videoSourceProv.CreatePlayer();

        // Read from the provider, so it is available only after the provider's CreatePlayer has
        // run.
        vlcWindowsMediaBrowser = GetWindowsVLCBrowser();
        MediaPlayerCtrl_FileBrowser mediaFileBrowserHelper = GameObject.FindObjectOfType<MediaPlayerCtrl_FileBrowser>();
        vlcWindowsMediaBrowser.SetMediaBrowser(mediaFileBrowserHelper);

        if ( bAutoPlayDebug)
        {
            LoadMovie(strMoviePath, string.Empty);
        }
    }

    internal void SetSubEncoding(string strCurrentEncoding)
    {
        videoSourceProv.MediaPlayer.SetSubtitleEncoding(strCurrentEncoding);
    }

    /// <summary>
    /// Only records the request; the actual load happens in the coroutine after the end of the
    /// current frame.
    /// </summary>
    public void LoadMovie(string strPath, string strAudioPath)
    {
        bIsPaused = false;
        Debug.LogError("Trying to play: " + strPath + " Exist: " + System.IO.File.Exists(strPath));

        strMoviePath = strPath;
        strMovieAudioPath = strAudioPath;
        
        // The audio path is stored and logged but not passed on to the provider.
        if (strMovieAudioPath != null && !strMovieAudioPath.Equals(string.Empty))
        {
            Debug.LogError("Recived media audio path but this is not implemented yet.");
        }

        bLoadMovie = true;
    }

    public bool IsMovieLoaded()
    {
        return videoSourceProv.IsMovieLoaded();
    }

    /// <summary>
    /// Runs once per frame after rendering: it copies the current frame first, then starts any
    /// pending load and clears the stored path.
    /// </summary>
    IEnumerator WaitForEndOfFrameCoroutine()
    {
        while (true)
        {
            
            yield return new WaitForEndOfFrame();
           

            if (videoSourceProv.MovieLoaded())
            {
                RenderFrame();
            }
            if (bLoadMovie)
            {
                videoSourceProv.LoadMovie(strMoviePath);
                bLoadMovie = false;
                strMoviePath = string.Empty;
            }
        }
    }
    
    /// <summary>
    /// bCanRenderFrame is public and reset here, so each time it is set at most one frame is
    /// copied.
    /// </summary>
    public void RenderFrame()
    {
        if (!bCanRenderFrame)
        {
            return;
        }
        bCanRenderFrame = false;

        if (videoSourceProv.finalVLCImagePtr != System.IntPtr.Zero)
        {
            // On a size change the texture is rebuilt and this frame is skipped; the next frame is
            // copied at the new size.
            if (videoSourceProv.iWidth != iWidth || videoSourceProv.iHeight != iHeight)
            {
                CreateTex(videoSourceProv.iWidth, videoSourceProv.iHeight, videoSourceProv.iBPP);
                return;
            }

            if (bUseNativeCopy)
            {
                // Hands the frame pointer and size to the plugin; IssuePluginEvent then runs the
                // plugin's copy on the render thread for this rendererId.
                RenderPlugin.SetRendererFrame(rendererId, videoSourceProv.finalVLCImagePtr, videoSourceProv.iWidth, videoSourceProv.iHeight, videoSourceProv.iBPP);
                GL.IssuePluginEvent(RenderPlugin.GetRenderEventFunc(), rendererId);
            }
            else
            {
                // The byte count is width * height * bytes per pixel, for example 1920 * 1080 * 4
                // = 8,294,400.
                texture.LoadRawTextureData(videoSourceProv.finalVLCImagePtr, videoSourceProv.iWidth * videoSourceProv.iHeight * videoSourceProv.iBPP);
                texture.Apply();
            }
        }
    }
    
    /// <summary>
    /// Frees only the native renderer; the provider is disposed in OnDestroy.
    /// </summary>
    public void Dispose()
    {
        if (bUseNativeCopy)
        {
            RenderPlugin.DestroyRenderer(rendererId);
        }
    }

    Vlc.DotNet.Wpf.VlcVideoSourceProvider videoSourceProv = null;

    /// <summary>
    /// Gate for RenderFrame; nothing in this class sets it to true.
    /// </summary>
    public bool bCanRenderFrame = false;

    public Ant_VLCWindowsMediaBrowser GetWindowsVLCBrowser()
    {
        return videoSourceProv.vlcMediaBrowser;
    }

    bool bIsPaused = false;

    /// <summary>
    /// Resets volume to full (100) each time playback resumes.
    /// </summary>
    public void Play()
    {
        bIsPaused = false;
        SetVolume(1.0f);
        videoSourceProv.MediaPlayer.Play();
    }
    
    public string[] GetAudioTracks()
    {
        return videoSourceProv.GetAudioTracks();
    }

    public void SetAudioTrack(int iIndex)
    {
        videoSourceProv.SetAudioTrack(iIndex);
    }
    
    public string[] GetSubtitleTracks()
    {
        return videoSourceProv.GetSubtitleTracks();
    }

    public void SetSubtitleTrack(int iIndex)
    {
        videoSourceProv.SetSubtitleTrack(iIndex);
    }

    public void Stop()
    {
        videoSourceProv.MediaPlayer.Stop();
    }

    public bool IsPaused()
    {
        return bIsPaused;
    }

    public void Pause()
    {
        bIsPaused = true;
        Debug.LogError("PAUSE PLAYER!");
        videoSourceProv.MediaPlayer.Pause();
    }
    
    /// <summary>
    /// Maps 0..1 to libVLC's integer volume, for example 0.5 becomes 50.
    /// </summary>
    public void SetVolume(float fVolume)
    {
        videoSourceProv.MediaPlayer.Audio.Volume = (int)(fVolume*100);
    }

    /// <summary>
    /// libVLC reports milliseconds, so 90000 becomes 90.0 seconds; GetSeekPosition converts the
    /// same way.
    /// </summary>
    public float GetMovieLength()
    {
        return (videoSourceProv.MediaPlayer.Length / 1000.0f);
    }

    public float GetSeekPosition()
    {
        return (videoSourceProv.MediaPlayer.Time / 1000.0f);
    }

    /// <summary>
    /// Seconds to milliseconds, for example 12.5 becomes 12500.
    /// </summary>
    public void SeekTo(float fSeek)
    {
        videoSourceProv.MediaPlayer.Time = (long)(fSeek * 1000.0f);
    }
    
    public float GetDuration()
    {
        return GetMovieLength();
    }

    public float GetCurrentSeekPercent()
    {
        // A 0..1 fraction, and 0 while the length is still 0.
        return videoSourceProv.MediaPlayer.Length > 0 ? (videoSourceProv.MediaPlayer.Time / (float)videoSourceProv.MediaPlayer.Length) : 0;
    }

    public int  GetVideoWidth()
    {
        return iWidth;
    }
    
    public int  GetVideoHeight()
    {
        return iHeight;
    }

    /// <summary>
    /// The frame's byte size is passed to the native renderer but not used to choose the texture
    /// format, which stays BGRA32.
    /// </summary>
    void CreateTex(int _iWidth, int _iHeight, int iBytesPP)
    {
        iWidth = _iWidth;
        iHeight = _iHeight;

        // Point filtering, with a grey fill (130,130,130) shown until the first video frame
        // arrives. The texture of the previous size is destroyed.
        if (texture != null)
        {
            Destroy(texture);
        }
        texture = new Texture2D(iWidth, iHeight, format, false);
        texture.filterMode = FilterMode.Point;
        texture.wrapMode = TextureWrapMode.Mirror;
        Color32[] colors = texture.GetPixels32();
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = new Color32(130, 130, 130, 255);
        }

        texture.SetPixels32(colors);
        texture.Apply();

        // Gives the plugin this texture's native handle, so native frame copies land in the
        // texture the materials show.
        RenderPlugin.SetRendererTexture(rendererId, (System.IntPtr)texture.GetNativeTexturePtr(), iWidth, iHeight, iBytesPP);

        materialToSetTexture.mainTexture = texture;
        materialToSetTexture360.mainTexture = texture;
        if (GetComponent<MeshRenderer>()!=null)
        {
            GetComponent<MeshRenderer>().material.mainTexture = texture;
        }
    }

    float fCurTime = 0.0f;
    int   iFPSCount = 0;
    float fFpsCountTime = 0.0f;
    public int iTargetFPS = 60;
    /// <summary>
    /// cameraRigControllers must be assigned before Start, because it is dereferenced without a
    /// check.
    /// </summary>
    void Start()
    {
        cameraRigControllers.triggerClickedEventHandler += AcceptClicked;
        cameraRigControllers.moveRightButtonClickedEventHandler += MoveRightClicked;
        cameraRigControllers.moveLeftButtonClickedEventHandler += MoveLeftClicked;
        cameraRigControllers.moveUpButtonClickedEventHandler += MoveUpClicked;
        cameraRigControllers.moveDownButtonClickedEventHandler += MoveDownClicked;
    }

    /// <summary>
    /// Sends Activate to the player, which libVLC uses to pick the highlighted menu item; the move
    /// handlers below send the matching direction.
    /// </summary>
    void AcceptClicked(object sender, System.EventArgs e)
    {
        if (videoSourceProv != null)
        {
            Debug.LogError("Accept clicked");
            if (videoSourceProv.MediaPlayer != null)
            {
                videoSourceProv.MediaPlayer.Navigate(Vlc.DotNet.Core.Interops.Signatures.NavigateModes.Activate);
            }
        }
    }

    void MoveLeftClicked(object sender, System.EventArgs e)
    {
        if (videoSourceProv != null)
        {
            Debug.LogError("MoveLeft clicked");
            if (videoSourceProv.MediaPlayer != null)
            {
                videoSourceProv.MediaPlayer.Navigate(Vlc.DotNet.Core.Interops.Signatures.NavigateModes.Left);
            }
        }
    }

    void MoveRightClicked(object sender, System.EventArgs e)
    {
        if (videoSourceProv != null)
        {
            Debug.LogError("MoveRight clicked");
            if (videoSourceProv.MediaPlayer != null)
            {
                videoSourceProv.MediaPlayer.Navigate(Vlc.DotNet.Core.Interops.Signatures.NavigateModes.Right);
            }
        }
    }

    void MoveUpClicked(object sender, System.EventArgs e)
    {
        if (videoSourceProv != null)
        {
            Debug.LogError("MoveUp clicked");
            if (videoSourceProv.MediaPlayer != null)
            {
                videoSourceProv.MediaPlayer.Navigate(Vlc.DotNet.Core.Interops.Signatures.NavigateModes.Up);
            }
        }
    }

    void MoveDownClicked(object sender, System.EventArgs e)
    {
        if (videoSourceProv != null)
        {
            Debug.LogError("MoveDown clicked");
            if (videoSourceProv.MediaPlayer != null)
            {
                videoSourceProv.MediaPlayer.Navigate(Vlc.DotNet.Core.Interops.Signatures.NavigateModes.Down);
            }
        }
    }

    /// <summary>
    /// Unsubscribes from the same controller events Start added, then disposes the provider and
    /// nulls it so later handler calls skip it.
    /// </summary>
    void OnDestroy()
    {
        cameraRigControllers.triggerClickedEventHandler -= AcceptClicked;
        cameraRigControllers.moveRightButtonClickedEventHandler -= MoveRightClicked;
        cameraRigControllers.moveLeftButtonClickedEventHandler -= MoveLeftClicked;
        cameraRigControllers.moveUpButtonClickedEventHandler -= MoveUpClicked;
        cameraRigControllers.moveDownButtonClickedEventHandler -= MoveDownClicked;
        if (videoSourceProv != null)
        {
            videoSourceProv.Dispose();
            videoSourceProv = null;
        }
    }

    bool bMovieLoaded = false;
    public string strBrowseDir;
    /// <summary>
    /// Keyboard keys mirror the controller: Enter goes through AcceptClicked, and arrows navigate
    /// directly.
    /// </summary>
    void Update()
    {
        if ( videoSourceProv != null)
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                AcceptClicked(null, null);
            }
            
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                videoSourceProv.MediaPlayer.Navigate(Vlc.DotNet.Core.Interops.Signatures.NavigateModes.Up);
            }

            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                videoSourceProv.MediaPlayer.Navigate(Vlc.DotNet.Core.Interops.Signatures.NavigateModes.Down);
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                videoSourceProv.MediaPlayer.Navigate(Vlc.DotNet.Core.Interops.Signatures.NavigateModes.Left);
            }

            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                videoSourceProv.MediaPlayer.Navigate(Vlc.DotNet.Core.Interops.Signatures.NavigateModes.Right);
            }
        }
        
        // Fires only when the loaded state changes from false to true, so listeners get one call
        // per load.
        if (!bMovieLoaded && IsMovieLoaded())
        {
            if (OnMovieLoaded!=null)
                OnMovieLoaded(this, null);
        }

        bMovieLoaded = IsMovieLoaded();

        // Counts ticks of 1 / iTargetFPS seconds, for example about 0.0167 s at 60, and resets the
        // count every second.
        fCurTime += Time.deltaTime;
        fFpsCountTime += Time.deltaTime;
        if (fFpsCountTime > 1.0f)
        {
            fFpsCountTime = 0;
            iFPSCount = 0;
        }
        if (fCurTime > 1.0f / iTargetFPS)
        {
            fCurTime = 0.0f;
            iFPSCount++;
            
        }

        // Puts the current texture back if anything else replaced a material's main texture.
        if (materialToSetTexture.mainTexture!=texture)
        {
            materialToSetTexture.mainTexture    = texture;
        }

        if (materialToSetTexture360.mainTexture != texture)
        {
            materialToSetTexture360.mainTexture = texture;
        }
    }
}
