// Replaces the YouTube plug-in's Search component (YouTube's search and stream resolving, whose
// server can't be had): it searches the local catalogue folder named by CINEMA_YOUTUBE_DIR. Every
// word of the query must be in a video file's name, but for the words of the " 4k" / " 3D SBS"
// suffixes YoutubeBrowser adds (a 3D search keeps the 3D videos instead); the id of a video is
// its file name, its thumbnail the image of the same base name beside it (.png/.jpg) as a file:// url.
// As the plug-in's web search, a search ends on a later frame: AllVideosDownloaded is false until then.
// A name holding "SBS" is a side-by-side 3D video, "OU" an over/under one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoogleDataQuery;
using UnityEngine;

public class Search : MonoBehaviour
{
	public Video[] videos = new Video[0];
	public string strCurrentYoutubePath = string.Empty;
	public YoutubePlayer youtubePlayerUrlOnly = new YoutubePlayer();

	static readonly string[] strVideoExtensions = { ".mp4", ".mkv", ".webm", ".avi", ".mov", ".m4v", ".flv", ".wmv", ".mpg", ".mpeg", ".ts", ".3gp", ".ogv" };
	static readonly string[] strSuffixWords = { "4k", "3d", "sbs" };
	bool bSearchEnded = true;

	public void YoutubeSearch(string strQuery)
	{
		RunSearch(strQuery, false);
	}

	public void YoutubeSearch3D(string strQuery)
	{
		RunSearch(strQuery, true);
	}

	public bool AllVideosDownloaded()
	{
		return bSearchEnded;
	}

	/// <summary>
	/// Resolves an id to its catalogue file's file:// path and layout. The path stays empty until
	/// resolved; an id without a file still resolves, and the player answers that it can't open it.
	/// The catalogue holds one stream a video, so a 4K request resolves to the same file.
	/// </summary>
	public void GetYoutubePathFromID(string strId, bool b4K)
	{
		strCurrentYoutubePath = string.Empty;
		YoutubePlayer player = new YoutubePlayer();
		player.is3DLayoutVideo = Get3DLayout(strId, out player.layout3d);
		youtubePlayerUrlOnly = player;
		strCurrentYoutubePath = "file://" + Path.Combine(GetCatalogueDir(), strId);
	}

	void RunSearch(string strQuery, bool b3D)
	{
		bSearchEnded = false;
		StartCoroutine(SearchCoroutine(strQuery, b3D));
	}

	IEnumerator SearchCoroutine(string strQuery, bool b3D)
	{
		yield return null;
		string[] strWords = strQuery.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		List<Video> found = new List<Video>();
		string strDir = GetCatalogueDir();
		if (Directory.Exists(strDir))
		{
			foreach (string strFile in Directory.GetFiles(strDir).OrderBy(f => f, StringComparer.Ordinal))
			{
				string strName = Path.GetFileName(strFile);
				YoutubePlayer.Layout3D eLayout;
				if (!strVideoExtensions.Contains(Path.GetExtension(strFile).ToLowerInvariant()) || (b3D && !Get3DLayout(strName, out eLayout)))
				{
					continue;
				}
				string strTitle = Path.GetFileNameWithoutExtension(strFile);
				bool bMatch = strWords.All(w => strSuffixWords.Contains(w.ToLowerInvariant()) || strTitle.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0);
				if (!bMatch)
				{
					continue;
				}
				Video video = new Video();
				video.id = strName;
				video.snippet.title = strTitle;
				video.snippet.thumbnails.defaultThumbnail.url = GetThumbnailUrl(strFile);
				found.Add(video);
			}
		}
		videos = found.ToArray();
		bSearchEnded = true;
	}

	static string GetThumbnailUrl(string strFile)
	{
		string strBase = Path.Combine(Path.GetDirectoryName(strFile), Path.GetFileNameWithoutExtension(strFile));
		foreach (string strExt in new[] { ".png", ".jpg", ".jpeg" })
		{
			if (File.Exists(strBase + strExt))
			{
				return "file://" + strBase + strExt;
			}
		}
		return string.Empty;
	}

	static bool Get3DLayout(string strName, out YoutubePlayer.Layout3D eLayout)
	{
		string[] strNameWords = Path.GetFileNameWithoutExtension(strName).Split(new[] { ' ', '_', '-', '.' }, StringSplitOptions.RemoveEmptyEntries);
		eLayout = YoutubePlayer.Layout3D.SideBySide;
		if (strNameWords.Contains("OU", StringComparer.OrdinalIgnoreCase))
		{
			eLayout = YoutubePlayer.Layout3D.OverUnder;
			return true;
		}
		return strNameWords.Contains("SBS", StringComparer.OrdinalIgnoreCase);
	}

	static string GetCatalogueDir()
	{
		return Environment.GetEnvironmentVariable("CINEMA_YOUTUBE_DIR") ?? string.Empty;
	}
}
