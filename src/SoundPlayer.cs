using UnityEngine;

/// <summary>
/// Plays the menu sounds. The last played clip's name and the count of plays are kept.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
	public static SoundPlayer instance;

	public string strLastPlayedClip = string.Empty;
	public int iPlayedCount = 0;

	void Awake()
	{
		instance = this;
	}

	public void PrzejsciePlay() { Play("przejscie"); }
	public void FolderWyborPlay() { Play("folderWybor"); }
	public void FavPlay() { Play("fav"); }
	public void KlawPlay() { Play("klaw"); }

	void Play(string strClipName)
	{
		strLastPlayedClip = strClipName;
		iPlayedCount++;
	}
}
