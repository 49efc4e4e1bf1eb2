/*
 * On Start, plays every tier animation whose stored HopHighscore threshold is reached: 5, 10, 20,
 * 35, 50 or 100. The checks are independent, so a score of 36 plays bronze through platinum.
 */
using UnityEngine;

public class newUnlock : MonoBehaviour {
	public Animation bronze,silver,gold,platinum,diamond,master;

	void Start(){
		if (PlayerPrefs.GetInt ("HopHighscore") > 4)
			bronze.Play ();	
		if (PlayerPrefs.GetInt ("HopHighscore") > 9)
			silver.Play ();
		if (PlayerPrefs.GetInt ("HopHighscore") > 19)
			gold.Play ();
		if (PlayerPrefs.GetInt ("HopHighscore") > 34)
			platinum.Play ();
		if (PlayerPrefs.GetInt ("HopHighscore") > 49)
			diamond.Play ();
		if (PlayerPrefs.GetInt ("HopHighscore") > 99)
			master.Play ();
	}

}
