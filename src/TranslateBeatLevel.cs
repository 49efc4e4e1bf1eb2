/*
 * On Start, sets a goal label to a "Complete Level" caption for language indices 0 to 4 of the
 * "English" preference. Any other index, including 5 to 9, leaves the text from the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslateBeatLevel : MonoBehaviour
{
	//this script attaches to a text object
	public Text txt;

    private void Start()
	{
		if (PlayerPrefs.GetInt("English") == 0)
		{
			txt.text = "Complete\nLevel";
		}
		else if (PlayerPrefs.GetInt("English") == 1)
		{
			txt.text = "Completa el\nNivel";
		}
		else if (PlayerPrefs.GetInt("English") == 2)
		{
			txt.text = "Niveau\nAccomplis";
		}
		else if (PlayerPrefs.GetInt("English") == 3)
		{
			txt.text = "Completa il\nLivello";
		}
		else if (PlayerPrefs.GetInt("English") == 4)
		{
			txt.text = "Nivel\nCompletado";
		}
	}

}
