// Stand-in of the Unity engine's audio: AudioClip and AudioSource; there is no audio output.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null) Debug.LogError("PlayOneShot was called with a null AudioClip.");
		}
	}
}
