/*
 * Shows a level's progress as a slider and a percentage text that advance with elapsed seconds
 * rather than with the player's position. Start hides the bar when the "showprogressbar"
 * preference is 0, takes a length in seconds from whichever level flag is set, and starts a
 * coroutine that ticks once a second, moving the slider and writing the public static
 * percentComplete. ButtonProgress re-reads the preference, so a settings toggle can show or hide
 * the bar straight away.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
//this script attaches to a progress bar

public class ProgressBarScript : MonoBehaviour
{

	public Slider slider;

	public GameObject thisObject;

	public Text txt;

	private float percentFloat = 0f;

	/// <summary>
	/// Static, so it is shared by every instance and keeps its value across scene loads; until the
	/// first tick of a new run it still holds the previous run's percentage.
	/// </summary>
	public static int percentComplete = 0;

	private float totalZ;

	private float counter = 0f;

	public void ButtonProgress()
	{
		if (PlayerPrefs.GetInt("showprogressbar") == 0)
		{
			thisObject.SetActive(false);
		}
		else
		{
			thisObject.SetActive(true);
		}
	}

	private void Start()
	{
		if (PlayerPrefs.GetInt("showprogressbar") == 0)
		{
			thisObject.SetActive(false);
		}
		// The checks are independent ifs, so if several level flags are true the last matching one
		// sets the length; if none is true, totalZ stays 0.
		if (Level1Script.Level1Bool)
		{
			slider.maxValue = 87f;
			totalZ = 87f;
		}
		if (Level2Script.Level2Bool)
		{
			slider.maxValue = 100f;
			totalZ = 100f;
		}
		if (Level3Script.Level3Bool)
		{
			slider.maxValue = 105f;
			totalZ = 105f;
		}
		if (Level4Script.Level4Bool)
		{
			slider.maxValue = 108f;
			totalZ = 108f;
		}
		if (Level5Script.Level5Bool)
		{
			slider.maxValue = 110f;
			totalZ = 110f;
		}
		if (Level6Script.Level6Bool)
		{
			slider.maxValue = 118f;
			totalZ = 118f;
		}
		if (Level11Script.Level11Bool)
		{
			slider.maxValue = 109f;
			totalZ = 109f;
		}
		if (Level12Script.Level12Bool)
		{
			slider.maxValue = 100;
			totalZ = 100f;
		}
		if (Level13Script.Level13Bool)
		{
			slider.maxValue = 93f;
			totalZ = 93f;
		}
		if (Level14Script.Level14Bool)
		{
			slider.maxValue = 87f;
			totalZ = 87f;
		}
		if (Level16Script.Level16Bool)
		{
			slider.maxValue = 87f;
			totalZ = 87f;
		}
		if (Level17Script.Level17Bool)
		{
			slider.maxValue = 94f;
			totalZ = 94f;
		}
		if (Level19Script.Level19Bool)
		{
			slider.maxValue = 84f;
			totalZ = 84f;
		}
		if (Level20Script.Level20Bool)
		{
			slider.maxValue = 87f;
			totalZ = 87f;
		}
		StartCoroutine(CalculateProgress());
	}

	private IEnumerator CalculateProgress()
	{
		while (true)
		{
			slider.value = counter;
			// The slider is set before the one-second wait, so it shows 0 for the first second and
			// then trails the counter by one tick.
			yield return new WaitForSeconds(1f);
			counter++;
			// Example with totalZ 87: after 43 ticks, 43 / 87 * 100 ≈ 49.4, which truncates to 49.
			// At 86 ticks the text shows 98%, and at 87 it reaches 100, so the text stays at 98%
			// while the slider keeps going.
			percentFloat = counter / totalZ * 100f;
			percentComplete = (int)percentFloat;
			if (percentComplete < 100)
			{
				txt.text = percentComplete + "%";
			}
		}
	}
}
