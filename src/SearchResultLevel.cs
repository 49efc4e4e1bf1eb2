/*
 * Shows one level as a row in the level list screens and keeps its details for later actions.
 * SetResultData fills the fields and texts, deserializes the level string into a LevelData object
 * and writes the server's values onto it, then clears all owning-menu references, so the caller
 * must set the right reference after it. The row's button goes through DetermineButtonAction,
 * which either downloads the level through ServerManager or opens the level profile on whichever
 * owner is set. UpdateDisplay refreshes the row after changes and hands back the localized length
 * label, which is picked by the PlayerPrefs key "English" holding an index from 0 to 9.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SearchResultLevel : MonoBehaviour
{
    // Information related to the level instance
    int ID;
    string title;
    string username;

    /// <summary>
    /// Length category: 0 mini, 1 short, 2 medium, and any other value long, as mapped by the
    /// switches in SetResultData and UpdateDisplay.
    /// </summary>
    int length;
	string description;
    string songName;
    /// <summary>
    /// Difficulty index; UpdateDisplay uses it to pick the icon from the owning menu or from the
    /// mini profile's icon array.
    /// </summary>
    int rating;
    LevelData levelData;
	/// <summary>
	/// Serialized form of levelData, rewritten from levelData after a successful download so the
	/// stored string includes the server values set in SetResultData.
	/// </summary>
	string levelDataString;

	int downloads;
	int likes;
	int version;
	bool isFeatured;

    // UI fields for levels at the global level select screen
    [SerializeField]
    Text titleText;
    [SerializeField]
    Text usernameText;
    [SerializeField]
    Text lengthText;
    [SerializeField]
    Image difficultyImage;
    [SerializeField]
    Text songText;
	[SerializeField]
	Text downloadsText;
	[SerializeField]
	Text likesText;
	[SerializeField]
	Text versionText;
    [SerializeField]
    Image actionButtonIcon;

    /// <summary>
    /// True makes the action button open the profile and show openIcon; false makes it download and
    /// show downloadIcon.
    /// </summary>
    bool hasBeenDownloaded;
	[SerializeField]
	Sprite downloadIcon;
	[SerializeField]
	Sprite openIcon;
    
    /// <summary>
    /// The set owner decides where profile requests go, and SetResultData resets all four to null.
    /// </summary>
    SearchMainMenu searchMenu;
    RecentlyDownloadedMainMenu recentlyDownloadedMenu;
    FeaturedMainMenu featuredMenu;
    MiniProfile miniProfile;

    /// <summary>
    /// Set all of the information for a level result for the level selection screen
    /// </summary>
    /// <param name="id"> Level ID </param>
    /// <param name="name"> Level name </param>
    /// <param name="songName"> Song that the level uses </param>
    /// <param name="length"> Length of the level </param>
    /// <param name="description"> Level's description </param>
    /// <param name="rating"> Level difficulty </param>
    /// <param name="levelData"> Serialized data for the level </param>
    public void SetResultData(int id, string name, string username, int length, int rating, Sprite difficultyIcon, string description, string levelData, int downloads, int likes, int version, bool featured, string songName, bool hasBeenDownloaded)
    {
        ID = id;

		this.length = length;

		title = name;
		titleText.text = title;
		isFeatured = featured;

        this.rating = rating;
        this.username = username;
        usernameText.text = this.username;

        difficultyImage.overrideSprite = difficultyIcon;

        this.description = description;
        this.songName = songName;
        songText.text = this.songName;

		levelDataString = levelData;
        // Deserialized before the setters below, so the server's ID, username, version, likes,
        // downloads and featured flag override whatever the string held.
        this.levelData = ConversionUtility.DeserializeFromString<LevelData>(levelDataString);
		this.downloads = downloads;
		downloadsText.text = this.downloads.ToString();
		this.likes = likes;
		likesText.text = this.likes.ToString();
		this.version = version;
		versionText.text = $"Version #{this.version}";
        // For example, length 2 with language index 0 shows "Normal", while 5 or -1 fall to the
        // default and get the long label.
        switch (length)
        {
            case 0:
                isMini();
                break;
            case 1:
                isShort();
                break;
            case 2:
                isMedium();
                break;
            default:
                isLong();
                break;
        }

		// Set all level data
		this.levelData.SetServerID(ID);
        this.levelData.SetUsername(username);
		this.levelData.SetVersion(this.version);
		this.levelData.SetLoves(this.likes);
		this.levelData.SetDownloads(this.downloads);
		this.levelData.SetFeaturedFlag(featured);
        this.hasBeenDownloaded = hasBeenDownloaded;
        actionButtonIcon.overrideSprite = this.hasBeenDownloaded ? openIcon : downloadIcon;

        // Cleared so a reused row keeps no earlier owner; the caller sets the matching reference
        // after this call.
        searchMenu = null;
        recentlyDownloadedMenu = null;
        featuredMenu = null;
        miniProfile = null;
    }

    public void SetSearchMenuReference(SearchMainMenu menu)
    {
        searchMenu = menu;
    }

    public void SetRecentlyDownloadedMenuReference(RecentlyDownloadedMainMenu menu)
    {
        recentlyDownloadedMenu = menu;
    }

    public void SetFeaturedMenuReference(FeaturedMainMenu menu)
    {
        featuredMenu = menu;
    }

    public MiniProfile GetMiniProfileReference()
    {
        return miniProfile;
    }

    public void SetMiniProfileReference(MiniProfile profile)
    {
        miniProfile = profile;
    }

    /// <summary>
    /// Button handler: its first press downloads, and once hasBeenDownloaded is true it opens the
    /// level profile.
    /// </summary>
    public void DetermineButtonAction()
    {
        if (!hasBeenDownloaded)
        {
            DownloadLevel();
        }
        else
        {
            OpenLevelProfile();
        }
    }

    void DownloadLevel()
    {
        // The result picks the branch below and then becomes hasBeenDownloaded, so a failed
        // download keeps the download icon and the next press tries again.
        bool result = ServerManager.Instance.DownloadLevel(ID);

        // On success the level is stored as a string made from levelData, which carries the server
        // values written in SetResultData.
        if (result)
        {
			// Reserialize the level data
			levelDataString = ConversionUtility.SerializeToString<LevelData>(levelData);

            // Add level to download lists
            GameManager.Instance.AddLevelToDownloadLists(ID, levelDataString);
        }
        else
        {
            // All DialogManager state is set before the DialogBox scene is loaded on top of the
            // current one; with the decision flag off and every callback null, the dialog carries
            // only the no-connection message and no actions.
            DialogManager.Instance.SetDecisionFlag(false);
            DialogManager.Instance.SetNotification(StatusMessages.NoServerConnectionFunc());
            DialogManager.Instance.SetDialogActions(null, null, null);
            SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
        }

        hasBeenDownloaded = result;
        actionButtonIcon.overrideSprite = hasBeenDownloaded ? openIcon : downloadIcon;
    }

    void OpenLevelProfile()
    {
        // The search menu wins and returns early; otherwise the recently downloaded menu is
        // called, and a set mini profile is called as well, so both can open. The featured menu is
        // not checked here, and the counts are passed as strings.
        if (searchMenu != null)
        {
            searchMenu.OpenLevelProfile(ID, title, username, length, rating, description, songName, downloads.ToString(), likes.ToString(), version.ToString(), isFeatured, levelData, this);
            return;
        }
        else if (recentlyDownloadedMenu != null)
        {
            recentlyDownloadedMenu.OpenLevelProfile(ID, title, username, length, rating, description, songName, downloads.ToString(), likes.ToString(), version.ToString(), isFeatured, levelData, this);
        }

        if (miniProfile != null)
        {
            miniProfile.OpenLevelProfile(ID, title, username, length, rating, description, songName, downloads.ToString(), likes.ToString(), version.ToString(), isFeatured, levelData, this);
        }
    }

    public void OpenMiniProfile()
    {
        // Same order as OpenLevelProfile, except that the featured menu is the second owner and
        // can be called after the recently downloaded menu; the mini profile is not used here.
        if (searchMenu != null)
        {
            searchMenu.OpenMiniProfile(username);
            return;
        }
        else if (recentlyDownloadedMenu != null)
        {
            recentlyDownloadedMenu.OpenMiniProfile(username);
        }

        if (featuredMenu != null)
        {
            featuredMenu.OpenMiniProfile(username);
        }
    }

    /// <summary>
    /// Refreshes the row after the level's details change; description, username, featured flag and
    /// levelData are left as they were. The length label picked by the switch is returned through
    /// newLengthText.
    /// </summary>
    public void UpdateDisplay(string levelName, string songName, int rating, int length, int downloads, int loves, int version, out string newLengthText)
    {
        // Update the search result with all of the currently available information
        this.title = levelName;
        titleText.text = levelName;

        this.length = length;

        this.rating = rating;

        this.songName = songName;
        songText.text = songName;

        this.downloads = downloads;
        downloadsText.text = this.downloads.ToString();

        this.likes = loves;
        likesText.text = this.likes.ToString();

        this.version = version;
        versionText.text = $"Version #{version.ToString()}";


        switch (length)
        {
            case 0:
                isMini();
                break;
            case 1:
                isShort();
                break;
            case 2:
                isMedium();
                break;
            default:
                isLong();
                break;
        }

        // Read after the switch so the caller gets the label just chosen, such as "Short" for
        // length 1 with language index 0; a language index outside 0 to 9 leaves the earlier label
        // here.
        newLengthText = lengthText.text;

        // Uses the search menu's icon when it is set, otherwise the recently downloaded menu's, and
        // for a row of a player's level list the mini profile's.
        difficultyImage.overrideSprite = searchMenu != null ? searchMenu.GetDifficultyIcon(rating) : recentlyDownloadedMenu != null ? recentlyDownloadedMenu.GetDifficultyIcon(rating) : miniProfile.difficultyIcons[rating];
    }

    /// <summary>
    /// Sets the label from the language index stored under the PlayerPrefs key "English", where
    /// index 0 gives the English label; a missing key reads as 0, and any index outside 0 to 9
    /// leaves the text unchanged.
    /// </summary>
    public void isMini()
    {
        if (PlayerPrefs.GetInt("English") == 0)
        {
            lengthText.text = "Mini";
        }
        else if (PlayerPrefs.GetInt("English") == 1)
        {
            lengthText.text = "Minúsculo";
        }
        else if (PlayerPrefs.GetInt("English") == 2)
        {
            lengthText.text = "Minuscule";
        }
        else if (PlayerPrefs.GetInt("English") == 3)
        {
            lengthText.text = "Piccolo";
        }
        else if (PlayerPrefs.GetInt("English") == 4)
        {
            lengthText.text = "Minúsculo";
        }
        else if (PlayerPrefs.GetInt("English") == 5)
        {
            lengthText.text = "I Vockël";
        }
        else if (PlayerPrefs.GetInt("English") == 6)
        {
            lengthText.text = "Minúsculo";
        }
        else if (PlayerPrefs.GetInt("English") == 7)
        {
            lengthText.text = "крошечный";
        }
        else if (PlayerPrefs.GetInt("English") == 8)
        {
            lengthText.text = "작은";
        }
        else if (PlayerPrefs.GetInt("English") == 9)
        {
            lengthText.text = "小";
        }

    }

    /// <summary>
    /// Same language lookup as isMini, used for length 1.
    /// </summary>
    public void isShort()
    {
        if (PlayerPrefs.GetInt("English") == 0)
        {
            lengthText.text = "Short";
        }
        else if (PlayerPrefs.GetInt("English") == 1)
        {
            lengthText.text = "Corto";
        }
        else if (PlayerPrefs.GetInt("English") == 2)
        {
            lengthText.text = "Court";
        }
        else if (PlayerPrefs.GetInt("English") == 3)
        {
            lengthText.text = "Corto";
        }
        else if (PlayerPrefs.GetInt("English") == 4)
        {
            lengthText.text = "Baixo";
        }
        else if (PlayerPrefs.GetInt("English") == 5)
        {
            lengthText.text = "I Shkurt";
        }
        else if (PlayerPrefs.GetInt("English") == 6)
        {
            lengthText.text = "Corto";
        }
        else if (PlayerPrefs.GetInt("English") == 7)
        {
            lengthText.text = "короткий";
        }
        else if (PlayerPrefs.GetInt("English") == 8)
        {
            lengthText.text = "짧은";
        }
        else if (PlayerPrefs.GetInt("English") == 9)
        {
            lengthText.text = "短";
        }


    }

    /// <summary>
    /// Same language lookup as isMini, used for length 2; index 0 shows "Normal".
    /// </summary>
    public void isMedium()
    {
        if (PlayerPrefs.GetInt("English") == 0)
        {
            lengthText.text = "Normal";
        }
        else if (PlayerPrefs.GetInt("English") == 1)
        {
            lengthText.text = "Normal";
        }
        else if (PlayerPrefs.GetInt("English") == 2)
        {
            lengthText.text = "Ordinaire";
        }
        else if (PlayerPrefs.GetInt("English") == 3)
        {
            lengthText.text = "Normale";
        }
        else if (PlayerPrefs.GetInt("English") == 4)
        {
            lengthText.text = "Normal";
        }
        else if (PlayerPrefs.GetInt("English") == 5)
        {
            lengthText.text = "Normal";
        }
        else if (PlayerPrefs.GetInt("English") == 6)
        {
            lengthText.text = "Normal";
        }
        else if (PlayerPrefs.GetInt("English") == 7)
        {
            lengthText.text = "Нормальный";
        }
        else if (PlayerPrefs.GetInt("English") == 8)
        {
            lengthText.text = "표준";
        }
        else if (PlayerPrefs.GetInt("English") == 9)
        {
            lengthText.text = "正常";
        }

    }

    /// <summary>
    /// Same language lookup as isMini, used for every length other than 0, 1 and 2.
    /// </summary>
    public void isLong()
    {
        if (PlayerPrefs.GetInt("English") == 0)
        {
            lengthText.text = "Long";
        }
        else if (PlayerPrefs.GetInt("English") == 1)
        {
            lengthText.text = "Largo";
        }
        else if (PlayerPrefs.GetInt("English") == 2)
        {
            lengthText.text = "Longue";
        }
        else if (PlayerPrefs.GetInt("English") == 3)
        {
            lengthText.text = "Lungo";
        }
        else if (PlayerPrefs.GetInt("English") == 4)
        {
            lengthText.text = "Longo";
        }
        else if (PlayerPrefs.GetInt("English") == 5)
        {
            lengthText.text = "Gjatë";
        }
        else if (PlayerPrefs.GetInt("English") == 6)
        {
            lengthText.text = "Largo";
        }
        else if (PlayerPrefs.GetInt("English") == 7)
        {
            lengthText.text = "Длинный";
        }
        else if (PlayerPrefs.GetInt("English") == 8)
        {
            lengthText.text = "긴";
        }
        else if (PlayerPrefs.GetInt("English") == 9)
        {
            lengthText.text = "长";
        }

    }
}
