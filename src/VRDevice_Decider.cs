using UnityEngine;
using UnityEngine.XR;

/// <summary>
/// Holds references to the Oculus and Vive SDK objects.
/// </summary>
public class VRDevice_Decider : MonoBehaviour {
    public GameObject oculusSDK;
    public GameObject viveSDK;

	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
