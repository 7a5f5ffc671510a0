/*
 * Lists a phone directory's files and subdirectories and turns them into menu tiles. Browse clears
 * the lists and records the path in a back history. It then either lists the storage roots itself
 * or asks the file browser to enumerate the directory, and entries arrive through Ant_Discoverer
 * callbacks into parallel path and name lists. A coroutine waits for the end-of-browse flag,
 * builds the tile array and raises OnPhoneBrowserEnd. Thumbnails still being generated are polled
 * for and announced one by one through OnPhoneRefreshTile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PhoneBrowser : MonoBehaviour
{
    public MediaPlayerCtrl_FileBrowser mediaFileBrowser;

    public Ant_Discoverer localDiscoverer;
    /// <summary>
    /// Parallel with FilePathsShort: index i of both lists describes the same file, and the two
    /// directory lists pair up the same way.
    /// </summary>
    private List<string> FilePaths;
    private List<string> FilePathsShort;

    private List<string> DirPaths;
    private List<string> DirPathsShort;
    private List<string> DirPathsWithoutSearch;

    private MenuFileDirPC[] tileObjects;
    private MenuFileDirPC[] searchedTileObjects;

    public ThumbCreator thumbCreator;

    public MediaPlayerCtrl mediaCtrl;

    public Texture2D defaultMovieIcon;

    private bool bIsShowingSearchedFiles;
    private int iSearchResultInsideDeep;
    private string strCurrentPath = string.Empty;
    private string strCurrentPathName = string.Empty;

    /// <summary>
    /// Index of the current entry in the two history arrays, which is -1 while the history is
    /// empty. The arrays have a fixed size of 40 and hold each path and its display name side by
    /// side.
    /// </summary>
    public int iBackHistoryCurIndex = -1;
    public string[] strBackHistory = new string[40];
    public string[] strBackHistoryNames = new string[40];
    private char slashCharacter = '/';
    private string strShowingSearchedResultsOrginalPath = string.Empty;
    private bool bHaveToShowOnlyFiles;

    /// <summary>
    /// Hooks the discoverer callbacks that feed MediaAdd and that end the wait in
    /// BrowsePhoneEndWaiter.
    /// </summary>
    void Start()
    {
        localDiscoverer.OnMediaAdded += OnMediaAdded;
        localDiscoverer.OnMediaBrowseEnded += OnBrowseEneded;
        FilePaths = new List<string>();
        FilePathsShort = new List<string>();

        DirPaths = new List<string>();
        DirPathsShort = new List<string>();
        DirPathsWithoutSearch = new List<string>();
    }

    /// <summary>
    /// Setting the flag lets BrowsePhoneEndWaiter leave its loop on its next frame check.
    /// </summary>
    void OnBrowseEneded(Ant_Discoverer.Ant_DiscoveredMedia _media)
    {
        Debug.LogError("Browser ended");
        bPCBrowsePhoneEnded = true;
    }

    void Update()
    {

    }

    public delegate void PhoneBrowserEnd();
    public event PhoneBrowserEnd OnPhoneBrowserEnd;
    public delegate void PhoneRefreshTile(MenuFileDirPC tile);
    public event PhoneRefreshTile OnPhoneRefreshTile;
    public void SearchInBrowser(string strSearchPhrase)
    {

    }

    /// <summary>
    /// Steps back one entry and browses it without rewriting the history, so a later Browse can
    /// overwrite the slots ahead. At index 0 it does nothing.
    /// </summary>
    public void BackAction()
    {
        if (iBackHistoryCurIndex == 0) return;
        iBackHistoryCurIndex -= 1;
        Browse(strBackHistory[iBackHistoryCurIndex], strBackHistoryNames[iBackHistoryCurIndex], false, true);
    }

    public string GetCurrentPath()
    {
        return strCurrentPath;
    }

    public string GetCurrentPathName()
    {
        return strCurrentPathName;
    }

    void BrowseEnd()
    {

        RefreshTileObjectsBasedOnLists();

        OnPhoneBrowserEnd();
    }

    /// <summary>
    /// A null URI or name drops the entry, and any type other than file or directory is ignored.
    /// </summary>
    void MediaAdd(string strUri, string strName, string strHttpThumb, int iType)
    {
        if (strUri == null || strName == null)
        {
            return;
        }
        if (iType == (int)Ant_Discoverer.Ant_DiscoveredMedia.EType.EFILE)
        {
            FilePaths.Add(strUri);
            FilePathsShort.Add(strName);
        }
        else if (iType == (int)Ant_Discoverer.Ant_DiscoveredMedia.EType.EDIRECTORY)
        {
            DirPaths.Add(strUri);
            DirPathsShort.Add(strName);
        }
    }

    public bool Browse(string strDirPath, string strDirName, bool bShowOnlyFiles, bool bAddToBackHistory = true)
    {
        bHaveToShowOnlyFiles = bShowOnlyFiles;
        // These two mount points are treated as the root, which Call_BrowsePhone lists as the
        // external and internal storage directories.
        if (strDirPath == "/storage" || strDirPath == "/mnt")
        {
            strDirPath = string.Empty;
        }


        FilePaths.Clear();
        FilePathsShort.Clear();

        DirPaths.Clear();
        DirPathsShort.Clear();
        DirPathsWithoutSearch.Clear();

        // If the path is already in the history, the history is cut back to it. For example, with
        // [root, A, B] at index 2, browsing A finds i=1, sets the index to 0, then increments it
        // to 1 and rewrites slot 1. Browsing the root always restarts the history at slot 0.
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

        // Browsing in files-only mode leaves the current path and name unchanged.
        if (!bShowOnlyFiles)
        {
            strCurrentPath = strDirPath;
            strCurrentPathName = strDirName;
        }

        FilePaths.Clear();
        FilePathsShort.Clear();
        DirPaths.Clear();
        DirPathsShort.Clear();
        // BrowsePhoneThread resets the end flag before listing. In the root case the listing sets
        // the flag again right away, so the waiter started next builds the tiles on its first
        // check without waiting a frame.
        BrowsePhoneThread(strDirPath);
        StartCoroutine(BrowsePhoneEndWaiter());

        return true;
    }


    bool bPCBrowsePhoneEnded = false;
    /// <summary>
    /// Polls once per frame until the browse-end flag is set, then builds the tiles and clears the
    /// flag for the next browse.
    /// </summary>
    IEnumerator BrowsePhoneEndWaiter()
    {
        while (!bPCBrowsePhoneEnded)
        {
            yield return new WaitForEndOfFrame();
        }

        BrowseEnd();
        bPCBrowsePhoneEnded = false;
    }

    void BrowsePhoneThread(string strPath)
    {
        bPCBrowsePhoneEnded = false;

        Call_BrowsePhone(strPath);
    }

    /// <summary>
    /// Fills tileObjects with files first, then one back tile per history entry up to the current
    /// index, then directories. For example, 3 files, 2 directories and history index 1 give 3 + 2
    /// + 1 + 1 = 7 slots. In files-only mode the array holds only the files.
    /// </summary>
    void RefreshTileObjectsBasedOnLists()
    {

        if (bHaveToShowOnlyFiles)
        {
            tileObjects = new MenuFileDirPC[FilePaths.Count];
        }
        else
        {
            tileObjects = new MenuFileDirPC[FilePaths.Count + DirPaths.Count + iBackHistoryCurIndex + 1];
        }
        int iTempIndex = 0;

        int width = (int)ThumbCreator.iWidth;
        int height = (int)ThumbCreator.iHeight;

        for (int i = 0; i < FilePaths.Count; i++)
        {
            tileObjects[iTempIndex] = new MenuFileDirPC();
            tileObjects[iTempIndex].strName = FilePathsShort[i];
            tileObjects[iTempIndex].strFullPath = FilePaths[i];
            tileObjects[iTempIndex].type = MenuFileDirPC.EType.FILE;
            // Thumbnails are stored in the persistent data folder, named after the file's short
            // name plus ThumbCreator.normalEXT.
            tileObjects[iTempIndex].strThubnail = Application.persistentDataPath
            + "/" + FilePathsShort[i] + ThumbCreator.normalEXT; ;
            if (!File.Exists(tileObjects[iTempIndex].strThubnail) && !File.Exists(tileObjects[iTempIndex].strThubnail + ThumbCreator.rawEXT))
            {
                Debug.LogError("Thumb not exist..creating...");
                // Generation is only requested here; the next loop checks whether the file exists
                // yet.
                thumbCreator.CreateThumbnail(FilePaths[i], tileObjects[iTempIndex].strThubnail, width, height);
            }
            iTempIndex += 1;
        }

        iTempIndex = 0;
        for (int i = 0; i < FilePaths.Count; i++)
        {

            if (!File.Exists(tileObjects[iTempIndex].strThubnail) && !File.Exists(tileObjects[iTempIndex].strThubnail + ThumbCreator.rawEXT))
            {
                // While its thumbnail is missing, each tile gets its own copy of the default movie
                // icon and a coroutine that swaps in the real thumbnail once the file appears.
                Texture2D tempThumb = new Texture2D(defaultMovieIcon.width, defaultMovieIcon.height, TextureFormat.ARGB32, false);
                tempThumb.SetPixels(defaultMovieIcon.GetPixels());
                tempThumb.Apply();
                tileObjects[iTempIndex].thumbnailTex = tempThumb;
                StartCoroutine(SetTextureThumbnailCoroutine(tileObjects[iTempIndex], width, height));
            }
            else
            {
                tileObjects[iTempIndex].thumbnailTex = ThumbCreator.InitTextureFromFile(tileObjects[iTempIndex].strThubnail, width, height);

            }

            iTempIndex++;

        }

        if (bHaveToShowOnlyFiles)
        {
            return;
        }

        // Back tiles follow the files, one per history entry. The root entry, stored as an empty
        // path, is labelled "My Computer".
        for (int i = 0; i <= iBackHistoryCurIndex; i++)
        {
            string strBackPath = strBackHistory[i];
            string strBackName = strBackHistoryNames[i];
            if (strBackPath == string.Empty)
            {
                strBackName = "My Computer";
            }
            tileObjects[iTempIndex] = new MenuFileDirPC();
            tileObjects[iTempIndex].strName = strBackName;
            tileObjects[iTempIndex].strFullPath = strBackPath;
            tileObjects[iTempIndex].type = MenuFileDirPC.EType.DIRECTORY;
            tileObjects[iTempIndex].bIsBackDirectory = true;
            iTempIndex += 1;
        }

        for (int i = 0; i < DirPaths.Count; i++)
        {
            tileObjects[iTempIndex] = new MenuFileDirPC();
            tileObjects[iTempIndex].strName = DirPathsShort[i];
            tileObjects[iTempIndex].strFullPath = DirPaths[i];
            tileObjects[iTempIndex].type = MenuFileDirPC.EType.DIRECTORY;


            iTempIndex += 1;
        }
    }

    /// <summary>
    /// Checks for the thumbnail file after each one-second wait. Each wait adds 0.3 to the counter,
    /// so the coroutine gives up after about 1250 / 0.3 ≈ 4167 checks.
    /// </summary>
    IEnumerator SetTextureThumbnailCoroutine(MenuFileDirPC fileDirPC, int iWidth, int iHeight)
    {
        float fCurrentTime = 0;
        while (true)
        {
            if (File.Exists(fileDirPC.strThubnail) || File.Exists(fileDirPC.strThubnail + ThumbCreator.rawEXT))
            {
                break;
            }
            yield return new WaitForSeconds(1f);
            fCurrentTime += 0.3f;
            if (fCurrentTime > 1250f)
            {
                yield break;
            }
        }
        // Waits briefly after the file appears before reading it. The tile is reported to
        // OnPhoneRefreshTile only if a texture was produced and a handler is subscribed.
        yield return new WaitForSeconds(0.1f);
        fileDirPC.thumbnailTex = ThumbCreator.InitTextureFromFile(fileDirPC.strThubnail, iWidth, iHeight);


        if (fileDirPC.thumbnailTex != null)
            if (OnPhoneRefreshTile != null)
            {
                OnPhoneRefreshTile(fileDirPC);
            }

    }
    /// <summary>
    /// Returns null when the file is missing. Otherwise LoadImage replaces the 1x1 placeholder with
    /// the decoded image at the image's own size.
    /// </summary>
    Texture2D LoadTexFromPersistentPath(string strPath, int iWidth, int iHeight)
    {
        if (!File.Exists(strPath))
        {
            return null;
        }
        byte[] fileData = File.ReadAllBytes(strPath);
        Texture2D tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        tex.LoadImage(fileData);
        return tex;
    }


    public MenuFileDirPC[] GetTileObjects()
    {
        return tileObjects;
    }


    /// <summary>
    /// On Android, returns the first candidate directory that exists, checked in the listed order;
    /// an exception while checking is logged and the next candidate is tried. On other platforms,
    /// or when none exists, returns an empty string.
    /// </summary>
    public static string GetAndroidInternalFilesDir()
    {
        string[] potentialDirectories = new string[]{
            "/storage/sdcard1",
            "/sdcard", "/mnt/sdcard", "/storage/sdcard0" };


        if (Application.platform == RuntimePlatform.Android)
        {
            for (int i = 0; i < potentialDirectories.Length; ++i)
            {
                try
                {
                    if (System.IO.Directory.Exists(potentialDirectories[i]))
                    {
                        return potentialDirectories[i];

                    }
                }
                catch (System.UnauthorizedAccessException)
                {
                    Debug.LogError("GetDirectories UnauthorizedAccessException");
                }
                catch (Exception )
                {
                    Debug.LogError("GetDirectories Exception");
                }

            }

        }
        return string.Empty;
    }


    void Call_BrowsePhone(string strPath)
    {
        if (strPath == string.Empty)
        {
            string externalDir = mediaFileBrowser.GetExternalDirPath();
            if (externalDir != string.Empty)
            {
                MediaAdd("file:///" + externalDir + "/", externalDir, "none", (int)Ant_Discoverer.Ant_DiscoveredMedia.EType.EDIRECTORY);
            }

            string internalDir = mediaFileBrowser.GetLocalDirPath();
            if (internalDir != string.Empty)
            {
                MediaAdd("file:///" + internalDir + "/", internalDir, "none", (int)Ant_Discoverer.Ant_DiscoveredMedia.EType.EDIRECTORY);
            }


            bPCBrowsePhoneEnded = true;


        }
        else
        {
            mediaFileBrowser.BrowseDirectory(strPath, localDiscoverer);
        }

    }

    /// <summary>
    /// Forwards discovered files and directories to MediaAdd with their own type; entries of any
    /// other type are dropped.
    /// </summary>
    void OnMediaAdded(Ant_Discoverer.Ant_DiscoveredMedia _media)
    {

        if (_media.eType == Ant_Discoverer.Ant_DiscoveredMedia.EType.EDIRECTORY)
        {
            MediaAdd(_media.strUriPath, _media.strTitle, "none", (int)Ant_Discoverer.Ant_DiscoveredMedia.EType.EDIRECTORY);
        }
        else if (_media.eType == Ant_Discoverer.Ant_DiscoveredMedia.EType.EFILE)
        {
            MediaAdd(_media.strUriPath, _media.strTitle, "none", (int)Ant_Discoverer.Ant_DiscoveredMedia.EType.EFILE);
        }
    }
}
