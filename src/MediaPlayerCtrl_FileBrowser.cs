/*
 * Drives a Java-side file browser through one cached AndroidJavaObject, which lists local folders
 * or discovers network shares and reports back through the public callbacks here, addressed by the
 * GameObject name sent in Start. Media arrive one call at a time with no end signal used, so
 * Update declares a browse ended once no media has arrived for a quiet period. Password-protected
 * folders are first retried with each saved username and password, then the dialog is shown.
 * Credentials the user enters are written to a file under persistentDataPath two seconds later,
 * unless a further prompt cancels that save first.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using static UnityEngine.Debug;

public class MediaPlayerCtrl_FileBrowser : MonoBehaviour {

	/// <summary>
	/// A credential pair, kept in savedPass and written to disk as two lines.
	/// </summary>
	public class SUSERPASS
	{
		public string strUsername;
		public string strPass;
		public SUSERPASS(string _strUser, string _strPass)
		{
			strUsername = _strUser;
			strPass = _strPass;
		}
	};

	public UserNameDialog userNameDialog;
	public FenredexNativeRenderer windowsVLC;

	[HideInInspector]
	public Ant_Discoverer currentDiscoverer;
	[HideInInspector]
	public Ant_Discoverer.Ant_DiscoveredMedia currentBrowseMedia;

	public LanBrowser lanBrowser;

	/// <summary>
	/// Tried in list order on password prompts; iTriedSavedPassCount indexes the next one to try.
	/// </summary>
	List<SUSERPASS>savedPass  = new List<SUSERPASS>();

	string strLanPathsDoc = "/cinemaLanPasswordsNew_2";

	float fTimeFromLastMediaAdded;
	int iMediaAddedCount = 0;
	/// <summary>
	/// Quiet time in seconds after the last added media before BrowseEnded is sent: 0.2 for
	/// folders, 2.2 for share discovery.
	/// </summary>
	float fTimeToBrowseEndAfterLastMedia = 0.2f;

	string strLastAddedUser = string.Empty;
	string strLastAddePass = string.Empty;

	bool bIsBrowseEnededSended = false;
	int iTriedSavedPassCount = 0;
	/// <summary>
	/// Starts high so the "accepted under 1 s ago" test in OnDirectoryPasswordProtectedDialogShow
	/// stays false until the dialog is really accepted.
	/// </summary>
	float fTimeFromUserNameDialogAccept = 1000f;
	bool bIsUserSendPassowrd = false;

	AndroidJavaObject javaObj = null;
	void Awake()
	{
	}
	// Use this for initialization
	void Start () 
	{
        // The Java side must know this object's name before any callbacks, and saved credentials
        // must be loaded before the first prompt.
        SetDiscoverGameObjectName();
		userNameDialog.Hide();
		userNameDialog.OnUserNamePassAccepted += UserNameDialogAccepted;
		LoadLanComputers();
	}

	void SaveLanComputers()
	{
		// With nothing to save, an existing file is left as it is.
		if(savedPass.Count == 0)
			return;
		// File layout is a count line followed by username and password lines per entry, matching
		// LoadLanComputers.
		StreamWriter sw = new StreamWriter(Application.persistentDataPath + strLanPathsDoc);
		sw.WriteLine(savedPass.Count);
		for(int i=0; i< savedPass.Count; i++)
		{
			sw.WriteLine(savedPass[i].strUsername);
			sw.WriteLine(savedPass[i].strPass);

		}
		sw.Close();
	}

	void LoadLanComputers()
	{
        if (!File.Exists(Application.persistentDataPath + strLanPathsDoc))
			return;
		// Create Reader instance 
		StreamReader sr = new StreamReader(Application.persistentDataPath +strLanPathsDoc);
        // An empty file gives a null line, which Convert.ToInt32 turns into 0; non-numeric text
        // throws.
        int foundItems = Convert.ToInt32(sr.ReadLine());
		savedPass.Clear();
		for(int i=0; i<foundItems; i++)
		{
			// Arguments are evaluated left to right, so the first ReadLine is the username and the
			// second the password.
			savedPass.Add(new SUSERPASS(sr.ReadLine(), sr.ReadLine()));
		}
		// close the stream
		sr.Close();
	}


	

	// Update is called once per frame
	void Update () {

		fTimeFromUserNameDialogAccept += Time.deltaTime;
		// The 2 s delay lets a rejected login prompt again, which clears bIsUserSendPassowrd, so
		// failed credentials are not saved.
		if(bIsUserSendPassowrd && fTimeFromUserNameDialogAccept > 2.0f )
		{
			bIsUserSendPassowrd = false;
			if(strLastAddedUser != string.Empty && !savedPass.Exists(p => p.strUsername == strLastAddedUser && p.strPass == strLastAddePass))
			{
				savedPass.Add(new SUSERPASS(strLastAddedUser, strLastAddePass));
			}
			strLastAddedUser = string.Empty;
			strLastAddePass = string.Empty;
			SaveLanComputers();
		}

		// Only runs once at least one media has arrived, so an empty listing never reaches
		// BrowseEnded here; at 60 fps a 0.2 s wait ends about 12 frames after the last media.
		if(iMediaAddedCount>0)	
		{
			fTimeFromLastMediaAdded += Time.deltaTime;
			if(fTimeFromLastMediaAdded > fTimeToBrowseEndAfterLastMedia && !bIsBrowseEnededSended)
			{
				currentDiscoverer.BrowseEnded();
				bIsBrowseEnededSended = true;
				// Nulling the discoverer makes later media and removal callbacks for this browse
				// return early.
				currentDiscoverer = null;
			}
		}
	}




	public void SetDiscoverGameObjectName()
	{
		Debug.LogError("devon sending SetDiscoverGameObjectName to eclipse " + gameObject.name);
        GetJavaObject().Call("SetUnityDiscoverObjectName", gameObject.name);
	}



	internal void CreateNativeThumbnail(string strFilePath, string saveAs, int iWidth, int iHeight)
	{
        GetJavaObject().Call("CreateThumbnail", strFilePath, saveAs, iWidth, iHeight);
    }


	public void BrowseEndFromJava(string files)
	{
        UnityEngine.Debug.LogError("Devon BrowseEndFromJava called from Unity");
    }

    public void OnMediaAddedFromJava(string strFile)
	{
        if (currentDiscoverer == null)
			return;
		iMediaAddedCount++;
		// Each new media restarts the quiet-time countdown.
		fTimeFromLastMediaAdded = 0;
		if(!bIsBrowseEnededSended)
			currentDiscoverer.AddMedia(new Ant_Discoverer.Ant_DiscoveredMedia(strFile, currentBrowseMedia));
		else
			Debug.LogError("Devon Unity media added but browseEnd already sended: " + strFile);

	}

	public void OnDirectoryPasswordProtectedDialogShow(string empty)
	{
		Debug.LogError("devon Unity OnDirectoryPasswordProtectedDialogShow");
		// Each successive prompt tries the next saved pair.
		if(iTriedSavedPassCount < savedPass.Count)
		{
			Debug.LogError("devon Unity trying to use saved paths NR " + iTriedSavedPassCount);
			SetUsernameLoginPassword(savedPass[iTriedSavedPassCount].strUsername, savedPass[iTriedSavedPassCount].strPass);
			iTriedSavedPassCount++;
			return;
		}
		else
		{
			bIsUserSendPassowrd = false;
			// A prompt within 1 s of the user's own accept means those credentials failed: show
			// the error, end the browse and reset the saved-pair counter.
			if(fTimeFromUserNameDialogAccept < 1f)
			{
				lanBrowser.ShowErrorQuad(lanBrowser.authFail);
				bIsBrowseEnededSended = true;
				if(currentDiscoverer != null)
					currentDiscoverer.BrowseEnded();
				Debug.LogError("devon Unity finished pass send iTriedSavedPassCount resseted = 0");
				iTriedSavedPassCount = 0;
				
			}
			else
			{
				if(!userNameDialog.IsVisible())
					userNameDialog.Show(string.Empty);
			}
		}
		
	}

	void UserNameDialogAccepted(string strPath, string strUser, string strPass)
	{
		// Zero starts both the 1 s failure window and the 2 s save delay.
		fTimeFromUserNameDialogAccept = 0;
		bIsUserSendPassowrd = true;
		strLastAddedUser = strUser;
		strLastAddePass = strPass;
		SetUsernameLoginPassword(strUser, strPass);
	}

	public void SetUsernameLoginPassword(string strUsername, string strPassword)
	{
		Debug.LogError("Sending to eclipse SetUsernameLoginPassword");
		GetJavaObject().Call("LoginLanUserPass", strUsername, strPassword);
	}

	public void OnMediaRemovedFromJava(string strFile)
	{
        if (currentDiscoverer == null)
			return;
		Debug.LogError("Devon Unity media removed: " + strFile);
	}

	public void SpeachSearch()
	{
		GetJavaObject().Call("SpeechSearch");
    }

	

	public void BrowseDirectory(string strDirPath, Ant_Discoverer _discoverer)
	{
		Ant_Discoverer.Ant_DiscoveredMedia mediaDir = new Ant_Discoverer.Ant_DiscoveredMedia(strDirPath, null);
		BrowseDirectory(mediaDir, _discoverer);
	}

	public void BrowseDirectory(Ant_Discoverer.Ant_DiscoveredMedia mediaToBrowse, Ant_Discoverer _discoverer)
	{
		EndCurrentDiscover();

		// The "Lan" path is handled as share discovery, not a Java folder listing.
		if(mediaToBrowse.strUriPath == strLanName)
		{
			DiscoverNetworkShares(_discoverer);
			return;
		}
		currentDiscoverer = _discoverer;
		currentDiscoverer.currentDirectory = mediaToBrowse;
		currentBrowseMedia = mediaToBrowse;

		currentDiscoverer.ClearMediaArray();

		fTimeFromLastMediaAdded = 0;
		iMediaAddedCount = 0;
		fTimeToBrowseEndAfterLastMedia = 0.2f;
		// Resetting lets saved credentials be tried again for this folder.
		iTriedSavedPassCount = 0;
		
		bIsBrowseEnededSended = false;
        GetJavaObject().Call("BrowseJavaDirectory", mediaToBrowse.GetMediaPath());
	}

	void EndCurrentDiscover()
	{

	}

	

	public void DiscoverNetworkShares(Ant_Discoverer _discoverer)
	{
		EndCurrentDiscover();

		currentDiscoverer = _discoverer;
		Ant_Discoverer.Ant_DiscoveredMedia lanMedia = new Ant_Discoverer.Ant_DiscoveredMedia(strLanName, null);
		currentBrowseMedia = lanMedia;
		currentDiscoverer.currentDirectory = lanMedia;
		fTimeFromLastMediaAdded = 0;
		iMediaAddedCount = 0;
		fTimeToBrowseEndAfterLastMedia = 2.2f;
		
		bIsBrowseEnededSended = false;
		currentDiscoverer.ClearMediaArray();
        GetJavaObject().Call("DiscoverNetworkShares");
	}


    public string GetExternalDirPath()
    {
        return GetJavaObject().Call<string>("GetExtDirectoryPath");
    }

    public string GetLocalDirPath()
    {
        return GetJavaObject().Call<string>("GetLocalDirectoryPath");
    }


    /// <summary>
    /// Created on first use and reused for every Java call.
    /// </summary>
    AndroidJavaObject GetJavaObject()
	{
		if(javaObj == null)
			javaObj = new AndroidJavaObject("com.EasyMovieTexture.Ant_JavaFileBrowser") ;
		return javaObj;
	}






	/// <summary>
	/// Shared marker path: BrowseDirectory checks for it and DiscoverNetworkShares uses it as the
	/// current directory.
	/// </summary>
	static string strLanName = "Lan";

	
}
