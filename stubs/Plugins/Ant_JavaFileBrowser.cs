// Replaces the Android file-browser plug-in (Java class com.EasyMovieTexture.Ant_JavaFileBrowser, the
// Java side of MediaPlayerCtrl_FileBrowser), reached through AndroidJavaObject. It lists local folders
// (plain paths and file:// uris) and the LAN shares named by CINEMA_LAN_SHARES (smb://<share>/...,
// each share a local folder, optionally with a user and password), answering each movie or folder
// with UnitySendMessage(object, "OnMediaAddedFromJava", "_Path_<uri>_Path__Title_<name>_Title__Type_<File|Directory>_Type__Art_<art>_Art_").
// Storage folders come from CINEMA_EXT_DIR / CINEMA_LOCAL_DIR; thumbnails are a movie's frame that
// ffmpeg (Debian's ffmpeg package) writes as raw RGBA.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace com.EasyMovieTexture
{
	public class Ant_JavaFileBrowser
	{
		public class LanShare
		{
			public string strName;
			public string strFolder;
			public string strUser;      // null when the share is open to all
			public string strPassword;
		}

		// The movie files listed (other files, such as subtitles and images, are left out, as the
		// player's browser ignores them).
		static readonly string[] strMovieExtensions = { ".mp4", ".mkv", ".avi", ".mov", ".m4v", ".webm", ".wmv", ".flv", ".mpg", ".mpeg", ".ts", ".m2ts", ".mts", ".vob", ".3gp", ".ogv", ".divx", ".iso" };
		static readonly object thumbnailLock = new object();

		string strUnityObjectName = string.Empty;
		string strLanUser = string.Empty;
		string strLanPassword = string.Empty;
		string strPendingLanBrowse = null;

		public void SetUnityDiscoverObjectName(string strName)
		{
			strUnityObjectName = strName;
		}

		public string GetExtDirectoryPath()
		{
			return Environment.GetEnvironmentVariable("CINEMA_EXT_DIR") ?? string.Empty;
		}

		public string GetLocalDirectoryPath()
		{
			return Environment.GetEnvironmentVariable("CINEMA_LOCAL_DIR") ?? string.Empty;
		}

		/// <summary>
		/// Lists a folder: a local one (plain path or file:// uri), or a LAN share's (smb://share/sub/),
		/// which asks for its user and password first when it has them.
		/// </summary>
		public void BrowseJavaDirectory(string strPath)
		{
			if (strPath.StartsWith("smb://", StringComparison.OrdinalIgnoreCase))
			{
				string strShare = strPath.Substring(6).Split('/')[0];
				LanShare share = FindLanShare(strShare);
				if (share == null)
				{
					return;
				}
				if (share.strUser != null && (share.strUser != strLanUser || share.strPassword != strLanPassword))
				{
					strPendingLanBrowse = strPath;
					SendToUnity("OnDirectoryPasswordProtectedDialogShow", string.Empty);
					return;
				}
				ListFolder(MediaProbe.ToLocalPath(strPath), "smb://" + strPath.Substring(6).TrimEnd('/') + "/");
			}
			else
			{
				string strFolder = MediaProbe.ToLocalPath(strPath);
				ListFolder(strFolder, "file://" + strFolder?.TrimEnd('/') + "/");
			}
		}

		/// <summary>
		/// The user and password for LAN shares from now on; a browse that waits for them goes on (and
		/// asks again when they are not the share's).
		/// </summary>
		public void LoginLanUserPass(string strUser, string strPassword)
		{
			strLanUser = strUser;
			strLanPassword = strPassword;
			if (strPendingLanBrowse != null)
			{
				string strPath = strPendingLanBrowse;
				strPendingLanBrowse = null;
				BrowseJavaDirectory(strPath);
			}
		}

		public void DiscoverNetworkShares()
		{
			foreach (LanShare share in GetLanShares())
			{
				SendMedia("smb://" + share.strName + "/", share.strName, false);
			}
		}

		/// <summary>
		/// Writes, in the background, one frame of the movie (at 30% of its length) scaled to
		/// iWidth x iHeight as raw RGBA to saveAs, as ThumbCreator.InitTextureFromFile reads it: that
		/// reverses the whole pixel array to Unity's bottom-up rows, so the rows are written mirrored
		/// (hflip) to come out upright and unmirrored. The file appears at once, whole, or not at all.
		/// </summary>
		public void CreateThumbnail(string strMoviePath, string saveAs, int iWidth, int iHeight)
		{
			string strMovie = MediaProbe.ToLocalPath(strMoviePath);
			Thread thread = new Thread(() =>
			{
				lock (thumbnailLock)
				{
					string strTemp = saveAs + ".part";
					try
					{
						MediaProbe probe = MediaProbe.Probe(strMovie);
						if (probe == null || probe.iWidth == 0)
						{
							return;
						}
						string strSeek = (probe.fDuration * 0.3f).ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
						string strOut = MediaProbe.RunTool("ffmpeg", "-v", "quiet", "-y", "-ss", strSeek, "-i", strMovie, "-frames:v", "1",
							"-vf", "scale=" + iWidth + ":" + iHeight + ",hflip", "-f", "rawvideo", "-pix_fmt", "rgba", strTemp);
						if (strOut != null && File.Exists(strTemp) && new FileInfo(strTemp).Length == (long)iWidth * iHeight * 4)
						{
							File.Move(strTemp, saveAs, true);
						}
					}
					catch (Exception e)
					{
						Debug.LogError("Thumbnail of " + strMoviePath + " failed: " + e.Message);
					}
					if (File.Exists(strTemp))
					{
						File.Delete(strTemp);
					}
				}
			});
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// Voice search needs the phone's speech recogniser, which this machine lacks: nothing is heard,
		/// so nothing is answered.
		/// </summary>
		public void SpeechSearch()
		{
		}

		void ListFolder(string strFolder, string strUriFolder)
		{
			if (strFolder != null && Directory.Exists(strFolder))
			{
				IEnumerable<string> entries = Directory.GetFileSystemEntries(strFolder).OrderBy(e => e, StringComparer.Ordinal);
				foreach (string strEntry in entries)
				{
					string strName = Path.GetFileName(strEntry);
					if (strName.StartsWith("."))
					{
						continue;
					}
					if (Directory.Exists(strEntry))
					{
						SendMedia(strUriFolder + strName + "/", strName, false);
					}
					else if (strMovieExtensions.Contains(Path.GetExtension(strName).ToLowerInvariant()))
					{
						SendMedia(strUriFolder + strName, strName, true);
					}
				}
			}
			SendToUnity("BrowseEndFromJava", string.Empty);
		}

		void SendMedia(string strUri, string strTitle, bool bFile)
		{
			SendToUnity("OnMediaAddedFromJava", "_Path_" + strUri + "_Path__Title_" + strTitle + "_Title__Type_" + (bFile ? "File" : "Directory") + "_Type__Art_" + "_Art_");
		}

		void SendToUnity(string strMethod, string strArg)
		{
			EngineHost.UnitySendMessage(strUnityObjectName, strMethod, strArg);
		}

		/// <summary>
		/// CINEMA_LAN_SHARES: entries separated by ';', each name=folder or name=folder|user|password.
		/// </summary>
		public static List<LanShare> GetLanShares()
		{
			List<LanShare> shares = new List<LanShare>();
			string strSetting = Environment.GetEnvironmentVariable("CINEMA_LAN_SHARES") ?? string.Empty;
			foreach (string strEntry in strSetting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int iEquals = strEntry.IndexOf('=');
				if (iEquals <= 0)
				{
					continue;
				}
				string[] strParts = strEntry.Substring(iEquals + 1).Split('|');
				LanShare share = new LanShare();
				share.strName = strEntry.Substring(0, iEquals).Trim();
				share.strFolder = strParts[0];
				if (strParts.Length >= 3)
				{
					share.strUser = strParts[1];
					share.strPassword = strParts[2];
				}
				shares.Add(share);
			}
			return shares;
		}

		public static LanShare FindLanShare(string strName)
		{
			return GetLanShares().Find(s => s.strName.Equals(strName, StringComparison.OrdinalIgnoreCase));
		}
	}
}
