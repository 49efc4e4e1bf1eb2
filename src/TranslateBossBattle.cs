/*
 * Sets a label to the "Boss Battle" caption for the language index held in the "English"
 * preference, with strings for 0 to 9. Start applies it once, and Translate is public so it can be
 * applied again after the language changes without a reload.
 */
using UnityEngine;
//this script attaches to a text object
using UnityEngine.UI;

public class TranslateBossBattle : MonoBehaviour
{
	public Text txt;

	private void Start()
	{
		Translate();
	}

    public void Translate()
	{
		// An unknown index matches no branch and leaves the current text untouched; a missing key
		// reads as 0.
		if (PlayerPrefs.GetInt("English") == 0)
		{
			txt.text = "Boss Battle";
		}
		else if (PlayerPrefs.GetInt("English") == 1)
		{
			txt.text = "Batalla de Jefe";
		}
		else if (PlayerPrefs.GetInt("English") == 2)
		{
			txt.text = "Combat Patron";
		}
		else if (PlayerPrefs.GetInt("English") == 3)
		{
			txt.text = "Battaglia Boss";
		}
		else if (PlayerPrefs.GetInt("English") == 4)
		{
			txt.text = "Batalha de Chefe";
		}
		else if (PlayerPrefs.GetInt("English") == 5)
		{
			txt.text = "Beteja me Bossin";
		}
		else if (PlayerPrefs.GetInt("English") == 6)
		{
			txt.text = "Batalla de Jefe";
		}
		else if (PlayerPrefs.GetInt("English") == 7)
		{
			txt.text = "босс бой";
		}
		else if (PlayerPrefs.GetInt("English") == 8)
		{
			txt.text = "보스 전투";
		}
		else if (PlayerPrefs.GetInt("English") == 9)
		{
			txt.text = "老板战斗";
		}
	}
}
