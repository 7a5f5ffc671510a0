/*
 * Drives a ring of quads that shows a list of MenuFileDirPC items, with one quad centred as the
 * main item and its name on a shared 3D text; index wrapping in ClampQuadIndex assumes seven
 * quads. MoveLeft and MoveRight step both the list index and the main quad index. They load the
 * item coming into view onto the quad two steps from the new main one, snapshot every quad's pose,
 * and let Update lerp each quad into its neighbour's slot. An animated SetTileObjects goes through
 * ChangeTiles, which runs three phases: side quads collapse toward x = 0, the whole menu scales
 * along curve and is refilled when the curve reaches zero, then the quads spread back. Both
 * animations read the shared pose snapshot, and moves are refused while either one runs.
 */
using UnityEngine;

public class MenuAnimScript : TileMenuBase
{
    /// <summary>
    /// Each quad needs a FileDirIcon3D, a Renderer and a child named Favourite, since the methods
    /// below fetch all three without checking.
    /// </summary>
    public GameObject[] MenuQuads;
    public TextMesh fileDirNameText3D;

    /// <summary>
    /// Pose snapshot taken by Animate and ChangeTiles just before an animation; the lerps start
    /// from these values, so they never read transforms that are already moving.
    /// </summary>
    private Vector3[] menuQuadsPositions;
    private Quaternion[] menuQuadsRotations;

    private bool bAnimateMoveTile = false;
    private bool bMoveLeft = false;
    private bool bAnimateChangeTiles = false;
    private bool bCollapseTiles = false;
    private bool bUnCollapseTiles = false;

    /// <summary>
    /// Shared by the move lerp and both collapse phases; each clamps it to 1, treats exactly 1 as
    /// finished, and the collapse phases reset it to 0 when they end.
    /// </summary>
    private float fCurrentAnimTime;
    /// <summary>
    /// Timer of ScaleAnim only; it advances by fChangeTileSpeed and ignores fTimeScale.
    /// </summary>
    private float fCurrentAnimTimeScale;
    /// <summary>
    /// Runs at 0.7 of the move timer's rate, and a move ends only when this timer reaches 1.
    /// </summary>
    private float fCurrentAnimTimeText;
    public float fAnimSpeed = 1.0f;
    public float fChangeTileSpeed = 1.0f;
    public float fChangeTileCollapseSpeed = 1.0f;

    /// <summary>
    /// Quad at the centre; it wraps over MenuQuads.Length on its own, while iCurrentFileDirIndex
    /// wraps over the list and names the item shown on that quad.
    /// </summary>
    private int iCurrentMainIndex;
    private int iCurrentFileDirIndex;

    public Texture2D folderIconTexture;
    public Texture2D movieIconTexture;
    public Texture2D pcLanIconTexture;
    public Texture2D favActiveTexture;
    public Texture2D favUnActiveTexture;

    public BrowserSearcherManager browserManager;

    /// <summary>
    /// Menu scale over the change timer from 0 to 1; the first frame where it evaluates to zero or
    /// less is when the tiles are refilled.
    /// </summary>
    public AnimationCurve curve;

    /// <summary>
    /// Multiplies the move and collapse timer speeds; it is only ever set to 1 here.
    /// </summary>
    private float fTimeScale = 1.0f;

    private void Awake()
    {
        // Entries stay zero until the first snapshot is taken.
        menuQuadsPositions = new Vector3[MenuQuads.Length];
        menuQuadsRotations = new Quaternion[MenuQuads.Length];
    }

    /// <summary>
    /// Without animation, side quads are moved to x = 0, refilled, then put back at the x from the
    /// last snapshot; Lerp with t = 1 returns its end value, so both passes are plain assignments.
    /// With animation, the refill waits for ScaleAnim.
    /// </summary>
    public override void SetTileObjects(MenuFileDirPC[] _tileObjects, bool bAnimate)
    {
        base.SetTileObjects(_tileObjects, bAnimate);

        for (int i = 0; i < MenuQuads.Length; ++i)
        {
            // Labels are turned back on because a change that was cut short may have left them
            // hidden by CollapseAnim.
            MenuQuads[i].GetComponent<FileDirIcon3D>().ShowText(true);
        }

        if (!bAnimate)
        {
            for (int i = 0; i < MenuQuads.Length; ++i)
            {
                float fLerpTime = fCurrentAnimTime;
                if (i != iCurrentMainIndex)
                {
                    // x * 0 is 0 for any finite x, so the collapse target is the parent's local x
                    // origin.
                    float t = menuQuadsPositions[i].x * 0.0f;//collapse
                    MenuQuads[i].transform.localPosition = new Vector3(Mathf.Lerp(menuQuadsPositions[i].x, t, 1.0f), menuQuadsPositions[i].y, menuQuadsPositions[i].z);
                    MenuQuads[i].transform.localRotation = menuQuadsRotations[i];
                }
            }

            // Refills around the current iCurrentMainIndex and resets the list index to 0.
            RefreshTiles();

            for (int i = 0; i < MenuQuads.Length; ++i)
            {
                if (i != iCurrentMainIndex)
                {
                    float t = menuQuadsPositions[i].x * 0.0f;//collapse
                    MenuQuads[i].transform.localPosition = new Vector3(Mathf.Lerp(t, menuQuadsPositions[i].x, 1.0f), menuQuadsPositions[i].y, menuQuadsPositions[i].z);
                    MenuQuads[i].transform.localRotation = menuQuadsRotations[i];
                }
            }
        }
        else
        {
            fTimeScale = 1.0f;
            ChangeTiles();
        }
    }

    public override void RefreshSubtitleExist()
    {
        for (int i = 0; i < MenuQuads.Length; ++i)
        {
            MenuQuads[i].GetComponent<FileDirIcon3D>().RefreshSrtIconObject();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // ChangeTiles ends a move before starting a change and Animate refuses to start during
        // one, so these two branches do not run in the same frame.
        if (bAnimateMoveTile)
        {
            AnimateMoveTile();
        }
        if (bAnimateChangeTiles)
        {
            AnimateChangeTile();
        }
    }

    /// <summary>
    /// Wraps one lap around seven slots, e.g. 7 → 0, 9 → 2, -1 → 6, -3 → 4; inputs outside -7..13
    /// stay out of range.
    /// </summary>
    int ClampQuadIndex(int iIndex)
    {
        if (iIndex > 6)
        {
            iIndex -= 7;
        }
        else if (iIndex < 0)
        {
            iIndex = 7 + iIndex;
        }
        return iIndex;
    }

    public GameObject GetCurrentMainQuad()
    {
        return MenuQuads[iCurrentMainIndex];
    }

    /// <summary>
    /// Timer multiplier by ring distance from the main quad: for collapse the ±3 quads run six
    /// times faster and go first, while for uncollapse the ±1 quads run twice as fast and come out
    /// first. Returns 0 for the main quad and any index outside the three rings.
    /// </summary>
    float GetCollapseSpeed(int iIndex, bool bCollapse)
    {
        if (iIndex == ClampQuadIndex(iCurrentMainIndex - 1) || iIndex == ClampQuadIndex(iCurrentMainIndex + 1))
        {
            return bCollapse ? 1.0f : 2.0f;
        }
        else if (iIndex == ClampQuadIndex(iCurrentMainIndex - 2) || iIndex == ClampQuadIndex(iCurrentMainIndex + 2))
        {
            return bCollapse ? 1.0f : 1.0f;
        }
        else if (iIndex == ClampQuadIndex(iCurrentMainIndex - 3) || iIndex == ClampQuadIndex(iCurrentMainIndex + 3))
        {
            return bCollapse ? 6.0f : 1.0f;
        }
        else
        {
            return 0.0f;
        }
    }


    /// <summary>
    /// Returns true on the frame the phase finishes. At timer 0.75, the ±2 quads are at 0.75, the
    /// ±3 quads at 4.5, clamped to 1 and fully collapsed, and the ±1 quads at (0.75 − 0.5) × 2 =
    /// 0.5.
    /// </summary>
    bool CollapseAnim()
    {
        // The timer is exactly 0 only on the first frame after ChangeTiles or a phase reset, so
        // labels are hidden once at the start.
        if (fCurrentAnimTime == 0.0f)
        {
            for (int i = 0; i < MenuQuads.Length; ++i)
            {
                MenuQuads[i].GetComponent<FileDirIcon3D>().ShowText(false);
            }
        }

        if (fCurrentAnimTime > 1.0f)
        {
            fCurrentAnimTime = 1.0f;
        }

        for (int i = 0; i < MenuQuads.Length; ++i)
        {
            float fLerpTime = fCurrentAnimTime;
            if (i != iCurrentMainIndex)
            {
                float t = menuQuadsPositions[i].x * 0.0f;//collapse
                fLerpTime *= GetCollapseSpeed(i, true);

                // The nearest neighbours stay put for the first half of the timer, then catch up
                // at double rate.
                if (i == ClampQuadIndex(iCurrentMainIndex - 1) || i == ClampQuadIndex(iCurrentMainIndex + 1))
                {
                    if (fLerpTime < 0.5f)
                    {
                        fLerpTime = 0.0f;
                    }
                    else
                    {
                        fLerpTime = (fLerpTime - 0.5f) * 2;
                    }
                }

                if (fLerpTime > 1.0f)
                {
                    fLerpTime = 1.0f;
                }

                MenuQuads[i].transform.localPosition = new Vector3(Mathf.Lerp(menuQuadsPositions[i].x, t, fLerpTime), menuQuadsPositions[i].y, menuQuadsPositions[i].z);
                MenuQuads[i].transform.localRotation = menuQuadsRotations[i];
            }
        }

        // Reaching exactly 1 relies on the clamp above; the reset lets UnCollapseAnim start from 0
        // on the shared timer.
        if (fCurrentAnimTime == 1.0f)
        {
            fCurrentAnimTime = 0.0f;
            fCurrentAnimTime = 0.0f;
            return true;
        }
        else
        {
            fCurrentAnimTime += Time.deltaTime * fChangeTileCollapseSpeed * fTimeScale;
        }
        return false;
    }

    /// <summary>
    /// Reverses the collapse, lerping from 0 back to the snapshot x; with multipliers 2, 1, 1 the
    /// ±1 quads are home at timer 0.5 and the rest at 1.
    /// </summary>
    bool UnCollapseAnim()
    {
        // Labels come back only on a frame where the timer overshoots 1 and gets clamped.
        if (fCurrentAnimTime > 1.0f)
        {
            fCurrentAnimTime = 1.0f;

            for (int i = 0; i < MenuQuads.Length; ++i)
            {
                MenuQuads[i].GetComponent<FileDirIcon3D>().ShowText(true);
            }
        }

        for (int i = 0; i < MenuQuads.Length; ++i)
        {
            float fLerpTime = fCurrentAnimTime;
            if (i != iCurrentMainIndex)
            {
                float t = menuQuadsPositions[i].x * 0.0f;//collapse
                fLerpTime *= GetCollapseSpeed(i, false);

                if (fLerpTime > 1.0f)
                {
                    fLerpTime = 1.0f;
                }

                MenuQuads[i].transform.localPosition = new Vector3(Mathf.Lerp(t, menuQuadsPositions[i].x, fLerpTime), menuQuadsPositions[i].y, menuQuadsPositions[i].z);
                MenuQuads[i].transform.localRotation = menuQuadsRotations[i];
            }
        }

        if (fCurrentAnimTime == 1.0f)
        {
            fCurrentAnimTime = 0.0f;
            return true;
        }
        else
        {
            fCurrentAnimTime += Time.deltaTime * fChangeTileCollapseSpeed * fTimeScale;
        }
        return false;
    }

    /// <summary>
    /// Scales this whole menu object and the name text together by the curve value, and returns
    /// true when the scale timer hits 1.
    /// </summary>
    bool ScaleAnim()
    {
        if (fCurrentAnimTimeScale > 1.0f)
        {
            fCurrentAnimTimeScale = 1.0f;
        }

        float fScale;

        fScale = curve.Evaluate(fCurrentAnimTimeScale);

        // The refill happens while the menu is shrunk to nothing; RefreshTiles sets bReplaceTile,
        // so it runs at most once per change.
        if (fScale <= 0.0f && !bReplaceTile)
        {
            RefreshTiles();
        }

        transform.localScale = new Vector3(fScale, fScale, fScale);

        fileDirNameText3D.transform.localScale = new Vector3(fScale, fScale, fScale);

        if (fCurrentAnimTimeScale == 1.0f)
        {
            fCurrentAnimTimeScale = 0.0f;
            return true;
        }
        else
        {
            fCurrentAnimTimeScale += Time.deltaTime * fChangeTileSpeed;
        }
        return false;
    }


    /// <summary>
    /// Phase flags, cleared by ChangeTiles.
    /// </summary>
    bool bEndedCollapseAnim;
    bool bEndedScaleAnim;
    bool bEndedUnCollapseAnim;
    /// <summary>
    /// False at the start of a change and true once RefreshTiles has run.
    /// </summary>
    bool bReplaceTile;
    /// <summary>
    /// Collapse and scale start on the same frame and run side by side. Uncollapse waits only for
    /// the scale phase, and the change ends when uncollapse finishes.
    /// </summary>
    void AnimateChangeTile()
    {
        if (!bEndedCollapseAnim)
        {
            bEndedCollapseAnim = CollapseAnim();
        }

        if (!bEndedScaleAnim)
        {
            bEndedScaleAnim = ScaleAnim();
        }

        if (bEndedScaleAnim && !bEndedUnCollapseAnim)
        {
            bEndedUnCollapseAnim = UnCollapseAnim();
        }

        if (bEndedUnCollapseAnim)
        {
            bAnimateChangeTiles = false;
        }
    }

    /// <summary>
    /// Each quad lerps from its snapshot to its neighbour's snapshot pose. Moving left sends quad i
    /// to slot i + 1 (the last one to 0); moving right sends it to i − 1 (quad 0 to the last). The
    /// quad at the new main index lands in the old centre pose.
    /// </summary>
    void AnimateMoveTile()
    {
        if (fCurrentAnimTime > 1.0f)
        {
            fCurrentAnimTime = 1.0f;
        }

        if (fCurrentAnimTimeText > 1.0f)
        {
            fCurrentAnimTimeText = 1.0f;
        }

        float fScale = 1.0f;

        // The name text shrinks during the first half of the text timer. The new main quad's name
        // is swapped in after that, and the text grows back. Its scale uses the text timer.
        if (fCurrentAnimTimeText < 0.5f)
        {
            // Text timer 0.2 gives scale 0.6; in the other branch, 0.75 gives 0.5.
            fScale = (0.5f - fCurrentAnimTimeText) * 2;
            fileDirNameText3D.transform.localScale = new Vector3(fScale, fScale, fScale);
        }
        else
        {
            // iCurrentMainIndex was already updated by MoveLeft or MoveRight, so this is the
            // incoming item's name.
            fileDirNameText3D.text = MenuQuads[iCurrentMainIndex].GetComponent<FileDirIcon3D>().strIconName;
            fScale = (fCurrentAnimTimeText - 0.5f) * 2;
            fileDirNameText3D.transform.localScale = new Vector3(fScale, fScale, fScale);
        }


        for (int i = 0; i < MenuQuads.Length; ++i)
        {
            if (bMoveLeft)
            {
                if (i == (MenuQuads.Length - 1))
                {
                    MenuQuads[i].transform.localPosition = Vector3.Lerp(menuQuadsPositions[i], menuQuadsPositions[0], fCurrentAnimTime);
                    MenuQuads[i].transform.localRotation = Quaternion.Lerp(menuQuadsRotations[i], menuQuadsRotations[0], fCurrentAnimTime);
                }
                else
                {
                    MenuQuads[i].transform.localPosition = Vector3.Lerp(menuQuadsPositions[i], menuQuadsPositions[i + 1], fCurrentAnimTime);
                    MenuQuads[i].transform.localRotation = Quaternion.Lerp(menuQuadsRotations[i], menuQuadsRotations[i + 1], fCurrentAnimTime);
                }
            }
            else
            {
                if (i == 0)
                {
                    MenuQuads[i].transform.localPosition = Vector3.Lerp(menuQuadsPositions[i], menuQuadsPositions[MenuQuads.Length - 1], fCurrentAnimTime);
                    MenuQuads[i].transform.localRotation = Quaternion.Lerp(menuQuadsRotations[i], menuQuadsRotations[MenuQuads.Length - 1], fCurrentAnimTime);
                }
                else
                {
                    MenuQuads[i].transform.localPosition = Vector3.Lerp(menuQuadsPositions[i], menuQuadsPositions[i - 1], fCurrentAnimTime);
                    MenuQuads[i].transform.localRotation = Quaternion.Lerp(menuQuadsRotations[i], menuQuadsRotations[i - 1], fCurrentAnimTime);
                }
            }
        }

        // With fTimeScale 1, the quads reach their slots after 1/fAnimSpeed seconds, but the text
        // needs about 1.43/fAnimSpeed; the quads rest at the clamp until then.
        if (fCurrentAnimTimeText == 1.0f)
        {
            AnimationMoveTileEnd();
        }

        // Both timers keep growing after the end, and Animate or ChangeTiles zeroes them before
        // the next use.
        fCurrentAnimTime += Time.deltaTime * fAnimSpeed * fTimeScale;
        fCurrentAnimTimeText += Time.deltaTime * fAnimSpeed * 0.7f * fTimeScale;
    }

    /// <summary>
    /// Finishes any running animation, snapshots the poses and starts a new
    /// collapse-scale-uncollapse change from zero timers.
    /// </summary>
    public void ChangeTiles()
    {
        // A change request that arrives during a move first forces the move to its end state.
        if (bAnimateMoveTile)
        {
            fCurrentAnimTime = 1.0f;
            fCurrentAnimTimeText = 1.0f;
            AnimateMoveTile();
        }

        // A running change is jumped to its end: each phase runs once with its timer at 1, leaving
        // side quads at their snapshot x and the menu at curve(1) scale.
        if (bAnimateChangeTiles)
        {
            fCurrentAnimTime = 1.0f;
            bEndedCollapseAnim = CollapseAnim();

            fCurrentAnimTime = 1.0f;
            fCurrentAnimTimeScale = 1.0f;
            bEndedScaleAnim = ScaleAnim();

            fCurrentAnimTime = 1.0f;
            bEndedUnCollapseAnim = UnCollapseAnim();

            bAnimateChangeTiles = false;

            fCurrentAnimTime = 0.0f;
        }

        // Taken after any forced finish, so the collapse lerps start from rest poses.
        for (int i = 0; i < MenuQuads.Length; ++i)
        {
            menuQuadsPositions[i] = MenuQuads[i].transform.localPosition;
            menuQuadsRotations[i] = MenuQuads[i].transform.localRotation;
        }

        bEndedCollapseAnim = false;
        bEndedScaleAnim = false;
        bEndedUnCollapseAnim = false;
        bReplaceTile = false;
        bAnimateChangeTiles = true;

        fCurrentAnimTime = 0.0f;
        fCurrentAnimTimeScale = 0.0f;
        fCurrentAnimTimeText = 0.0f;
    }

    /// <summary>
    /// Linear search that returns the first item whose strName matches exactly, or null.
    /// </summary>
    public MenuFileDirPC GetMenuFileDirFromFileName(string strName)
    {
        for (int i = 0; i < tileObjects.Count; ++i)
        {
            if (tileObjects[i].strName == strName)
            {
                return tileObjects[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null for a null or empty list instead of indexing.
    /// </summary>
    public MenuFileDirPC GetCurrentMainMenuFileDir()
    {
        if (tileObjects == null || tileObjects.Count == 0)
        {
            return null;
        }
        return tileObjects[iCurrentFileDirIndex];
    }


    public override void MoveLeft()
    {
        // Moves are ignored while any animation runs. This keeps menuQuadsPositions from being
        // captured mid-lerp. An empty list has no item to move to.
        if (bAnimateMoveTile || bAnimateChangeTiles || tileObjects.Count == 0)
            return;

        // Both indices wrap independently: the list over its count, the quads over
        // MenuQuads.Length.
        iCurrentFileDirIndex--;
        if (iCurrentFileDirIndex < 0)
        {
            iCurrentFileDirIndex = tileObjects.Count - 1;
        }


        bMoveLeft = true;

        iCurrentMainIndex--;
        if (iCurrentMainIndex < 0)
        {
            iCurrentMainIndex = MenuQuads.Length - 1;
        }

        // The quad two left of the new main gets the item two before the new main item. With 5
        // items at list index 0, the index becomes 4 and that quad loads item 2.
        int iLastIndex = ClampQuadIndex(iCurrentMainIndex - 2);
        int iIndex = iCurrentFileDirIndex - 2;
        if (iIndex < 0)
        {
            iIndex = tileObjects.Count + iIndex;
        }
        // A one-item list is still negative after one wrap (0 − 2 + 1 = −1), so it falls back to
        // the last item, 0.
        if (iIndex < 0)
        {
            iIndex = tileObjects.Count - 1;
        }

        MenuQuads[iLastIndex].GetComponent<FileDirIcon3D>().strIconName = tileObjects[iIndex].strName;

        SetTileTexture(iIndex, iLastIndex);

        SetFavObject(iLastIndex, iIndex);

        MenuQuads[iLastIndex].GetComponent<FileDirIcon3D>().SetFileDirPC(tileObjects[iIndex]);

        // Activated because RefreshTiles leaves quads off when the list is too short to fill them.
        MenuQuads[iLastIndex].active = true;
        Animate();
    }

    /// <summary>
    /// Reapplies the favourite marker of the main quad from the current list item's state.
    /// </summary>
    public void RefreshMainFavObject()
    {
        SetFavObject(iCurrentMainIndex, iCurrentFileDirIndex);
    }

    /// <summary>
    /// Marker texture follows the favourite state from browserManager; the marker is shown only for
    /// FILE items.
    /// </summary>
    void SetFavObject(int iQuadIndex, int iTileIndex)
    {
        GameObject favObject = MenuQuads[iQuadIndex].transform.Find("Favourite").gameObject;
        if (favObject != null)
        {
            bool bIsFavourite = browserManager.GetFavouriteBrowser().IsFavourite(tileObjects[iTileIndex]);
            if (bIsFavourite)
            {
                favObject.GetComponent<Renderer>().material.mainTexture = favActiveTexture;
            }
            else
            {
                favObject.GetComponent<Renderer>().material.mainTexture = favUnActiveTexture;
            }

            if (tileObjects[iTileIndex].type == MenuFileDirPC.EType.FILE)
            {
                favObject.active = true;
            }
            else
            {
                favObject.active = false;
            }
        }
    }

    /// <summary>
    /// Poster first, then thumbnail, then a type-specific default icon; items of any other type
    /// leave the quad's texture as it was.
    /// </summary>
    void SetTileTexture(int iTileIndex, int iQuadIndex)
    {
        if (tileObjects[iTileIndex].type == MenuFileDirPC.EType.DIRECTORY)
        {
            if (tileObjects[iTileIndex].posterTex != null)
            {
                MenuQuads[iQuadIndex].GetComponent<Renderer>().material.mainTexture = tileObjects[iTileIndex].posterTex;
            }
            else if (tileObjects[iTileIndex].thumbnailTex != null)
            {
                MenuQuads[iQuadIndex].GetComponent<Renderer>().material.mainTexture = tileObjects[iTileIndex].thumbnailTex;
            }
            else
            {
                MenuQuads[iQuadIndex].GetComponent<Renderer>().material.mainTexture = folderIconTexture;
            }
        }
        else if (tileObjects[iTileIndex].type == MenuFileDirPC.EType.PC_LAN)
        {
            if (tileObjects[iTileIndex].posterTex != null)
            {
                MenuQuads[iQuadIndex].GetComponent<Renderer>().material.mainTexture = tileObjects[iTileIndex].posterTex;
            }
            else if (tileObjects[iTileIndex].thumbnailTex != null)
            {
                MenuQuads[iQuadIndex].GetComponent<Renderer>().material.mainTexture = tileObjects[iTileIndex].thumbnailTex;
            }
            else
            {
                MenuQuads[iQuadIndex].GetComponent<Renderer>().material.mainTexture = pcLanIconTexture;
            }
        }
        else if (tileObjects[iTileIndex].type == MenuFileDirPC.EType.FILE)
        {
            if (tileObjects[iTileIndex].posterTex != null)
            {
                MenuQuads[iQuadIndex].GetComponent<Renderer>().material.mainTexture = tileObjects[iTileIndex].posterTex;
            }
            else if (tileObjects[iTileIndex].thumbnailTex != null)
            {
                MenuQuads[iQuadIndex].GetComponent<Renderer>().material.mainTexture = tileObjects[iTileIndex].thumbnailTex;
            }
            else
            {
                MenuQuads[iQuadIndex].GetComponent<Renderer>().material.mainTexture = movieIconTexture;
            }
        }
    }

    /// <summary>
    /// Mirror of MoveLeft. With 5 items at list index 3, the index becomes 4 and the quad two right
    /// of the new main loads item (4 + 2) − 5 = 1.
    /// </summary>
    public override void MoveRight()
    {
        if (bAnimateMoveTile || bAnimateChangeTiles || tileObjects.Count == 0)
            return;


        iCurrentFileDirIndex++;
        if (iCurrentFileDirIndex >= tileObjects.Count)
        {
            iCurrentFileDirIndex = 0;
        }


        iCurrentMainIndex++;
        if (iCurrentMainIndex > MenuQuads.Length - 1)
        {
            iCurrentMainIndex = 0;
        }

        bMoveLeft = false;

        int iLastIndex = ClampQuadIndex(iCurrentMainIndex + 2);
        int iIndex = iCurrentFileDirIndex + 2;
        if (iIndex >= tileObjects.Count)
        {
            iIndex -= tileObjects.Count;
        }
        // Covers lists too short for one wrap: with 1 item, 0 + 2 becomes 1 and then 0.
        if (iIndex >= tileObjects.Count)
        {
            iIndex = 0;
        }

        MenuQuads[iLastIndex].GetComponent<FileDirIcon3D>().strIconName = tileObjects[iIndex].strName;

        SetTileTexture(iIndex, iLastIndex);

        MenuQuads[iLastIndex].GetComponent<FileDirIcon3D>().SetFileDirPC(tileObjects[iIndex]);
        SetFavObject(iLastIndex, iIndex);
        MenuQuads[iLastIndex].active = true;
        Animate();
    }

    /// <summary>
    /// Does nothing while an animation runs; otherwise it snapshots the poses and starts the move
    /// from zero timers.
    /// </summary>
    void Animate()
    {
        if (bAnimateMoveTile || bAnimateChangeTiles)
            return;

        for (int i = 0; i < MenuQuads.Length; ++i)
        {
            menuQuadsPositions[i] = MenuQuads[i].transform.localPosition;
            menuQuadsRotations[i] = MenuQuads[i].transform.localRotation;
        }

        bAnimateMoveTile = true;

        fCurrentAnimTime = 0.0f;
        fCurrentAnimTimeText = 0.0f;
    }

    void AnimationMoveTileEnd()
    {
        bAnimateMoveTile = false;
    }

    void AnimationChangeTileEnd()
    {
        bAnimateChangeTiles = false;
    }

    /// <summary>
    /// Hides every quad, then activates and fills only those that get an item, laid out relative to
    /// the main quad.
    /// </summary>
    public void RefreshTiles()
    {
        for (int i = 0; i < MenuQuads.Length; ++i)
        {
            MenuQuads[i].active = false;
        }
        // A null list leaves all quads hidden and the name text unchanged.
        if (tileObjects == null)
        {
            return;
        }
        if (tileObjects.Count == 0)
        {
            for (int i = 0; i < MenuQuads.Length; ++i)
            {
                MenuQuads[i].active = false;
                GameObject favObject = MenuQuads[i].transform.Find("Favourite").gameObject;
                if (favObject != null)
                {
                    favObject.active = false;
                }
            }
            fileDirNameText3D.text = "Empty";
            return;
        }

        // Marks the refill as done, so ScaleAnim will not refill again in the same change.
        bReplaceTile = true;
        AssignTile(0, 0);
        AssignTile(1, 1);
        AssignTile(2, 2);

        // Items 0 to 2 go to main, main + 1 and main + 2, and the last two items go to main − 2
        // and main − 1. With 4 items, item 3 sits at main − 1 and main − 2 stays hidden, so item 2
        // is not shown twice.
        if (tileObjects.Count > 4)
        {
            AssignTile(tileObjects.Count - 2, 5);
        }

        if (tileObjects.Count > 3)
        {
            AssignTile(tileObjects.Count - 1, 6);
        }

        fileDirNameText3D.text = MenuQuads[iCurrentMainIndex].GetComponent<FileDirIcon3D>().strIconName;
        // The quad index is kept, so the list index is reset to match the item placed on the main
        // quad.
        iCurrentFileDirIndex = 0;
    }

    /// <summary>
    /// Places a list item on the quad iQuadIndex steps after the main one (5 and 6 wrap to −2 and
    /// −1); returns false and changes nothing if the item does not exist.
    /// </summary>
    bool AssignTile(int tileNr, int iQuadIndex)
    {
        if (tileNr >= tileObjects.Count)
        {
            return false;
        }
        MenuQuads[ClampQuadIndex(iQuadIndex + iCurrentMainIndex)].GetComponent<FileDirIcon3D>().strIconName = tileObjects[tileNr].strName;
        MenuQuads[ClampQuadIndex(iQuadIndex + iCurrentMainIndex)].active = true;

        SetTileTexture(tileNr, ClampQuadIndex(iQuadIndex + iCurrentMainIndex));

        MenuQuads[ClampQuadIndex(iQuadIndex + iCurrentMainIndex)].GetComponent<FileDirIcon3D>().SetFileDirPC(tileObjects[tileNr]);
        SetFavObject(ClampQuadIndex(iQuadIndex + iCurrentMainIndex), tileNr);
        tileNr++;
        return true;
    }
}
