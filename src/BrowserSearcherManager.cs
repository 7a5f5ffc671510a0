/*
 * Switches a tile menu between media sources (phone, LAN, Plex, favourites, last viewed and three
 * YouTube sources) and routes tiles, refreshes and searches between those source components and
 * the menu controller. SetCurrentBrowser stores the active source in eType and flips its icon, and
 * nearly every other method dispatches on eType. Browsing and searching run as coroutines that
 * show the connecting or loading object, wait briefly, call the source, and hide the indicator
 * when a source reports its end or a wait finishes. Start subscribes the source events, and Update
 * polls the media player for voice search results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BrowserSearcherManager : MonoBehaviour {

    public MediaPlayerCtrl mediaPlayerCtrl;
    public GameObject swapEyeButtonYoutube3D;
		
	/// <summary>
	/// Values are used as indexes into browserIcons, so this order must match the icon array;
	/// __COUNT only sizes that array and has no case in the switches below.
	/// </summary>
	public enum EBrowserType
	{
		PHONE=0,
		LAN,
		YOUTUBE,
		YOUTUBE3D,
		FAVOURITES,
        LASTVIEWED,
		PLEX,
        YOUTUBE_4K,
		__COUNT
	};
	
	public PhoneBrowser			phoneBrowser;
	public LanBrowser			lanBrowser;
	/// <summary>
	/// Plex reuses the LanBrowser type but gets its own end handler, OnPlexBrowserEnd, in Start.
	/// </summary>
	public LanBrowser			plexBrowser;
	public FavouritesBrowser	favoBrowser;
	public YoutubeBrowser		youtubeBrowser;
    public LastViewedBrowser    lastViewedBrowser;
	public YoutubeBrowser		youtubeBrowser3D;
    public YoutubeBrowser       youtubeBrowser4K;
	public MenuController		menuController;
	public GameObject			youtubeBrowserMenu;
	public GameObject			connectingGameObject;
	public GameObject			loadingGameObject;
    public GameObject			emptyResultLAN;
    public GameObject			emptyResultPlex;
    public GameObject			connectionProblemHitRefresh;
	public TextMesh				searchTextMesh;
	float						fConnectingVisibleTime;


	/// <summary>
	/// Starts as LAN rather than PHONE so that Awake's SetCurrentBrowser(PHONE) passes the equality
	/// check and runs the phone setup.
	/// </summary>
	private EBrowserType        eType = EBrowserType.LAN;
    /// <summary>
    /// Holds the previous frame's voice search result; Update uses its emptiness to detect a new
    /// result.
    /// </summary>
    private string              strVoiceText    = string.Empty;

    /// <summary>
    /// Indexed by (int)eType, so it needs one entry per source before __COUNT.
    /// </summary>
    public IconActiveState[]	browserIcons = new IconActiveState[(int)EBrowserType.__COUNT];

    public GameObject           backIconObject;
	public EBrowserType			GetCurrentBrowserType() { return eType; }
		
	public void SetCurrentBrowser( EBrowserType eBrowserType )
	{
		// Reselecting the current source returns early, so its tiles are not reloaded.
		if(eBrowserType==eType)
		{
			return;
		}

        swapEyeButtonYoutube3D.SetActive(false);
        // The YouTube source being left stops adding tiles, since every YouTube tile-add event
        // goes to whichever tile menu is current.
        switch (eType)
        {
            case EBrowserType.YOUTUBE: GetYoutubeBrowser().StopAddingYoutubeFiles(); break;
            case EBrowserType.YOUTUBE3D: GetYoutubeBrowser3D().StopAddingYoutubeFiles(); break;
            case EBrowserType.YOUTUBE_4K: GetYoutubeBrowser4k().StopAddingYoutubeFiles(); break;
        }

        // The old icon is switched off before eType changes, because both calls index by the type
        // value.
        browserIcons[( int )eType   ].SetUnactive();
		eType = eBrowserType;
		browserIcons[( int )eBrowserType ].SetActive();

        // Hidden here and shown again only by the PHONE, LAN and PLEX cases.
        backIconObject.SetActive(false);

		switch( eType )
		{
            case EBrowserType.PHONE:
                backIconObject.SetActive(true);
                // Only the PHONE case checks for a missing window manager; the other cases call it
                // directly.
                if( GUIWindowManager.instance!=null )
                {
                    GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EPOSTER_WINDOW);
                }
                OpenDirectory(phoneBrowser.GetCurrentPath(), phoneBrowser.GetCurrentPathName());
            break;

            case EBrowserType.LAN:
                backIconObject.SetActive(true);
                GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EPOSTER_WINDOW);
                OpenDirectory(lanBrowser.GetCurrentPath(), lanBrowser.GetCurrentPathName());
            break;
            case EBrowserType.PLEX:
                backIconObject.SetActive(true);
                GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EPOSTER_WINDOW);
                // Plex opens its current path with a fixed display name instead of a path name.
                OpenDirectory(plexBrowser.GetCurrentPath(), "no name");
            break;
            case EBrowserType.FAVOURITES:
                GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EPOSTER_WINDOW);
                // Resets favourites to its top-level list rather than an open favourite folder.
                favoBrowser.SetIsShowingFavDirectory(false);
                menuController.GetCurrentTileMenu().SetTileObjects(GetTileObjects(), true);
            break;
            case EBrowserType.YOUTUBE:
				menuController.GetCurrentTileMenu().SetTileObjects(GetTileObjects(), true);
				GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EYOUTUBE_WINDOW);
                youtubeBrowser.RefreshYoutubeView();
            break;
			case EBrowserType.YOUTUBE3D:
                 // The swap-eye button, hidden at the top of this method, is shown only for the 3D
                 // source.
                 swapEyeButtonYoutube3D.SetActive(true);
					menuController.GetCurrentTileMenu().SetTileObjects(GetTileObjects(), true);	
					GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EYOUTUBE_WINDOW);
                 youtubeBrowser3D.RefreshYoutubeView();
            break;
            case EBrowserType.YOUTUBE_4K:
                     menuController.GetCurrentTileMenu().SetTileObjects(GetTileObjects(), true);
                     GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EYOUTUBE_WINDOW);
                     youtubeBrowser4K.RefreshYoutubeView();
                break;
            case EBrowserType.LASTVIEWED:
                GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EPOSTER_WINDOW);
                  menuController.GetCurrentTileMenu().SetTileObjects(GetTileObjects(), true);
            break;
		}
	}
	
	

	void Awake()
	{
		// Runs the full PHONE setup, including an OpenDirectory call on the phone browser's
		// current path.
		SetCurrentBrowser(EBrowserType.PHONE);
	}
	// Use this for initialization
	void Start () 
	{
        // Also hides the connecting object that Awake's OpenDirectory call has just activated.
        swapEyeButtonYoutube3D.SetActive(false);
		connectingGameObject.SetActive(false);
		emptyResultLAN.SetActive(false);
        emptyResultPlex.SetActive(false);
        connectionProblemHitRefresh.SetActive(false);
		loadingGameObject.SetActive(false);

        // Plex subscribes only its end event, phone only its end and refresh events; LAN and the
        // YouTube sources also send tile adds and clears.
        phoneBrowser.OnPhoneBrowserEnd += new PhoneBrowser.PhoneBrowserEnd(OnPhoneBrowserEnd);
		lanBrowser.OnLanBrowserEnd += new LanBrowser.LanBrowserEnd(OnLanBrowserEnd);
		plexBrowser.OnLanBrowserEnd += new LanBrowser.LanBrowserEnd(OnPlexBrowserEnd);
        youtubeBrowser.OnYoutubeBrowserTileAdd += new YoutubeBrowser.YoutubeBrowserTileAdd(YoutubeBrowserTileAdd);
        youtubeBrowser3D.OnYoutubeBrowserTileAdd += new YoutubeBrowser.YoutubeBrowserTileAdd(YoutubeBrowserTileAdd);
        youtubeBrowser4K.OnYoutubeBrowserTileAdd += new YoutubeBrowser.YoutubeBrowserTileAdd(YoutubeBrowserTileAdd);
        youtubeBrowser.OnYoutubeBrowserClearTiles += new YoutubeBrowser.YoutubeBrowserClearTiles(ClearTiles);
        youtubeBrowser3D.OnYoutubeBrowserClearTiles += new YoutubeBrowser.YoutubeBrowserClearTiles(ClearTiles);
        youtubeBrowser4K.OnYoutubeBrowserClearTiles += new YoutubeBrowser.YoutubeBrowserClearTiles(ClearTiles);
        youtubeBrowser.OnYoutubeRefreshTile += new YoutubeBrowser.YoutubeBrowserRefreshTile(RefreshTile);
        youtubeBrowser3D.OnYoutubeRefreshTile += new YoutubeBrowser.YoutubeBrowserRefreshTile(RefreshTile);
        youtubeBrowser4K.OnYoutubeRefreshTile += new YoutubeBrowser.YoutubeBrowserRefreshTile(RefreshTile);
		lanBrowser.OnLanBrowserClearTiles += new LanBrowser.LanBrowserClearTiles(ClearTiles);
		lanBrowser.OnLanBrowserTileAdd += new LanBrowser.LanBrowserTileAdd(LanBrowserTileAdd);
        lanBrowser.OnLanRefreshTile += new LanBrowser.LanRefreshTile(RefreshTile);
        phoneBrowser.OnPhoneRefreshTile += new PhoneBrowser.PhoneRefreshTile(RefreshTile);
	}

    void RefreshTile(MenuFileDirPC tile)
    {
        menuController.RefreshTile(tile);
    }

	void ClearTiles()
	{
		menuController.GetCurrentTileMenu().ClearTileView();
	}

	/// <summary>
	/// Adds to the current tile menu whichever YouTube source raised the event.
	/// </summary>
	void YoutubeBrowserTileAdd(MenuFileDirPC tile)
	{	
		menuController.GetCurrentTileMenu().AddTileObject(tile);
	}
	void LanBrowserTileAdd(MenuFileDirPC tile)
	{	
		menuController.GetCurrentTileMenu().AddTileObject(tile);
	}

    void Update()
    {
        // A search starts only when the result goes from empty to non-empty: for frames returning
        // "", "cats", "cats", bFirstTime is true on the second frame and false on the third, so
        // exactly one search runs.
        bool bFirstTime = false;
        if(strVoiceText == string.Empty)
        {
            bFirstTime = true;
        }
        strVoiceText = mediaPlayerCtrl.GetVoiceSearchResult();
        if (strVoiceText != string.Empty)
        {
            if (bFirstTime)
            {
                string strVoice = strVoiceText;
                // A null result is shown as empty text.
                if (strVoice == null)
                {
                    strVoice = string.Empty;
                }
                // Only the displayed text is shortened: a 25-character phrase shows its first 20
                // characters plus "...", while the search gets the full phrase.
                if (strVoice.Length > 20)
                {
                    strVoice = strVoice.Substring(0, 20) + "...";
                }
                searchTextMesh.text = strVoice;
                // Only the YouTube sources receive voice searches; other sources just display the
                // text.
                if (GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE)
                {
                    youtubeBrowser.SearchYoutube(strVoiceText);
                }
                else if (GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE3D)
                {
                    youtubeBrowser3D.SearchYoutube3D(strVoiceText);
                }
                else if (GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE_4K)
                {
                    youtubeBrowser4K.SearchYoutube4K(strVoiceText);
                }
            }
        }
    }

    public void Refresh()
    {
        // Only LAN and PLEX reload, by reopening their current path; the other cases do nothing.
        switch (eType)
        {
            case EBrowserType.LAN:
                OpenDirectory(GetLanBrowser().GetCurrentPath(), GetLanBrowser().GetCurrentPathName());
                break;
            case EBrowserType.PLEX:
                OpenDirectory(GetPlexBrowser().GetCurrentPath(), GetPlexBrowser().GetCurrentPathName());
                break;
            case EBrowserType.FAVOURITES:

                break;
            case EBrowserType.YOUTUBE:

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The null for non-YouTube types tells SearchInBrowserCoroutine to hide the loading object
    /// itself.
    /// </summary>
    public YoutubeBrowser GetCurrentYoutubeBrowser()
    {
        if (GetCurrentBrowserType() == EBrowserType.YOUTUBE) return youtubeBrowser;
        else if(GetCurrentBrowserType() == EBrowserType.YOUTUBE3D) return youtubeBrowser3D;
        else if (GetCurrentBrowserType() == EBrowserType.YOUTUBE_4K) return youtubeBrowser4K;
        return null;
    }

    public void BackAction()
    {
        // Only the folder-based sources PHONE, LAN and PLEX go back a level.
        switch (eType)
        {
            case EBrowserType.PHONE:
                GetPhoneBrowser().BackAction();
            break;

            case EBrowserType.LAN:
                GetLanBrowser().BackAction();
            break;

            case EBrowserType.PLEX:
                GetPlexBrowser().BackAction();
                break;

            case EBrowserType.FAVOURITES:
            break;

            case EBrowserType.YOUTUBE:
            break;
        }
    }

    public void SearchInBrowser(string strSearchPhrase)
    {
        // Returns at once; the search runs later in the coroutine.
        StartCoroutine(SearchInBrowserCoroutine(strSearchPhrase));
    }

    /// <summary>
    /// The loading indicator appears one frame end plus 0.1 s after the call. The YouTube cases
    /// start a wait that hides it again; the others search at once and hide it after the tiles are set.
    /// </summary>
    IEnumerator SearchInBrowserCoroutine(string strSearchPhrase)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.1f);
        loadingGameObject.SetActive(true);
        {
            // FAVOURITES and LASTVIEWED only fetch their browser and start no search; the tile
            // reload after the switch shows their current list.
            switch (GetCurrentBrowserType())
            {
                case EBrowserType.PHONE:
                    GetPhoneBrowser().SearchInBrowser(strSearchPhrase);
                    break;
                case EBrowserType.LAN:
                    GetLanBrowser().SearchInBrowser(strSearchPhrase);
                    break;
                case EBrowserType.PLEX:
                    GetPlexBrowser().SearchInBrowser(strSearchPhrase);
                    break;
                case EBrowserType.YOUTUBE:
                    GetYoutubeBrowser().SearchYoutube(strSearchPhrase);
                    StartCoroutine(WaitForYoutubeToSearchEnd(GetYoutubeBrowser()));
                    break;
                case EBrowserType.YOUTUBE_4K:
                    GetYoutubeBrowser4k().SearchYoutube4K(strSearchPhrase);
                    StartCoroutine(WaitForYoutubeToSearchEnd(GetYoutubeBrowser4k()));
                    break;
                case EBrowserType.YOUTUBE3D:
                    GetYoutubeBrowser3D().SearchYoutube3D(strSearchPhrase);
                    StartCoroutine(WaitForYoutubeToSearchEnd(GetYoutubeBrowser3D()));
                    break;
                case EBrowserType.FAVOURITES:
                    GetFavouriteBrowser();
                    break;
                case EBrowserType.LASTVIEWED:
                    GetLastViewedBrowser();
                    break;
            }
        }
        // For YouTube sources this sets whatever tiles the source holds right now; further tiles
        // can reach the menu through YoutubeBrowserTileAdd.
        menuController.GetCurrentTileMenu().SetTileObjects(GetTileObjects(), true);
        // YouTube sources leave hiding the loading object to WaitForYoutubeToSearchEnd.
        if (GetCurrentYoutubeBrowser() == null)
            loadingGameObject.SetActive(false);
    }

    IEnumerator WaitForYoutubeToSearchEnd(YoutubeBrowser browserToWait)
    {
        // Checks once per frame end with no time limit, so the loading object stays visible until
        // the source reports its search ended.
        while (!browserToWait.SearchYoutubeEnded())
        {
            yield return new WaitForEndOfFrame();
        }
        loadingGameObject.SetActive(false);
    }

    public void RefreshCurrentTilesSubtitleIcons()
    {
        menuController.GetCurrentTileMenu().RefreshSubtitleExist();
    }


    public void VoiceSearch()
    {
        // The result is not returned here; Update picks it up by polling the media player.
        mediaPlayerCtrl.CallVoiceSearch();
    }

	public LanBrowser			GetLanBrowser() { return lanBrowser;}
	public LanBrowser			GetPlexBrowser() { return plexBrowser;}
	public YoutubeBrowser		GetYoutubeBrowser() { return youtubeBrowser;}
	public YoutubeBrowser		GetYoutubeBrowser3D() { return youtubeBrowser3D;}
    public YoutubeBrowser       GetYoutubeBrowser4k(){ return youtubeBrowser4K; }
	public PhoneBrowser			GetPhoneBrowser() { return phoneBrowser;}
	public FavouritesBrowser	GetFavouriteBrowser() { return favoBrowser;}
    public LastViewedBrowser    GetLastViewedBrowser() { return lastViewedBrowser; }
	/// <summary>
	/// Returns null only for __COUNT, the one type without a case here; callers such as OnLanBrowserEnd check for that.
	/// </summary>
	public MenuFileDirPC[]		GetTileObjects()
	{
		switch(eType)
		{
		case EBrowserType.PHONE: 
				return phoneBrowser.GetTileObjects(); 

		case EBrowserType.LAN: 
				return lanBrowser.GetTileObjects(); 

        case EBrowserType.PLEX:
            return plexBrowser.GetTileObjects();

        case EBrowserType.FAVOURITES:
			// While a favourite folder is open, the list is the phone browser's tiles followed by
			// the favourite directories only, favourite files being left out. Example: 3 phone
			// tiles plus favourites of 2 directories and 4 files give 5 tiles.
			if(favoBrowser.IsShowingFavoriteDirectory())
			{
				List< MenuFileDirPC >	vAllFiles = new List<MenuFileDirPC>();
				vAllFiles.AddRange(phoneBrowser.GetTileObjects());
				MenuFileDirPC[] aFavoFiles = favoBrowser.GetTileObjects();
				for(int iFav = 0; iFav < aFavoFiles.Length; iFav ++ )
				{
					if(aFavoFiles[iFav ].type == MenuFileDirPC.EType.DIRECTORY)
					{
						vAllFiles.Add(aFavoFiles[iFav ]);
					}
				}
				return vAllFiles.ToArray();
			}
			else
			{
        	   return favoBrowser.GetTileObjects(); 
			}
        case EBrowserType.LASTVIEWED:
            return lastViewedBrowser.GetTileObjects();

		case EBrowserType.YOUTUBE: 
				return youtubeBrowser.GetTileObjects();
		case EBrowserType.YOUTUBE3D: 
				return youtubeBrowser3D.GetTileObjects();
		case EBrowserType.YOUTUBE_4K: 
				return youtubeBrowser4K.GetTileObjects();
		}
		return null;
	}
	
	
	public void OpenDirectory( string strDirectory, string _strDirName  )
	{
		// The connecting object stays visible until an end handler such as OnPhoneBrowserEnd or
		// OnLanBrowserEnd hides it.
		connectingGameObject.active = true;
		fConnectingVisibleTime = 0.0f;	
		// Returns at once; the browse runs in the coroutine after a short delay.
		StartCoroutine(OpenDirectoryCoroutine(strDirectory,_strDirName));
	}	
	

	IEnumerator OpenDirectoryCoroutine( string strDirectory,  string _strDirName)
	{
		yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();

		// eType is read after the delay, so the browse goes to whichever source is current at that
		// moment, with the path given at call time.
		switch( eType )
		{
            case EBrowserType.PHONE:
                phoneBrowser.Browse( strDirectory, _strDirName, false,true );
            break;

            case EBrowserType.LAN:
                lanBrowser.Browse( strDirectory, _strDirName, true );
            break;

            case EBrowserType.PLEX:
                plexBrowser.Browse( strDirectory, _strDirName, true );
                break;

            case EBrowserType.FAVOURITES:
                // This exact path string stands for the favourites root: it shows the favourites
                // list through OnPhoneBrowserEnd, while any other path opens that folder through
                // the phone browser with the favourite-folder view on.
                if(strDirectory == "Favourites Movies")
               {
                   favoBrowser.SetIsShowingFavDirectory(false);
                   OnPhoneBrowserEnd();
               }
               else
               {
                   favoBrowser.SetIsShowingFavDirectory(true);
                   phoneBrowser.Browse(strDirectory, _strDirName, true, false); 
               }
            break;

        case EBrowserType.YOUTUBE:
            break;
		}
        // This 4 s wait always runs; afterwards a LAN or Plex source that still has no tiles has
        // BrowseEnd called on it.
        yield return new WaitForSeconds(4.0f);
        switch (eType)
        {
            case EBrowserType.LAN:
                if (lanBrowser.GetTileObjects().Length == 0)
                {
                    lanBrowser.BrowseEnd();
                }
                break;

                case EBrowserType.PLEX:
                if (plexBrowser.GetTileObjects().Length == 0)
                {
                    plexBrowser.BrowseEnd();
                }
                break;
        }
    }


    public void LoadingLanFile( string strLanFilePath)
    {
        // Both LAN-type sources get the path, Plex first.
        GetPlexBrowser().LoadingLanFile(strLanFilePath);
        GetLanBrowser().LoadingLanFile(strLanFilePath);
    }

	public void OnPhoneBrowserEnd()
	{
		// Also serves the favourites root in OpenDirectoryCoroutine, so the tiles come from
		// whichever source is current.
		menuController.GetCurrentTileMenu().SetTileObjects(GetTileObjects(), true);
		connectingGameObject.active = false;
	}	
	public void OnYoutubeBrowserEnd()
	{
		menuController.GetCurrentTileMenu().SetTileObjects(GetTileObjects(), true);
		connectingGameObject.active = false;
	}	
	public void OnLanBrowserEnd(bool bAnimate)
	{
		// Emptiness is judged from GetTileObjects, meaning the currently selected source, not
		// lanBrowser itself; the null check covers the case where no source list exists.
		if(GetTileObjects()!=null && (GetTileObjects().Length==0)) StartCoroutine(ShowEmptyResultsMessageLAN());
		menuController.GetCurrentTileMenu().SetTileObjects(GetTileObjects(), bAnimate);
		connectingGameObject.active = false;
	}	


    public void OnPlexBrowserEnd(bool bAnimate)
	{
        // Same as OnLanBrowserEnd, but with the Plex message coroutine.
        if (GetTileObjects() != null && (GetTileObjects().Length == 0)) StartCoroutine(ShowEmptyResultsMessagePLEX());
		menuController.GetCurrentTileMenu().SetTileObjects(GetTileObjects(), bAnimate);
		connectingGameObject.active = false;
	}	

	IEnumerator ShowEmptyResultsMessageLAN()
	{
        // An empty current path shows the empty-result message; any other path shows the
        // connection-problem message.
        if (lanBrowser.GetCurrentPath() == string.Empty)
        {
            emptyResultLAN.active = true;
        }
        else { connectionProblemHitRefresh.active = true; }
		float	fCurrentWaitTime = 0.0f;
		// Ends after more than 3.5 s of frame time (about 210 frames at 60 fps), once tiles
		// arrive, or when the source changes, then hides both messages.
		while(true)
		{
			fCurrentWaitTime+= Time.deltaTime;
			yield return new WaitForEndOfFrame();
			if(fCurrentWaitTime>3.5f) break;
			if(lanBrowser.GetTileObjects().Length > 0) break;
			if(eType!= EBrowserType.LAN) break;
		}
		emptyResultLAN.active = false;
        connectionProblemHitRefresh.active = false;
	}
	IEnumerator ShowEmptyResultsMessagePLEX()
	{
        // Same logic as the LAN version, but it shares and hides the same connection-problem
        // object and stops when the source is no longer PLEX.
        if (plexBrowser.GetCurrentPath() == string.Empty)
        {
            emptyResultPlex.active = true;
        }
        else { connectionProblemHitRefresh.active = true; }
		float	fCurrentWaitTime = 0.0f;
		while(true)
		{
			fCurrentWaitTime+= Time.deltaTime;
			yield return new WaitForEndOfFrame();
			if(fCurrentWaitTime>3.5f) break;
			if(plexBrowser.GetTileObjects().Length > 0) break;
			if(eType!= EBrowserType.PLEX) break;
		}
		emptyResultPlex.active = false;
        connectionProblemHitRefresh.active = false;
    }

}
