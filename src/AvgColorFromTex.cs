/*
 * Makes the attached camera render into a new 32x32 mipmapped ARGB32 render texture and creates a
 * 16x16 mipmapped RGB24 texture in output; GetAvgColor returns whatever avgColor currently holds.
 */
using UnityEngine;
using System.Collections;

public class AvgColorFromTex : MonoBehaviour {

    public RenderTexture renderTex;
    
    private Texture2D output;
    public Color avgColor;

    private Color[] pixelColor;

    private int iFrame;
    private int iTexSize = 16;

	private IEnumerator EnableCamera()
    {
		while (true) 
		{
		}
	}
    public Color GetAvgColor()
    {
        return avgColor;
    }
	// Use this for initialization
	void Awake () {
		this.renderTex = new RenderTexture(32, 32, 0, RenderTextureFormat.ARGB32);
		this.renderTex.autoGenerateMips = true;
		this.renderTex.useMipMap = true;

		this.output = new Texture2D(this.iTexSize, this.iTexSize, TextureFormat.RGB24, true);

		this.GetComponent<Camera>().targetTexture = this.renderTex;
	}
}
