using UnityEngine;

public class SphereMirror : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Vector2 []uvs = transform.GetComponent<MeshFilter> ().mesh.uv;
		for(int i=0; i<uvs.Length; i++)
			uvs[i] = new Vector2(1f- uvs[i].x, uvs[i].y);
		transform.GetComponent<MeshFilter> ().mesh.uv = uvs;

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
