using UnityEngine;

public class SoundPlayer
{
	private static AudioSource source;

	/// <summary>
	/// Plays the clip once on an audio source kept across scenes.
	/// </summary>
	public static void PlayClip(AudioClip clip)
	{
		if (source == null)
		{
			source = new GameObject("SoundPlayer").AddComponent<AudioSource>();
			Object.DontDestroyOnLoad(source.gameObject);
		}
		source.PlayOneShot(clip);
	}
}
