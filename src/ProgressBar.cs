/*
 * Fills the slider with the seconds elapsed since Start, kept in a static field that other scripts
 * can read.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{ 
		
		public Slider slider;
		public static float timeFloat = 0;
		public GameObject player;
		
		void Start () {
		timeFloat = 0f;
		}

		void Update () 
		{ 
		
   	   	// Scaled time is used, so the bar stops while the game is paused.
   	   	timeFloat+= Time.deltaTime;
		slider.value = timeFloat;
		
  		}
	
}
