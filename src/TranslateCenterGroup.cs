/*
 * Sets a label to the "Center Group" caption for the language index stored under the "English"
 * preference, with strings for indices 0 to 9. Start calls Translate once, and other code can call
 * the public Translate again to relabel after a language change.
 */
using UnityEngine;
//this script attaches to a text object
using UnityEngine.UI;

public class TranslateCenterGroup : MonoBehaviour
{

	public Text txt;

	private void Start()
	{
		Translate();
	}

    public void Translate()
	{
		// Values outside 0 to 9 match no branch and keep the existing text; a missing key reads as
		// 0.
		if (PlayerPrefs.GetInt("English") == 0)
		{
			txt.text = "Center Group";
		}
		else if (PlayerPrefs.GetInt("English") == 1)
		{
			txt.text = "Grupo Central";
		}
		else if (PlayerPrefs.GetInt("English") == 2)
		{
			txt.text = "Groupe Central";
		}
		else if (PlayerPrefs.GetInt("English") == 3)
		{
			txt.text = "Gruppo Centro";
		}
		else if (PlayerPrefs.GetInt("English") == 4)
		{
			txt.text = "Grupo de Centro";
		}
		else if (PlayerPrefs.GetInt("English") == 5)
		{
			txt.text = "Grupi Qendër";
		}
		else if (PlayerPrefs.GetInt("English") == 6)
		{
			txt.text = "Grupo Central";
		}
		else if (PlayerPrefs.GetInt("English") == 7)
		{
			txt.text = "Центральная группа";
		}
		else if (PlayerPrefs.GetInt("English") == 8)
		{
			txt.text = "센터 그룹";
		}
		else if (PlayerPrefs.GetInt("English") == 9)
		{
			txt.text = "中心组";
		}
	}
}
