using UnityEngine;

public class BlitColorPostRender : MonoBehaviour
{
    public RenderTexture renderTex;
    public Texture2D sourceTex;
    public Material matToUse;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

	void OnPostRender() 
	{
		// Draws sourceTex into renderTex through pass 0 of matToUse only.
		Graphics.Blit(sourceTex, renderTex, matToUse, 0);
	}
}
