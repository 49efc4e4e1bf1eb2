/*
 * On Start, sets a label to the "Auto Start" caption for the language index stored under the
 * "English" preference. Indices 0 to 9 each have a string, with line breaks where the caption
 * wraps onto two lines. Other values keep the scene's text.
 */
using UnityEngine;
//this script attaches to a text object
using UnityEngine.UI;

public class TranslateAutoStart : MonoBehaviour
{

	public Text txt;

	private void Start()
	{
		// A missing key reads as 0, which selects this branch.
		if (PlayerPrefs.GetInt("English") == 0)
		{
			txt.text = "Auto\nStart";
		}
		else if (PlayerPrefs.GetInt("English") == 1)
		{
			txt.text = "Autoencendido";
		}
		else if (PlayerPrefs.GetInt("English") == 2)
		{
			txt.text = "Démarrage\nAutomatique";
		}
		else if (PlayerPrefs.GetInt("English") == 3)
		{
			txt.text = "Avvio\nAutomatico";
		}
		else if (PlayerPrefs.GetInt("English") == 4)
		{
			txt.text = "Começo\nAutomático";
		}
		else if (PlayerPrefs.GetInt("English") == 5)
		{
			txt.text = "Fillim\nAutomatik";
		}
		else if (PlayerPrefs.GetInt("English") == 6)
		{
			txt.text = "Inicio\nAutomático";
		}
		else if (PlayerPrefs.GetInt("English") == 7)
		{
			txt.text = "автоматический\nстарт";
		}
		else if (PlayerPrefs.GetInt("English") == 8)
		{
			txt.text = "자동 시작";
		}
		else if (PlayerPrefs.GetInt("English") == 9)
		{
			txt.text = "自动启动";
		}
	}
}
