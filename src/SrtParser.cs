using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Plain class, not a MonoBehaviour, so it cannot attach to objects.
/// </summary>
public class SrtParser
{
    class SubtitleBlock
    {
        public float fFrom;
        public float fTo;
        public string strText;
    }

    List<SubtitleBlock> subtitleBlocks = new List<SubtitleBlock>();

    /// <summary>
    /// Reads an .srt in the named encoding (UTF-8 when the name is empty or unknown). An entry
    /// without a readable time line is skipped.
    /// </summary>
    public SrtParser(string strFilePath, string strEncoding)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Encoding encoding = Encoding.UTF8;
        if (!string.IsNullOrEmpty(strEncoding))
        {
            try
            {
                encoding = Encoding.GetEncoding(strEncoding);
            }
            catch (ArgumentException)
            {
                Debug.LogError("Unknown subtitle encoding: " + strEncoding);
            }
        }

        // Each time line starts an entry and the lines after it, up to a blank line, are its text.
        string[] strLines = File.ReadAllLines(strFilePath, encoding);
        SubtitleBlock block = null;
        int iNumber;
        for (int i = 0; i < strLines.Length; i++)
        {
            string strLine = strLines[i].Trim();
            if (strLine.Contains("-->"))
            {
                block = ReadTimeLine(strLine);
                if (block != null)
                {
                    subtitleBlocks.Add(block);
                }
            }
            else if (strLine == string.Empty)
            {
                block = null;
            }
            else if (block != null)
            {
                // A number right before a time line belongs to the next entry even without a blank
                // line between.
                bool bIsNextNumber = i + 1 < strLines.Length && strLines[i + 1].Contains("-->") && int.TryParse(strLine, out iNumber);
                if (!bIsNextNumber)
                {
                    block.strText = (block.strText == string.Empty) ? strLine : block.strText + "\n" + strLine;
                }
            }
        }
    }

    /// <summary>
    /// "00:00:01,000 --> 00:00:02,500" (a position may follow); null when a time can't be read, so
    /// that entry's text is skipped.
    /// </summary>
    static SubtitleBlock ReadTimeLine(string strLine)
    {
        string[] strTimes = strLine.Split(new string[] { "-->" }, StringSplitOptions.None);
        string strTo = strTimes[1].Trim();
        if (strTo.IndexOf(' ') > 0)
        {
            strTo = strTo.Substring(0, strTo.IndexOf(' '));
        }
        SubtitleBlock block = new SubtitleBlock();
        block.strText = string.Empty;
        if (!ReadTime(strTimes[0], out block.fFrom) || !ReadTime(strTo, out block.fTo))
        {
            return null;
        }
        return block;
    }

    /// <summary>
    /// "01:02:03,500" gives 3723.5 seconds.
    /// </summary>
    static bool ReadTime(string strTime, out float fSeconds)
    {
        fSeconds = 0;
        string[] strParts = strTime.Trim().Replace(',', '.').Split(':');
        int iHours, iMinutes;
        double dSeconds;
        if (strParts.Length != 3
            || !int.TryParse(strParts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out iHours)
            || !int.TryParse(strParts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out iMinutes)
            || !double.TryParse(strParts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out dSeconds))
        {
            return false;
        }
        fSeconds = (float)(iHours * 3600 + iMinutes * 60 + dSeconds);
        return true;
    }

    /// <summary>
    /// The text shown at fTime (seconds), or empty between lines.
    /// </summary>
    public string GetSubtitleText(float fTime)
    {
        for (int i = 0; i < subtitleBlocks.Count; i++)
        {
            if (fTime >= subtitleBlocks[i].fFrom && fTime < subtitleBlocks[i].fTo)
            {
                return subtitleBlocks[i].strText;
            }
        }
        return string.Empty;
    }
}
