/*
 * Plays four menu clips through the AudioSource on the same object, reached by other scripts
 * through the static instance set in Awake.
 */
using UnityEngine;

/// <summary>
/// Plays the menu sounds through the AudioSource beside it.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
	public static SoundPlayer instance;

	public AudioClip przejscieClip;
	public AudioClip folderWyborClip;
	public AudioClip favClip;
	public AudioClip klawClip;

	AudioSource audioSource;

	void Awake()
	{
		instance = this;
		audioSource = GetComponent<AudioSource>();
	}

	/// <summary>
	/// PlayOneShot lets a clip overlap sounds already playing instead of cutting them off.
	/// </summary>
	public void PrzejsciePlay() { audioSource.PlayOneShot(przejscieClip); }
	public void FolderWyborPlay() { audioSource.PlayOneShot(folderWyborClip); }
	public void FavPlay() { audioSource.PlayOneShot(favClip); }
	public void KlawPlay() { audioSource.PlayOneShot(klawClip); }
}
