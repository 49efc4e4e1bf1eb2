/*
 * Drives the in-level progress bar. SetSliderValues sets the length, then the CalculateProgress
 * coroutine advances a counter once per second, updates the slider and label, and publishes the
 * capped percentage through the static percentComplete that the results screen reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
 
public class DownloadedLevelProgressBarScript : MonoBehaviour
{
    public Slider slider;
    public GameObject thisObject;
    public Text txt;

    private float percentFloat;
    /// <summary>
    /// Static, so it keeps its last value across a scene load until CalculateProgress writes it
    /// again.
    /// </summary>
    public static int percentComplete;
    private float totalZ = 0;
    private float counter = 0;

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

    void Start()
    {
        if (PlayerPrefs.GetInt("showprogressbar") == 0)
        {
            thisObject.SetActive(false);
        }
    }

    public void SetSliderValues(float length)
    {
        // This length is both the slider maximum and the divisor for the percentage, in the same
        // units as counter, which rises by one per second.
        totalZ = slider.maxValue = length;
        slider.value = 0;
    }

    /// <summary>
    /// Runs until stopped. With a length of 40, after 10 seconds counter is 10 and the label shows
    /// 25%; the slider lags one step behind. The percentage is capped at 100, and a length of 0
    /// gives 100 at once because the float division yields infinity.
    /// </summary>
    public IEnumerator CalculateProgress()
    {
        while (true)
        {               
            slider.value = counter;
            yield return new WaitForSeconds(1f);
            counter++;

            percentFloat = Mathf.Min((counter / totalZ) * 100, 100);
            percentComplete = (int)percentFloat;

            txt.text = string.Format("{0}%", percentComplete);
        }
    }
}
