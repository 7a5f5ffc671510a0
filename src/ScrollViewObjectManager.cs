using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityStandardAssets.Utility;
using System;

/// <summary>
/// Lays out pooled poster tiles in a grid inside the content rect, placing each one by anchor
/// fractions so the grid scales with the content size; row 0 is the top.
/// </summary>
public class ScrollViewObjectManager : MonoBehaviour
{
    public BrowserSearcherManager browserSearchManager;             // Used to show/hide info panel

    public GameObject objectPrefab;                                 // Poster
    public Transform contentParent;                                 // Content Game Object which is a big parent
    private RectTransform contentParentRectTransform;
    public Sprite dirQuadFilled;                                    // Used for bluring dir quad
    public Sprite favOn;                                            // Favourites star man on and off
    public Sprite favOff;
    public int iHowManyObjects = 0;                                 // How many Objects with given prefab will be in content
    public int iHowManyObjectsInRow;                                // How many posters in one Row
    private float fContentParentWidth = 0;                          // Parent width, and height is used a lot for setting new object position
    private float fContentParentHeight = 0;
    public float fOffsetX;                                          // By how many pixels each other posters will be separated 
    public float fOffsetY;
    public float fStartOffsetY = 0f;                                // Space below browser panel
    public float fStartOffsetX = 0f;
    private float fPosterItemToContentParentPercentageWidth = 0;    // How much percentage does item posters take in content Parent. Used to properly setup new posters width
    private float fPosterItemToContentParentPercentageHeight = 0;   // 

    private int iCurrentRowForNewObject = 0;                        // Used to properly change content height when new object is added
    private int iCurrentColumnForNewObject = 0;
    private List<ScrollViewItem> currentItemLists = new List<ScrollViewItem>(); // Lsit of scroll view items. use, to connect object with filedircpath
    public int iObjectBufforSize = 30;                              // How many probjects with given prefab will be instantiate on Awake. This is Buffor, used so game dont need to instantiate every time, just take one object from buffor
    private List<GameObject> prefabBuffor = new List<GameObject>(); // Actual object buffor
    private ScrollRectScrolling windowScrollRect;                   // State to properly resize talker window

    private int iCurrentBufforedPrefabIndex = 0;                    // Which buffored prefab object is set to active and has been taken from buffor
    private GameObject bufferedObjectParent;                        // Where objects in buffor needs to be put to be unactive and still stored

    private bool bMoveToTopScroll = false;                          // If content parent is above new height, then we have to move to top(so user can see top of object, dont worry())
    private int iMoveToTopFramesMoved = 0;                          // Used to properly move Obejct(1 frame enough? maybe? 2 for certainity?)

    private int iCurrntBackItemCount = 0;                           // Backs to 0 every clear

    /// <summary>
    /// Builds the pool and sizes content for iHowManyObjects; iHowManyObjectsInRow must be non-zero
    /// or the row count divides by zero.
    /// </summary>
    void Awake()
    {
        // Setup buffor at the start
        bufferedObjectParent = new GameObject();
        bufferedObjectParent.name = "Buffered Obj Paret";
        prefabBuffor = new List<GameObject>();

        // Pre-creates iObjectBufforSize inactive tiles so adding items later only activates pooled
        // tiles instead of instantiating.
        for (int i = 0; i < iObjectBufforSize; i++)
        {
            GameObject tempObject = Instantiate(objectPrefab);
            tempObject.SetActive(false);
            tempObject.name += "Buffered";
            tempObject.transform.SetParent(bufferedObjectParent.transform, false);
            prefabBuffor.Add(tempObject);
        }

        // Count how many rows will be created, when prefabs are going to be instatniated
        int iHowManyRows = 0;
        // Ceiling division, e.g. 7 objects at 3 per row gives 3 rows.
        if (iHowManyObjects % iHowManyObjectsInRow == 0)
            iHowManyRows = iHowManyObjects / iHowManyObjectsInRow;
        else
            iHowManyRows = (iHowManyObjects / iHowManyObjectsInRow) + 1;

        // With zero objects, one row is still kept and placement starts at row 0, the same state
        // ClearAllObjects leaves.
        if(iHowManyRows == 0)
        {
            iCurrentRowForNewObject = 0;
            iHowManyRows = 1;
        }

        // Get Rect Transform from content parent and set it position to 0
        contentParentRectTransform = contentParent.GetComponent<RectTransform>();
        // Resetting to 0 puts the content at its top before the first size is set.
        contentParentRectTransform.anchoredPosition = new Vector2(0, 0);

        //SetNewContentSize with desired how many rows we need
        SetNewContentSize(iHowManyRows);

        if (windowScrollRect == null)
            windowScrollRect = GetComponent<ScrollRectScrolling>();
    }

    /// <summary>
    /// Hands out tiles in index order; the index only goes back to 0 in ClearBuffor, so tiles are
    /// never returned one at a time.
    /// </summary>
    private GameObject InstantiateFromBuffor()
    {
        // Instantiate from buffor, used to not lag during prefab instantiation
        if (iCurrentBufforedPrefabIndex >= prefabBuffor.Count)
        {
            // Create 10 object more, if they have been taken from buffor all of them
            for (int i = 0; i < 10; i++)
            {
                GameObject tempObject = Instantiate(objectPrefab);
                tempObject.SetActive(false);
                tempObject.name += "Buffered";
                tempObject.transform.SetParent(bufferedObjectParent.transform, false);
                prefabBuffor.Add(tempObject);
            }
        }

        GameObject instantObject = prefabBuffor[iCurrentBufforedPrefabIndex];
        iCurrentBufforedPrefabIndex++;
        instantObject.SetActive(true);
        return instantObject;
    }

    /// <summary>
    /// Deactivates every tile, gives it back the prefab's size (a back directory narrows it) and
    /// moves it back under the pool parent, so the next layout starts from tile 0.
    /// </summary>
    private void ClearBuffor()
    {
        for (int i = 0; i < prefabBuffor.Count; i++)
        {
            GameObject currentobject = prefabBuffor[i];
            currentobject.SetActive(false);
            currentobject.GetComponent<RectTransform>().sizeDelta = objectPrefab.GetComponent<RectTransform>().sizeDelta;
            currentobject.transform.SetParent(bufferedObjectParent.transform, false);
        }

        iCurrentBufforedPrefabIndex = 0;
    }

    /// <summary>
    /// Resets counters before SetNewContentSize, and the layout always restarts at row 1, column 0.
    /// </summary>
    public void ClearAllObjects()
    {
        iCurrntBackItemCount = 0;
        iCurrentColumnForNewObject = 0;
        iHowManyObjects = 0;                    // Zero how many object is contaning in content parent
        ClearBuffor();
        int iHowManyRows = 1;                   // We will still want at least one row
        iCurrentRowForNewObject = 1;            // And we will start setting up objects at second row
        SetNewContentSize(iHowManyRows);        // SetNewContentsize with 1 row

        // Called with zero objects, so it places no tile and only sets the current row to 0 and
        // the column to 1.
        SetobjectPrefabs(iHowManyObjects, iHowManyRows);             // Just in case, cause we dont have any

        currentItemLists.Clear();

        // The scroll reset is deferred to LateUpdate so it runs after the new content size has
        // taken effect.
        bMoveToTopScroll = true;                // We need to move at Top yo!
        iMoveToTopFramesMoved = 0;
    }

    private void LateUpdate()
    {
        if(bMoveToTopScroll)
        {
            // When we have cleared and reset size, we need to move to top so user is immediately see new content, not load to the top
            iMoveToTopFramesMoved++;
            // Waits three LateUpdates before scrolling; scrolling on the same frame would use the
            // old layout.
            if(iMoveToTopFramesMoved > 2)
            {
                iMoveToTopFramesMoved = 0;
                bMoveToTopScroll = false;
                // Position 1 is the top of the scroll rect.
                windowScrollRect.SetScrollRectPosition(1f); // When someone want to move to top, then they need 1f
            }
        }
    }

    /// <summary>
    /// Matches tiles by name only, so only the first tile with that name is refreshed.
    /// </summary>
    public void RefreshTextureTile(MenuFileDirPC fileToRefresh)
    {
        // Tile update refresh, after some files are finished downloading, this has to refresh video posters to 
        for (int i = 0; i < currentItemLists.Count; i++)
        {
            // The loop stops at the first match; a match that is not a video changes nothing.
            if (currentItemLists[i].fileDirPC.strName == fileToRefresh.strName)
            {
                // Refresh tile
                if (currentItemLists[i].fileDirPC.type == MenuFileDirPC.EType.FILE)
                {
                    // Important to create a new instance of material, cause otherwse same shader, will look the same as previous one
                    currentItemLists[i].tItemImage.material = new Material(currentItemLists[i].tItemImage.material);

                    if (currentItemLists[i].fileDirPC.posterTex != null)
                        currentItemLists[i].tItemImage.material.SetTexture("_MainTex2", currentItemLists[i].fileDirPC.posterTex);
                    else if (currentItemLists[i].fileDirPC.thumbnailTex != null)
                        currentItemLists[i].tItemImage.material.SetTexture("_MainTex2", currentItemLists[i].fileDirPC.thumbnailTex);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Adds one tile for a file or folder at the next grid cell, opening a new row and growing the
    /// content when the current row is full.
    /// </summary>
    public GameObject AddObject(MenuFileDirPC menuFileDir, NewMenuFileBrowserAnim parentAnimBrowser)
    {
        iHowManyObjects++;

        // Check if new gameObject should be on the new row
        if(iCurrentColumnForNewObject >= iHowManyObjectsInRow)
        {
            // Subtracting the row width, not setting the column to 0, keeps a column value above
            // the row width from being lost.
            iCurrentColumnForNewObject -= iHowManyObjectsInRow;
            iCurrentRowForNewObject++;
            // Content gets one row more than the index of the current row, since row numbers start
            // at 0.
            SetNewContentSize(iCurrentRowForNewObject + 1, true);         // Set new ContentSize cause new row has been made
        }

        GameObject currentNewObject = InstantiateFromBuffor();
        ScrollViewItem currentScrollViewItem = currentNewObject.GetComponent<ScrollViewItem>();
        currentNewObject.GetComponent<FileDirIcon3D>().SetFileDirPC(menuFileDir);

        // Set new object Text
        currentScrollViewItem.tItemText.text = menuFileDir.strName;

        // Setting up boxOffset for backdirs
        float fBoxOffset = 0;

        // Change texture of item by type
        if (menuFileDir.type == MenuFileDirPC.EType.FILE)
        {
            // Importantt to change material, cause otherwise gameobjects would have same texture
            currentScrollViewItem.tItemImage.material = new Material(currentScrollViewItem.tItemImage.material);

            // Texture priority: poster, then thumbnail, then the browser's default movie icon.
            if (menuFileDir.posterTex != null)
                currentScrollViewItem.tItemImage.material.SetTexture("_MainTex2", menuFileDir.posterTex);
            else if (menuFileDir.thumbnailTex != null)
                currentScrollViewItem.tItemImage.material.SetTexture("_MainTex2", menuFileDir.thumbnailTex);
            else
                currentScrollViewItem.tItemImage.material.SetTexture("_MainTex2", parentAnimBrowser.movieIconTexture);

            // If file has subtitle SRT placed near, then item icon has to change to
            currentScrollViewItem.tItemSRTIcon.enabled = (menuFileDir.strSubtitlePath != string.Empty);

            currentScrollViewItem.tItemFavouriteText.sprite = (parentAnimBrowser.browserManager.GetFavouriteBrowser().IsFavourite(menuFileDir)) ? favOn : favOff;
        }
        // Or folder!
        else if (menuFileDir.type == MenuFileDirPC.EType.DIRECTORY)
        {
            // Banning blurring dir quad, if it is folder and it is in FAVOURITE
            bool bBanBlurringInFavourites = false;
            if (browserSearchManager != null)
                bBanBlurringInFavourites = browserSearchManager.GetCurrentBrowserType() == BrowserSearcherManager.EBrowserType.FAVOURITES;

            // Each later back directory is 4% narrower than the tile's width at that point, e.g.
            // the third one (count 2) on a 200-wide tile loses 16, and the same amount shifts it
            // along x.
            if (!bBanBlurringInFavourites && menuFileDir.bIsBackDirectory)
            {
                // "<-" Differ back folder and normal browsing folders
                currentScrollViewItem.tDirQuadImage.sprite = dirQuadFilled;

                // Setup new Box width
                Vector2 sizeDelta = currentNewObject.GetComponent<RectTransform>().sizeDelta;
                float offsetSize = (sizeDelta.x * 0.04f) * iCurrntBackItemCount;
                currentNewObject.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta.x - offsetSize, sizeDelta.y);
                fBoxOffset = offsetSize;
                iCurrntBackItemCount++;
            }
            // Folders also get the favourite star, whether or not the back-directory change was
            // made.
            currentScrollViewItem.tItemFavouriteText.sprite = (parentAnimBrowser.browserManager.GetFavouriteBrowser().IsFavourite(menuFileDir)) ? favOn : favOff;
        }

        currentScrollViewItem.fileDirPC = menuFileDir;
        currentItemLists.Add(currentScrollViewItem);

        currentNewObject.transform.SetParent(contentParent, false);

        // Set the position of new created object
        SetObjectIntoCertainPosition(currentNewObject.GetComponent<RectTransform>(), iCurrentRowForNewObject, iCurrentColumnForNewObject, fBoxOffset);
        iCurrentColumnForNewObject++;

        return currentNewObject;
    }

    /// <summary>
    /// Text-only overload: it adds no file link, texture or star, but uses the same grid placement
    /// as the other overload.
    /// </summary>
    public GameObject AddObject(string strObjectName)
    {
        iHowManyObjects++;

        // Check if new gameObject should be on the new row
        if (iCurrentColumnForNewObject >= iHowManyObjectsInRow)
        {
            iCurrentColumnForNewObject -= iHowManyObjectsInRow;
            iCurrentRowForNewObject++;
            SetNewContentSize(iCurrentRowForNewObject + 1, true);         // Set new ContentSize cause new row has been made
        }

        GameObject currentNewObject = InstantiateFromBuffor();
        ScrollViewItem currentScrollViewItem = currentNewObject.GetComponent<ScrollViewItem>();

        // Set new object Text
        currentScrollViewItem.tItemText.text = strObjectName;

        // Setting up boxOffset for backdirs
        float fBoxOffset = 0;

        currentItemLists.Add(currentScrollViewItem);

        currentNewObject.transform.SetParent(contentParent, false);

        // Set the position of new created object
        SetObjectIntoCertainPosition(currentNewObject.GetComponent<RectTransform>(), iCurrentRowForNewObject, iCurrentColumnForNewObject, fBoxOffset);
        iCurrentColumnForNewObject++;

        return currentNewObject;
    }

    /// <summary>
    /// Height is rows times (tile height plus fOffsetY) plus fStartOffsetY, e.g. 3 rows of 100-high
    /// tiles with offset 10 and start 20 give 350.
    /// </summary>
    private void SetNewContentSize(int iHowManyRows, bool bResetingObjectPositions = false)
    {
        if (contentParentRectTransform == null) // Don't allow to set null cause there is still Clear All called even when content is empty, and content is empty because it has been cleared just before so Hooray for null?!
            return;

        // A count of zero or less keeps the old height, but the cached width and height are still
        // refreshed.
        if (iHowManyRows > 0) // Prevent from setting 0 for height
        {
            contentParentRectTransform.sizeDelta = new Vector2(contentParentRectTransform.sizeDelta.x, (iHowManyRows * (objectPrefab.GetComponent<RectTransform>().sizeDelta.y + fOffsetY)) + fStartOffsetY);
        }
        // These cached sizes are the divisors for every anchor fraction, so they must be set
        // before any tile is placed.
        fContentParentWidth = contentParentRectTransform.sizeDelta.x;
        fContentParentHeight = contentParentRectTransform.sizeDelta.y;

        // If we are setting new size, objects following current Object has to change their position, so it will show next row
        // Used when adding new objects, and new height IS been set cause they have been too many objects in one row
        if (bResetingObjectPositions)
            ResetObjectsPositionsInContentParent(iHowManyObjects, iHowManyRows);

        // When having two scrollbars it sometimes doesnt want to generate properly one
        // So we are doing this. if there was no need for scrolling, then there is no need for accessing ScrollRect component, if ScrollRect is not NULL.
        ScrollRect scrollRect = GetComponent<ScrollRect>();
        // Toggling the scrollbar visibility forces the ScrollRect to rebuild its vertical
        // scrollbar after a resize.
        if(scrollRect != null)
        {
            if (scrollRect.verticalScrollbarVisibility == ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport)
                scrollRect.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHide;
            else
                scrollRect.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
        }
    }

    /// <summary>
    /// Places a tile at the centre of its grid cell, expressed as a fraction of content size, with
    /// fBoxOffsetX added as an x pixel shift.
    /// </summary>
    private void SetObjectIntoCertainPosition(RectTransform currentNewObjectRectTransform, int iRowNumber, int iColumnNumber, float fBoxOffsetX)
    {
        // So zero for prevent beeing scaled "in stupid way". (object was bigger in previous editor when I scaled it in inspector and idk why)
        currentNewObjectRectTransform.localScale = Vector3.one;

        // Yh I know, anchor changes width and height of RectTransform, but it is needed because objects dont handle on different screen resoltuions
        fPosterItemToContentParentPercentageWidth = (currentNewObjectRectTransform.sizeDelta.x + fOffsetX) / fContentParentWidth;

        // Cell height leaves out fOffsetY only when the row given is 0.
        if (iRowNumber == 0)
            fPosterItemToContentParentPercentageHeight = currentNewObjectRectTransform.sizeDelta.y / fContentParentHeight; // And I know that this offset could be more variables, but I didnt create more, because I want to prevent over work for other people
        else
            fPosterItemToContentParentPercentageHeight = (currentNewObjectRectTransform.sizeDelta.y + fOffsetY) / fContentParentHeight; // And I know that this offset could be more variables, but I didnt create more, because I want to prevent over work for other people
            
        float fStartOffsetYPercentage = fStartOffsetY / fContentParentHeight;
        float fStartOffsetXPercentage = fStartOffsetX / fContentParentWidth;

        float xPivotPos = (iColumnNumber * fPosterItemToContentParentPercentageWidth) + (fPosterItemToContentParentPercentageWidth * 0.5f) + fStartOffsetXPercentage;
        // Y goes downward from the top (1 minus the fraction), and only half of the start offset
        // is applied.
        float yPivotPos = 1 - ((iRowNumber * fPosterItemToContentParentPercentageHeight) + (fPosterItemToContentParentPercentageHeight * 0.5f) + fStartOffsetYPercentage * 0.5f);
        Vector2 anchorValue = new Vector2(xPivotPos, yPivotPos);

        currentNewObjectRectTransform.anchorMin = anchorValue;
        currentNewObjectRectTransform.anchorMax = anchorValue;
        // Equal min and max anchors make a point anchor, so the tile keeps its pixel size.
        currentNewObjectRectTransform.anchoredPosition = new Vector2(fBoxOffsetX, 0);
    }

    // Used when deleting all object to properly position posters
    private void SetobjectPrefabs(int iHowManyObjects, int iHowManyRows)
    {
        int iCurrentObjectCount = 0;
        iCurrentRowForNewObject = iHowManyRows - 1;
        for (int row = 0; row < iHowManyRows; row++)
        {
            // Might not to be need, but just clearing state
            for (int column = 0; column < iHowManyObjectsInRow; column++)
            {
                iCurrentColumnForNewObject = column;

                if (iCurrentObjectCount >= iHowManyObjects)
                    return;

                GameObject currentNewObject = InstantiateFromBuffor();
                currentNewObject.transform.parent = contentParent;

                SetObjectIntoCertainPosition(currentNewObject.GetComponent<RectTransform>(), row, column, currentNewObject.GetComponent<RectTransform>().anchoredPosition.x);

                iCurrentObjectCount++;
            }
        }
        iCurrentColumnForNewObject++;   // Icurrentcolumnnewobject is not needed, cause algorithm is not same as other in other methods... but fixed just in case someone should not dig it so deeply as i have
    }

    /// <summary>
    /// After a resize every fraction changes, so earlier children are placed again by their child
    /// order.
    /// </summary>
    private void ResetObjectsPositionsInContentParent(int iHowManyObjects, int iHowManyRows)
    {
        // Used to properly reset postion of all posters, used in content parent
        int iCurrentObjectCount = 0;
        for (int row = 0; row < iHowManyRows; row++)
        {
            for (int column = 0; column < iHowManyObjectsInRow; column++)
            {
                // Stops one item early: the newest tile is placed by AddObject itself.
                if (iCurrentObjectCount + 1 >= iHowManyObjects)
                    return;

                SetObjectIntoCertainPosition(contentParent.GetChild(iCurrentObjectCount).GetComponent<RectTransform>(), row, column, contentParent.GetChild(iCurrentObjectCount).GetComponent<RectTransform>().anchoredPosition.x);

                iCurrentObjectCount++;
            }
        }
    }
}
