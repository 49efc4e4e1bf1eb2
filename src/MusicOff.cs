using UnityEngine;

/// <summary>
/// Sits on the level's music object: the player starts the song when a run begins and stops it on
/// death or at the finish.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicOff : MonoBehaviour
{
	/// <summary>
	/// Plays the song from the start.
	/// </summary>
	public void MusicTurnOn()
	{
		GetComponent<AudioSource>().Play();
	}

	public void MusicTurnOff()
	{
		GetComponent<AudioSource>().Stop();
	}
}
