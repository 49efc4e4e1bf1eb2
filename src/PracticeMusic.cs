using UnityEngine;

/// <summary>
/// On the level's music source: plays the practice song while a practice run is on, and the level's
/// own song (originalMusic) otherwise, from the start, switching when the run's mode changes.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class PracticeMusic : MonoBehaviour
{
	[Tooltip("Song played during practice runs")]
	[SerializeField] private AudioClip practiceMusic;

	public AudioClip originalMusic;

	private void Update()
	{
		AudioSource source = GetComponent<AudioSource>();
		AudioClip wanted = DashPlayer.inPractice && practiceMusic != null ? practiceMusic : originalMusic;
		if (wanted != null && source.clip != wanted)
		{
			bool wasPlaying = source.isPlaying;
			source.clip = wanted;
			if (wasPlaying)
			{
				source.Play();
			}
		}
	}
}
