// Stands in for the native renderer plug-in (RenderPlugin) that copies a decoded video frame into a
// texture on the render thread. Plain: it keeps each renderer's texture size and last frame; the
// render event draws nothing.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public static class RenderPlugin
{
	public class RendererState
	{
		public int iTextureWidth, iTextureHeight;
		public IntPtr framePtr;
		public int iFrameWidth, iFrameHeight;
	}

	static Dictionary<int, RendererState> renderers = new Dictionary<int, RendererState>();
	static int iLastId = 0;

	public static int CreateRenderer()
	{
		lock (renderers)
		{
			iLastId++;
			renderers[iLastId] = new RendererState();
			return iLastId;
		}
	}

	public static void DestroyRenderer(int iId)
	{
		lock (renderers)
		{
			renderers.Remove(iId);
		}
	}

	public static void SetRendererTexture(int iId, IntPtr texturePtr, int iWidth, int iHeight, int iBPP)
	{
		RendererState renderer = Get(iId);
		if (renderer != null)
		{
			renderer.iTextureWidth = iWidth;
			renderer.iTextureHeight = iHeight;
		}
	}

	public static void SetRendererFrame(int iId, IntPtr framePtr, int iWidth, int iHeight, int iBPP)
	{
		RendererState renderer = Get(iId);
		if (renderer != null)
		{
			renderer.framePtr = framePtr;
			renderer.iFrameWidth = iWidth;
			renderer.iFrameHeight = iHeight;
		}
	}

	/// <summary>
	/// The function GL.IssuePluginEvent runs with a renderer id on the render thread.
	/// </summary>
	public static unsafe IntPtr GetRenderEventFunc()
	{
		delegate* unmanaged[Cdecl]<int, void> renderEvent = &OnRenderEvent;
		return (IntPtr)renderEvent;
	}

	[UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
	static void OnRenderEvent(int iId)
	{
	}

	static RendererState Get(int iId)
	{
		lock (renderers)
		{
			RendererState renderer;
			return renderers.TryGetValue(iId, out renderer) ? renderer : null;
		}
	}
}
