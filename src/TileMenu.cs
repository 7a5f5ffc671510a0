/*
 * Shows a paged grid of file, folder and network-PC entries on 3D tiles. SetTileObjects stores the
 * list and returns to page 0, and RefreshTiles fills each tile from tileObjects for the current
 * page. MoveLeft and MoveRight change the page and refill the tiles.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;
public class TileMenu : TileMenuBase {
    public GameObject[] guiTiles = new GameObject[19];
    private int iCurrentFilePageIndex = 0; public Texture2D folderIconTexture; public Texture2D movieIconTexture; public Texture2D pcLanIconTexture;
    public override void SetTileObjects(MenuFileDirPC[] _tileObjects, bool bAnimate) { base.SetTileObjects(_tileObjects, bAnimate); iCurrentFilePageIndex = 0; RefreshTiles(); }
    public void RefreshTiles() {
        for (int i = 0; i < guiTiles.Length; i++) {
            // Each page holds guiTiles.Length entries: with 19 tiles, tile 3 on page 2 shows entry
            // 41. Tiles past the end of the list are hidden.
            int iId = i + (guiTiles.Length * iCurrentFilePageIndex); if (tileObjects == null) { return; } if (iId >= tileObjects.Count) { guiTiles[i].active = false; } else {
                guiTiles[i].active = true;
                // Names over 13 characters are cut to 13 plus "...", 16 characters in all.
                GameObject movieName = guiTiles[i].transform.Find("MovieName").gameObject; if (movieName != null) { string strName = tileObjects[iId].strName; if (strName.Length > 13) { strName = strName.Substring(0, 13) + "..."; } movieName.GetComponent<TextMesh>().text = strName; }
                guiTiles[i].GetComponent<FileDirIcon3D>().strIconName = tileObjects[iId].strName; guiTiles[i].GetComponent<FileDirIcon3D>().SetFileDirPC(tileObjects[iId]);
                // Texture order is poster, then thumbnail, then the icon for the entry's type; an
                // entry of any other type keeps the tile's previous texture.
                if (tileObjects[iId].type == MenuFileDirPC.EType.DIRECTORY) { if (tileObjects[iId].posterTex != null) { guiTiles[i].GetComponent<Renderer>().material.mainTexture = tileObjects[iId].posterTex; } else if (tileObjects[iId].thumbnailTex != null) { guiTiles[i].GetComponent<Renderer>().material.mainTexture = tileObjects[iId].thumbnailTex; } else { guiTiles[i].GetComponent<Renderer>().material.mainTexture = folderIconTexture; } } else if (tileObjects[iId].type == MenuFileDirPC.EType.PC_LAN) { if (tileObjects[iId].posterTex != null) { guiTiles[i].GetComponent<Renderer>().material.mainTexture = tileObjects[iId].posterTex; } else if (tileObjects[iId].thumbnailTex != null) { guiTiles[i].GetComponent<Renderer>().material.mainTexture = tileObjects[iId].thumbnailTex; } else { guiTiles[i].GetComponent<Renderer>().material.mainTexture = pcLanIconTexture; } } else if (tileObjects[iId].type == MenuFileDirPC.EType.FILE) { if (tileObjects[iId].posterTex != null) { guiTiles[i].GetComponent<Renderer>().material.mainTexture = tileObjects[iId].posterTex; } else if (tileObjects[iId].thumbnailTex != null) { guiTiles[i].GetComponent<Renderer>().material.mainTexture = tileObjects[iId].thumbnailTex; } else { guiTiles[i].GetComponent<Renderer>().material.mainTexture = movieIconTexture; } }
            }
        }
    }
    public override void RefreshSubtitleExist() { for (int i = 0; i < guiTiles.Length; i++) { guiTiles[i].GetComponent<FileDirIcon3D>().RefreshSrtIconObject(); } }
    public override void MoveLeft() { if (iCurrentFilePageIndex > 0) { iCurrentFilePageIndex--; RefreshTiles(); } }
    /// <summary>
    /// Pages forward only if entries remain: with 40 entries and 19 tiles, page 1 gives 40 &gt; 38,
    /// so page 2 shows the last two.
    /// </summary>
    public override void MoveRight() { if (tileObjects.Count > (iCurrentFilePageIndex + 1) * guiTiles.Length) { iCurrentFilePageIndex++; RefreshTiles(); } }
    void Start() {}
    void Update() {}
}
