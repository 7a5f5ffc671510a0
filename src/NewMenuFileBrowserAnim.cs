/*
 * Sorts file-browser entries into two scroll views, with directories in one and files in the
 * other. The inherited tileObjects list also keeps every entry added one at a time, which is what
 * name lookup searches. SetTileObjects lets the base class act first, then starts a coroutine that
 * clears both views and refills them a frame later. ShowBrowser shows or hides both views together
 * through their hiders.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewMenuFileBrowserAnim : TileMenuBase {

    public ScrollViewObjectManager fileScrollView;
    public ScrollViewObjectManager directoriesScrollView;

    public AntUI_Hider fileScrollViewHider;
    public AntUI_Hider directoriesScrollViewHider;

	public BrowserSearcherManager browserManager;

    public Texture2D favActiveTexture;
    public Texture2D favUnActiveTexture;

    public Texture2D folderIconTexture;
    public Texture2D movieIconTexture;
    public Texture2D pcLanIconTexture;

    int iCount;

	// Use this for initialization
	void Start () {
		
    }
	
	// Update is called once per frame
	void Update () {
        
	}

	public void ShowBrowser(bool bShow){
		fileScrollViewHider.SetVisible (bShow);
		directoriesScrollViewHider.SetVisible (bShow);
	}

    public override void MoveLeft()
    {
    }

    public override void MoveRight()
    {
    }

    public override void AddTileObject(MenuFileDirPC _tileObject)
    {
        // Single additions place only DIRECTORY and FILE entries in a view; any other type, such
        // as PC_LAN, is shown nowhere but is still recorded in tileObjects.
        if (_tileObject.type == MenuFileDirPC.EType.DIRECTORY){
            directoriesScrollView.AddObject(_tileObject, this);
        }
        else if (_tileObject.type == MenuFileDirPC.EType.FILE){
            fileScrollView.AddObject(_tileObject, this);
        }

        tileObjects.Add(_tileObject);
    }

    public override void ClearTileView(){
        directoriesScrollView.ClearAllObjects();
        fileScrollView.ClearAllObjects();
        tileObjects.Clear();
	}

    public override void SetTileObjects(MenuFileDirPC[] _tileObjects, bool bAnimate)
    {
        // A null array returns before the base call, leaving both views and tileObjects untouched.
        if (_tileObjects == null) return;
        base.SetTileObjects(_tileObjects, bAnimate);
        StartCoroutine(SetTileObjectsCoroutine(_tileObjects));
    }

    public void RefreshTiles(MenuFileDirPC tile){
        fileScrollView.RefreshTextureTile(tile);
    }

    System.Collections.IEnumerator SetTileObjectsCoroutine(MenuFileDirPC[] _tileObjects)
    {
        directoriesScrollView.ClearAllObjects();
        fileScrollView.ClearAllObjects();

        // Tiles are added only after the end of the current frame, so clearing and refilling
        // happen in separate frames.
        yield return new WaitForEndOfFrame();

        for (int a = 0; a < _tileObjects.Length; a++)
        {
            // Unlike AddTileObject, this bulk path also lists PC_LAN entries among the
            // directories.
            if (_tileObjects[a].type == MenuFileDirPC.EType.DIRECTORY || _tileObjects[a].type == MenuFileDirPC.EType.PC_LAN)
            {
                directoriesScrollView.AddObject(_tileObjects[a], this);
            }
            else if (_tileObjects[a].type == MenuFileDirPC.EType.FILE)
            {
                fileScrollView.AddObject(_tileObjects[a], this);
            }
        }
    }

    public override void RefreshSubtitleExist(){}

    /// <summary>
    /// Linear scan with ordinal, case-sensitive equality; returns the first match, or null when no
    /// entry has that name.
    /// </summary>
    public MenuFileDirPC GetMenuFileDirFromFileName(string strName){
        for (int a = 0; a < tileObjects.Count; a++){
            if (tileObjects[a].strName == strName){
                return tileObjects[a];
            }
        }
        return null;
    }

}
