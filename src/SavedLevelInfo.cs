/*
 * Fills one entry of a saved-level list: SetUpDisplay takes a LevelData and writes its name, song,
 * local ID, verified badge, difficulty face and a localized length label onto UI references set in
 * the inspector. The entry keeps a UIPreEditor reference, set through SetPreEditorUI, so a click
 * routed to SetSelectedLevelChoice can report this entry's local ID back to it. Selection is shown
 * only by swapping the background color between selectedColor and unselectedColor.
 */
using UnityEngine.UI;
using UnityEngine;

public class SavedLevelInfo : MonoBehaviour
{

    public Text levelNameText; //Label Text
    public Text musicTxt;
    public Text txt;
    /// <summary>
    /// Shows the verified state; Verfied and NotVerified decide which sprite it displays.
    /// </summary>
    public Image VerifiedImage;
    public Sprite VerifiedYes;
    public Sprite VerifiedNo;

    // DIFFICULTY
    public Image DifficultyFaceImage;
    public Sprite EasyFace;
    public Sprite NormalFace;
    public Sprite HardFace;
    public Sprite VeryHardFace;
    public Sprite EasyGhostFace;
    public Sprite MediumGhostFace;
    public Sprite ExtremeGhostFace;
    public Outline selectionOutline; // when the button is selected
    public Image buttonBackground;
    public Color selectedColor;
    public Color unselectedColor;
    public Button selectionButton;

    /// <summary>
    /// Identifies this entry to the UIPreEditor. SetUpDisplay overwrites it from the level data,
    /// and SetLocalID can set it separately.
    /// </summary>
    private int localID;
    private UIPreEditor preEditorUI; // used so could access this class if needed when in a list of UIPreEditor
   
    /// <summary>
    /// Writes the same text that the first step of SetUpDisplay writes.
    /// </summary>
    public void SetLevelName(string name) //function to set the label text with the level name
    {
        levelNameText.text = name;
    }

    /// <summary>
    /// overrideSprite replaces what the Image shows without changing its own sprite field, so the
    /// badge can be switched back and forth.
    /// </summary>
    public void Verfied()
    {
        VerifiedImage.overrideSprite = VerifiedYes;
        
    }
    public void NotVerified()
    {
        VerifiedImage.overrideSprite = VerifiedNo;
        
    }
    /// <summary>
    /// Each difficulty method swaps only the face sprite; SetUpDisplay maps the rating to the face.
    /// </summary>
    public void isEasy()
    {
        DifficultyFaceImage.overrideSprite = EasyFace;
        
    }
    public void isNormal()
    {
        DifficultyFaceImage.overrideSprite = NormalFace;
        
    }
    public void isHard()
    {
        DifficultyFaceImage.overrideSprite = HardFace;
        
    }
    public void isVeryHard()
    {
        DifficultyFaceImage.overrideSprite = VeryHardFace;
        
    }
    public void isEasyGhost()
    {
        DifficultyFaceImage.overrideSprite = EasyGhostFace;
        
    }
    public void isMediumGhost()
    {
        DifficultyFaceImage.overrideSprite = MediumGhostFace;
        
    }
    public void isExtremeGhost()
    {
        DifficultyFaceImage.overrideSprite = ExtremeGhostFace;
        
    }
    /// <summary>
    /// Despite the parameter name, this writes the song label, musicTxt.
    /// </summary>
    public void SetSongName(string name) //function to set the song text with the level name
    {
        musicTxt.text = name;
    }
    /// <summary>
    /// The PlayerPrefs int under the key English picks the label's language, 0 through 9. A missing
    /// key reads as 0 and gives the first text, and any other value leaves txt unchanged. The key
    /// is read again for each comparison.
    /// </summary>
    public void isMini()
    {
        if(PlayerPrefs.GetInt("English") == 0) // Mini 
        {
            txt.text = "Mini";
        }
        else if (PlayerPrefs.GetInt("English") == 1) // Minusculo
        {
            txt.text = "Minúsculo";
        }
        else if(PlayerPrefs.GetInt("English") == 2) // Minuscule
        {
            txt.text = "Minuscule";
        }
        else if (PlayerPrefs.GetInt("English") == 3) // Italy
        {
            txt.text = "Piccolo";
        }
        else if (PlayerPrefs.GetInt("English") == 4) // Portugal
        {
            txt.text = "Minúsculo";
        }
        else if (PlayerPrefs.GetInt("English") == 5) // Albanian
        {
            txt.text = "I Vockël";
        }
        else if(PlayerPrefs.GetInt("English") == 6) // Portuguese Brasil
        {
            txt.text = "Minúsculo";
        }
        else if(PlayerPrefs.GetInt("English") == 7)
        {
            txt.text = "крошечный";
        }
        else if(PlayerPrefs.GetInt("English") == 8)
        {
            txt.text = "작은";
        }
        else if(PlayerPrefs.GetInt("English") == 9)
        {
            txt.text = "小";
        }

    }
    /// <summary>
    /// Uses the same language selection as isMini, with texts for the short length.
    /// </summary>
    public void isShort()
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
    /// <summary>
    /// Called for length 2; values 0, 1, 4, 5 and 6 all yield the same text.
    /// </summary>
    public void isMedium()
    {
        if (PlayerPrefs.GetInt("English") == 0)
        {
            txt.text = "Normal";
        }
        else if (PlayerPrefs.GetInt("English") == 1)
        {
            txt.text = "Normal";
        }
        else if (PlayerPrefs.GetInt("English") == 2)
        {
            txt.text = "Ordinaire";
        }
        else if (PlayerPrefs.GetInt("English") == 3)
        {
            txt.text = "Normale";
        }
        else if (PlayerPrefs.GetInt("English") == 4)
        {
            txt.text = "Normal";
        }
        else if (PlayerPrefs.GetInt("English") == 5)
        {
            txt.text = "Normal";
        }
        else if (PlayerPrefs.GetInt("English") == 6)
        {
            txt.text = "Normal";
        }
        else if (PlayerPrefs.GetInt("English") == 7)
        {
            txt.text = "Нормальный";
        }
        else if (PlayerPrefs.GetInt("English") == 8)
        {
            txt.text = "표준";
        }
        else if (PlayerPrefs.GetInt("English") == 9)
        {
            txt.text = "正常";
        }
    }
    /// <summary>
    /// Reached from SetUpDisplay for any length other than 0, 1 or 2, and uses the same language
    /// lookup.
    /// </summary>
    public void isLong()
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

    /// <summary>
    /// Pairs with SelectEntry; only the background color changes.
    /// </summary>
    public void DeselectEntry() // Sets back to the unselected color
    {
        buttonBackground.color = unselectedColor;
    }

    public void SelectEntry() // Highlights entry with the selected color
    {
        buttonBackground.color = selectedColor;
    }
    public int GetLocalID()
    {
        return localID;
    }
    public void SetLocalID(int ID)
    {
        localID = ID;
    }
    /// <summary>
    /// Must run before SetSelectedLevelChoice, which calls into this reference.
    /// </summary>
    public void SetPreEditorUI(UIPreEditor ui)
    {
        preEditorUI = ui;
    }
    /// <summary>
    /// Reports localID, so the UIPreEditor receives whatever ID SetUpDisplay or SetLocalID last
    /// set. With no UIPreEditor assigned, the call fails on a null reference.
    /// </summary>
    public void SetSelectedLevelChoice() // Note set method for Button component in inspector: Source belongs to this gameobject and use the below function
    {
        preEditorUI.SetSelectedLevelChoice(localID);
    }
    /// <summary>
    /// Writes the text fields directly rather than through SetLevelName and SetSongName, then picks
    /// the badge, face and length label from the data.
    /// </summary>
    public void SetUpDisplay(LevelData data)
    {
        levelNameText.text = data.GetName();
        musicTxt.text = data.GetSongName();
        // Replaces any ID given earlier through SetLocalID.
        localID = data.GetLocalID();
        // The server flag alone decides the badge.
        bool verified = data.GetServerFlag(); // Verified?
        if (verified == true)
        {
            Verfied();
        }
        else
        {
            NotVerified();
        }
        // Both values are read before the switches, and each switch sends unlisted values,
        // including negatives, to its default branch.
        int _chosenRating = data.GetRating();
        int _chosenLength = data.GetLength();
        switch (_chosenRating)
        {
            case 0: // Easy
                isEasy();
                break;
            case 1: // Normal
                isNormal();
                break;
            case 2: // Hard
                isHard();
                break;
            case 3: // Very Hard
                isVeryHard();
                break;
            case 4: // Easy Ghost
                isEasyGhost();
                break;
            case 5: // Medium Ghost
                isMediumGhost();
                break;
            // Catches 6 and every value outside 0 to 5; for example, a rating of 9 or -1 shows the
            // extreme ghost face.
            default: // Extreme Ghost
                isExtremeGhost();
                break;
        }
        switch (_chosenLength)
        {
            case 0: // Mini
                isMini();
                break;
            case 1: // Short
                isShort();
                break;
            case 2: // Normal
                isMedium();
                break;
            // Any length other than 0, 1 and 2, such as 3 or -1, gets the Long label.
            default: // Long
                isLong();
                break;
        }

    }
}
