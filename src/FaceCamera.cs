using UnityEngine;

[ExecuteInEditMode]
public class FaceCamera : MonoBehaviour {

    public GameObject targetFace;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // In edit mode this runs before a target is assigned.
        if (targetFace == null)
            return;
        transform.LookAt(targetFace.transform.position);
        // Only the yaw is kept, turned 180°, so the object stays upright and shows its −Z side to
        // the target.
        transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y + 180, 0));
    }
}
