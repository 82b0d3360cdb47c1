using UnityEngine;

public class MusicControl : Singleton<MusicControl>
{
	// One cue for each StartPosition, in its order.
	[SerializeField] private AudioClip[] cues;

	public void Play(StartPosition position)
	{
		GetComponent<AudioSource>().PlayOneShot(cues[(int)position]);
	}
}
