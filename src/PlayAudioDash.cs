/*
 * Plays one-shot effects through the AudioSource on the same GameObject: death, power-up, coin,
 * trophy and celebration sounds. The death and trophy clips are chosen from integer indices stored
 * in PlayerPrefs. The death choice also depends on whether a scene named Level Editor is loaded
 * and, for index 17, on DashPlayer.randomInt. Every method fetches the AudioSource with
 * GetComponent on each call, so that component must be on this GameObject before any method runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayAudioDash : MonoBehaviour {
    //All the sounds
	public AudioClip deathSound01;
	public AudioClip deathSound02;
	public AudioClip deathSound03;
	public AudioClip deathSound04;
	public AudioClip deathSound05;
	public AudioClip deathSound06;
	public AudioClip deathSound07;
	public AudioClip deathSound08;
	public AudioClip deathSound09;
	public AudioClip deathSound10;
	public AudioClip deathSound11;
	public AudioClip deathSound12;
	public AudioClip deathSound13;
	public AudioClip deathSound14;
	public AudioClip deathSound15;
	public AudioClip deathSound16;
	public AudioClip deathSound17;
	public AudioClip powerupSound;
	public AudioClip coinSound;
	/// <summary>
	/// awardSound00 to awardSound05 map directly to CurrentTrophySound values 0 to 5, with no
	/// offset.
	/// </summary>
	public AudioClip awardSound00;
	public AudioClip awardSound01;
	public AudioClip awardSound02;
	public AudioClip awardSound03;
	public AudioClip awardSound04;
	public AudioClip awardSound05;
	public AudioClip celebrationSound;

	//Play death effect sound depending on what death sound selected
	public void PlayDeathSound (){
        // While a scene called Level Editor is loaded, the stored choice is ignored and the else
        // branch plays deathSound01 at 0.8.
        if (!SceneManager.GetSceneByName("Level Editor").isLoaded) {
            // GetInt returns 0 for a key that was never saved, so deathSound01 plays by default.
            // These are separate ifs that each re-read the same value, so at most one of them
            // plays. Any value outside 0 to 17 plays nothing.
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 0)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound01, 0.8f);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 1)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound02, 0.4f);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 2)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound03, 0.8f);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 3)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound04, 0.35f);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 4)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound05, 0.7f);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 5)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound06);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 6)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound07);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 7)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound08);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 8)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound09);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 9)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound10);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 10)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound11);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 11)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound12);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 12)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound13);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 13)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound14);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 14)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound15);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 15)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound16);
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 16)
                this.GetComponent<AudioSource>().PlayOneShot(deathSound17);
            // Index 17 picks the clip from DashPlayer.randomInt instead. It reuses the same clip
            // and volume pairs, so randomInt 0 to 16 gives deathSound01 to deathSound17. Any other
            // randomInt plays nothing.
            if (PlayerPrefs.GetInt("CurrentDeathSound") == 17) {
                if (DashPlayer.randomInt == 0)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound01, 0.8f);
                else if (DashPlayer.randomInt == 1)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound02, 0.4f);
                else if (DashPlayer.randomInt == 2)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound03, 0.8f);
                else if (DashPlayer.randomInt == 3)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound04, 0.35f);
                else if (DashPlayer.randomInt == 4)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound05, 0.7f);
                else if (DashPlayer.randomInt == 5)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound06);
                else if (DashPlayer.randomInt == 6)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound07);
                else if (DashPlayer.randomInt == 7)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound08);
                else if (DashPlayer.randomInt == 8)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound09);
                else if (DashPlayer.randomInt == 9)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound10);
                else if (DashPlayer.randomInt == 10)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound11);
                else if (DashPlayer.randomInt == 11)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound12);
                else if (DashPlayer.randomInt == 12)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound13);
                else if (DashPlayer.randomInt == 13)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound14);
                else if (DashPlayer.randomInt == 14)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound15);
                else if (DashPlayer.randomInt == 15)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound16);
                else if (DashPlayer.randomInt == 16)
                    this.GetComponent<AudioSource>().PlayOneShot(deathSound17);
            }
        }
        else
            this.GetComponent<AudioSource>().PlayOneShot(deathSound01, 0.8f);
    }
    /// <summary>
    /// The power-up sound plays at a 0.7 volume scale, whatever the scene or stored preferences.
    /// </summary>
    public void PlayPowerUp() {
        this.GetComponent<AudioSource>().PlayOneShot(powerupSound, 0.7f);
    }
    /// <summary>
    /// The coin sound has no volume argument, so it plays at the full default scale.
    /// </summary>
    public void PlayCoinSound(){
        this.GetComponent<AudioSource>().PlayOneShot(coinSound);
    }
    /// <summary>
    /// Every trophy clip plays at 0.8. An unset CurrentTrophySound gives 0 and plays awardSound00,
    /// and a value outside 0 to 5 plays nothing.
    /// </summary>
    public void PlayAwardSound(){
		if (PlayerPrefs.GetInt ("CurrentTrophySound") == 0)
			this.GetComponent<AudioSource>().PlayOneShot(awardSound00,0.8f);
		if (PlayerPrefs.GetInt ("CurrentTrophySound") == 1)
			this.GetComponent<AudioSource> ().PlayOneShot (awardSound01,0.8f);
		if (PlayerPrefs.GetInt ("CurrentTrophySound") == 2)
			this.GetComponent<AudioSource> ().PlayOneShot (awardSound02,0.8f);
		if (PlayerPrefs.GetInt ("CurrentTrophySound") == 3)
			this.GetComponent<AudioSource> ().PlayOneShot (awardSound03,0.8f);
		if (PlayerPrefs.GetInt ("CurrentTrophySound") == 4)
			this.GetComponent<AudioSource> ().PlayOneShot (awardSound04,0.8f);
		if (PlayerPrefs.GetInt ("CurrentTrophySound") == 5)
			this.GetComponent<AudioSource> ().PlayOneShot (awardSound05,0.8f);
	}
	/// <summary>
	/// The celebration sound plays at the default scale and does not depend on any preference.
	/// </summary>
	public void PlayCelebrationSound(){
		this.GetComponent<AudioSource> ().PlayOneShot (celebrationSound);
	}
}
