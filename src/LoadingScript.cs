/*
 * Picks one of ten fixed messages at random on Start and writes it into the Text component on the
 * same object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LoadingScript : MonoBehaviour {

	Text txt;

		int number = 0;

		string text1 = "What's the square root of 69?";
		string text2 = "Insert quarter";
		string text3 = "Searching for WIFI";
		string text4 = "Improving your reading skills";
		string text5 = "Don't cry best it's over. Smile because it happened.";
		string text6 = "Calculating the meaning of life ...";
		string text7 = "Memorizing the number of PI";
		string text8 = "There's no place like a loading screen.";
		string text9 = "What's 9 + 10?";
		string text10 = "The earth is currently spinning";

		// Use this for initialization
		void Start () 
		{
			// The integer overload excludes the upper bound, so the result is 0 to 9 and matches
			// one of the ten strings. For example, 4 shows text5.
			number = UnityEngine.Random.Range(0, 10);
			DisplayText ();

		}
	
		void DisplayText () 
		{
					// The component is looked up on every call, so this object must have a Text
					// component or the assignments below throw.
					txt = gameObject.GetComponent<Text>();

			// Exactly one of these branches matches any value from 0 to 9.
			if(number == 0)
				{
					txt.text = text1;
				}
			if (number == 1) 
				{
					txt.text = text2;
				}
			if (number == 2) 
				{
					txt.text = text3;
				}
			if (number == 3) 
				{
					txt.text = text4;
				}
			if (number == 4) 
				{
					txt.text = text5;
				}
			if (number == 5) 
				{
					txt.text = text6;
				}
			if (number == 6) 
				{
					txt.text = text7;
				}
			if (number == 7) 
				{
					txt.text = text8;
				}
			if (number == 8) 
				{
					txt.text = text9;
				}
			if (number == 9) 
				{
					txt.text = text10;
				}
			}

}
