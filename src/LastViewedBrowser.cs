/*
 * Loads the played-movie list in Start and rewrites the whole file after every addition. The file
 * holds the entry count on its first line, then each entry as written by MenuFileDirPC.Save and
 * read back by MenuFileDirPC.Load, so those two must stay in step. YouTube entries have their
 * thumbnail downloaded again on each load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The movies played, newest first, kept in a file under persistentDataPath in the same records as
/// the favourites.
/// </summary>
public class LastViewedBrowser : MonoBehaviour {

    List<MenuFileDirPC> tileObjects = new List<MenuFileDirPC>();

    string strLastViewedSave = "/cinemaLastViewed";

    // Use this for initialization
    void Start () {
        LoadLastViewed();
    }

    public MenuFileDirPC[] GetTileObjects()
    {
        return tileObjects.ToArray();
    }

    public void AddLastViewed(MenuFileDirPC menuFile)
    {
        if (menuFile == null)
        {
            return;
        }

        // A movie played again moves to the front instead of being listed twice.
        for (int i = 0; i < tileObjects.Count; i++)
        {
            // Entries match by full path only, so the same movie under another path is listed
            // twice.
            if (tileObjects[i].strFullPath == menuFile.strFullPath)
            {
                tileObjects.RemoveAt(i);
                break;
            }
        }
        tileObjects.Insert(0, menuFile);

        SaveLastViewed();
    }

    void SaveLastViewed()
    {
        // StreamWriter with a path replaces the old file, so the saved list always equals
        // tileObjects.
        StreamWriter file = new StreamWriter(Application.persistentDataPath + strLastViewedSave);

        file.WriteLine(tileObjects.Count.ToString());

        for (int i = 0; i < tileObjects.Count; i++)
        {
            tileObjects[i].Save(file);
        }

        file.Close();
    }

    IEnumerator LoadYoutubeThumb(string strPath, MenuFileDirPC fileDir)
    {
        WWW www = new WWW(strPath);
        // Waits for the download to finish; until then the tile has no thumbnail texture.
        yield return www;

        fileDir.thumbnailTex = www.texture;
    }

    void LoadLastViewed()
    {
        tileObjects.Clear();

        if (!File.Exists(Application.persistentDataPath + strLastViewedSave))
        {
            return;
        }

        StreamReader file = new StreamReader(Application.persistentDataPath + strLastViewedSave);

        // The count line decides how many records are read. A file with no lines gives null, which
        // Convert.ToInt32 turns into 0, so nothing is loaded.
        int iSize = System.Convert.ToInt32(file.ReadLine());

        for (int i = 0; i < iSize; i++)
        {
            MenuFileDirPC fileDir = new MenuFileDirPC();
            // The tile is listed before Load fills it, so a failing Load leaves a partly filled
            // tile in the list.
            tileObjects.Add(fileDir);

            fileDir.Load(file);

            if (fileDir.bIsYoutubeFile)
            {
                // For YouTube entries strThubnail holds a URL for WWW to fetch, not a local file.
                StartCoroutine(LoadYoutubeThumb(fileDir.strThubnail, fileDir));
            }
        }

        file.Close();
    }
}
