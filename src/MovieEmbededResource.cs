using UnityEngine;
using UnityEngine.UI;

public class MovieEmbededResource : MonoBehaviour
{

    public enum EResourceType{
        AUDIO,
        SUBTITLES,
        ENCODING
    }

    /// <summary>
    /// Which of the index or path fields below apply is meant to follow from this type; nothing in
    /// this class enforces it.
    /// </summary>
    public EResourceType eResourceType;
    public string strSubtitlePath;
    public int iSubtitleIndex;
    public int iAudioIndex;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
