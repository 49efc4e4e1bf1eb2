/*
 * On Start, sets a goal label to a first-attempt caption in the language whose index is stored
 * under "English"; only indices 0 to 4 have strings.
 */
using UnityEngine;
//this script attaches to a text object
using UnityEngine.UI;

public class TranslateBeat1stAttempt : MonoBehaviour
{

	public Text txt;

    private void Start()
	{
		if (PlayerPrefs.GetInt("English") == 0)
		{
			txt.text = "1st\nAttempt";
			// When Level11 or Level12 is the active level, the goal becomes the fifth attempt, so
			// the default text set just above is overwritten. The same check is repeated in every
			// language branch.
			if (Level11Script.Level11Bool || Level12Script.Level12Bool)
			{
				txt.text = "5th\nAttempt";
			}
		}
		else if (PlayerPrefs.GetInt("English") == 1)
		{
			txt.text = "Primer\nIntento";
			if (Level11Script.Level11Bool || Level12Script.Level12Bool)
			{
				txt.text = "Quinto\nIntento";
			}
		}
		else if (PlayerPrefs.GetInt("English") == 2)
		{
			txt.text = "Premier\nEssai";
			if (Level11Script.Level11Bool || Level12Script.Level12Bool)
			{
				txt.text = "Cinquieme\nEssai";
			}
		}
		else if (PlayerPrefs.GetInt("English") == 3)
		{
			txt.text = "Primo\nTentativo";
			if (Level11Script.Level11Bool || Level12Script.Level12Bool)
			{
				txt.text = "Quinto\nTentativo";
			}
		}
		else if (PlayerPrefs.GetInt("English") == 4)
		{
			txt.text = "1 Tentativa";
			if (Level11Script.Level11Bool || Level12Script.Level12Bool)
			{
				txt.text = "5\nTentativa";
			}
		}
	}
}
