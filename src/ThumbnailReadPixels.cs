/*
 * Captures one camera frame into a texture on request: the camera renders into a 100x100 render
 * texture, ReadPixelsThumb raises a flag, and the next post-render copies that frame into the
 * texture's middle.
 */
using UnityEngine;

public class ThumbnailReadPixels : MonoBehaviour
{
    public Texture2D thumbnailTexture;
    private RenderTexture thumbnailRenderTexture;
    /// <summary>
    /// Pixel buffer sized once in Start from the 100x200 texture and reused for every capture.
    /// </summary>
    private Color32[] thumbTexColos;
    // 是否截屏
    private bool bReadPixels = false;
    // 截取照片大小
    private int fReadWidth = 256;
    private int fReadHeight = 256;

	// Use this for initialization
	void Start () {
        // Overrides the 256 defaults, so the texture is 100x200.
        fReadHeight = fReadWidth = 100;
        thumbnailTexture = new Texture2D(fReadWidth, fReadHeight * 2, TextureFormat.RGB24, false);
        thumbnailRenderTexture = new RenderTexture(fReadWidth, fReadHeight, 0);
        thumbTexColos = thumbnailTexture.GetPixels32();
        gameObject.GetComponent<Camera>().targetTexture = thumbnailRenderTexture;
    }

    void Update()
    {
    }

    public void ReadPixelsThumb()
    {
        bReadPixels = true;
    }

    public void OnPostRender()
    {
        // 当截取指定的相机的时候 才保存 
        if (bReadPixels)
        {
            // 数组填充 黑色 
            for (int i = 0; i < thumbTexColos.Length; ++i)
                thumbTexColos[i] = Color.black;
            // Clears to black first, so rows 0–49 and 150–199 outside the copy at y offset 50 stay
            // black.
            thumbnailTexture.SetPixels32(thumbTexColos);
            //读取图片
            thumbnailTexture.ReadPixels(new Rect(0, 0, fReadWidth, fReadHeight), 0, fReadHeight / 2);
            // 应用更改 
            thumbnailTexture.Apply();
            //bReadPixels表示执行一次
            bReadPixels = false;
        }

    }
}
