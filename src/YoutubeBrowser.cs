/*
 * Runs YouTube searches in a Unity scene, keeps a saved history of search phrases and turns search
 * results into menu tiles that listeners receive through events. A search records its phrase in
 * the history file, starts the query on the Search component and restarts one coroutine. That
 * coroutine waits for the query, re-sends the history tiles and then adds one tile per result.
 * Each result tile gets its thumbnail from a separate coroutine, which raises a refresh event when
 * done. Two lists are shared between these steps: history tiles and current result tiles.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GoogleDataQuery;

public class YoutubeBrowser : MonoBehaviour {

	public Search youtubeSearch;
	public LanBrowser lanBrowser;

	/// <summary>
	/// The coroutine raises these events without a null check, so a listener must be attached
	/// before any search or page move starts.
	/// </summary>
	public delegate void YoutubeBrowserTileAdd(MenuFileDirPC tile);
	public event YoutubeBrowserTileAdd OnYoutubeBrowserTileAdd;

	public delegate void YoutubeBrowserClearTiles();
	public event YoutubeBrowserClearTiles OnYoutubeBrowserClearTiles;

	public delegate void YoutubeBrowserRefreshTile(MenuFileDirPC tile);
	public event YoutubeBrowserRefreshTile OnYoutubeRefreshTile;

	public MediaPlayerCtrl mediaCtrl;
	/// <summary>
	/// Appended to Application.persistentDataPath in Start, with a "3D" or "4k" suffix for the
	/// special browsers.
	/// </summary>
	private string strYoutubeHistorySave = "/cinemaYoutubeHistory_3";
    private string strCurrentPath = string.Empty;
    private string strYoutubeHistoryFinalPath = string.Empty;

    /// <summary>
    /// Result tiles for the current page, cleared at every new search or page move.
    /// </summary>
    private List<MenuFileDirPC> tileObjects;
    /// <summary>
    /// History tiles, newest first, persisted to the history file after every change.
    /// </summary>
    private List<MenuFileDirPC> youtubeSearchTileObjects;  

	public GameObject [] SearchQuad;
    private GameObject[] SearchQuadMovie;
    private Texture2D[] SearchQuadMovieTextures;
	private GameObject [] SearchQuadRotationCircle;
    
    public Texture2D blackTexture;
    public Texture2D favActiveTexture;
    public Texture2D favUnActiveTexture;
    public GameObject favouriteQuadObj;
    public BrowserSearcherManager browserManager;

	private static bool bYoutube = false;

	public GameObject errorMessageQuad;
	public Texture2D noInternetTex;
	public bool bIs3DYoutube = false; 
	public bool bIs4KYoutube = false; 
	private bool bShowInternetError;
	private float fCurrentErrorTime;

	public GameObject moveRightGUI;
	public GameObject moveLeftGUI;

	private MenuFileDirPC currentPlayingYoutube;
	private int iLastAcceptedVideoIndex = 0;
	private int iCurrentResultsIndex = 0;
	/// <summary>
	/// Holds the running result coroutine so a new search or page move can stop it before starting
	/// another.
	/// </summary>
	private IEnumerator canPlayCoroutine;

    /// <summary>
    /// Caches each search quad's "YoutubeMovieQuad" and "RotationCircle" children by index. A quad
    /// lacking either child leaves a null slot that CanPlayCoroutine later dereferences, so every
    /// quad needs both.
    /// </summary>
    void Awake() {

		tileObjects = new List<MenuFileDirPC>();
		youtubeSearchTileObjects = new List<MenuFileDirPC>();

		SearchQuadMovie = new GameObject[SearchQuad.Length];
		SearchQuadMovieTextures = new Texture2D[SearchQuad.Length];
		SearchQuadRotationCircle = new GameObject[SearchQuad.Length];

        for (int i = 0; i < SearchQuad.Length; i++) {
            for (int j = 0; j < SearchQuad[i].transform.childCount; j++) {
                if (SearchQuad[i].transform.GetChild(j).name == "YoutubeMovieQuad") {
					SearchQuadMovie[i] = SearchQuad[i].transform.GetChild(j).transform.gameObject;
                }
                else if (SearchQuad[i].transform.GetChild(j).name == "RotationCircle") {
                    SearchQuadRotationCircle[i] = SearchQuad[i].transform.GetChild(j).transform.gameObject;
                    SearchQuadRotationCircle[i].active = false;
                }
            }
        }
	}

	void Start() {
		// The 3D flag wins if both flags are set. For example, with only bIs4KYoutube set the file
		// name ends in "cinemaYoutubeHistory_34k".
		strYoutubeHistoryFinalPath = Application.persistentDataPath + strYoutubeHistorySave;
		if (bIs3DYoutube)
			strYoutubeHistoryFinalPath += "3D";
		else if(bIs4KYoutube)
			strYoutubeHistoryFinalPath += "4k";

		LoadYoutubeHistory();
	}	
	
	/// <summary>
	/// Reads the format written by SaveYoutubeHistory: a first line with the entry count, then that
	/// many entries, each read by MenuFileDirPC.Load in order. With no file the history stays
	/// empty.
	/// </summary>
	private void LoadYoutubeHistory() {
		if (File.Exists(strYoutubeHistoryFinalPath)) {
			using (StreamReader sr = new StreamReader(strYoutubeHistoryFinalPath)) {
				int iYoutubeFilesNumber = System.Convert.ToInt32(sr.ReadLine());
				youtubeSearchTileObjects.Clear();
				for (int i = 0; i < iYoutubeFilesNumber; i++)
				{
					MenuFileDirPC newMenuFileDirPC = new MenuFileDirPC();
					youtubeSearchTileObjects.Add(newMenuFileDirPC);
					newMenuFileDirPC.Load(sr);
				}
			}
		}
	}

	private void SaveYoutubeHistory()
	{
		// The count goes first so LoadYoutubeHistory knows how many entries to read back.
		StreamWriter fs = new StreamWriter(strYoutubeHistoryFinalPath);
		fs.WriteLine(youtubeSearchTileObjects.Count.ToString());
		for (int i = 0; i < youtubeSearchTileObjects.Count; i++)
			youtubeSearchTileObjects[i].Save(fs);
		fs.Close();

	}

	public void StopAddingYoutubeFiles() {
		if (canPlayCoroutine != null)
			StopCoroutine(canPlayCoroutine);
	}

	public MenuFileDirPC GetCurrentMainYoutube() {
		return currentPlayingYoutube;
	}

	public void SetCurrentPlayingMovie(MenuFileDirPC currentPlaying) {
		currentPlayingYoutube = currentPlaying;
		RefreshMainFavObject();
	}

	void Update() {
		// The timer accumulates frame time and hides the error quad once it passes three seconds;
		// ShowErrorQuad resets it, so a repeated error restarts the countdown.
		if(bShowInternetError) {
			fCurrentErrorTime += Time.deltaTime;
			if (fCurrentErrorTime > 3.0f) {
				bShowInternetError = false;
				errorMessageQuad.active = false;
				fCurrentErrorTime = 0;
			}				
		}
	}
		
	public string GetCurrentPath() {
		return strCurrentPath;
	}

	public bool RefreshDirContent(string strDirPath) {
		return true;
	}	

	/// <summary>
	/// Returns a new array with history tiles first, then result tiles; changing it leaves the
	/// lists alone.
	/// </summary>
	public MenuFileDirPC[] GetTileObjects() {
		List<MenuFileDirPC> tempList = new List<MenuFileDirPC>();
		tempList.AddRange(youtubeSearchTileObjects.ToArray());
		tempList.AddRange(tileObjects.ToArray());
		return tempList.ToArray();
	}

	/// <summary>
	/// Moves a repeated phrase to the front instead of duplicating it: the first match is removed
	/// before the new entry is inserted at index 0. The trim runs before the insert and only when
	/// the count exceeds 50, so the list can hold up to 51 entries: with 50, nothing is removed and
	/// the insert makes 51.
	/// </summary>
	private void AddToYoutubeHistory(string strSearchPhrase) {
		for (int i = 0; i < youtubeSearchTileObjects.Count; i++) {
			if (youtubeSearchTileObjects [i].strName == strSearchPhrase) {
				youtubeSearchTileObjects.RemoveAt (i);
				break;
			}
		}			

		MenuFileDirPC newMenuFileDirPC = new MenuFileDirPC();
		newMenuFileDirPC.type = MenuFileDirPC.EType.DIRECTORY;
		newMenuFileDirPC.strName = strSearchPhrase;
		newMenuFileDirPC.strFullPath = strSearchPhrase;
		newMenuFileDirPC.bIsYoutubeFile = true;
		if (youtubeSearchTileObjects.Count > 50) {
			youtubeSearchTileObjects.RemoveAt (youtubeSearchTileObjects.Count - 1);
		}
		youtubeSearchTileObjects.Insert (0, newMenuFileDirPC);
		SaveYoutubeHistory ();	
	}

	/// <summary>
	/// Only this variant also asks the LAN browser to check the connection.
	/// </summary>
	public void SearchYoutube(string strSearchPhrase) {
		lanBrowser.CheckInternetConnectionAndShowIfError();
		if (!Call_IsNetworkEnabled ()) {
			ShowErrorQuad (noInternetTex);
			return;
		}
			
		// The phrase is saved before the query starts, so it appears among the history tiles the
		// coroutine re-sends.
		AddToYoutubeHistory(strSearchPhrase);
		
		tileObjects.Clear ();
		Call_SearchYoutube(strSearchPhrase);
		// Stopping the old coroutine first keeps two runs from adding tiles for different searches
		// at once.
		if (canPlayCoroutine != null)
			StopCoroutine(canPlayCoroutine);
		iLastAcceptedVideoIndex = 0;
		iCurrentResultsIndex = 0;
		canPlayCoroutine = CanPlayCoroutine(iCurrentResultsIndex);
		StartCoroutine(canPlayCoroutine);			
	}

	public void SearchYoutube4K(string strSearchPhrase) {
		if (!Call_IsNetworkEnabled ()) {
			ShowErrorQuad (noInternetTex);
			return;
		}

		AddToYoutubeHistory(strSearchPhrase);

		tileObjects.Clear ();
		Call_SearchYoutube4K(strSearchPhrase);
		if (canPlayCoroutine != null)
			StopCoroutine(canPlayCoroutine);
		iLastAcceptedVideoIndex = 0;
		iCurrentResultsIndex = 0;
		canPlayCoroutine = CanPlayCoroutine(iCurrentResultsIndex);
		StartCoroutine(canPlayCoroutine);			
	}

	public  void SearchYoutube3D(string strSearchPhrase) {
		if (!Call_IsNetworkEnabled ()) {
			ShowErrorQuad (noInternetTex);
			return;
		}

		AddToYoutubeHistory(strSearchPhrase);

		tileObjects.Clear ();
		Call_SearchYoutube3D(strSearchPhrase);
		if (canPlayCoroutine != null)
			StopCoroutine(canPlayCoroutine);
		iLastAcceptedVideoIndex = 0;
		iCurrentResultsIndex = 0;
		canPlayCoroutine = CanPlayCoroutine(iCurrentResultsIndex);
		StartCoroutine(canPlayCoroutine);
	}
	
    /// <summary>
    /// Both page moves rebuild the tile set from scratch through a fresh coroutine; only the left
    /// move clamps the index at zero.
    /// </summary>
    public void MoveResultsRight() {
		iCurrentResultsIndex++;
		tileObjects.Clear();
		if (canPlayCoroutine != null)
			StopCoroutine(canPlayCoroutine);
		canPlayCoroutine = CanPlayCoroutine(iCurrentResultsIndex);
		StartCoroutine(canPlayCoroutine);			
    }

	public void MoveResultsLeft() {
		iCurrentResultsIndex--;
		if (iCurrentResultsIndex < 0)
			iCurrentResultsIndex = 0;
		tileObjects.Clear();
		if (canPlayCoroutine != null)
			StopCoroutine(canPlayCoroutine);
		canPlayCoroutine = CanPlayCoroutine(iCurrentResultsIndex);
		StartCoroutine(canPlayCoroutine);			
	}

	public bool SearchYoutubeEnded() {
		return Call_SearchYoutubeEnded();
	}

	/// <summary>
	/// Polls every 0.1 seconds until the search reports all videos downloaded, then clears tiles
	/// and re-adds the history tiles one per frame. It resets every movie quad to black and shows
	/// its rotation circle. Names, ids and thumbnail URLs are read as parallel arrays indexed
	/// alike, and each accepted result becomes a FILE tile added to tileObjects and announced.
	/// </summary>
	private IEnumerator CanPlayCoroutine(int iResultIndex) {

		int iIndexTest = 0;
		
		while (!SearchYoutubeEnded())
			yield return new WaitForSeconds(0.1f);

		OnYoutubeBrowserClearTiles();
		// History tiles come first so listeners see the same order that GetTileObjects returns.
		for (int i = 0; i < youtubeSearchTileObjects.Count; i++) {
			yield return new WaitForEndOfFrame();
			OnYoutubeBrowserTileAdd(youtubeSearchTileObjects[i]);
			yield return new WaitForEndOfFrame();
		}
		
		for (int i = 0; i < SearchQuadRotationCircle.Length; i++) {
			SearchQuadRotationCircle [i].active = true;
			SearchQuadMovie [i].GetComponent<Renderer> ().material.mainTexture = blackTexture;
			SearchQuadMovie [i].active = true;
		}

		string[] youtubeNames = Call_SearchYoutubeGetNames();
		string[] youtubePaths = Call_SearchYoutubeGetPaths();
		string[] youtubeThumbPaths = Call_SearchYoutubeGetThumbPath();
		
		for (int iVideoIndex = 0; iVideoIndex < youtubePaths.Length; iVideoIndex++) {
			Call_CanPlayYoutubeLink(youtubePaths[iVideoIndex]);
			yield return new WaitForSeconds(0.1f);
			
			while (true) {
				yield return new WaitForSeconds(0.1f);
				bool bEnded = Call_CanPlayYoutubeEnded();
				if(bEnded)
					break;
			}

			bool bCanPlay = Call_CanPlayYoutubeResult();
			if (bCanPlay) {

				MenuFileDirPC newMenuFileDirPC = new MenuFileDirPC();
				// The thumbnail loads in its own coroutine, so stopping canPlayCoroutine does not
				// stop it; it later fills in this tile and raises the refresh event.
				StartCoroutine(SetThumbTexture(youtubeThumbPaths[iVideoIndex],newMenuFileDirPC));
				newMenuFileDirPC.strName = youtubeNames[iVideoIndex];
				// The full path holds the video id, not a URL.
				newMenuFileDirPC.strFullPath = youtubePaths[iVideoIndex];
				newMenuFileDirPC.bIsYoutubeFile = true;
				newMenuFileDirPC.bIS4KYoutube = bIs4KYoutube;
				newMenuFileDirPC.bIs3DYoutube = bIs3DYoutube;
				newMenuFileDirPC.type = MenuFileDirPC.EType.FILE;
				newMenuFileDirPC.strThubnail = youtubeThumbPaths[iVideoIndex];
				tileObjects.Add(newMenuFileDirPC);
				OnYoutubeBrowserTileAdd(newMenuFileDirPC);
			} else {
				//error nie mozna wczytac wideo..
			}
		}
		Debug.Log("jdoe youtubeNames count: " + youtubeNames.Length);
		yield return null;
	}
    
    /// <summary>
    /// Does nothing when no video is current. Otherwise it picks the active or inactive texture
    /// from the favourites browser.
    /// </summary>
    public void RefreshMainFavObject()
    {
        if (GetCurrentMainYoutube() == null)
        {
            return;
        }

        GameObject obj = favouriteQuadObj;
        if (obj != null)
        {
            bool isFavourite = browserManager.GetFavouriteBrowser().IsFavourite(GetCurrentMainYoutube());
            if (isFavourite)
                obj.GetComponent<Renderer>().material.mainTexture = favActiveTexture;
            else
                obj.GetComponent<Renderer>().material.mainTexture = favUnActiveTexture;

			// The favourite quad is shown only for FILE entries, the videos.
			if (GetCurrentMainYoutube().type == MenuFileDirPC.EType.FILE) {
                obj.active = true;
            } else {
                obj.active = false;
            }
        }
	}

	public void RefreshYoutubeView() {
		if (!Call_IsNetworkEnabled ())
			ShowErrorQuad (noInternetTex);
	}

	/// <summary>
	/// Waits for the download, copies the decoded image into a new RGBA32 texture of the same size
	/// without mipmaps, stores it on the tile and raises the refresh event before disposing the
	/// request.
	/// </summary>
	private IEnumerator SetThumbTexture(string strWWWPath, MenuFileDirPC fileDirPC) {
		WWW www = new WWW(strWWWPath);
		yield return www;
		Texture2D thumbTex = new Texture2D(www.texture.width,www.texture.height,TextureFormat.RGBA32,false);
		www.LoadImageIntoTexture(thumbTex);
		fileDirPC.thumbnailTex = thumbTex;
		OnYoutubeRefreshTile (fileDirPC);
		www.Dispose ();
		www = null;
	}

	/// <summary>
	/// Also resets the timer that Update uses to hide the quad after three seconds.
	/// </summary>
	private void ShowErrorQuad(Texture2D textureError) {
		errorMessageQuad.GetComponent<Renderer> ().material.mainTexture = textureError;
		errorMessageQuad.active = true;
		bShowInternetError = true;
		fCurrentErrorTime = 0;
		return;
	}

	private void Call_SearchYoutube(string strSearch) {
		youtubeSearch.YoutubeSearch(strSearch);
	}

	private void Call_SearchYoutube4K(string strSearch) {
		// Narrows the query by appending text; for example "cats" becomes "cats 4k".
		youtubeSearch.YoutubeSearch(strSearch + " 4k");
	}

	private void Call_SearchYoutube3D(string strSearch) {
		// Uses the Search component's 3D query with " 3D SBS" appended, so "cats" becomes "cats 3D
		// SBS".
		youtubeSearch.YoutubeSearch3D(strSearch + " 3D SBS");
	}

	private bool Call_SearchYoutubeEnded() {
		return youtubeSearch.AllVideosDownloaded ();
	}

	/// <summary>
	/// The three getters below each return an array the length of youtubeSearch.videos, in the same
	/// order, so one index matches name, id and thumbnail.
	/// </summary>
	private string [] Call_SearchYoutubeGetNames() {
		string [] results = new string [youtubeSearch.videos.Length];
		for(int i = 0; i < youtubeSearch.videos.Length;i++) {
			results[i] = youtubeSearch.videos[i].snippet.title;
		}
		return results;
	}

	private string [] Call_SearchYoutubeGetPaths() {
		string [] results = new string [youtubeSearch.videos.Length];
		for(int i = 0; i < youtubeSearch.videos.Length;i++) {
			results[i] = youtubeSearch.videos[i].id;
		}
		return results;
	}

	private string [] Call_SearchYoutubeGetThumbPath() {
		string [] results = new string [youtubeSearch.videos.Length];
		for(int i = 0; i < youtubeSearch.videos.Length;i++) {
			// Uses the default thumbnail size.
			results[i] = youtubeSearch.videos[i].snippet.thumbnails.defaultThumbnail.url;
		}
		return results;
	}

	private void Call_CanPlayYoutubeLink(string strName) {
	}

	private bool Call_CanPlayYoutubeEnded() {
		return true;
	}

	private bool Call_CanPlayYoutubeResult() {
		return true;
	}

	private bool Call_IsNetworkEnabled() {
		return true;
	}
}
