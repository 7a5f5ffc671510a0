// Stands in for the Vlc.DotNet fork's interop layer over libVLC: Vlc.DotNet.Core.Interops (VlcManager,
// the instance handles, Utf8InteropStringConverter), Vlc.DotNet.Core.Interops.Signatures (NavigateModes)
// and Vlc.DotNet.Unity (the Signatures class of native call signatures, named Signatures.X by the
// fork's Unity side). Only Ant_VLCWindowsMediaBrowser's uncalled browse and discovery members use most
// of it: this machine has no discoverer modules and makes no media handles, so the discoverer lists
// are empty and a handle asks nothing.
using System;
using System.Runtime.InteropServices;

namespace Vlc.DotNet.Core.Interops.Signatures
{
	public enum NavigateModes
	{
		Activate = 0,
		Up,
		Down,
		Left,
		Right
	}
}

namespace Vlc.DotNet.Unity
{
	// The native call signatures the fork's Unity side names as Signatures.X.
	public static class Signatures
	{
		public enum MediaMetadatas
		{
			Title = 0,
			Artist,
			Genre,
			Copyright,
			Album,
			TrackNumber,
			Description,
			Rating,
			Date,
			Setting,
			URL,
			Language,
			NowPlaying,
			Publisher,
			EncodedBy,
			ArtworkURL
		}

		// libvlc_media_get_type: the media type as libVLC numbers it (unknown, file, directory, disc, stream, playlist).
		public delegate int GetMediaType(IntPtr media);

		// libvlc_media_get_meta: a UTF-8 string owned by the caller, or zero.
		public delegate IntPtr GetMediaMetadata(IntPtr media, MediaMetadatas eMeta);
	}
}

namespace Vlc.DotNet.Core.Interops
{
	public class InteropObjectInstance : IDisposable
	{
		static long iLastHandle = 0;
		public IntPtr Pointer = new IntPtr(System.Threading.Interlocked.Increment(ref iLastHandle));
		public bool myIsDisposing = false;

		public void Dispose()
		{
			myIsDisposing = true;
			Pointer = IntPtr.Zero;
		}
	}

	public class MediaListInstance : InteropObjectInstance
	{
	}

	public class MediaDiscoverInstance : InteropObjectInstance
	{
	}

	public class VlcManager
	{
		public class Description
		{
			public string Name;
		}

		// libvlc_media_discoverer_category
		public const int DiscoverersLocalDevices = 0;
		public const int DiscoverersLanNetwork = 1;

		public Description[] MediaDiscoverers(int iCategory)
		{
			return new Description[0];
		}

		public MediaDiscoverInstance MediaDiscovererNewFunc(string strName)
		{
			return new MediaDiscoverInstance();
		}

		public MediaListInstance GetMediaListFromDiscoverer(MediaDiscoverInstance discoverer)
		{
			return new MediaListInstance();
		}

		/// <summary>
		/// 0 when started, -1 (libVLC's error) otherwise: no discoverer module exists here.
		/// </summary>
		public int MediaDiscovererStartFunc(MediaDiscoverInstance discoverer)
		{
			return -1;
		}

		public void MediaDiscovererReleaseFunc(MediaDiscoverInstance discoverer)
		{
		}

		public string GetMediaMrl(IntPtr media)
		{
			return null;
		}

		public T GetInteropDelegate<T>() where T : Delegate
		{
			if (typeof(T) == typeof(Vlc.DotNet.Unity.Signatures.GetMediaType))
			{
				return (T)(Delegate)new Vlc.DotNet.Unity.Signatures.GetMediaType(media => 0);
			}
			if (typeof(T) == typeof(Vlc.DotNet.Unity.Signatures.GetMediaMetadata))
			{
				return (T)(Delegate)new Vlc.DotNet.Unity.Signatures.GetMediaMetadata((media, eMeta) => IntPtr.Zero);
			}
			return null;
		}
	}

	public static class Utf8InteropStringConverter
	{
		public static string Utf8InteropToString(IntPtr ptr)
		{
			return ptr == IntPtr.Zero ? null : Marshal.PtrToStringUTF8(ptr);
		}
	}
}
