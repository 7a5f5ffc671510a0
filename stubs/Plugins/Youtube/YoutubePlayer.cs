// Replaces the YouTube plug-in's YoutubePlayer (what a resolved video is: its 3D layout and separate
// audio stream). Filled by Search.GetYoutubePathFromID from the catalogue file's name.
public class YoutubePlayer
{
	public enum Layout3D
	{
		SideBySide,
		OverUnder
	}

	public bool is3DLayoutVideo = false;
	public Layout3D layout3d = Layout3D.SideBySide;
	public string audioUrl = string.Empty;  // the catalogue's files carry their own audio
}
