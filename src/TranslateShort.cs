using UnityEngine;
//this script attaches to a text object
using UnityEngine.UI;

/// <summary>
/// The "Short" length label in the player's language. The level profile's length text carries this and
/// the three other length labels, and the profile calls Translate on the one that fits the level, so
/// there is no Start here: four Starts on one text would overwrite each other's label.
/// </summary>
public class TranslateShort : MonoBehaviour
{
	public Text txt;

	/// <summary>
	/// The index runs from 0 to 9, and a missing key reads 0. Values outside that range leave the
	/// text unchanged.
	/// </summary>
	public void Translate()
	{
		if (PlayerPrefs.GetInt("English") == 0)
		{
			txt.text = "Short";
		}
		else if (PlayerPrefs.GetInt("English") == 1)
		{
			txt.text = "Corto";
		}
		else if (PlayerPrefs.GetInt("English") == 2)
		{
			txt.text = "Court";
		}
		else if (PlayerPrefs.GetInt("English") == 3)
		{
			txt.text = "Corto";
		}
		else if (PlayerPrefs.GetInt("English") == 4)
		{
			txt.text = "Baixo";
		}
		else if (PlayerPrefs.GetInt("English") == 5)
		{
			txt.text = "I Shkurt";
		}
		else if (PlayerPrefs.GetInt("English") == 6)
		{
			txt.text = "Corto";
		}
		else if (PlayerPrefs.GetInt("English") == 7)
		{
			txt.text = "короткий";
		}
		else if (PlayerPrefs.GetInt("English") == 8)
		{
			txt.text = "짧은";
		}
		else if (PlayerPrefs.GetInt("English") == 9)
		{
			txt.text = "短";
		}
	}
}
