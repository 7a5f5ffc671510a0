using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Lists the movie's subtitle tracks and then its local .srt files, loads the one chosen and passes
/// the chosen encoding on.
/// </summary>
public class SubtitleManager : MonoBehaviour
{
	public MediaPlayerCtrl mediaPlayerCtrl;
	public ScrollViewObjectManager scrollViewObjectManagerScript;
	public SubtitleReader subtitleReader;

	string[] movieAvailableSubtitles = new string[0];
	string[] movieAvailableSubtitleNames = new string[0];
	List<string> localSubtitles = new List<string>();

	string strCurrentEncoding = string.Empty;
	string strCurrentLocalSubtitle = string.Empty;

	Coroutine refreshedScrollViewListCoroutine;

	/// <summary>
	/// The movie's tracks; the local .srt files added for it stay unless bClearLocalSubtitles.
	/// </summary>
	public void SetMovieAvailableSubtitles(string[] _movieAvailableSubtitles, string[] _movieAvailableSubtitleNames, bool bClearLocalSubtitles)
	{
		movieAvailableSubtitles = _movieAvailableSubtitles;
		movieAvailableSubtitleNames = _movieAvailableSubtitleNames;
		if (bClearLocalSubtitles)
		{
			localSubtitles.Clear();
		}
		RefreshList();
	}

	public void ClearLocalSubtitles()
	{
		localSubtitles.Clear();
		if (strCurrentLocalSubtitle != string.Empty)
		{
			strCurrentLocalSubtitle = string.Empty;
			subtitleReader.ClearSubtitles();
		}
		RefreshList();
	}

	/// <summary>
	/// A path whose file is not there is not listed.
	/// </summary>
	public void AddLocalSubtitles(string strSubtitlePath)
	{
		if (!File.Exists(strSubtitlePath))
		{
			return;
		}
		localSubtitles.Add(strSubtitlePath);
		RefreshList();
	}

	/// <summary>
	/// Indexes below the track count choose a track; the ones after it a local .srt, shown by the
	/// reader with the track turned off.
	/// </summary>
	public void LoadSubtitles(int iSubtitleIndex)
	{
		if (iSubtitleIndex < movieAvailableSubtitles.Length)
		{
			strCurrentLocalSubtitle = string.Empty;
			subtitleReader.ClearSubtitles();
			mediaPlayerCtrl.SetSubtitleTrack(iSubtitleIndex);
		}
		else
		{
			strCurrentLocalSubtitle = localSubtitles[iSubtitleIndex - movieAvailableSubtitles.Length];
			mediaPlayerCtrl.SetSubtitleTrack(-1);
			subtitleReader.LoadSubtitles(strCurrentLocalSubtitle, strCurrentEncoding);
		}
	}

	/// <summary>
	/// bReloadSubtitles reads the shown local .srt again in the new encoding.
	/// </summary>
	public void SetEncoding(string strEncoding, bool bReloadSubtitles)
	{
		strCurrentEncoding = strEncoding;
		mediaPlayerCtrl.SetEncoding(strEncoding);
		if (bReloadSubtitles && strCurrentLocalSubtitle != string.Empty)
		{
			subtitleReader.LoadSubtitles(strCurrentLocalSubtitle, strCurrentEncoding);
		}
	}

	void RefreshList()
	{
		if (refreshedScrollViewListCoroutine != null)
		{
			StopCoroutine(refreshedScrollViewListCoroutine);
		}
		refreshedScrollViewListCoroutine = StartCoroutine(RefreshScrollViewList());
	}

	IEnumerator RefreshScrollViewList()
	{
		yield return new WaitForEndOfFrame();

		scrollViewObjectManagerScript.ClearAllObjects();

		yield return new WaitForEndOfFrame();

		for (int i = 0; i < movieAvailableSubtitles.Length; i++)
		{
			MovieEmbededResource _script = scrollViewObjectManagerScript.AddObject(movieAvailableSubtitleNames[i]).GetComponent<MovieEmbededResource>();
			_script.eResourceType = MovieEmbededResource.EResourceType.SUBTITLES;
			_script.iSubtitleIndex = i;
		}

		for (int i = 0; i < localSubtitles.Count; i++)
		{
			MovieEmbededResource _script = scrollViewObjectManagerScript.AddObject(Path.GetFileName(localSubtitles[i])).GetComponent<MovieEmbededResource>();
			_script.eResourceType = MovieEmbededResource.EResourceType.SUBTITLES;
			_script.iSubtitleIndex = movieAvailableSubtitles.Length + i;
			_script.strSubtitlePath = localSubtitles[i];
		}
	}
}
