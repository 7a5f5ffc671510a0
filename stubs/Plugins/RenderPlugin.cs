// Stands in for the native renderer plug-in (RenderPlugin) that copies a decoded video frame into a
// texture on the render thread. Plain: it hands out renderer ids; the render event draws nothing.
using System;
using System.Runtime.InteropServices;
using System.Threading;

public static class RenderPlugin
{
	static int iLastId = 0;

	public static int CreateRenderer()
	{
		return Interlocked.Increment(ref iLastId);
	}

	public static void DestroyRenderer(int iId)
	{
	}

	public static void SetRendererTexture(int iId, IntPtr texturePtr, int iWidth, int iHeight, int iBPP)
	{
	}

	public static void SetRendererFrame(int iId, IntPtr framePtr, int iWidth, int iHeight, int iBPP)
	{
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
}
