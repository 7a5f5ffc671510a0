using System.Collections; using System.Collections.Generic; using UnityEngine;
public abstract class TileMenuBase : MonoBehaviour {
    protected List<MenuFileDirPC> tileObjects = new List<MenuFileDirPC>();
    /// <summary>
    /// Starts the list anew; it is made at its declaration too, so SetTileObjects works before Awake.
    /// </summary>
    void Awake() { tileObjects = new List<MenuFileDirPC>(); }
    void Start() {}
    void Update() {}
    /// <summary>
    /// Replaces the list contents. A null array throws from AddRange.
    /// </summary>
    public virtual void SetTileObjects(MenuFileDirPC[] _tileObjects, bool bAnimate) { tileObjects.Clear(); tileObjects.AddRange(_tileObjects); }
    public virtual void ClearTileView() {}
    public abstract void MoveLeft(); public abstract void MoveRight();
    public virtual void AddTileObject(MenuFileDirPC _tileObject) {  }
    public virtual void RefreshSubtitleExist() { }
}
