/*
 * Holds one browser tile (a file, directory or LAN PC entry) with its image paths and textures,
 * optional credentials, YouTube flags and subtitle path, and saves or loads it as one text line
 * per field. Load reads by position, so it must keep Save's field order; after reading, it tries
 * to fill the thumbnail texture from disk.
 */
using UnityEngine;
using System.IO;
using System;

public class MenuFileDirPC
{
    public string strName;
    public string strFullPath;
    public string strThubnail;
    public string strPoster;
    public string strIcon;
    public EType type;
    public bool bIsBackDirectory;
    public Texture2D thumbnailTex;
    public Texture2D posterTex;
    public Texture2D iconTex;
    public bool bIsLanFile;


    public string strUserName = string.Empty;
    public string strPassword = string.Empty;

    public bool bIsYoutubeFile;
    public bool bIs3DYoutube;
    public bool bIS4KYoutube;

    public string strSubtitlePath = string.Empty;


    public enum EType
    {
        FILE,
        DIRECTORY,
        PC_LAN
    }
    public MenuFileDirPC()
    {
    }

    void Start()
    {


    }

    void Update()
    {

    }

    /// <summary>
    /// Writes 13 lines in a fixed order: the enum as its integer value and each bool as "True" or
    /// "False", which Load compares against.
    /// </summary>
    public void Save(StreamWriter writer)
    {
        writer.WriteLine(strName);
        writer.WriteLine(strFullPath);
        writer.WriteLine(strThubnail);
        writer.WriteLine(strPoster);
        writer.WriteLine(strIcon);
        writer.WriteLine((int)type);
        writer.WriteLine(bIsLanFile.ToString());
        writer.WriteLine(strUserName);
        writer.WriteLine(strPassword);
        writer.WriteLine(bIsYoutubeFile.ToString());
        writer.WriteLine(bIs3DYoutube.ToString());
        writer.WriteLine(strSubtitlePath);
        writer.WriteLine(bIS4KYoutube.ToString());

    }


    public void Load(StreamReader reader)
    {
        strName = reader.ReadLine();
        strFullPath = reader.ReadLine();
        strThubnail = reader.ReadLine();
        strPoster = reader.ReadLine();
        strIcon = reader.ReadLine();
        // Parses the integer that Save wrote, so a line "1" gives DIRECTORY.
        type = (EType)Convert.ToInt32(reader.ReadLine());
        bIsLanFile = reader.ReadLine().Equals("True");
        strUserName = reader.ReadLine();
        strPassword = reader.ReadLine();
        bIsYoutubeFile = reader.ReadLine().Equals("True");
        bIs3DYoutube = reader.ReadLine().Equals("True");

        strSubtitlePath = reader.ReadLine();

        // These last two reads still work if the stream ends early: the subtitle path becomes
        // empty and the 4K flag becomes false.
        bIS4KYoutube = "True".Equals(reader.ReadLine());
        if (strSubtitlePath == null)
        {
            strSubtitlePath = string.Empty;
        }

        // A thumbnail counts as present if either the path or the path plus ThumbCreator.rawEXT
        // exists. YouTube entries get no texture here. The poster is used only when no thumbnail
        // exists.
        if (File.Exists(strThubnail) || File.Exists(strThubnail + ThumbCreator.rawEXT))
        {
            if (bIsYoutubeFile)
            {
            }
            else
            {
                thumbnailTex = ThumbCreator.InitTextureFromFile(strThubnail, ThumbCreator.iWidth, ThumbCreator.iHeight);
            }
        }
        else if ((File.Exists(strPoster) || File.Exists(strPoster + ThumbCreator.rawEXT)))
        {
            thumbnailTex = ThumbCreator.InitTextureFromFile(strPoster, ThumbCreator.iWidth, ThumbCreator.iHeight);
        }

    }

}
