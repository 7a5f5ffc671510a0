// Stands in for the demuxing part of the three media engines (libVLC, the Universal Media Player
// and Easy Movie Texture native players): what a loaded file holds (duration, picture size, audio
// and subtitle streams) is asked of ffprobe from Debian's ffmpeg package. Also the engines' native
// answer to a path that will not open (MediaPlayerCtrl.CouldNotOpenTheFile through UnitySendMessage),
// and the picture the Universal Media Player and Easy Movie Texture put on the objects they render onto.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class MediaProbe
{
	public class Track
	{
		public string strLanguage;  // null when the stream has no language tag
		public string strTitle;     // null when the stream has no title tag
		public string strName;      // the name an engine lists, e.g. "Commentary - [pol]" or "Track 1 - [eng]"
	}

	public float fDuration;
	public int iWidth;
	public int iHeight;
	public List<Track> audioTracks = new List<Track>();
	public List<Track> subtitleTracks = new List<Track>();

	/// <summary>
	/// Probes a file path, file:// uri or smb://share/ uri; null when it leads to no file ffprobe can read.
	/// </summary>
	public static MediaProbe Probe(string strUri)
	{
		string strPath = ToLocalPath(strUri);
		if (strPath == null || !File.Exists(strPath))
		{
			return null;
		}
		string strJson = RunTool("ffprobe", "-v", "quiet", "-print_format", "json", "-show_format", "-show_streams", strPath);
		if (strJson == null)
		{
			return null;
		}
		JObject root = JObject.Parse(strJson);
		MediaProbe probe = new MediaProbe();
		probe.fDuration = (float)ParseDouble((string)root["format"]?["duration"]);
		JArray streams = root["streams"] as JArray ?? new JArray();
		foreach (JToken stream in streams)
		{
			string strType = (string)stream["codec_type"];
			if (strType == "video" && probe.iWidth == 0 && (int?)stream["disposition"]?["attached_pic"] != 1)
			{
				probe.iWidth = (int?)stream["width"] ?? 0;
				probe.iHeight = (int?)stream["height"] ?? 0;
				if (probe.fDuration <= 0)
				{
					probe.fDuration = (float)ParseDouble((string)stream["duration"]);
				}
			}
			else if (strType == "audio" || strType == "subtitle")
			{
				List<Track> tracks = strType == "audio" ? probe.audioTracks : probe.subtitleTracks;
				Track track = new Track();
				track.strLanguage = (string)stream["tags"]?["language"];
				track.strTitle = (string)stream["tags"]?["title"];
				track.strName = (track.strTitle ?? "Track " + (tracks.Count + 1)) + (track.strLanguage != null ? " - [" + track.strLanguage + "]" : string.Empty);
				tracks.Add(track);
			}
		}
		return probe;
	}

	public string[] GetAudioNames()
	{
		return audioTracks.ConvertAll(t => t.strName).ToArray();
	}

	public string[] GetSubtitleNames()
	{
		return subtitleTracks.ConvertAll(t => t.strName).ToArray();
	}

	/// <summary>
	/// A native player's picture: a texture of the movie's size on the material of each object it
	/// renders onto, as FenredexNativeRenderer puts its own on the screens' materials.
	/// </summary>
	public void RenderOnto(GameObject[] renderingObjects)
	{
		Texture2D texture = new Texture2D(iWidth, iHeight);
		foreach (GameObject go in renderingObjects ?? new GameObject[0])
		{
			go.GetComponent<Renderer>().sharedMaterial.mainTexture = texture;
		}
	}

	/// <summary>
	/// A plain path stays as it is; file:// uris (also "file:////dir/" and percent-escaped ones) become
	/// the path; smb://share/sub the folder of that LAN share (CINEMA_LAN_SHARES); other schemes null.
	/// </summary>
	public static string ToLocalPath(string strUri)
	{
		if (string.IsNullOrEmpty(strUri))
		{
			return null;
		}
		if (strUri.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
		{
			string strPath = "/" + strUri.Substring(5).TrimStart('/');
			if (!File.Exists(strPath) && !Directory.Exists(strPath))
			{
				string strUnescaped = Uri.UnescapeDataString(strPath);
				if (File.Exists(strUnescaped) || Directory.Exists(strUnescaped))
				{
					return strUnescaped;
				}
			}
			return strPath;
		}
		if (strUri.StartsWith("smb://", StringComparison.OrdinalIgnoreCase))
		{
			string strRest = strUri.Substring(6);
			int iSlash = strRest.IndexOf('/');
			string strShare = iSlash < 0 ? strRest : strRest.Substring(0, iSlash);
			com.EasyMovieTexture.Ant_JavaFileBrowser.LanShare share = com.EasyMovieTexture.Ant_JavaFileBrowser.FindLanShare(strShare);
			if (share == null)
			{
				return null;
			}
			return iSlash < 0 ? share.strFolder : Path.Combine(share.strFolder, strRest.Substring(iSlash + 1));
		}
		if (strUri.Contains("://"))
		{
			return null;
		}
		return strUri;
	}

	/// <summary>
	/// A native player answers a path it cannot open by a message to the player's controller object.
	/// </summary>
	public static void AnswerCouldNotOpen()
	{
		MediaPlayerCtrl mediaCtrl = UnityEngine.Object.FindObjectOfType<MediaPlayerCtrl>();
		if (mediaCtrl != null)
		{
			EngineHost.UnitySendMessage(mediaCtrl.gameObject.name, "CouldNotOpenTheFile", string.Empty);
		}
	}

	/// <summary>
	/// Runs a tool of the ffmpeg package; its standard output, or null when it fails.
	/// </summary>
	public static string RunTool(string strTool, params string[] strArgs)
	{
		ProcessStartInfo startInfo = new ProcessStartInfo(strTool) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true };
		foreach (string strArg in strArgs)
		{
			startInfo.ArgumentList.Add(strArg);
		}
		using (Process process = Process.Start(startInfo))
		{
			process.ErrorDataReceived += (s, e) => { };
			process.BeginErrorReadLine();
			string strOut = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return process.ExitCode == 0 ? strOut : null;
		}
	}

	static double ParseDouble(string strValue)
	{
		double dValue;
		return double.TryParse(strValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dValue) ? dValue : 0;
	}
}
