/*
 * Makes video thumbnails and loads finished ones into textures. CreateThumbnail hands a job to the
 * media file browser, whose output name gets rawEXT appended, and InitTextureFromFile later reads
 * either the plain file or that raw file. A separate ffmpeg path runs one job at a time. Update
 * takes the head of thumbCreateQueue, and Call_SaveThumbNail sets bIsThumbGenerating and starts a
 * thread running LoadFFmpegThumb. That method probes the duration, grabs one scaled frame and
 * clears the flag.
 */
using System; using UnityEngine; using System.Collections; using System.Collections.Generic; using System.Diagnostics; using System.IO; using System.Runtime.InteropServices; using System.Threading; using System.Text; public class ThumbCreator : MonoBehaviour {
    public ThumbnailReadPixels thumbnailReadPixels; public GameObject thumnailVideoMat;
    public static int iWidth = 330; public static int iHeight = 190; public static string rawEXT = "RAW"; public static string normalEXT = ".new.png";
    private class ThumbData { public string strFilePath; public string strSaveAsPath; public int iWidth; public int iHeight; public ThumbData(string _strFilePath, string _strSaveAsPath, int _iWidth, int _iHeight) { strFilePath = _strFilePath; strSaveAsPath = _strSaveAsPath; iWidth = _iWidth; iHeight = _iHeight; } }
    private List<ThumbData> thumbCreateQueue = new List<ThumbData>(); private bool bIsThumbGenerating = false; public MediaPlayerCtrl_FileBrowser mediaFileBrowser;
    void Start() {}
    /// <summary>
    /// Starts at most one job per frame, and only while none is running; jobs leave the queue in
    /// the order they were added.
    /// </summary>
    void Update() { if (!bIsThumbGenerating && thumbCreateQueue.Count > 0) { Call_SaveThumbNail(thumbCreateQueue[0].strFilePath, thumbCreateQueue[0].strSaveAsPath, thumbCreateQueue[0].iWidth, thumbCreateQueue[0].iHeight); thumbCreateQueue.RemoveAt(0); } }
    public void CreateThumbnail(string strFilePath, string saveAs, int iWidth, int iHeight) { UnityEngine.Debug.LogError("Thumb creating " + strFilePath + " saveAs: " + saveAs); mediaFileBrowser.CreateNativeThumbnail(strFilePath, saveAs + ThumbCreator.rawEXT, iWidth, iHeight); return; }
    void Call_SetUnityActivity() {}
    public static Texture2D InitTextureFromFile(string strFile, int iWidth, int iHeight) {
        // Tries the exact path first, then the path plus rawEXT as raw pixels, e.g. "a.png" and
        // then "a.pngRAW"; with neither present it returns null.
        string strFilePath = strFile; bool bRaw = false; if (File.Exists(strFilePath)) { bRaw = false; } else { strFilePath += ThumbCreator.rawEXT; if (File.Exists(strFilePath)) { bRaw = true; } else { return null; } }
        Texture2D tex = new Texture2D(iWidth, iHeight, TextureFormat.RGBA32, false); byte[] bytes = File.ReadAllBytes(strFilePath); if (bytes == null || bytes.Length == 0) { return null; } UnityEngine.Debug.LogError("rennelor thumb unity bytes count: " + bytes.Length + "loading into tex: " + strFile + " RAW: " + bRaw);
        // Raw data is four bytes per pixel in R, G, B, A order, so a 330×190 image needs 250,800
        // bytes, and the count must match iWidth×iHeight for SetPixels32. LoadImage instead sizes
        // the texture to the decoded image.
        if (bRaw) { Color32[] pixels = new Color32[(int)(bytes.Length / 4.0f)]; int j = 0; for (int i = 0; i < bytes.Length; i += 4) { pixels[j] = new Color32(bytes[i], bytes[i + 1], bytes[i + 2], bytes[i + 3]); j++; } pixels = FlipHorizontal(pixels); tex.SetPixels32(pixels); } else { tex.LoadImage(bytes); }
        tex.Apply(); return tex;
    }
    /// <summary>
    /// Reverses the whole array, turning [a, b, c, d] into [d, c, b, a]; on a row-major image this
    /// also reverses the order of the rows.
    /// </summary>
    public static Color32[] FlipHorizontal(Color32[] colros) { Color32[] flipped = new Color32[colros.Length]; for (int i = 0; i < flipped.Length; i++) { flipped[i] = colros[flipped.Length - i - 1]; } return flipped; }
    static string EscapeQuotes(string strValue) { return strValue == null ? strValue : strValue.Replace("\"", "\\\""); }
    void LoadFFmpegThumb(string strDataPath, string strFilePath, string strSaveName) {
        string strStreamingPath = strDataPath + "/StreamingAssets"; string strPFExe = strStreamingPath + "/ffmpegExe/ffmpeg.exe"; string strArguments = "-i \"" + EscapeQuotes(strFilePath) + "\" 2>&1";
        ProcessStartInfo processStartInfo = new ProcessStartInfo(strPFExe, strArguments) {CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true};
        Process process = Process.Start(processStartInfo); process.PriorityClass = ProcessPriorityClass.Idle;
        string tempLerpTime = "00:00:01.435"; bool bFoundLength = false;
        using (StreamReader errorReader = process.StandardError) {
            string strResult1 = errorReader.ReadToEnd();
            // With no "Duration:" in the output, or one that is not a number ("N/A"), the flag is
            // cleared and no frame is extracted.
            if (strResult1.Contains("Duration:")) {
                bFoundLength = true;
                // Skips "Duration: " (ten characters) and takes the next eleven, e.g.
                // "01:02:03.45". The single & runs all three TryParse calls, and the flag is true
                // only if each one succeeds.
                string timeleft = strResult1.Substring(strResult1.IndexOf("Duration:") + 10, 11); int iHour, iMinutes, iSeconds; bFoundLength = int.TryParse(timeleft.Substring(0, 2), out iHour) & int.TryParse(timeleft.Substring(3, 2), out iMinutes) & int.TryParse(timeleft.Substring(6, 2), out iSeconds);
                // Seeks to 30 percent of the whole seconds: a duration of 00:10:00 gives 600 s, so
                // the seek point is 180 s.
                iSeconds = iSeconds + iMinutes * 60 + iHour * 60 * 60; float percent = 30.0f; int seconds1 = (int)(iSeconds * (percent / 100.0f));
                TimeSpan t = TimeSpan.FromSeconds(seconds1);
                // A seek point of 180 s is written as "00:03:00.000" for -ss.
                string answer = ((t.Hours >= 9) ? string.Empty : "0") + t.Hours + ":" + ((t.Minutes >= 9) ? string.Empty : "0") + t.Minutes + ":" + ((t.Seconds >= 9) ? string.Empty : "0") + t.Seconds + ".000"; tempLerpTime = answer;
            }
        } if (!bFoundLength)
          { bIsThumbGenerating = false; return; }
        string strScale = ThumbCreator.iWidth + ":" + ThumbCreator.iHeight;
        // Seeks before opening the input, overwrites the target, scales to the static
        // ThumbCreator.iWidth:iHeight and writes one frame to strSaveName.
        string strArgument = " -ss " + tempLerpTime + " -v quiet -y -i \"" + EscapeQuotes(strFilePath)  + "\" -sws_flags fast_bilinear -vf \"scale = " + strScale + "\" -vframes 1 \"" + EscapeQuotes(strSaveName) + "\"";
        processStartInfo = new ProcessStartInfo(strPFExe, strArgument) {CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden, UseShellExecute = false, RedirectStandardOutput = true};
        process = Process.Start(processStartInfo); process.PriorityClass = ProcessPriorityClass.Idle;
        // A run still going after two seconds is killed.
        bool bExitSuccesfull = process.WaitForExit(2000);
        if (!bExitSuccesfull) {
            process.Kill();
        }
        // The flag is cleared here and on the early return, so Update can start the next job.
        bIsThumbGenerating = false;
    }
    bool Call_SaveThumbNail(string strFilePath, string strSaveName, int iWidth, int iHeight) {
        // The flag is set before the thread starts, so the next Update waits. Application.dataPath
        // is read here, on the calling thread, and handed to the worker.
        UnityEngine.Debug.LogError("Trying to save thumbnail :   to: " + strSaveName); bIsThumbGenerating = true; string strDataPath = Application.dataPath; Thread thread = new Thread(() => LoadFFmpegThumb(strDataPath, strFilePath, strSaveName)); thread.Start(); thread.Priority = System.Threading.ThreadPriority.Lowest; return true;
    }
 }
