using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the medias found in one browsed directory and tells its listeners when one is added and
/// when the browse ended.
/// </summary>
public class Ant_Discoverer : MonoBehaviour
{
    public class Ant_DiscoveredMedia
    {
        /// <summary>
        /// Same values as libvlc's media type, since Ant_VLCWindowsMediaBrowser casts the native
        /// type to it.
        /// </summary>
        public enum EType
        {
            EUNKNOWN = 0,
            EFILE,
            EDIRECTORY,
            EDISC,
            ESTREAM,
            EPLAYLIST
        }

        public string strUriPath;
        public string strTitle;
        public EType eType;
        public Ant_DiscoveredMedia parentMedia;

        /// <summary>
        /// Takes the plug-in's entry "_Path_uri_Path__Title_name_Title__Type_File_Type__Art_art_Art_",
        /// or a plain path, which is a directory titled by its last part, e.g. "file:///sdcard/Movies/"
        /// gives "Movies".
        /// </summary>
        public Ant_DiscoveredMedia(string strMedia, Ant_DiscoveredMedia _parentMedia)
        {
            parentMedia = _parentMedia;
            if (strMedia.StartsWith("_Path_"))
            {
                int iIndex = 0;
                strUriPath = ReadPart(strMedia, "_Path_", ref iIndex);
                strTitle = ReadPart(strMedia, "_Title_", ref iIndex);
                string strType = ReadPart(strMedia, "_Type_", ref iIndex);
                if (strType == "File")
                {
                    eType = EType.EFILE;
                }
                else if (strType == "Directory")
                {
                    eType = EType.EDIRECTORY;
                }
                else
                {
                    eType = EType.EUNKNOWN;
                }
            }
            else
            {
                strUriPath = strMedia;
                string strTrimmed = strMedia.TrimEnd('/');
                strTitle = strTrimmed.Substring(strTrimmed.LastIndexOf('/') + 1);
                eType = EType.EDIRECTORY;
            }
        }

        /// <summary>
        /// Returns the text between the tag found from iIndex and its closing tag, and moves iIndex
        /// past the closing tag; empty when the tag is missing.
        /// </summary>
        static string ReadPart(string strMedia, string strTag, ref int iIndex)
        {
            int iStart = strMedia.IndexOf(strTag, iIndex);
            if (iStart < 0)
            {
                return string.Empty;
            }
            iStart += strTag.Length;
            int iEnd = strMedia.IndexOf(strTag, iStart);
            if (iEnd < 0)
            {
                return string.Empty;
            }
            iIndex = iEnd + strTag.Length;
            return strMedia.Substring(iStart, iEnd - iStart);
        }

        public string GetMediaPath()
        {
            return strUriPath;
        }
    }

    public delegate void MediaAdded(Ant_DiscoveredMedia media);
    public event MediaAdded OnMediaAdded;
    public delegate void MediaBrowseEnded(Ant_DiscoveredMedia media);
    public event MediaBrowseEnded OnMediaBrowseEnded;

    public Ant_DiscoveredMedia currentDirectory;

    private List<Ant_DiscoveredMedia> medias = new List<Ant_DiscoveredMedia>();

    public List<Ant_DiscoveredMedia> GetMedias()
    {
        return medias;
    }

    public void ClearMediaArray()
    {
        medias.Clear();
    }

    public void AddMedia(Ant_DiscoveredMedia media)
    {
        medias.Add(media);
        if (OnMediaAdded != null)
        {
            OnMediaAdded(media);
        }
    }

    /// <summary>
    /// Tells the listeners that the current directory has no more medias to add.
    /// </summary>
    public void BrowseEnded()
    {
        if (OnMediaBrowseEnded != null)
        {
            OnMediaBrowseEnded(currentDirectory);
        }
    }
}
