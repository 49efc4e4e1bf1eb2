/*
 * Fades musicPlayer in once the object starts. Start launches a coroutine that raises the volume
 * by 0.05 every 0.3 seconds from 0.05 to 0.35, then sets it to 0.5.
 */
using UnityEngine;
using System.Collections;

public class FadeSoundBegin : MonoBehaviour {

	public AudioSource musicPlayer;
	void Start(){
		StartCoroutine(Started());
	}
	IEnumerator Started (){
		musicPlayer.volume = 0.05f;	
		yield return new WaitForSeconds (0.3f);
		musicPlayer.volume = 0.1f;
		yield return new WaitForSeconds (0.3f);
		musicPlayer.volume = 0.15f;
		yield return new WaitForSeconds (0.3f);
		musicPlayer.volume = 0.2f;
		yield return new WaitForSeconds (0.3f);
		musicPlayer.volume = 0.25f;
		yield return new WaitForSeconds (0.3f);
		musicPlayer.volume = 0.3f;
		yield return new WaitForSeconds (0.3f);
		musicPlayer.volume = 0.35f;
		yield return new WaitForSeconds (0.3f);
		// The last step rises by 0.15 instead of 0.05 and lands 2.1 seconds (seven 0.3 s waits)
		// after Start.
		musicPlayer.volume = 0.5f;
	}
}
