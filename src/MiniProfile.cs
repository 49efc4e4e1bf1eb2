/*
 * Shows a compact profile for another user and lets the viewer page through that user's uploaded
 * levels. InitializeIcons must run first, because it caches the Image components and the grid's
 * starting Y that the other methods write to. FillInProfileFields fills the stats, cosmetics and
 * link buttons. GetUserLevels then asks ServerManager for the user's levels, and
 * DisplayUserLevels, GoToResultsPage and DisplayParticularResultsPage draw one page at a time from
 * the shared levelResults list. Cache/RestoreUserPageValues keep the page position in
 * ServerManager so that ResetUserLevelsDisplay can rebuild the same page later and hand back the
 * entry for a chosen level.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MiniProfile : MonoBehaviour
{
    public Text usernameText;
    public Text idText;
    public Text expText;
    public Text secretKeysText;
    public Text demonKeysText;
    public Text unlockedCharactersText;
    public Text levelsFeaturedText;
    public Text levelsInSpotlightText;
    public Text trophiesObtainedText;
    public Text ghostLevelsCompletedText;
    public CustomizeCharacterPref characterPref;
    public CustomizeFlagsPref flagPref;
    public CustomizePetsPref petPref;
    public CustomizeCharacterBoardPref boardPref;
    public CustomizeCharacterJetpackPref jetpackPref;
    public CustomizeCharacterFlyingCarPref carPref;
    public CustomizeCharacterSpaceshipPref spaceshipPref;
    public CustomizeCharacterPref characterOutlinePref;
    public CustomizeCharacterBoardPref boardOutlinePref;
    public CustomizeCharacterJetpackPref jetpackOutlinePref;
    public CustomizeCharacterFlyingCarPref carOutlinePref;
    public CustomizeCharacterSpaceshipPref spaceshipOutlinePref;
    /// <summary>
    /// Found on this same GameObject in InitializeIcons; supplies the single color shared by all
    /// five outline images.
    /// </summary>
    private OutlineColorImageNumber outlineColorPref;
    private Image character;
    private Image flag;
    private Image pet;
    private Image board;
    private Image jetpack;
    private Image car;
    private Image spaceship;
    private Image characterOutline;
    private Image boardOutline;
    private Image jetpackOutline;
    private Image carOutline;
    private Image spaceshipOutline;

    private string twitchLink;
    private string youtubeLink;
    private string twitterLink;
    private string instagramLink;
    public Button twitchButton;
    public Button youtubeButton;
    public Button twitterButton;
    public Button instagramButton;

    public GameObject profileContents;
    public GameObject userLevelsSectionContainer;
    public GameObject userLevelsSectionSpinner;
    public GameObject userLevelsSectionGrid;
    public GameObject userLevelsSectionLeftButton;
    public GameObject userLevelsSectionRightButton;
    public Text userLevelsSectionPageText;

    public GameObject levelSearchResultPrefab;
    public Sprite[] difficultyIcons;

    [SerializeField]
    private SearchMainMenu searchMenu;
    [SerializeField]
    private RecentlyDownloadedMainMenu recentlyDownloadedMenu;
    [SerializeField]
    private FeaturedMainMenu featuredMenu;

    /// <summary>
    /// World-space Y of the level grid, captured in InitializeIcons; each redraw moves the grid
    /// back here so a new page starts scrolled to the top.
    /// </summary>
    private float scrollRectOriginalY;

    // stores total number of results from the online query
    private int totalNumResults;

    // stores the number of pages for the results
    private int numResultsPages;

    public int numResultsPerPage;
    /// <summary>
    /// Flat copy of the user's level dictionary, in the dictionary's enumeration order; page N
    /// reads the slice starting at (N - 1) * numResultsPerPage.
    /// </summary>
    private List<KeyValuePair<int, ServerManager.ServerLevelData>> levelResults = new List<KeyValuePair<int, ServerManager.ServerLevelData>>();

    /// <summary>
    /// One-based page number; it runs from 1 to numResultsPages.
    /// </summary>
    private int currentResultPage;

    // level profile object
    public GameObject userLevelProfile;

    /// <summary>
    /// While true, DisplayParticularResultsPage records the entry whose level ID equals
    /// chosenLevelID; ResetUserLevelsDisplay sets it only for a single redraw.
    /// </summary>
    private bool gettingChosenLevelEntry = false;
    private SearchResultLevel chosenLevelEntry;
    private int chosenLevelID;

    /// <summary>
    /// Must run before FillInProfileFields, which writes to these cached Images and would hit null
    /// fields otherwise.
    /// </summary>
    public void InitializeIcons()
    {
        scrollRectOriginalY = userLevelsSectionGrid.transform.position.y;

        outlineColorPref = GetComponent<OutlineColorImageNumber>();

        // Each Image lives on the same GameObject as the pref component that supplies its sprites.
        character = characterPref.GetComponent<Image>();
        flag = flagPref.GetComponent<Image>();
        pet = petPref.GetComponent<Image>();
        board = boardPref.GetComponent<Image>();
        jetpack = jetpackPref.GetComponent<Image>();
        car = carPref.GetComponent<Image>();
        spaceship = spaceshipPref.GetComponent<Image>();

        characterOutline = characterOutlinePref.GetComponent<Image>();
        boardOutline = boardOutlinePref.GetComponent<Image>();
        jetpackOutline = jetpackOutlinePref.GetComponent<Image>();
        carOutline = carOutlinePref.GetComponent<Image>();
        spaceshipOutline = spaceshipOutlinePref.GetComponent<Image>();
    }

    /// <summary>
    /// Stats, cosmetics and the four social links come from the given account. A button stays
    /// non-interactable when its link is null or empty.
    /// </summary>
    public void FillInProfileFields(AS_AccountInfo accountInfo)
    {
        // The Username text written here is what GetUserLevels later sends to the server, so this
        // fill must happen before a level lookup.
        usernameText.text = AS_MySQLFieldMethods.GetFieldValue(accountInfo, "Username");
        idText.text = string.Format("ID: {0}", AS_MySQLFieldMethods.GetFieldValue(accountInfo, "ID"));
        expText.text = AS_MySQLFieldMethods.GetFieldValue(accountInfo, "EXP");
        secretKeysText.text = AS_MySQLFieldMethods.GetFieldValue(accountInfo, "SecretKeys");
        demonKeysText.text = AS_MySQLFieldMethods.GetFieldValue(accountInfo, "DemonKeys");
        unlockedCharactersText.text = AS_MySQLFieldMethods.GetFieldValue(accountInfo, "CharactersUnlocked");
        trophiesObtainedText.text = AS_MySQLFieldMethods.GetFieldValue(accountInfo, "TrophiesObtained");
        levelsFeaturedText.text = AS_MySQLFieldMethods.GetFieldValue(accountInfo, "LevelsFeatured");
        levelsInSpotlightText.text = AS_MySQLFieldMethods.GetFieldValue(accountInfo, "LevelsInSpotlight");
        ghostLevelsCompletedText.text = AS_MySQLFieldMethods.GetFieldValue(accountInfo, "GhostLevelsCompleted");

        twitchLink = AS_MySQLFieldMethods.GetFieldValue(accountInfo, "TwitchLink");
        twitchButton.interactable = !string.IsNullOrEmpty(twitchLink);

        twitterLink = AS_MySQLFieldMethods.GetFieldValue(accountInfo, "TwitterLink");
        twitterButton.interactable = !string.IsNullOrEmpty(twitterLink);

        youtubeLink = AS_MySQLFieldMethods.GetFieldValue(accountInfo, "YouTubeLink");
        youtubeButton.interactable = !string.IsNullOrEmpty(youtubeLink);

        instagramLink = AS_MySQLFieldMethods.GetFieldValue(accountInfo, "InstagramLink");
        instagramButton.interactable = !string.IsNullOrEmpty(instagramLink);

        // The base image and its outline image take the same choice index from the two pref
        // components, so each layer picks its sprite from its own set.
        character.overrideSprite = characterPref.GetCharacter(accountInfo.customInfo.characterChoice);
        characterOutline.overrideSprite = characterOutlinePref.GetCharacter(accountInfo.customInfo.characterChoice);

        flag.overrideSprite = flagPref.GetFlag(accountInfo.customInfo.flagChoice);

        pet.overrideSprite = petPref.GetPet(accountInfo.customInfo.petChoice);

        board.overrideSprite = boardPref.GetBoard(accountInfo.customInfo.boardChoice);
        boardOutline.overrideSprite = boardOutlinePref.GetBoard(accountInfo.customInfo.boardChoice);

        jetpack.overrideSprite = jetpackPref.GetJetpack(accountInfo.customInfo.jetpackChoice);
        jetpackOutline.overrideSprite = jetpackOutlinePref.GetJetpack(accountInfo.customInfo.jetpackChoice);

        car.overrideSprite = carPref.GetCar(accountInfo.customInfo.carChoice);
        carOutline.overrideSprite = carOutlinePref.GetCar(accountInfo.customInfo.carChoice);

        spaceship.overrideSprite = spaceshipPref.GetSpaceship(accountInfo.customInfo.spaceshipChoice);
        spaceshipOutline.overrideSprite = spaceshipOutlinePref.GetSpaceship(accountInfo.customInfo.spaceshipChoice);

        // Flag and pet have no outline image; the other five outlines all receive one color from
        // outlineColorChoice.
        characterOutline.color = spaceshipOutline.color = carOutline.color = jetpackOutline.color = boardOutline.color = outlineColorPref.GetColor(accountInfo.customInfo.outlineColorChoice);
    }

    public void GoToTwitchChannel()
    {
        OpenWebLink(twitchLink);
    }

    public void GoToYoutubeChannel()
    {
        OpenWebLink(youtubeLink);
    }

    public void GoToTwitterPage()
    {
        OpenWebLink(twitterLink);
    }

    public void GoToInstagramPage()
    {
        OpenWebLink(instagramLink);
    }

    // opens a profile link only when it is an http or https web address
    private static void OpenWebLink(string link)
    {
        if (string.IsNullOrEmpty(link))
            return;

        Uri uri;
        if (!Uri.TryCreate(link, UriKind.Absolute, out uri) && !Uri.TryCreate("http://" + link, UriKind.Absolute, out uri))
            return;

        if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
        {
            Application.OpenURL(uri.AbsoluteUri);
        }
    }

    /// <summary>
    /// Hides the profile and level views and starts an asynchronous fetch. The spinner stays
    /// visible until ServerManager calls DisplayUserLevels. When more than one menu reference is
    /// set, every matching branch runs, and the flag value from the last one wins.
    /// </summary>
    public void GetUserLevels()
    {
        userLevelProfile.SetActive(false);

        profileContents.SetActive(false);

        if (searchMenu != null)
        {
            searchMenu.HideMainUI();

            // Only the search menu marks this profile as coming from searched users; the other two
            // menus clear the flag.
            ManagerBehaviour<GameManager>.Instance.SetProfileFromSearchedUsersFlag(true);
        }

        if (recentlyDownloadedMenu != null)
        {
            recentlyDownloadedMenu.HideMainUI();

            ManagerBehaviour<GameManager>.Instance.SetProfileFromSearchedUsersFlag(false);
        }

        if (featuredMenu != null)
        {
            featuredMenu.HideMainUI();

            ManagerBehaviour<GameManager>.Instance.SetProfileFromSearchedUsersFlag(false);
        }

        userLevelsSectionSpinner.SetActive(true);
        ManagerBehaviour<ServerManager>.Instance.GetUserLevels(usernameText.text, DisplayUserLevels);
    }

    private void DisplayUserLevels(Dictionary<int, ServerManager.ServerLevelData> userLevels)
    {
        // Each child is unparented before Destroy because Destroy only takes effect at the end of
        // the frame; if the child stayed attached, childCount would never fall and the loop would
        // not end.
        while (userLevelsSectionGrid.transform.childCount > 0)
        {
            GameObject childSearchLevelResult = userLevelsSectionGrid.transform.GetChild(0).gameObject;
            childSearchLevelResult.transform.SetParent(null);
            Destroy(childSearchLevelResult);
        }

        userLevelsSectionGrid.transform.position = new Vector3(userLevelsSectionGrid.transform.position.x, scrollRectOriginalY, userLevelsSectionGrid.transform.position.z);

        // On a null result the spinner is hidden, but the container stays inactive, so nothing is
        // shown.
        userLevelsSectionSpinner.SetActive(false);

        if(userLevels != null)
        {
            userLevelsSectionGrid.transform.position = new Vector3(userLevelsSectionGrid.transform.position.x, scrollRectOriginalY, userLevelsSectionGrid.transform.position.z);

            // gets the entire number of result for the search page
            totalNumResults = userLevels.Count;

            // gets the number of pages to display all those search records
            numResultsPages = totalNumResults / numResultsPerPage + (totalNumResults % numResultsPerPage == 0 ? 0 : 1);

            if (numResultsPages <= 0)
                numResultsPages = 1;

            currentResultPage = 1;

            // disables left / right buttons if there is only one page to display
            userLevelsSectionLeftButton.SetActive(numResultsPages > 1);

            // disables left / right buttons if there is only one page to display
            userLevelsSectionRightButton.SetActive(numResultsPages > 1);

            levelResults.Clear();
            // Replaces the list with the new dictionary; the paging methods read this list later,
            // not the dictionary.
            levelResults = userLevels.ToList();

            // Builds only the first page. With a single page every result fits, so totalNumResults
            // is used; otherwise exactly one full page is drawn.
            int numLevelsToDisplay = numResultsPages > 1 ? numResultsPerPage : totalNumResults;
            for (int i = 0; i < numLevelsToDisplay; i++)
            {
                KeyValuePair<int, ServerManager.ServerLevelData> kvp = levelResults[i];
                ServerManager.ServerLevelData levelData = kvp.Value;

                GameObject searchLevelGO = Instantiate(levelSearchResultPrefab);

                SearchResultLevel resultLevel = searchLevelGO.GetComponent<SearchResultLevel>();

                // if this is a download page, set the ischecked to true
                bool isChecked = ManagerBehaviour<GameManager>.Instance.HasDownloadedLevel(levelData.ID);

                // Rating indexes difficultyIcons, so it must lie within that array. The featured
                // argument is true if the level was ever featured or in the spotlight, now or
                // before.
                resultLevel.SetResultData(levelData.ID, levelData.Name, levelData.Username, levelData.Length, levelData.Rating, difficultyIcons[levelData.Rating], levelData.Description, levelData.LevelData, levelData.Downloads, levelData.Likes, levelData.Version, (levelData.CurrentlyFeatured || levelData.PreviouslyFeatured || levelData.CurrentlyInSpotlight || levelData.PreviouslyInSpotlight), levelData.SongName, isChecked);
                // The back-reference lets the row call OpenLevelProfile on this component.
                resultLevel.SetMiniProfileReference(this);

                searchLevelGO.transform.SetParent(userLevelsSectionGrid.transform);
                // Resets the scale after reparenting so that the grid's own scale does not shrink
                // or stretch the row.
                searchLevelGO.transform.localScale = Vector3.one;
            }

            userLevelsSectionPageText.text = string.Format("{0} / {1}", currentResultPage, numResultsPages);
            userLevelsSectionPageText.gameObject.SetActive(true);

            userLevelsSectionContainer.SetActive(true);
        }
    }

    /// <summary>
    /// Moves by direction and wraps at both ends. With 3 pages, page 1 with -1 goes to page 3, and
    /// page 3 with +1 goes to page 1. Any other move simply adds direction.
    /// </summary>
    public void GoToResultsPage(int direction)
    {
        userLevelsSectionSpinner.SetActive(false);

        // past the first page, go to last
        if (currentResultPage == 1 && direction < 0)
        {
            currentResultPage = numResultsPages;
        }
        // past last page, go to first
        else if (currentResultPage == numResultsPages && direction > 0)
        {
            currentResultPage = 1;
        }
        else
        {
            currentResultPage += direction;
        }

        DisplayParticularResultsPage();
    }

    /// <summary>
    /// Redraws the currentResultPage slice of levelResults. Unlike DisplayUserLevels, it updates
    /// only the page text and leaves the arrow buttons and container visibility as they are.
    /// </summary>
    private void DisplayParticularResultsPage()
    {
        while (userLevelsSectionGrid.transform.childCount > 0)
        {
            GameObject childSearchLevelResult = userLevelsSectionGrid.transform.GetChild(0).gameObject;
            childSearchLevelResult.transform.SetParent(null);
            Destroy(childSearchLevelResult);
        }

        userLevelsSectionGrid.transform.position = new Vector3(userLevelsSectionGrid.transform.position.x, scrollRectOriginalY, userLevelsSectionGrid.transform.position.z);

        // depending on what page the user is on, get the starting index of the data
        int resultIndex = (currentResultPage - 1) * numResultsPerPage;

        // gets the total number of data to display in a single page of search results - this will always be numResultsPerPage except for the last page
        int numResultsToShow = resultIndex + numResultsPerPage <= levelResults.Count ? numResultsPerPage : levelResults.Count - resultIndex;

        // display
        for (int endIndex = resultIndex + numResultsToShow, n = resultIndex; n < endIndex; n++)
        {
            KeyValuePair<int, ServerManager.ServerLevelData> kvp = levelResults[n];
            ServerManager.ServerLevelData levelData = kvp.Value;

            GameObject searchLevelGO = Instantiate(levelSearchResultPrefab);

            SearchResultLevel resultLevel = searchLevelGO.GetComponent<SearchResultLevel>();

            // if this is a download page, set the ischecked to true
            bool isChecked = ManagerBehaviour<GameManager>.Instance.HasDownloadedLevel(levelData.ID);

            resultLevel.SetResultData(levelData.ID, levelData.Name, levelData.Username, levelData.Length, levelData.Rating, difficultyIcons[levelData.Rating], levelData.Description, levelData.LevelData, levelData.Downloads, levelData.Likes, levelData.Version, (levelData.CurrentlyFeatured || levelData.PreviouslyFeatured || levelData.CurrentlyInSpotlight || levelData.PreviouslyInSpotlight), levelData.SongName, isChecked);
            resultLevel.SetMiniProfileReference(this);

            // Matches only rows on this page; if the chosen ID is elsewhere, chosenLevelEntry
            // keeps whatever it held before.
            if(gettingChosenLevelEntry && chosenLevelID == levelData.ID)
            {
                chosenLevelEntry = resultLevel;
                gettingChosenLevelEntry = false;
            }

            searchLevelGO.transform.SetParent(userLevelsSectionGrid.transform);
            searchLevelGO.transform.localScale = Vector3.one;
        }

        userLevelsSectionPageText.text = string.Format("{0} / {1}", currentResultPage, numResultsPages);
    }

    /// <summary>
    /// Swaps the level list for the LevelProfile panel; GoBackToUserLevels reverses the swap.
    /// </summary>
    public void OpenLevelProfile(int ID, string title, string username, int length, int rating, string description, string songName, string downloads, string likes, string version, bool featured, LevelData levelData, SearchResultLevel levelSearchResult)
    {
        userLevelsSectionContainer.SetActive(false);

        userLevelProfile.SetActive(true);
        userLevelProfile.GetComponent<LevelProfile>().FillProfileDetails(ID, title, username, length, rating, description, songName, downloads, likes, version, featured, levelData, levelSearchResult);
    }

    public void GoBackToUserLevels()
    {
        userLevelProfile.SetActive(false);
        profileContents.SetActive(false);

        userLevelsSectionContainer.SetActive(true);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Closes the level profile on the first menu reference found, in the order search, recently
    /// downloaded, featured. It then refills the fields from the first entry of ServerManager's
    /// stored user search, which must hold at least one user.
    /// </summary>
    public void GoBackToUserProfile()
    {
        if (searchMenu != null)
        {
            searchMenu.CloseLevelProfile();
        }
        else if(recentlyDownloadedMenu != null)
        {
            recentlyDownloadedMenu.CloseLevelProfile();
        }
        else if (featuredMenu != null)
        {
            featuredMenu.CloseLevelProfile();
        }

        // reoopen the total profile contents
        Dictionary<int, AS_AccountInfo> userDictionary = ManagerBehaviour<ServerManager>.Instance.GetUserSearchResults();
        List<KeyValuePair<int, AS_AccountInfo>> userListFound = userDictionary.ToList();
        FillInProfileFields(userListFound[0].Value);

        userLevelsSectionContainer.SetActive(false);
        profileContents.SetActive(true);
    }

    /// <summary>
    /// Saves the page position in ServerManager; RestoreUserPageValues reads it back as [current
    /// page, page count].
    /// </summary>
    public void CacheUserPageValues()
    {
        ManagerBehaviour<ServerManager>.Instance.SetUserPageValues(currentResultPage, numResultsPages);
    }

    public void RestoreUserPageValues()
    {
        int[] cachedValues = ManagerBehaviour<ServerManager>.Instance.GetUserPageValues();
        currentResultPage = cachedValues[0];
        numResultsPages = cachedValues[1];
    }

    /// <summary>
    /// Rebuilds the list from the levels ServerManager kept from the last fetch, returns to the
    /// cached page, and returns that page's row for the given level ID. The cached page only lines
    /// up if numResultsPerPage is unchanged.
    /// </summary>
    public SearchResultLevel ResetUserLevelsDisplay(int ID)
    {
        RestoreUserPageValues();

        Dictionary<int, ServerManager.ServerLevelData> serverUserLevelDictionary = ManagerBehaviour<ServerManager>.Instance.GetUserLevels();
        levelResults = serverUserLevelDictionary.ToList();

        chosenLevelID = ID;
        gettingChosenLevelEntry = true;
        DisplayParticularResultsPage();
        gettingChosenLevelEntry = false;

        return chosenLevelEntry;
    }
}
