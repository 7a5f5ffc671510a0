/*
 * Extracts one subtitle stream of a media file into an .srt in the app's persistent data folder by
 * running the bundled ffmpeg on a background thread. GetEmbeddedSubtitle returns the target path
 * at once and starts extraction only when no file exists there. bIsSubtitleExist checks that same
 * path. Awake stores the first instance in the static field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class SrtSubtitleGenerator : MonoBehaviour
{
	public static SrtSubtitleGenerator instance;
	
	public SrtSubtitleGenerator() {}

	void Awake()
	{
		// Only the first instance is kept; later ones leave the field unchanged.
		if (instance == null)
		{
			instance = this;
		}
	}

	bool IsSubtitleExist(string _strFileSubtitlePath)
	{
		return File.Exists(_strFileSubtitlePath);
	}

	string GetSubtitlePath(string strFilePath, string strStreamTitle)
	{
		// Keeps the name after the last '/', e.g. "/v/clip.mkv" with title "eng" gives
		// persistentDataPath + "/clip eng.srt".
		string strFilePathWOExt = strFilePath.Substring(strFilePath.LastIndexOf('/') + 1, strFilePath.Length - strFilePath.LastIndexOf('/') - 1);
		string strFilePathWOTitle = strFilePathWOExt.Remove(strFilePathWOExt.LastIndexOf("."));
		strFilePathWOTitle = strFilePathWOTitle + " " + strStreamTitle + ".srt";
		string strFileSubtitlePath = Application.persistentDataPath + "/" + strFilePathWOTitle;
		return strFileSubtitlePath;
	}

	public bool bIsSubtitleExist(string strDataPath, string strFilePath, string strStreamIndex, string strStreamtitle)
	{
		string strFileSubtitlePath = GetSubtitlePath(strFilePath, strStreamtitle);
		return IsSubtitleExist(strFileSubtitlePath);
	}

	public string GetEmbeddedSubtitle(string strDataPath, string strFilePath, string strStreamIndex, string strStreamtitle)
	{
		string strFileSubtitlePath = GetSubtitlePath(strFilePath, strStreamtitle);

		if (!IsSubtitleExist(strFileSubtitlePath))
		{
			// The thread is not awaited, so the returned path may not exist yet when the caller
			// gets it.
			var th = new Thread(() => { CreateFFmpegStrSubtitle(strDataPath, strFilePath, strFileSubtitlePath, strStreamIndex, strStreamtitle); });
			th.Start();
			th.Priority = System.Threading.ThreadPriority.Lowest;

		}
		return strFileSubtitlePath;

	}

	public void CreateFFmpegStrSubtitle(string strDataPath, string strFilePath, string strFileSubtitlePath, string strStreamIndex, string strStreamtitle)
	{
		string strStreamingPath = strDataPath + "/StreamingAssets";
		string ffprobePath = strStreamingPath + "/ffmpegExe/ffmpeg.exe";

		int iStreamIndex;
		// A non-numeric stream index, or a path containing a double quote, returns without running
		// ffmpeg, since both paths are wrapped in quotes in the argument string.
		if (!int.TryParse(strStreamIndex, out iStreamIndex)
			|| (strFilePath != null && strFilePath.IndexOf('"') >= 0)
			|| (strFileSubtitlePath != null && strFileSubtitlePath.IndexOf('"') >= 0))
		{
			return;
		}

		// -y overwrites an existing output, -map 0:N selects stream N of the input, and the .srt
		// extension sets the output format.
		string strArg = "-y -i \"" + strFilePath + "\" -map 0:" + iStreamIndex + " \"" + strFileSubtitlePath + "\"";
		var ffmpegProcessInfo = new System.Diagnostics.ProcessStartInfo(ffprobePath, strArg)
		{
			CreateNoWindow = true,
			WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
			UseShellExecute = false,
			RedirectStandardOutput = true,
			RedirectStandardError = true
		};

		var ffmpegProcess = System.Diagnostics.Process.Start(ffmpegProcessInfo);
		ffmpegProcess.PriorityClass = ProcessPriorityClass.AboveNormal;
		// The redirected output is read and dropped, so a full pipe cannot stop the converter.
		ffmpegProcess.BeginOutputReadLine();
		ffmpegProcess.BeginErrorReadLine();

		// Waits up to 25 seconds; a converter still running then is killed.
		var bProcessOK = ffmpegProcess.WaitForExit(25000);

		if (!bProcessOK)
		{
			ffmpegProcess.Kill();
		}
	}
}
