// Stands in for the Vlc.DotNet fork's video source (Vlc.DotNet.Wpf.VlcVideoSourceProvider): it owns
// the player, loads movies, keeps the decoded frame buffer (finalVLCImagePtr, iWidth, iHeight, iBPP)
// and flags the renderer's bCanRenderFrame when a frame is ready. libVLC's own thread is stood in for
// by a coroutine on the renderer that advances the player each frame by Time.deltaTime.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;
using Vlc.DotNet.Core;

namespace Vlc.DotNet.Wpf
{
	public class VlcVideoSourceProvider
	{
		public VlcMediaPlayer MediaPlayer;
		public Ant_VLCWindowsMediaBrowser vlcMediaBrowser;
		public IntPtr finalVLCImagePtr = IntPtr.Zero;
		public int iWidth;
		public int iHeight;
		public int iBPP = 4;

		FenredexNativeRenderer renderer;
		bool bMovieLoaded = false;
		bool bMovieOpened = false;	// opened by the last LoadMovie; loaded once the player's thread has run on it

		public VlcVideoSourceProvider(FenredexNativeRenderer _renderer)
		{
			renderer = _renderer;
		}

		public void CreatePlayer()
		{
			MediaPlayer = new VlcMediaPlayer();
			vlcMediaBrowser = new Ant_VLCWindowsMediaBrowser(this);
			renderer.StartCoroutine(PlayerThread());
		}

		public void LoadMovie(string strPath)
		{
			bMovieLoaded = false;
			bMovieOpened = MediaPlayer.Load(strPath);
			if (!bMovieOpened)
			{
				return;
			}
			// The frame buffer holds one BGRA frame of the movie's size.
			if (MediaPlayer.Probe.iWidth != iWidth || MediaPlayer.Probe.iHeight != iHeight || finalVLCImagePtr == IntPtr.Zero)
			{
				FreeFrame();
				iWidth = MediaPlayer.Probe.iWidth;
				iHeight = MediaPlayer.Probe.iHeight;
				if (iWidth * iHeight > 0)
				{
					finalVLCImagePtr = Marshal.AllocHGlobal(iWidth * iHeight * iBPP);
				}
			}
			renderer.bCanRenderFrame = true;
		}

		public bool IsMovieLoaded()
		{
			return bMovieLoaded;
		}

		public bool MovieLoaded()
		{
			return bMovieLoaded;
		}

		public string[] GetAudioTracks()
		{
			return MediaPlayer.Probe == null ? new string[0] : MediaPlayer.Probe.GetAudioNames();
		}

		public void SetAudioTrack(int iIndex)
		{
			MediaPlayer.Audio.Track = iIndex;
		}

		public string[] GetSubtitleTracks()
		{
			return MediaPlayer.Probe == null ? new string[0] : MediaPlayer.Probe.GetSubtitleNames();
		}

		public void SetSubtitleTrack(int iIndex)
		{
			MediaPlayer.SubtitleTrack = iIndex;
		}

		IEnumerator PlayerThread()
		{
			while (MediaPlayer != null)
			{
				yield return null;
				bMovieLoaded = bMovieOpened;
				if (MediaPlayer != null && MediaPlayer.IsPlaying)
				{
					MediaPlayer.Advance(Time.deltaTime);
					renderer.bCanRenderFrame = true;
				}
			}
		}

		void FreeFrame()
		{
			if (finalVLCImagePtr != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(finalVLCImagePtr);
				finalVLCImagePtr = IntPtr.Zero;
			}
		}

		public void Dispose()
		{
			if (MediaPlayer != null)
			{
				MediaPlayer.Stop();
				MediaPlayer = null;
			}
			bMovieLoaded = bMovieOpened = false;
			FreeFrame();
		}
	}
}
