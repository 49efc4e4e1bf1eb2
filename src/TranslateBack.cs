/*
 * On Start, sets a label to the "Back" caption for language indices 0 to 4 of the "English"
 * preference. Indices 5 to 9 and any other value leave the scene's text unchanged.
 */
using UnityEngine;
//this script attaches to a text object
using UnityEngine.UI;

public class TranslateBack : MonoBehaviour
{

	public Text txt;

	private void Start()
	{
		if (PlayerPrefs.GetInt("English") == 0)
		{
			txt.text = "Back";
		}
		else if (PlayerPrefs.GetInt("English") == 1)
		{
			txt.text = "Atras";
		}
		else if (PlayerPrefs.GetInt("English") == 2)
		{
			txt.text = "Arriere";
		}
		else if (PlayerPrefs.GetInt("English") == 3)
		{
			txt.text = "Indietro";
		}
		else if (PlayerPrefs.GetInt("English") == 4)
		{
			txt.text = "Voltar";
		}
	}
}
