/*
 * Shows the current level's song title and artist as a typewriter effect, but only in single
 * player when the stored orientation preference is 1. Start picks the text from the static level
 * flags and saves it in story, then clears the label and starts PlayText, which appends one
 * character of story every 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
public class DisplayLevelEnd : MonoBehaviour
{
    public Text txt;       // Assign the Text object here in the inspector

    string story;

	// Use this for initialization
	void Start()
	{
        // When this condition fails, nothing here runs and the label keeps the text it has in the
        // scene.
        if (Multiplayer.isMultiplayer == false && PlayerPrefs.GetInt("orientation") == 1) { 
		txt.fontSize = 40;
		//Level End Story
		if (Level1Script.Level1Bool)
		{
			
			// The checks are not exclusive, so if several level flags are set at once, the last
			// true one (the highest level number) decides the text.
			txt.text = "Stereo Madness 2 by ForeverBound";
		}
		if (Level2Script.Level2Bool)
		{
			txt.text = "Neon Lights by Thomas VX";
		}
		if (Level3Script.Level3Bool)
		{
			txt.text = "Level Up by Thomas VX";
		}
		if (Level4Script.Level4Bool)
		{
			txt.text = "Neglected Perfection by T-Mass";
		}
		if (Level5Script.Level5Bool)
		{
			txt.text = "Xenogenesis by TheFatRat (Tasty Release)";
		}
		if (Level6Script.Level6Bool)
		{
			txt.text = "Time Lapse by TheFatRat";
		}
		if (Level7Script.Level7Bool)
		{
			txt.text = "Problematic by NightKilla (Rukkus)";
		}
		if (Level8Script.Level8Bool)
		{
			txt.text = "Double Jump by F-777";
		}
		if (Level9Script.Level9Bool)
		{
			txt.text = "Windows by K-391";
		}
		if (Level10Script.Level10Bool)
		{
			txt.text = "Nine Circles by NightKilla (Rukkus)";
		}
		if (Level11Script.Level11Bool)
		{
			txt.text = "Viper by F-777";
		}
		if (Level12Script.Level12Bool)
		{
			txt.text = "Haunted by Shurk";
		}
		if (Level13Script.Level13Bool)
		{
			txt.text = "Pursuit by Boom Kitty";
		}
		if (Level14Script.Level14Bool)
		{
			txt.text = "Genesis by Mafia Pineapple";
		}
		if (Level15Script.Level15Bool)
		{
			txt.text = "Ludicrous Speed by F-777";
		}

		if (Level16Script.Level16Bool)
		{
			txt.text = "Unarmed by Dex Arson";
		}

		if (Level17Script.Level17Bool)
		{
			txt.text = "Absolution by Shurk (Tasty Release)";
		}

		if (Level18Script.Level18Bool)
		{
			txt.text = "Jawbreaker by NightKilla (Rukkus)";
		}

		if (Level19Script.Level19Bool)
		{
			txt.text = "Bass Knight by Boom Kitty";
		}

		if (Level20Script.Level20Bool)
		{
			txt.text = "Momentum by MYKOOL";
		}

		// If no level flag is set, story takes the label's existing text, and that text is typed
		// out again.
		story = txt.text;
		txt.text = "";
		StartCoroutine("PlayText");
        }
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so a 30-character title takes about 3 seconds at time scale
	/// 1 and stalls while the time scale is 0.
	/// </summary>
	IEnumerator PlayText()
	{
		foreach (char c in story)
		{
			txt.text += c;

			yield return new WaitForSeconds(0.1f);
		}
	}

}
