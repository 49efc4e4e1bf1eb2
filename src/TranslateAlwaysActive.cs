/*
 * Sets a label to the "Always Active" caption in the language whose index, 0 to 9, is stored under
 * the "English" preference. Start applies it once, and the public Translate can be called again to
 * relabel after the language changes. Any other value leaves the scene's text as it is.
 */
using UnityEngine;
//this script attaches to a text object
using UnityEngine.UI;

public class TranslateAlwaysActive : MonoBehaviour
{

	public Text txt;

	private void Start()
	{
		Translate();
	}

	public void Translate()
	{
		// GetInt returns 0 for a missing key, so a fresh install takes this first branch; the
		// preference is read again for each comparison.
		if (PlayerPrefs.GetInt("English") == 0)
		{
			txt.text = "Always Active";
		}
		else if (PlayerPrefs.GetInt("English") == 1)
		{
			txt.text = "Siempre Activo";
		}
		else if (PlayerPrefs.GetInt("English") == 2)
		{
			txt.text = "Toujours Actif";
		}
		else if (PlayerPrefs.GetInt("English") == 3)
		{
			txt.text = "Sempre Attivo";
		}
		else if (PlayerPrefs.GetInt("English") == 4)
		{
			txt.text = "Sempre Ativo";
		}
		else if (PlayerPrefs.GetInt("English") == 5)
		{
			txt.text = "Gjithmonë Aktiv";
		}
		else if (PlayerPrefs.GetInt("English") == 6)
		{
			txt.text = "Siempre Activo";
		}
		else if (PlayerPrefs.GetInt("English") == 7)
		{
			txt.text = "всегда активный";
		}
		else if (PlayerPrefs.GetInt("English") == 8)
		{
			txt.text = "항상 활성화 됨";
		}
		else if (PlayerPrefs.GetInt("English") == 9)
		{
			txt.text = "始终活跃";
		}
	}
}
