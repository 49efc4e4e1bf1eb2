/*
 * On Start, replaces a label's text with the "Background" caption for the language index saved
 * under "English", which has strings for 0 to 9. It runs only once, so a later language change
 * does not show until Start runs on a new instance. Values outside the range keep the text set in
 * the scene.
 */
using UnityEngine;
//this script attaches to a text object
using UnityEngine.UI;

public class TranslateBackground : MonoBehaviour
{

	public Text txt;

	private void Start()
	{
		if (PlayerPrefs.GetInt("English") == 0)
		{
			txt.text = "Background";
		}
		else if (PlayerPrefs.GetInt("English") == 1)
		{
			txt.text = "Fondo";
		}
		else if (PlayerPrefs.GetInt("English") == 2)
		{
			txt.text = "Arrière-plan";
		}
		else if (PlayerPrefs.GetInt("English") == 3)
		{
			txt.text = "Sfondo";
		}
		else if (PlayerPrefs.GetInt("English") == 4)
		{
			txt.text = "Fundo";
		}
		else if (PlayerPrefs.GetInt("English") == 5)
		{
			txt.text = "Prapasken";
		}
		else if (PlayerPrefs.GetInt("English") == 6)
		{
			txt.text = "Fondo";
		}
		else if (PlayerPrefs.GetInt("English") == 7)
		{
			txt.text = "задний план";
		}
		else if (PlayerPrefs.GetInt("English") == 8)
		{
			txt.text = "배경";
		}
		else if (PlayerPrefs.GetInt("English") == 9)
		{
			txt.text = "背景";
		}
	}
}
