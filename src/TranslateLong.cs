using UnityEngine;
//this script attaches to a text object
using UnityEngine.UI;

/// <summary>
/// The "Long" length label in the player's language. The level profile's length text carries this and
/// the three other length labels, and the profile calls Translate on the one that fits the level, so
/// there is no Start here: four Starts on one text would overwrite each other's label.
/// </summary>
public class TranslateLong : MonoBehaviour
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
			txt.text = "Long";
		}
		else if (PlayerPrefs.GetInt("English") == 1)
		{
			txt.text = "Largo";
		}
		else if (PlayerPrefs.GetInt("English") == 2)
		{
			txt.text = "Longue";
		}
		else if (PlayerPrefs.GetInt("English") == 3)
		{
			txt.text = "Lungo";
		}
		else if (PlayerPrefs.GetInt("English") == 4)
		{
			txt.text = "Longo";
		}
		else if (PlayerPrefs.GetInt("English") == 5)
		{
			txt.text = "Gjatë";
		}
		else if (PlayerPrefs.GetInt("English") == 6)
		{
			txt.text = "Largo";
		}
		else if (PlayerPrefs.GetInt("English") == 7)
		{
			txt.text = "Длинный";
		}
		else if (PlayerPrefs.GetInt("English") == 8)
		{
			txt.text = "긴";
		}
		else if (PlayerPrefs.GetInt("English") == 9)
		{
			txt.text = "长";
		}
	}
}
