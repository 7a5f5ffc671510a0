using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Lists the LAN shares and their folders through mediaFileBrowser and lanDiscoverer, adding each
/// entry as a tile when it arrives; with bIsPlex set it lists the Plex sections and folders through
/// PlexBrowser instead.
/// </summary>
public class LanBrowser : MonoBehaviour
{
    public bool bIsPlex = false;

    public MediaPlayerCtrl_FileBrowser mediaFileBrowser;
    public Ant_Discoverer lanDiscoverer;
    public ThumbCreator thumbCreator;
    public MediaPlayerCtrl mediaCtrl;

    public GameObject errorMessageQuad;
    public Texture2D noInternetTex;
    public Texture2D authFail;
    private bool bShowError;
    private float fCurrentErrorTime;

    private PlexBrowser plexBrowser;

    private List<MenuFileDirPC> tileObjects = new List<MenuFileDirPC>();
    private MenuFileDirPC[] searchedTileObjects;
    private bool bIsShowingSearchedFiles;

    private string strCurrentPath = string.Empty;
    private string strCurrentPathName = string.Empty;
    private bool bAnimate = true;

    private string strUserName = string.Empty;
    private string strPassword = string.Empty;

    /// <summary>
    /// Index of the deepest history entry; -1 means empty. The history holds at most 40 entries.
    /// </summary>
    public int iBackHistoryCurIndex = -1;
    public string[] strBackHistory = new string[40];
    public string[] strBackHistoryNames = new string[40];

    public delegate void LanBrowserEnd(bool bAnimate);
    public event LanBrowserEnd OnLanBrowserEnd;
    public delegate void LanBrowserClearTiles();
    public event LanBrowserClearTiles OnLanBrowserClearTiles;
    public delegate void LanBrowserTileAdd(MenuFileDirPC tile);
    public event LanBrowserTileAdd OnLanBrowserTileAdd;
    public delegate void LanRefreshTile(MenuFileDirPC tile);
    public event LanRefreshTile OnLanRefreshTile;

    void Start()
    {
        if (bIsPlex)
        {
            plexBrowser = new PlexBrowser();
            plexBrowser.Start(this);
            plexBrowser.OnPlexMediaRefreshEnded = OnPlexMediaRefreshEnded;
        }
        else
        {
            lanDiscoverer.OnMediaAdded += OnMediaAdded;
            lanDiscoverer.OnMediaBrowseEnded += OnMediaBrowseEnded;
            // The pair typed in the dialog is the one in use for the tiles listed after it.
            mediaFileBrowser.userNameDialog.OnUserNamePassAccepted += OnUserNamePassAccepted;
        }
    }

    void Update()
    {
        if (plexBrowser != null)
        {
            plexBrowser.Update();
        }

        if (bShowError)
        {
            fCurrentErrorTime += Time.deltaTime;
            if (fCurrentErrorTime > 3)
            {
                bShowError = false;
                errorMessageQuad.active = false;
                fCurrentErrorTime = 0;
            }
        }
    }

    void OnUserNamePassAccepted(string strPath, string strUser, string strPass)
    {
        strUserName = strUser;
        strPassword = strPass;
    }

    public string GetCurrentPath()
    {
        return strCurrentPath;
    }

    public string GetCurrentPathName()
    {
        return strCurrentPathName;
    }

    public MenuFileDirPC[] GetTileObjects()
    {
        if (bIsShowingSearchedFiles)
        {
            return searchedTileObjects;
        }
        return tileObjects.ToArray();
    }

    /// <summary>
    /// Keeps the entries of the current listing whose names hold the phrase, in any case.
    /// </summary>
    public void SearchInBrowser(string strSearchPhrase)
    {
        List<MenuFileDirPC> foundTiles = new List<MenuFileDirPC>();
        for (int i = 0; i < tileObjects.Count; i++)
        {
            if (tileObjects[i].strName.IndexOf(strSearchPhrase, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                foundTiles.Add(tileObjects[i]);
            }
        }
        searchedTileObjects = foundTiles.ToArray();
        bIsShowingSearchedFiles = true;
    }

    /// <summary>
    /// The empty path is the root: the LAN shares, or the Plex sections.
    /// </summary>
    public void Browse(string strDirPath, string strDirName, bool _bAnimate, bool bAddToBackHistory = true)
    {
        bAnimate = _bAnimate;

        // Kept as PhoneBrowser keeps it: a path already in the history cuts it back to that entry,
        // and the root always restarts at index 0.
        if (bAddToBackHistory)
        {
            for (int i = 0; i <= iBackHistoryCurIndex; i++)
            {
                if (strBackHistory[i] == strDirPath)
                {
                    iBackHistoryCurIndex = i - 1;
                    break;
                }
            }
            if (strDirPath == string.Empty)
            {
                iBackHistoryCurIndex = -1;
            }
            iBackHistoryCurIndex += 1;
            strBackHistory[iBackHistoryCurIndex] = strDirPath;
            strBackHistoryNames[iBackHistoryCurIndex] = strDirName;
        }

        strCurrentPath = strDirPath;
        strCurrentPathName = strDirName;
        ClearTiles();

        if (bIsPlex)
        {
            plexBrowser.OpenPlexPath(strDirPath);
        }
        else if (strDirPath == string.Empty)
        {
            mediaFileBrowser.DiscoverNetworkShares(lanDiscoverer);
        }
        else
        {
            mediaFileBrowser.BrowseDirectory(strDirPath, lanDiscoverer);
        }
    }

    public void BackAction()
    {
        // Entry 0 is the history root and is never left.
        if (iBackHistoryCurIndex <= 0) return;
        iBackHistoryCurIndex -= 1;
        if (bIsPlex)
        {
            // PlexBrowser goes up to the parent of the item it opened, which is the entry before.
            strCurrentPath = strBackHistory[iBackHistoryCurIndex];
            strCurrentPathName = strBackHistoryNames[iBackHistoryCurIndex];
            ClearTiles();
            plexBrowser.BackAction();
        }
        else
        {
            Browse(strBackHistory[iBackHistoryCurIndex], strBackHistoryNames[iBackHistoryCurIndex], true, false);
        }
    }

    void ClearTiles()
    {
        tileObjects.Clear();
        bIsShowingSearchedFiles = false;
        if (OnLanBrowserClearTiles != null)
        {
            OnLanBrowserClearTiles();
        }
    }

    void AddTile(MenuFileDirPC tile)
    {
        tileObjects.Add(tile);
        if (OnLanBrowserTileAdd != null)
        {
            OnLanBrowserTileAdd(tile);
        }
    }

    public void BrowseEnd()
    {
        if (OnLanBrowserEnd != null)
        {
            OnLanBrowserEnd(bAnimate);
        }
    }

    void OnMediaBrowseEnded(Ant_Discoverer.Ant_DiscoveredMedia _media)
    {
        BrowseEnd();
    }

    /// <summary>
    /// Folders and movies become tiles as they arrive, with the user and password in use; other
    /// kinds are dropped.
    /// </summary>
    void OnMediaAdded(Ant_Discoverer.Ant_DiscoveredMedia _media)
    {
        MenuFileDirPC tile = new MenuFileDirPC();
        tile.strName = _media.strTitle;
        tile.strFullPath = _media.strUriPath;
        tile.bIsLanFile = true;
        tile.strUserName = strUserName;
        tile.strPassword = strPassword;
        if (_media.eType == Ant_Discoverer.Ant_DiscoveredMedia.EType.EDIRECTORY)
        {
            tile.type = MenuFileDirPC.EType.DIRECTORY;
        }
        else if (_media.eType == Ant_Discoverer.Ant_DiscoveredMedia.EType.EFILE)
        {
            tile.type = MenuFileDirPC.EType.FILE;
            // Named as PhoneBrowser names its thumbnails.
            tile.strThubnail = Application.persistentDataPath + "/" + tile.strName + ThumbCreator.normalEXT;
            if (File.Exists(tile.strThubnail) || File.Exists(tile.strThubnail + ThumbCreator.rawEXT))
            {
                tile.thumbnailTex = ThumbCreator.InitTextureFromFile(tile.strThubnail, ThumbCreator.iWidth, ThumbCreator.iHeight);
            }
            else
            {
                thumbCreator.CreateThumbnail(tile.strFullPath, tile.strThubnail, ThumbCreator.iWidth, ThumbCreator.iHeight);
                StartCoroutine(SetTextureThumbnailCoroutine(tile));
            }
        }
        else
        {
            return;
        }
        AddTile(tile);
    }

    /// <summary>
    /// Waits up to a minute for the thumbnail, then refreshes the tile.
    /// </summary>
    IEnumerator SetTextureThumbnailCoroutine(MenuFileDirPC fileDirPC)
    {
        for (int i = 0; i < 60; i++)
        {
            if (File.Exists(fileDirPC.strThubnail) || File.Exists(fileDirPC.strThubnail + ThumbCreator.rawEXT))
            {
                fileDirPC.thumbnailTex = ThumbCreator.InitTextureFromFile(fileDirPC.strThubnail, ThumbCreator.iWidth, ThumbCreator.iHeight);
                if (fileDirPC.thumbnailTex != null && OnLanRefreshTile != null)
                {
                    OnLanRefreshTile(fileDirPC);
                }
                yield break;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Sections and folders become folder tiles, files movie tiles with their path.
    /// </summary>
    void OnPlexMediaRefreshEnded()
    {
        List<PlexBrowser.PlexItem> plexResults = plexBrowser.GetPlexResults();
        tileObjects.Clear();
        for (int i = 0; i < plexResults.Count; i++)
        {
            MenuFileDirPC tile = new MenuFileDirPC();
            tile.strName = plexResults[i].strName;
            if (plexResults[i].bIsFile)
            {
                tile.type = MenuFileDirPC.EType.FILE;
                tile.strFullPath = plexResults[i].strFilePath;
            }
            else
            {
                tile.type = MenuFileDirPC.EType.DIRECTORY;
                tile.strFullPath = plexResults[i].strFullName;
            }
            AddTile(tile);
        }
        BrowseEnd();
    }

    /// <summary>
    /// A LAN movie of this listing is opened with the user and password it was listed with.
    /// </summary>
    public void LoadingLanFile(string strLanFilePath)
    {
        for (int i = 0; i < tileObjects.Count; i++)
        {
            if (tileObjects[i].bIsLanFile && tileObjects[i].strFullPath == strLanFilePath)
            {
                mediaCtrl.ConnectToSMBFile(strLanFilePath, tileObjects[i].strUserName, tileObjects[i].strPassword);
                return;
            }
        }
    }

    public void CheckInternetConnectionAndShowIfError()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowErrorQuad(noInternetTex);
        }
    }

    public void ShowErrorQuad(Texture2D textureError)
    {
        errorMessageQuad.GetComponent<Renderer>().material.mainTexture = textureError;
        errorMessageQuad.active = true;

        bShowError = true;
        fCurrentErrorTime = 0;
    }
}
