/*
 * Keeps a favourites list of MenuFileDirPC tiles whose first element, after loading, is a built-in
 * "Favourites Movies" directory tile. Every later tile is stored in a text file under
 * persistentDataPath. Start creates and loads the list, so the other methods rely on it having
 * run. Adding or removing rewrites the file at once, and loading starts a thumbnail download for
 * each YouTube entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class FavouritesBrowser : MonoBehaviour {	

    /// <summary>
    /// Index 0 holds the header tile; user favourites start at index 1.
    /// </summary>
    List<MenuFileDirPC> tileObjects;

    bool bIsShowingFavDirectory = false;

    string strFavouritesSave = "/cinemaFavourites_3";

    // Use this for initialization
    void Start () {
        tileObjects = new List<MenuFileDirPC>();
        LoadFavourites();

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SearchInBrowser(string strSearchPhrase)
    {
        
        return;
    }

    public bool RefreshDirContent(string strDirPath)
    {
        return true;
    }

    public bool IsShowingFavoriteDirectory()
    {
        return bIsShowingFavDirectory;
    }

    public void SetIsShowingFavDirectory(bool bIsShowingDir)
    {
        bIsShowingFavDirectory = bIsShowingDir;
    }

    public MenuFileDirPC[] GetTileObjects()
    {
        return tileObjects.ToArray();
    }

    public void AddToFavourites(MenuFileDirPC menuFile)
    {
        if (menuFile == null)
        {
            return;
        }

        // New entries go to index 1, so the newest favourite follows the header; index 0 is used
        // only while the list is still empty.
        if (tileObjects.Count == 0)
        {
            tileObjects.Insert(0, menuFile);
        }
        else
        {
            tileObjects.Insert(1, menuFile);
        }

        SaveFavourites();
    }

    public void RemoveFromFavourites(MenuFileDirPC menuFile)
    {
        if (menuFile == null)
        {
            return;
        }

        // Matches on strFullPath and removes only the first hit; the file is saved even when
        // nothing matched.
        for (int i = 0; i < tileObjects.Count; i++)
        {
            if (tileObjects[i].strFullPath == menuFile.strFullPath)
            {
                tileObjects.RemoveAt(i);
                break;
            }
        }

        SaveFavourites();
    }

    public void Browse(string strPath) {

    }

    void SaveFavourites()
    {
        StreamWriter file = new StreamWriter(Application.persistentDataPath + strFavouritesSave);

        // The count leaves out the header: a header plus three favourites writes "3", then those
        // three through Save from index 1.
        int _size = tileObjects.Count - 1;

        file.WriteLine(_size.ToString());

        for (int i = 1; i < tileObjects.Count; i++)
        {
            tileObjects[i].Save(file);
        }

        file.Close();
    }

    /// <summary>
    /// Waits for the request; the texture is assigned only when the error is empty, and the request
    /// is disposed either way.
    /// </summary>
    IEnumerator LoadYoutubeThumb(string strPath, MenuFileDirPC fileDir)
    {
        WWW www = new WWW(strPath);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
            fileDir.thumbnailTex = www.texture;
        www.Dispose();
    }

    void LoadFavourites()
    {
        MenuFileDirPC firstDir = new MenuFileDirPC();
        firstDir.type = MenuFileDirPC.EType.DIRECTORY;
        firstDir.strName = "Favourites Movies";
        firstDir.strFullPath = "Favourites Movies";
        // Clearing first keeps a repeated load from adding a second header.
        tileObjects.Clear();
        tileObjects.Add(firstDir);

        if (!File.Exists(Application.persistentDataPath + strFavouritesSave))
        {
            return;
        }
        
            //load file
        StreamReader file = new StreamReader(Application.persistentDataPath + strFavouritesSave);

        // The first line is the entry count; each Load reads its own lines from the shared reader,
        // so entries are read in file order and the count must match them.
        int iSize = System.Convert.ToInt32(file.ReadLine());

        for (int i = 0; i <  iSize; i++)
        {
            MenuFileDirPC fileDir = new MenuFileDirPC();
            tileObjects.Add(fileDir);

            fileDir.Load(file);


            if (fileDir.bIsYoutubeFile)
            {
                // The thumbnail downloads asynchronously and is assigned to the tile when the
                // request succeeds.
                StartCoroutine(LoadYoutubeThumb(fileDir.strThubnail, fileDir));

            }
        }

        file.Close();
    }

    public bool IsFavourite(MenuFileDirPC menuFile)
    {
        if (menuFile == null)
        {
            return false;
        }

        // The header is compared too, by its strFullPath.
        for (int i = 0; i < tileObjects.Count; i++)
        {
            if (tileObjects[i].strFullPath == menuFile.strFullPath)
            {
                return true;
            }
        }

        return false;
    }
}
