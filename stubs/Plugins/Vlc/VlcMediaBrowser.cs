// Stands in for the Vlc.DotNet fork's media and media-list parts (Vlc.DotNet.Core.Medias: VlcMedia
// and its sub-item event; VLCMediaBrowser: VlcMediaList over a discoverer's list). Only
// Ant_VLCWindowsMediaBrowser's uncalled browse and discovery members use them: no directory parsing
// or discovery runs here, so no sub-item or list item is ever raised.
using System;
using Vlc.DotNet.Core;
using Vlc.DotNet.Core.Interops;

namespace Vlc.DotNet.Core.Medias
{
	public class VlcMediaSubItemAddedEventArgs : EventArgs
	{
		public IntPtr SubItemAdded;
	}

	public class VlcMedia
	{
		public event EventHandler<VlcMediaSubItemAddedEventArgs> SubItemAdded;

		public VlcMedia(VlcMediaPlayer player, string _strPath, params string[] _strOptions)
		{
		}
	}
}

namespace VLCMediaBrowser
{
	public class VlcMediaList
	{
		public event EventHandler<IntPtr> ListAdded;

		public VlcMediaList(VlcManager manager)
		{
		}

		public void RegisterMediaListEvents(MediaListInstance list)
		{
		}

		public void UnregisterMediaListEvents(MediaListInstance list)
		{
		}

		public void ReleaseMediaList(MediaListInstance list)
		{
			list.Dispose();
		}
	}
}
