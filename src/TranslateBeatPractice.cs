/*
 * On Start, sets a goal label to a "Beat Practice" caption for language indices 0 to 4 of the
 * "English" preference, reading the preference once for each comparison. Indices above 4 leave the
 * scene's text in place.
 */
using UnityEngine;
//this script attaches to a text object
using UnityEngine.UI;

public class TranslateBeatPractice : MonoBehaviour
{
	public Text txt;

	private void Start()
	{
		if (PlayerPrefs.GetInt("English") == 0)
		{
			txt.text = "Beat\nPractice";
		}
		else if (PlayerPrefs.GetInt("English") == 1)
		{
			txt.text = "Gana el\nModo Practica";
		}
		else if (PlayerPrefs.GetInt("English") == 2)
		{
			txt.text = "Pratique\nBattue";
		}
		else if (PlayerPrefs.GetInt("English") == 3)
		{
			txt.text = "Completa la\nmodalità Pratica";
		}
		else if (PlayerPrefs.GetInt("English") == 4)
		{
			txt.text = "Ganhe\nPraticando";
		}
	}
}
