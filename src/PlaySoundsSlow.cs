using UnityEngine;

/// <summary>
/// The play-button sounds, one for each PlayerPrefs "CurrentPlaySound" choice, played with PlayOneShot
/// on this object's AudioSource so that the sound runs on through the play animation.
/// </summary>
public class PlaySoundsSlow : MonoBehaviour
{
	public AudioClip buttonSound00;
	public AudioClip buttonSound01;
	public AudioClip buttonSound02;
	public AudioClip buttonSound03;
	public AudioClip buttonSound04;
	public AudioClip buttonSound05;

	public void ButtonSound00()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonSound00);
	}

	public void ButtonSound01()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonSound01);
	}

	public void ButtonSound02()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonSound02);
	}

	public void ButtonSound03()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonSound03);
	}

	public void ButtonSound04()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonSound04);
	}

	public void ButtonSound05()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonSound05);
	}
}
