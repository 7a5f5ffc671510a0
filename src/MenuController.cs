using UnityEngine;
using System.Collections;
using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine.Networking;

public class MenuController : MonoBehaviour
{

#if UNITY_ANDROID
	#pragma warning disable 0618
#endif

	public enum EMenuView
	{
		EVIEW_LARGE,
		EVIEW_SMALL,
		EVIVEW_NEW_BROWSER
	}

	public SubtitleManager subManager;

	public CinemaPosManager cinemaPosManager;

	public MenuAnimScript menuAnimScript;

	public NewMenuFileBrowserAnim newFileBrowserScript;

	public AudioManager_Fenredex audioManager;

	public TileMenu menuTileSmall;

	public BrowserSearcherManager browserManager;

	public MediaPlayerCtrl mediaCtrl;
	public VirtualKeyboard virtualKeyboard;
	public UserNameDialog usernameDialog;
	public SearchTextDialog searchDialog;

	public TextMesh youtubeNameTextMesh;

	public Texture2D testTexture;

	public GameObject upIcons;

	public GameObject otherIcons;

	public SubtitleReader subtitleReader;

	public GameObject downloadPosterMessageObj;
	public GameObject downloadSubtitlesMessageObj;

	public GameObject sphereSettingsParent;

	public GameObject errorMessageQuad;
	public Texture2D noInternetTex;
	private bool bShowInternetError;
	private float fCurrentErrorTime;

	public GameObject plexBuy3DIcon;

	private EMenuView eMenuView = EMenuView.EVIEW_SMALL;

	public SceneryManager sceneryManager;

	private Coroutine MenuWaitForMovieChoosePlayTypeCoroutine;

	private int iFavClickedCount = 0;
	private string strLastFavClicked = string.Empty;
	private bool bIsSearchingSubtitles = false;
	private bool bDownloadingPoster = false;


	public void RefreshTiles()
	{
		menuAnimScript.RefreshTiles();
		menuTileSmall.RefreshTiles();
	}

	public void RefreshTile(MenuFileDirPC tile)
	{
		newFileBrowserScript.RefreshTiles(tile);
	}

	public EMenuView GetCurrentTileMenuType()
	{
		return eMenuView;
	}

	void Start()
	{
		Call_SetUnityActivity();

		sphereSettingsParent.SetActive(false);
		ChangeView(EMenuView.EVIVEW_NEW_BROWSER);

		downloadPosterMessageObj.active = false;
		downloadSubtitlesMessageObj.active = false;

		string strIntentPath = Call_GetIntentPath();
		StartCoroutine(PlayIntentMovie(strIntentPath));

		GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);
	}

	IEnumerator PlayIntentMovie(string strIntentPath)
	{
		if (strIntentPath != string.Empty && strIntentPath != null)
		{
			GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EMOVIETYPE_WINDOW);
			while (GUIWindowManager.instance.GetCurrentWindowType() == GUIWindowManager.EWindowType.EMOVIETYPE_WINDOW)
			{
				yield return new WaitForEndOfFrame();
			}

			bool bIsLanFile = strIntentPath.Contains("/smb/");

			mediaCtrl.LoadMovieFile(strIntentPath, false);

			string strSubtitlePath = strIntentPath.Substring(0, strIntentPath.LastIndexOf('.')) + ".srt";
			subManager.ClearLocalSubtitles();

			if (strSubtitlePath != string.Empty)
			{
				subManager.AddLocalSubtitles(strSubtitlePath);
			}
			else
			{
				subManager.ClearLocalSubtitles();
			}

			mediaCtrl.Play();

		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus == false)
		{
			string strIntentPath = Call_GetIntentPath();
			StartCoroutine(PlayIntentMovie(strIntentPath));
		}
	}

	public TileMenuBase GetCurrentTileMenu()
	{
		if (eMenuView == EMenuView.EVIEW_LARGE)
		{
			return menuAnimScript;
		}
		else if (eMenuView == EMenuView.EVIEW_SMALL)
		{
			return menuTileSmall;
		}
		else if (eMenuView == EMenuView.EVIVEW_NEW_BROWSER)
		{
			return newFileBrowserScript;
		}
		else
		{ 
			return null;
		}
	}

	IEnumerator SMBPLay(string strSmbPath, string strUserName, string strPassword, string strSubtitlePath)
	{
		Debug.Log("dev ConnectToSMB: " + strSmbPath + "  " + strUserName);
		mediaCtrl.ConnectToSMBFile(strSmbPath, strUserName, strPassword);

		strSmbPath = strSmbPath.Substring(6, strSmbPath.Length - 6);
		strSmbPath = "http://127.0.0.1:59778/smb/" + strSmbPath;
		strSmbPath = strSmbPath.Replace(" ", "%20");

		mediaCtrl.LoadMovieFile(strSmbPath, true);

		subManager.ClearLocalSubtitles();

		if (strSubtitlePath != string.Empty)
		{
			subManager.AddLocalSubtitles(strSubtitlePath);
		}
		else
		{
			subManager.ClearLocalSubtitles();
		}

		yield return null;
	}

	public void ChangeView(EMenuView eNewView)
	{
		eMenuView = eNewView;
		if (eMenuView == EMenuView.EVIEW_LARGE)
		{
			menuAnimScript.gameObject.active = true;
			menuTileSmall.gameObject.active = false;
			newFileBrowserScript.ShowBrowser(false);
		}
		else if (eMenuView == EMenuView.EVIEW_SMALL)
		{
			menuAnimScript.gameObject.active = false;
			menuTileSmall.gameObject.active = true;
			newFileBrowserScript.ShowBrowser(false);
		}
		else if (eMenuView == EMenuView.EVIVEW_NEW_BROWSER)
		{
			menuAnimScript.gameObject.active = false;
			menuTileSmall.gameObject.active = false;
			newFileBrowserScript.ShowBrowser(true);
		}

		GetCurrentTileMenu().SetTileObjects(browserManager.GetTileObjects(), true);
	}

	private void ShowErrorQuad(Texture2D textureError)
	{
		errorMessageQuad.GetComponent<Renderer>().material.mainTexture = textureError;
		errorMessageQuad.active = true;

		bShowInternetError = true;
		fCurrentErrorTime = 0;
	}

	void Update()
	{
		plexBuy3DIcon.active = !GUIWindowManager.instance.bIsPlexPurchuased;

		if (bShowInternetError)
		{
			fCurrentErrorTime += Time.deltaTime;
			if (fCurrentErrorTime > 3)
			{
				bShowInternetError = false;
				errorMessageQuad.active = false;
				fCurrentErrorTime = 0;
			}
		}
	}

	public void StopWaitingForChooseMovieType()
	{
		if (MenuWaitForMovieChoosePlayTypeCoroutine != null)
		{
			StopCoroutine(MenuWaitForMovieChoosePlayTypeCoroutine);
		}
	}

	public void ClickAction(GameObject colliderObject)
	{
		if (colliderObject != null && colliderObject.GetComponent<KeyboardKeyAnim>() != null)
		{
			colliderObject.GetComponent<KeyboardKeyAnim>().AnimKey();
		}

		if (colliderObject.name == "MoveFileIconLeft")
		{
			SoundPlayer.instance.PrzejsciePlay();
			GetCurrentTileMenu().MoveLeft();
		}
		else if (colliderObject.name == "MoveFileIconRight")
		{
			SoundPlayer.instance.PrzejsciePlay();
			GetCurrentTileMenu().MoveRight();
		}
		else if (colliderObject.name == "YoutubeMoveRight")
		{
			SoundPlayer.instance.PrzejsciePlay();
			if (browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE)
			{
				browserManager.GetYoutubeBrowser().MoveResultsRight();
			}
			else if (browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE3D)
			{
				browserManager.GetYoutubeBrowser3D().MoveResultsRight();
			}
			else if (browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE_4K)
			{
				browserManager.GetYoutubeBrowser4k().MoveResultsRight();
			}
		}
		else if (colliderObject.name == "YoutubeMoveLeft")
		{
			SoundPlayer.instance.PrzejsciePlay();

			if (browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE)
			{
				browserManager.GetYoutubeBrowser().MoveResultsLeft();
			}
			else if (browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE3D)
			{
				browserManager.GetYoutubeBrowser3D().MoveResultsLeft();
			}
			else if (browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE_4K)
			{
				browserManager.GetYoutubeBrowser4k().MoveResultsLeft();
			}
		}

		if (colliderObject.name == "Voice")
		{
			SoundPlayer.instance.FolderWyborPlay();
			Debug.Log("Voice");
			mediaCtrl.Pause();
			browserManager.VoiceSearch();
		}

		if (colliderObject.tag == "KeyboardKey")
		{
			virtualKeyboard.KeyClicked(colliderObject);
		}

		if (colliderObject.name == "SearchObj")
		{
			SoundPlayer.instance.FolderWyborPlay();
			GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ESEARCH_WINDOW);
			searchDialog.SetDialogActive(true);
		}

		if (colliderObject.name == "Username")
		{
			SoundPlayer.instance.FolderWyborPlay();
			usernameDialog.SetEditType(UserNameDialog.EEditType.EDIT_USERNAME);
		}

		if (colliderObject.name == "Password")
		{
			SoundPlayer.instance.FolderWyborPlay();
			usernameDialog.SetEditType(UserNameDialog.EEditType.EDIT_PASSWORD);
		}

		if (colliderObject.name == "Favourite")
		{
			SoundPlayer.instance.FavPlay();
			FileDirIcon3D fileDir = colliderObject.transform.parent.GetComponent<FileDirIcon3D>();
			ScrollViewItem item = colliderObject.transform.parent.GetComponent<ScrollViewItem>();

			MenuFileDirPC pcName = newFileBrowserScript.GetMenuFileDirFromFileName(fileDir.fileDirPC.strName);

			if (browserManager.GetFavouriteBrowser().IsFavourite(pcName))
			{

				browserManager.GetFavouriteBrowser().RemoveFromFavourites(pcName);
				item.SetIsFavourite(false);
				Debug.LogError("Remove from favourites");
			}
			else
			{
				item.SetIsFavourite(true);
				Debug.LogError("Add from favourites");
				browserManager.GetFavouriteBrowser().AddToFavourites(pcName);
			}

			if (pcName.strFullPath == strLastFavClicked)
			{
				iFavClickedCount++;
				if (iFavClickedCount == 5)
				{
					FPSShower fpsShower = Camera.main.GetComponentInChildren<FPSShower>(true);
					if (fpsShower != null)
					{
						fpsShower.gameObject.active = !fpsShower.gameObject.active;
					}
					iFavClickedCount = 0;
				}
			}
			strLastFavClicked = pcName.strFullPath;
		}

		if (colliderObject.name == "PhoneCategory")
		{
			SoundPlayer.instance.FolderWyborPlay();
			mediaCtrl.Pause();
			browserManager.SetCurrentBrowser(BrowserSearcherManager.EBrowserType.PHONE);
		}
		else if (colliderObject.name == "LanCategory")
		{
			SoundPlayer.instance.FolderWyborPlay();
			mediaCtrl.Pause();
			browserManager.SetCurrentBrowser(BrowserSearcherManager.EBrowserType.LAN);
			browserManager.lanBrowser.CheckInternetConnectionAndShowIfError();
		}
		else if (colliderObject.name == "PlexCategory")
		{
			SoundPlayer.instance.FolderWyborPlay();
			mediaCtrl.Pause();
			if (GUIWindowManager.instance.bIsPlexPurchuased == true)
			{
				browserManager.SetCurrentBrowser(BrowserSearcherManager.EBrowserType.PLEX);
			}
		}
		else if (colliderObject.name == "YoutubeCategory")
		{
			SoundPlayer.instance.FolderWyborPlay();
			browserManager.SetCurrentBrowser(BrowserSearcherManager.EBrowserType.YOUTUBE);
			browserManager.lanBrowser.CheckInternetConnectionAndShowIfError();
		}
		else if (colliderObject.name == "YoutubeCategory3D")
		{
			SoundPlayer.instance.FolderWyborPlay();
			browserManager.SetCurrentBrowser(BrowserSearcherManager.EBrowserType.YOUTUBE3D);
		}
		else if (colliderObject.name == "YoutubeCategory4K")
		{
			SoundPlayer.instance.FolderWyborPlay();
			browserManager.SetCurrentBrowser(BrowserSearcherManager.EBrowserType.YOUTUBE_4K);
		}
		else if (colliderObject.name == "FavorouitesCategory")
		{
			SoundPlayer.instance.FolderWyborPlay();
			mediaCtrl.Pause();
			browserManager.SetCurrentBrowser(BrowserSearcherManager.EBrowserType.FAVOURITES);
		}
		else if (colliderObject.name == "LastViewedCategory")
		{
			SoundPlayer.instance.FolderWyborPlay();
			mediaCtrl.Pause();
			browserManager.SetCurrentBrowser(BrowserSearcherManager.EBrowserType.LASTVIEWED);
		}

		// Play Type Icons
		if (colliderObject.name == "2DMovieType")
		{
			SoundPlayer.instance.FolderWyborPlay();
			GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);
			mediaCtrl.RenderMovie2D();
		}
		if (colliderObject.name == "3DMovieType")
		{
			SoundPlayer.instance.FolderWyborPlay();
			GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);
			mediaCtrl.RenderMovie3D(false);
		}
		if (colliderObject.name == "3DMovieTypeOverUnder")
		{
			SoundPlayer.instance.FolderWyborPlay();
			GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);
			mediaCtrl.RenderMovie3D(true);
		}

		if (colliderObject.name == "SwapEyeOption")
		{
			SoundPlayer.instance.FolderWyborPlay();
			IconActiveState eyesIcon = colliderObject.GetComponent<IconActiveState>();
			bool bEyesActive = !eyesIcon.IsActive();
			if (bEyesActive == true)
			{
				eyesIcon.SetActive();
				mediaCtrl.SwapEyes(true);
			}
			else
			{
				eyesIcon.SetUnactive();
				mediaCtrl.SwapEyes(false);
			}
		}

		if (colliderObject.name == "LowSeatPosition")
		{
			SoundPlayer.instance.FolderWyborPlay();
			cinemaPosManager.SetPosition(CinemaPosManager.ESceneryPos.HIGH);
		}
		if (colliderObject.name == "MiddleSeatPosition")
		{
			SoundPlayer.instance.FolderWyborPlay();
			cinemaPosManager.SetPosition(CinemaPosManager.ESceneryPos.MEDIUM);
		}
		if (colliderObject.name == "HighSeatPosition")
		{
			SoundPlayer.instance.FolderWyborPlay();
			cinemaPosManager.SetPosition(CinemaPosManager.ESceneryPos.LOW);
		}

		if (colliderObject.name == "360_View")
		{
			SoundPlayer.instance.FolderWyborPlay();
			IconActiveState icon = colliderObject.gameObject.GetComponent<IconActiveState>();
			bool bActivateIcon = colliderObject.transform.GetChild(0).gameObject.active == false;

			if (bActivateIcon == true)
			{
				colliderObject.transform.GetChild(0).gameObject.SetActive(true);
				if (sceneryManager.GetCurrentScenery() == SceneryManager.ESceneryType.ESCENERY_360)
				{
					mediaCtrl.RenderMovie360();
				}
				if (sceneryManager.GetCurrentScenery() == SceneryManager.ESceneryType.ESCENERY_180)
				{
					mediaCtrl.RenderMovie180();
				}
			}
			else
			{
				icon.SetUnactive();
				colliderObject.transform.GetChild(0).gameObject.SetActive(false);
				Scenery360Manager manager = colliderObject.GetComponent<Scenery360Manager>();
				manager.activeState180Icon.SetUnactive();
				manager.activeState360Icon.SetUnactive();
				sceneryManager.ShowLastNoSphereSceney();
			}
		}

		if (colliderObject.name == "360MovieType")
		{
			SoundPlayer.instance.FolderWyborPlay();
			IconActiveState icon = colliderObject.GetComponent<IconActiveState>();
			bool bActivateIcon = icon.IsActive() == false;

			if (bActivateIcon == true)
			{
				colliderObject.GetComponentInParent<Scenery360Manager>().GetComponent<IconActiveState>().SetActive();
				colliderObject.GetComponentInParent<Scenery360Manager>().activeState180Icon.SetUnactive();
				colliderObject.GetComponent<IconActiveState>().SetActive();
				sceneryManager.ShowScenery(SceneryManager.ESceneryType.ESCENERY_360);
				mediaCtrl.RenderMovie360();
			}
		}

		if (colliderObject.name == "180MovieType")
		{
			SoundPlayer.instance.FolderWyborPlay();
			IconActiveState icon = colliderObject.GetComponent<IconActiveState>();
			bool bActivateIcon = icon.IsActive() == false;

			if (bActivateIcon == true)
			{
				colliderObject.GetComponentInParent<Scenery360Manager>().GetComponent<IconActiveState>().SetActive();
				colliderObject.GetComponentInParent<Scenery360Manager>().activeState360Icon.SetUnactive();
				colliderObject.GetComponent<IconActiveState>().SetActive();
				sceneryManager.ShowScenery(SceneryManager.ESceneryType.ESCENERY_180);
				mediaCtrl.RenderMovie180();
			}
		}

		if (colliderObject.name == "SphereSettings")
		{
			SoundPlayer.instance.FolderWyborPlay();
			bool bActivateSphereSettings = colliderObject.GetComponent<IconActiveState>().IsActive() == false;

			if (bActivateSphereSettings == true)
			{
				colliderObject.GetComponent<IconActiveState>().SetActive();
				sphereSettingsParent.SetActive(true);
			}
			else
			{
				colliderObject.GetComponent<IconActiveState>().SetUnactive();
				sphereSettingsParent.SetActive(false);
			}
		}

		if (colliderObject.name == "Back")
		{
			SoundPlayer.instance.FolderWyborPlay();
			if (GUIWindowManager.instance.GetCurrentWindowType() != GUIWindowManager.EWindowType.ESEARCH_WINDOW)
			{
				browserManager.BackAction();
			}
			GUIWindowManager.instance.WindowBackAction();
		}

		if (colliderObject.name == "Refresh")
		{
			SoundPlayer.instance.FolderWyborPlay();
			if (GUIWindowManager.instance.GetCurrentWindowType() != GUIWindowManager.EWindowType.ESEARCH_WINDOW)
			{
				browserManager.Refresh();
			}
		}

		if (colliderObject.name == "ChangeView")
		{
			SoundPlayer.instance.FolderWyborPlay();
			if (eMenuView == EMenuView.EVIEW_LARGE)
			{
				ChangeView(EMenuView.EVIEW_SMALL);
			}
			else if (eMenuView == EMenuView.EVIEW_SMALL)
			{
				ChangeView(EMenuView.EVIVEW_NEW_BROWSER);
			}
			else
			{
				ChangeView(EMenuView.EVIEW_LARGE);
			}
		}

		if (colliderObject.name == "DownloadSubtitles")
		{
			SoundPlayer.instance.FolderWyborPlay();
			if (bIsSearchingSubtitles == false)
			{
				if (Call_IsNetworkEnabled() == false)
				{
					ShowErrorQuad(noInternetTex);
				}
				else
				{
					StartCoroutine(SearchForSubtitlesCoroutine());
				}
			}
		}

		if (colliderObject.name == "DownloadPosters")
		{
			SoundPlayer.instance.FolderWyborPlay();
			if (bDownloadingPoster == false)
			{
				if (Call_IsNetworkEnabled() == false)
				{
					ShowErrorQuad(noInternetTex);
				}
				else
				{
					StartCoroutine(DownloadPosterCoroutine(browserManager.GetTileObjects()));
				}
			}
		}

		if (colliderObject.name == "YoutubeAcceptQuad")
		{
			SoundPlayer.instance.FolderWyborPlay();
			mediaCtrl.ChooseYoutubeMovie();
			GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);
		}

		if (colliderObject.tag == "movieEmbededResource")
		{
			SoundPlayer.instance.FolderWyborPlay();
			MovieEmbededResource resource = colliderObject.GetComponent<MovieEmbededResource>();
			if (resource.eResourceType == MovieEmbededResource.EResourceType.SUBTITLES)
			{
				subManager.LoadSubtitles(resource.iSubtitleIndex);
			}
			else if (resource.eResourceType == MovieEmbededResource.EResourceType.AUDIO)
			{
				audioManager.LoadAudio(resource.iAudioIndex);
			}
			else if (resource.eResourceType == MovieEmbededResource.EResourceType.ENCODING)
			{
				subManager.SetEncoding(resource.strSubtitlePath, true);
			}
		}

		if (colliderObject.tag == "DirFileQuadPoster")
		{
			SoundPlayer.instance.FolderWyborPlay();
			if (colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC() != null)
			{
				if (colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC().type == MenuFileDirPC.EType.FILE)
				{
					MenuWaitForMovieChoosePlayTypeCoroutine = StartCoroutine(MenuClickedPlayMovie(colliderObject));
				}
				else if (colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC().bIsYoutubeFile)
				{
					browserManager.lanBrowser.CheckInternetConnectionAndShowIfError();
					string strYoutubeName = colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC().strName;
					if (browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE)
					{
						browserManager.SearchInBrowser(strYoutubeName);
					}
					else if (browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE3D)
					{
						browserManager.SearchInBrowser(strYoutubeName);
					}
					else if (browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE_4K)
					{
						browserManager.SearchInBrowser(strYoutubeName);
					}
				}
				else
				{
					MenuFileDirPC tempDir = colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC();
					browserManager.OpenDirectory(tempDir.strFullPath, tempDir.strName);
				}
			}
		}
	}

	IEnumerator SearchForSubtitlesCoroutine()
	{
		downloadSubtitlesMessageObj.active = true;

		bIsSearchingSubtitles = true;
		MenuFileDirPC[] fileDirPC = browserManager.GetTileObjects();

		for (int i = 0; i < fileDirPC.Length; i++)
		{
			if (fileDirPC[i].type == MenuFileDirPC.EType.DIRECTORY)
			{
				continue;
			}
			if (fileDirPC[i].bIsLanFile == true)
			{

				string strSRTSaveDir = Application.persistentDataPath + "/";
				string strSRTSavePath = strSRTSaveDir + fileDirPC[i].strName + ".srt";

				mediaCtrl.SearchForSubtitleSMB(fileDirPC[i].strName, fileDirPC[i].strFullPath, strSRTSaveDir, fileDirPC[i].strUserName, fileDirPC[i].strPassword, string.Empty);

				while (mediaCtrl.SearchForSubtitleEnded() == false)
				{
					yield return new WaitForSeconds(0.5f);
				}
				
				Debug.Log("dev subtitle found: " + mediaCtrl.GetFirstSubtitleName());

				if (mediaCtrl.GetFirstSubtitleName() != string.Empty)
				{
					StartCoroutine(SubtitleSetIconCoroutine(fileDirPC[i], strSRTSavePath));
				}
			}
			else
			{
				if (fileDirPC[i].bIsYoutubeFile)
				{
					continue;
				}

				mediaCtrl.SearchForSubtitle(fileDirPC[i].strName, fileDirPC[i].strFullPath, string.Empty);

				while (mediaCtrl.SearchForSubtitleEnded() == false)
				{
					yield return new WaitForSeconds(0.5f);
				}

				Debug.Log("dev subtitle found: " + mediaCtrl.GetFirstSubtitleName());

				string strSubPath = fileDirPC[i].strFullPath;
				strSubPath = strSubPath.Substring(0, strSubPath.LastIndexOf('.')) + ".srt";

				if (mediaCtrl.GetFirstSubtitleName() != string.Empty)
				{
					StartCoroutine(SubtitleSetIconCoroutine(fileDirPC[i], strSubPath));
				}
			}
		}

		bIsSearchingSubtitles = false;
		downloadSubtitlesMessageObj.active = false;
	}

	IEnumerator SubtitleSetIconCoroutine(MenuFileDirPC fileDir, string strPath)
	{
		int iTries = 0;
		while (iTries < 40)
		{
			yield return new WaitForSeconds(0.5f);
			if (System.IO.File.Exists(strPath))
			{
				fileDir.strSubtitlePath = strPath;
				break;
			}
			iTries++;
		}
		browserManager.RefreshCurrentTilesSubtitleIcons();
	}

	IEnumerator DownloadPosterCoroutine(MenuFileDirPC[] fileDirPC)
	{
		bDownloadingPoster = true;
		downloadPosterMessageObj.active = true;
		for (int index = 0; index < fileDirPC.Length; index++)
		{
			if (fileDirPC[index].type == MenuFileDirPC.EType.DIRECTORY)
			{
				continue;
			}
			if (fileDirPC[index].bIsYoutubeFile == true)
			{
				continue;
			}
			string strFileName = fileDirPC[index].strFullPath;

			mediaCtrl.SearchMovieNameFromFile(strFileName, fileDirPC[index].strUserName, fileDirPC[index].strPassword);
			while (true)
			{
				yield return new WaitForSeconds(1.0f);
				if (mediaCtrl.GetMovieNameFromFile() != "notEnded")
				{
					break;
				}
			}

			string strMovieName = mediaCtrl.GetMovieNameFromFile();
			if (strMovieName.IndexOf("\"") < strMovieName.LastIndexOf("\""))
			{
				strMovieName = strMovieName.Substring(strMovieName.IndexOf("\"") + 1, strMovieName.LastIndexOf("\"") - strMovieName.IndexOf("\"") - 1);
			}
			strMovieName = strMovieName.Replace("\"", string.Empty);
			strMovieName = strMovieName.Replace(" ", "+");

			Debug.Log("dbg unity search for poster: " + strMovieName);

			mediaCtrl.SearchForPosterIMDB(strMovieName);
			float fTime = 0;
			while (mediaCtrl.SearchForPosterFinished() == false)
			{
				yield return new WaitForSeconds(0.5f);
				fTime += 0.5f;
				if (fTime > 30)
				{
					break;
				}
			}

			if (mediaCtrl.GetPosterPath(0) != string.Empty)
			{
				Debug.Log("dbg finded poster path: " + mediaCtrl.GetPosterPath(0));
				StartCoroutine(SetThumbTexture(mediaCtrl.GetPosterPath(0), fileDirPC[index]));
			}
			else
			{
				string strTvName = fileDirPC[index].strName;

				string[] tvNameSplitted = strTvName.Split('.', ' ');

				for (int iTry = 0; iTry < 4; iTry++)
				{
					string strSearchTVName = string.Empty;
					for (int i = 0; i < 4 - iTry; i++)
					{
						if (i < tvNameSplitted.Length)
						{
							strSearchTVName += tvNameSplitted[i];
							if (i + 1 < 4 - iTry)
							{
								strSearchTVName += "+";
							}
						}
					}

					if (strSearchTVName == string.Empty)
					{
						continue;
					}

					mediaCtrl.SearchForPosterTV(strSearchTVName);
					Debug.Log("dbg devTV: " + strSearchTVName);
					float fTimeTemp = 0;
					while (mediaCtrl.SearchForPosterFinished() == false)
					{
						yield return new WaitForSeconds(0.5f);
						fTimeTemp += 0.5f;
						if (fTimeTemp > 30)
						{
							break;
						}
					}

					if (mediaCtrl.GetPosterPath(0) != string.Empty)
					{
						StartCoroutine(SetThumbTexture(mediaCtrl.GetPosterPath(0), fileDirPC[index]));
						break;
					}
				}
			}
			Debug.Log("dbg poster " + strMovieName + " link: " + mediaCtrl.GetPosterPath(0));	
		}
		bDownloadingPoster = false;
		downloadPosterMessageObj.active = false;
	}

	private void SaveTextureToFile(Texture2D texture, string fileName)
	{
		// Encode texture into PNG
		var bytes = texture.EncodeToPNG();
		if (bytes == null || bytes.Length == 0)
		{
			return;
		}
		FileStream file = File.Open(fileName, FileMode.Create);
		BinaryWriter binary = new BinaryWriter(file);
		binary.Write(bytes);

		binary.Flush();
		file.Flush();
		file.Close();
	}

	IEnumerator SetThumbTexture(string strWWWPath, MenuFileDirPC fileDirPC)
	{
		WWW www = new WWW(strWWWPath);
		yield return www;

		if (string.IsNullOrEmpty(www.error) && www.texture != null)
		{
			Texture2D texture = new Texture2D(www.texture.width, www.texture.height, TextureFormat.ARGB32, false);
			www.LoadImageIntoTexture(texture);
			string strPath = Application.persistentDataPath + "/" + fileDirPC.strName + ".png";
			SaveTextureToFile(texture, strPath);

			www.Dispose();
			www = null;

			if (File.Exists(strPath))
			{
				byte[] bytes = File.ReadAllBytes(strPath);
				fileDirPC.strThubnail = strPath;
				fileDirPC.thumbnailTex.LoadImage(bytes);
				fileDirPC.thumbnailTex.Apply();
			}
		}
		else
		{
			www.Dispose();
		}
	}

	IEnumerator MenuClickedPlayMovie(GameObject colliderObject)
	{
		if (colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC().bIsYoutubeFile)
		{
			browserManager.lanBrowser.CheckInternetConnectionAndShowIfError();
			subManager.ClearLocalSubtitles();
			GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);
			if (colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC().bIs3DYoutube)
			{
				browserManager.GetYoutubeBrowser3D().SetCurrentPlayingMovie(colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC());
				mediaCtrl.SwapEyes(false);
				mediaCtrl.RenderMovie3D(false);
			}
			else
			{
				if (browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE)
				{
					browserManager.GetYoutubeBrowser().SetCurrentPlayingMovie(colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC());
				}
				else if (browserManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.YOUTUBE_4K)
				{
					browserManager.GetYoutubeBrowser4k().SetCurrentPlayingMovie(colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC());
				}
				mediaCtrl.RenderMovie2D();
			}

			mediaCtrl.LoadYoutube(colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC().strFullPath, colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC().bIS4KYoutube);

			mediaCtrl.ChooseYoutubeMovie();
			GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.ENONE_WINDOW);
		}
		else
		{
			GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EMOVIETYPE_WINDOW);
			while (GUIWindowManager.instance.GetCurrentWindowType() != GUIWindowManager.EWindowType.ENONE_WINDOW)
			{
				yield return new WaitForEndOfFrame();
			}

			if (colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC().bIsLanFile)
			{
				// smb Load File
				string strSmbPath = colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC().strFullPath;

				browserManager.LoadingLanFile(strSmbPath);
			}

			mediaCtrl.LoadMovieFile(colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC().strFullPath, false);

			// Subtitles
			string strSubtitlePath = colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC().strSubtitlePath;
			subManager.ClearLocalSubtitles();

			if (strSubtitlePath != string.Empty)
			{
				subManager.AddLocalSubtitles(strSubtitlePath);
			}
			else
			{
				subManager.ClearLocalSubtitles();
			}
		}
		mediaCtrl.Play();

		browserManager.GetLastViewedBrowser().AddLastViewed(colliderObject.GetComponent<FileDirIcon3D>().GetFileDirPC());

		yield return null;
	}

	void Call_SetUnityActivity()
	{
	}

	bool Call_IsNetworkEnabled()
	{
		return true;
	}

	string Call_GetIntentPath()
	{
		return string.Empty;
	}
}
