/*
 * Sets a label to the "Clockwise" caption for the language index stored under the "English"
 * preference, with strings for indices 0 to 9. Start calls Translate once, and the public
 * Translate can be called again to relabel after the language changes.
 */
using UnityEngine;
//this script attaches to a text object
using UnityEngine.UI;

public class TranslateClockwise : MonoBehaviour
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
			txt.text = "Clockwise";
		}
		else if (PlayerPrefs.GetInt("English") == 1)
		{
			txt.text = "Agujas del Reloj";
		}
		else if (PlayerPrefs.GetInt("English") == 2)
		{
			txt.text = "Dans le Sens Horaire";
		}
		else if (PlayerPrefs.GetInt("English") == 3)
		{
			txt.text = "Senso Orario";
		}
		else if (PlayerPrefs.GetInt("English") == 4)
		{
			txt.text = "Sentido Horário";
		}
		else if (PlayerPrefs.GetInt("English") == 5)
		{
			txt.text = "Të Akrepave të Sahatit";
		}
		else if (PlayerPrefs.GetInt("English") == 6)
		{
			txt.text = "Agujas del Reloj";
		}
		else if (PlayerPrefs.GetInt("English") == 7)
		{
			txt.text = "По часовой стрелке";
		}
		else if (PlayerPrefs.GetInt("English") == 8)
		{
			txt.text = "시계 방향으로";
		}
		else if (PlayerPrefs.GetInt("English") == 9)
		{
			txt.text = "顺时针";
		}
	}
}
