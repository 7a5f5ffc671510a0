using UnityEngine;

public class DontDestroy : MonoBehaviour {

    /// <summary>
    /// Inspector settings with defaults.
    /// </summary>
    public bool bLoadLevelAfterStart = true;
    /// <summary>
    /// A scene build index, 2 unless set in the Inspector.
    /// </summary>
    public int LoadSceneAfterStart = 2;

	// Use this for initialization
	void Start () {
    }

	// Update is called once per frame
	void Update () {



    }
}
