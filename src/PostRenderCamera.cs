/*
 * Looks up the MediaPlayerCtrl on the object tagged "mediaControl" at start and makes this
 * object's camera sort transparent objects orthographically; the per-frame and post-render hooks
 * do nothing.
 */
using UnityEngine;

public class PostRenderCamera : MonoBehaviour {
    MediaPlayerCtrl mediaCtrl;

    public bool bIsLeft = false;
    public bool bIsRight = false;

	// Use this for initialization
	void Start () {

        // Without a tagged object, mediaCtrl stays null.
        if (GameObject.FindGameObjectWithTag("mediaControl") != null)
        {
            mediaCtrl = GameObject.FindGameObjectWithTag("mediaControl").gameObject.GetComponent<MediaPlayerCtrl>();
        }

        // Orthographic mode sorts transparent objects by depth along the view direction rather
        // than by distance from the camera position.
        GetComponent<Camera>().transparencySortMode = TransparencySortMode.Orthographic;
	
	}

    void Update() {
    }

    public void OnPostRender()
    {
    }

}
