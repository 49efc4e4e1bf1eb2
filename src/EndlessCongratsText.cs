/*
 * Shows one of five congratulation messages, chosen at random when the object starts, in the
 * language stored under the English preference key as a value from 0 to 9. The index picks a
 * message block and the language value picks the line of text inside it; the text is set once and
 * not changed again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class EndlessCongratsText : MonoBehaviour
{
    /// <summary>
    /// Label that receives the chosen message.
    /// </summary>
    public Text txt;       // Assign the Text object here in the inspector
    /// <summary>
    /// Which of the five messages is shown, fixed once in Start.
    /// </summary>
    int messageIndex;
    // Use this for initialization
    void Start()
    {
        // Random.Range with int arguments excludes the upper bound, so messageIndex is 0 to 4,
        // each equally likely.
        messageIndex = UnityEngine.Random.Range(0, 5);
        // Message 0 is the same text in every language, so the language value changes nothing here
        // except that values outside 0 to 9 match no branch.
        if (messageIndex == 0)
        {


            // A language value outside 0 to 9 matches no branch and leaves the label's scene text
            // unchanged; the same holds in every message block below.
            if (PlayerPrefs.GetInt("English") == 0)
            {
                txt.text = "GG!";
            }

            else if (PlayerPrefs.GetInt("English") == 1)
            {
                txt.text = "GG!";
            }

            else if (PlayerPrefs.GetInt("English") == 2)
            {
                txt.text = "GG!";
            }

            else if (PlayerPrefs.GetInt("English") == 3)
            {
                txt.text = "GG!";
            }

            else if (PlayerPrefs.GetInt("English") == 4)
            {
                txt.text = "GG!";
            }

            else if (PlayerPrefs.GetInt("English") == 5)
            {
                txt.text = "GG!";
            }

            else if (PlayerPrefs.GetInt("English") == 6)
            {
                txt.text = "GG!";
            }

            else if (PlayerPrefs.GetInt("English") == 7)
            {
                txt.text = "GG!";
            }

            else if (PlayerPrefs.GetInt("English") == 8)
            {
                txt.text = "GG!";
            }

            else if (PlayerPrefs.GetInt("English") == 9)
            {
                txt.text = "GG!";
            }

        }
        // These are separate ifs rather than else-ifs, but messageIndex is set once, so only one
        // block runs.
        if (messageIndex == 1)
        {

            // PlayerPrefs.GetInt returns 0 when the key has never been saved, so a player with no
            // stored language gets the English text of the chosen message.
            if (PlayerPrefs.GetInt("English") == 0)
            {
                txt.text = "Way to go!";
            }

            else if (PlayerPrefs.GetInt("English") == 1)
            {
                txt.text = "Bien Hecho!";
            }

            else if (PlayerPrefs.GetInt("English") == 2)
            {
                txt.text = "Hou la la!";
            }

            else if (PlayerPrefs.GetInt("English") == 3)
            {
                txt.text = "WOW! Ben fatto!";
            }

            else if (PlayerPrefs.GetInt("English") == 4)
            {
                txt.text = "Parabéns!";
            }

            else if (PlayerPrefs.GetInt("English") == 5)
            {
                txt.text = "Të lumtë!";
            }

            else if (PlayerPrefs.GetInt("English") == 6)
            {
                // Values 1 and 6 both give Spanish-language text; in some messages they differ
                // only in wording.
                txt.text = "Bien Hecho!";
            }

            else if (PlayerPrefs.GetInt("English") == 7)
            {
                txt.text = "отлично сработано!";
            }

            else if (PlayerPrefs.GetInt("English") == 8)
            {
                txt.text = "잘 했어!";
            }

            else if (PlayerPrefs.GetInt("English") == 9)
            {
                txt.text = "做得好!";
            }
        }
        // Message 2: the preference is read again for each comparison, always returning the same
        // stored value.
        if (messageIndex == 2)
        {

            if (PlayerPrefs.GetInt("English") == 0)
            {
                txt.text = "WOW! Nice Work!";
            }

            else if (PlayerPrefs.GetInt("English") == 1)
            {
                txt.text = "WOW! Genial!";
            }

            else if (PlayerPrefs.GetInt("English") == 2)
            {
                txt.text = "Bravo!";
            }

            else if (PlayerPrefs.GetInt("English") == 3)
            {
                txt.text = "Ben fatto!";
            }

            else if (PlayerPrefs.GetInt("English") == 4)
            {
                txt.text = "Parabéns!";
            }

            else if (PlayerPrefs.GetInt("English") == 5)
            {
                txt.text = "shume mire!";
            }

            else if (PlayerPrefs.GetInt("English") == 6)
            {
                txt.text = "Buen Trabajo!";
            }

            else if (PlayerPrefs.GetInt("English") == 7)
            {
                txt.text = "отлично!";
            }

            else if (PlayerPrefs.GetInt("English") == 8)
            {
                txt.text = "아주 좋아.!";
            }

            else if (PlayerPrefs.GetInt("English") == 9)
            {
                txt.text = "很好!";
            }
        }
        // Message 3 follows the same language order as the other blocks.
        if (messageIndex == 3)
        {

            if (PlayerPrefs.GetInt("English") == 0)
            {
                txt.text = "Congratulations!";
            }

            else if (PlayerPrefs.GetInt("English") == 1)
            {
                txt.text = "Felicitaciones";
            }

            else if (PlayerPrefs.GetInt("English") == 2)
            {
                txt.text = "Félicitations!";
            }

            else if (PlayerPrefs.GetInt("English") == 3)
            {
                txt.text = "Congratulazioni!";
            }

            else if (PlayerPrefs.GetInt("English") == 4)
            {
                txt.text = "Parabéns!";
            }

            else if (PlayerPrefs.GetInt("English") == 5)
            {
                txt.text = "Shume Mire!";
            }

            else if (PlayerPrefs.GetInt("English") == 6)
            {
                txt.text = "Felicitaciones!";
            }

            else if (PlayerPrefs.GetInt("English") == 7)
            {
                txt.text = "поздравления!";
            }

            else if (PlayerPrefs.GetInt("English") == 8)
            {
                txt.text = "치하!";
            }

            else if (PlayerPrefs.GetInt("English") == 9)
            {
                txt.text = "祝贺!";
            }
        }
        // Message 4 is the last one reachable, since Random.Range never returns 5.
        if (messageIndex == 4)
        {

            if (PlayerPrefs.GetInt("English") == 0)
            {
                txt.text = "Awesome!";
            }

            else if (PlayerPrefs.GetInt("English") == 1)
            {
                txt.text = "Asombroso!";
            }

            else if (PlayerPrefs.GetInt("English") == 2)
            {
                txt.text = "Félicitations!";
            }

            else if (PlayerPrefs.GetInt("English") == 3)
            {
                txt.text = "Congratulazioni!";
            }

            else if (PlayerPrefs.GetInt("English") == 4)
            {
                txt.text = "Bom Trabalho!";
            }

            else if (PlayerPrefs.GetInt("English") == 5)
            {
                txt.text = "Super!";
            }

            else if (PlayerPrefs.GetInt("English") == 6)
            {
                txt.text = "Increíble!";
            }

            else if (PlayerPrefs.GetInt("English") == 7)
            {
                txt.text = "супер!";
            }

            else if (PlayerPrefs.GetInt("English") == 8)
            {
                txt.text = "감독자!";
            }

            else if (PlayerPrefs.GetInt("English") == 9)
            {
                txt.text = "超!";
            }
        }
    }

}
