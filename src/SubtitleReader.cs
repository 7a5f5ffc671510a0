/*
 * Shows subtitle text for a playing movie. LoadSubtitles builds a parser from a file, Update asks
 * it for text at the player's seek position every frame, and ClearSubtitles stops this.
 */
using UnityEngine;

public class SubtitleReader : MonoBehaviour
{
    public MediaPlayerCtrl mediaPlayerCtrl;
    public TextMesh subtitleTextMesh;

    private SrtParser srtParser;

    public SubtitleReader()
    {

    }

    public void LoadSubtitles(string strSrtPath, string strEncoding)
    {
        srtParser = new SrtParser(strSrtPath, strEncoding);
    }

    public void ClearSubtitles()
    {
        srtParser = null;
        subtitleTextMesh.text = string.Empty;
    }

    /// <summary>
    /// Shows the line for the movie's current time, and nothing between lines.
    /// </summary>
    void Update()
    {
        // A null parser means no subtitles are loaded, so the text mesh keeps its current text.
        if (srtParser == null)
        {
            return;
        }
        subtitleTextMesh.text = srtParser.GetSubtitleText(mediaPlayerCtrl.GetSeekPosition());
    }
}
