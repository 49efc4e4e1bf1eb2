/*
 * Sets the label to Wave 15 when level 8's static flag is set; otherwise the text stays as it is.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LastWaveText : MonoBehaviour
{
    public Text txt;

    // Use this for initialization
    void Start()
    {

        if (Level8Script.Level8Bool)
        {
            txt.text = "Wave 15";
        }
    }
}
