/*
 * Runs a search screen where the player filters and queries levels or user accounts through the
 * ServerManager, then shows the results as pages of prefab entries. Filter buttons flip flags in
 * two int arrays, and each search method clears old entries, shows a spinner and passes the query
 * to the server with one of the PopulateSearchResults overloads as the callback. Those callbacks
 * keep the full result list, work out the page count and build the first page. GoToResultsPage and
 * DisplayParticularResultsPage then rebuild one slice of the stored list, reading levels or users
 * according to searchedForLevels. When Start sees the flag for a return from a level profile, it
 * restores the cached results and page, then reopens that profile before clearing the flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class SearchMainMenu : MonoBehaviour {
    public GameObject MAINCANVASgameObject;
    public InputField searchInputField;
    public Text searchCanvasTitle;
    /// <summary>
    /// One slot per difficulty button, each holding 1 when that button is toggled on and 0
    /// otherwise. SearchLevels turns the set slots into the difficulty filter string.
    /// </summary>
    private int[] difficultyFilters;
    /// <summary>
    /// One slot per length button (mini, short, norm, long), holding 1 or 0 in the same way as
    /// difficultyFilters.
    /// </summary>
    private int[] timeFilters;
    [SerializeField]
    private List<GameObject> difficultyHighlights;
    [SerializeField]
    private List<GameObject> timeHighlights;
    public GameObject searchMenu;
    public GameObject searchResults;
    public GameObject resultsRect;
    public GameObject levelSearchResultPrefab;
    public GameObject userSearchResultPrefab;
    /// <summary>
    /// The page fields are public and are rewritten by each populate callback.
    /// RestoreSearchPageValues also overwrites currentResultPage and numResultsPages from the
    /// ServerManager cache.
    /// </summary>
    public int totalNumResults;
    public int numResultsPerPage;
    public int numResultsPages;
    public int currentResultPage;
    public GameObject miniProfile;
    public GameObject levelProfile;
    [SerializeField]
    private List<Sprite> difficultyIcons;
    private CustomizeCharacterPref characterPref;
    private CustomizeFlagsPref flagPref;
    private CustomizePetsPref petPref;
    private CustomizeCharacterBoardPref boardPref;
    private CustomizeCharacterJetpackPref jetpackPref;
    private CustomizeCharacterFlyingCarPref carPref;
    private CustomizeCharacterSpaceshipPref spaceshipPref;
    public GameObject leftButton;
    public GameObject rightButton;
    public Text pageText;
    /// <summary>
    /// Chooses which stored list DisplayParticularResultsPage reads: levelResults when true,
    /// userResults when false.
    /// </summary>
    private bool searchedForLevels;
    [SerializeField]
    private GameObject searchResultsSpinner;
    [SerializeField]
    private GameObject searchResultsBackButton;
    /// <summary>
    /// The y position of the results rect when the screen started. Each fresh result set or page
    /// moves the rect back here, so the list does not stay scrolled down.
    /// </summary>
    private float scrollRectOriginalY;
    /// <summary>
    /// The complete result sets from the last search. A page shows only a slice of these, so paging
    /// never needs a new server call.
    /// </summary>
    private List<KeyValuePair<int, ServerManager.ServerLevelData>> levelResults = new List<KeyValuePair<int, ServerManager.ServerLevelData>>();
    private List<KeyValuePair<int, AS_AccountInfo>> userResults = new List<KeyValuePair<int, AS_AccountInfo>>();
    private string searchTerm;
    /// <summary>
    /// The result entry of the level whose profile is reopened on return. It is found while
    /// rebuilding a page, or taken from the mini profile for another user's level.
    /// </summary>
    private SearchResultLevel chosenLevelEntry;
    private LevelData chosenLevelData;

    #region B button
    public GameObject B;
    #endregion

    #region TimeButtonVariables
    public static int lengthInt;
    private bool lengthSelectorIsActive;
    private bool selectedMiniTwice; // Have you pressed mini twice?
    private bool selectedShortTwice; // Have you pressed short twice?
    private bool selectedNormTwice; // Have you pressed norm twice?
    private bool selectedLongTwice; // Have you pressed long twice?
    #endregion

    #region DifficultyButtonVariables
    public static int difficultyInt;
    private bool difficultySelectorIsActive;
    private bool selectedEasyTwice; // Have you pressed easy two times?
    private bool selectedNormalTwice; // Have you pressed normal two times?
    private bool selectedHardTwice; // Have you pressed hard two times?
    private bool selectedVeryHardTwice; // Have you pressed very hard two times?
    private bool selectedEasyGhostTwice; // Have you pressed easy ghost two times?
    private bool selectedMediumGhostTwice; // Have you pressed medium ghost two times?
    private bool selectedExtremeGhostTwice; // Have you pressed extreme ghost two times?

    #endregion

    // Use this for initialization
    void Start () {
        // The B prompt is shown only when at least one joystick name is reported. Update uses the
        // same test before it reads the B button.
        if (Input.GetJoystickNames().Length > 0)
        {
            B.SetActive(true);
        }

        miniProfile.GetComponent<MiniProfile>().InitializeIcons();

        // These reset only the toggle flags and highlights. The filter arrays are allocated just
        // below and start at all zeros, which matches the cleared toggles.
        NoDifficultySelected();
        NoLengthSelected();
        difficultyFilters = new int[7];
        timeFilters = new int[4];
        characterPref = GetComponent<CustomizeCharacterPref>();
        flagPref = GetComponent<CustomizeFlagsPref>();
        petPref = GetComponent<CustomizePetsPref>();
        boardPref = GetComponent<CustomizeCharacterBoardPref>();
        jetpackPref = GetComponent<CustomizeCharacterJetpackPref>();
        carPref = GetComponent<CustomizeCharacterFlyingCarPref>();
        spaceshipPref = GetComponent<CustomizeCharacterSpaceshipPref>();
        // Recorded before any results exist, so later resets return the list to its starting
        // scroll position.
        scrollRectOriginalY = resultsRect.transform.position.y;
        chosenLevelData = null;
        chosenLevelEntry = null;
        bool fromSearchCanvas = ManagerBehaviour<GameManager>.Instance.GetProfileFromSearchCanvasFlag();
        // The profile-return path. The level list, user list and page values are read back from
        // the ServerManager cache, the saved page is rebuilt, and the level profile is opened
        // again with the same level data.
        if (fromSearchCanvas) {
            // The mode is the inverse of the "searched users" flag, so the rebuilt page reads the
            // same list the player was browsing.
            searchedForLevels = !ManagerBehaviour<GameManager>.Instance.GetProfileFromSearchedUsersFlag();
            levelResults = ManagerBehaviour<ServerManager>.Instance.GetLevelSearchResults().ToList();
            userResults = ManagerBehaviour<ServerManager>.Instance.GetUserSearchResults().ToList();
            bool userLevelflag = ManagerBehaviour<LevelManager>.Instance.GetPlayingOtherUserLevelFlag();
            // A level played from another user's profile is kept in a separate slot in
            // LevelManager, so the flag picks which stored level data to reopen.
            chosenLevelData = !userLevelflag ? ManagerBehaviour<LevelManager>.Instance.GetActiveDownloadedLevelData()
                : ManagerBehaviour<LevelManager>.Instance.GetActiveOtherDownloadedLevelData();
            if (chosenLevelData != null) {
                int ID = chosenLevelData.GetServerID();
                string levelName = chosenLevelData.GetName();
                string username = chosenLevelData.GetUsername();
                int length = chosenLevelData.GetLength();
                int rating = chosenLevelData.GetRating();
                string description = chosenLevelData.GetDescription();
                string songName = chosenLevelData.GetSongName();
                string downloads = chosenLevelData.GetDownloads().ToString();
                string loves = chosenLevelData.GetLoves().ToString();
                string version = chosenLevelData.GetVersion().ToString();
                bool featured = chosenLevelData.GetFeaturedFlag();
                // The page values must be restored before the page is rebuilt, because
                // DisplayParticularResultsPage slices the list using currentResultPage.
                RestoreSearchPageValues();
                // This runs while the search-canvas flag is still set, which lets the rebuild find
                // the matching entry and store it in chosenLevelEntry.
                DisplayParticularResultsPage();
                if (userLevelflag)
                {
                    // For another user's level, the entry comes from the mini profile's list of
                    // that user's levels rather than from the search page.
                    chosenLevelEntry = miniProfile.GetComponent<MiniProfile>().ResetUserLevelsDisplay(ID);
                }
                OpenLevelProfile(ID, levelName, username, length, rating, description, songName, downloads, loves, version, featured, chosenLevelData, chosenLevelEntry);
            }
        }
        // The flags are cleared only at the end of Start, after the restore path has read them, so
        // a later visit to this screen starts fresh.
        ManagerBehaviour<GameManager>.Instance.SetLevelProfileReturnFlag(false);
        ManagerBehaviour<GameManager>.Instance.SetProfileFromSearchCanvasFlag(false);
    }

    void Update()
    {
        if ((Input.GetJoystickNames().Length > 0) && (Input.GetButtonDown("BButton")))
        {
            BackButton();
        }
    }

    public void BackButton()
    {
        // Leaving the screen destroys the whole main canvas and replaces it with the level editor
        // menu prefab loaded from Resources.
        Destroy(MAINCANVASgameObject);
        GameObject levelEditorCanvas = Resources.Load("leveleditormainmenu") as GameObject;
        Instantiate(levelEditorCanvas, new Vector3(0f, 1.1f, -3.9f), transform.rotation);
    }

    #region TimeButtons
    public void NoLengthSelected() {
        // The "Twice" flags work as on/off toggles: an odd number of presses leaves a button on.
        selectedMiniTwice = selectedShortTwice = selectedNormTwice = selectedLongTwice = false;
        foreach (GameObject highlight in timeHighlights) {
            highlight.SetActive(false);
        }
    }

    public void MiniSelected() {
        // Each press flips the toggle, shows or hides its highlight to match, and writes the new
        // state into its filter slot as 1 or 0 through Convert.ToInt32. The other three length
        // methods follow the same pattern at indexes 1 to 3.
        selectedMiniTwice = !selectedMiniTwice;
        timeHighlights[0].SetActive(selectedMiniTwice);
        timeFilters[0] = Convert.ToInt32(selectedMiniTwice);
    }

    public void ShortSelected() {
        selectedShortTwice = !selectedShortTwice;
        timeHighlights[1].SetActive(selectedShortTwice);
        timeFilters[1] = Convert.ToInt32(selectedShortTwice);
    }

    public void NormSelected() {
        selectedNormTwice = !selectedNormTwice;
        timeHighlights[2].SetActive(selectedNormTwice);
        timeFilters[2] = Convert.ToInt32(selectedNormTwice);
    }
    public void LongSelected() {
        selectedLongTwice = !selectedLongTwice;
        timeHighlights[3].SetActive(selectedLongTwice);
        timeFilters[3] = Convert.ToInt32(selectedLongTwice);
    }

    #endregion

    #region DifficultyButtons
    public void NoDifficultySelected() {
        // Clears all seven difficulty toggles and highlights. The difficultyFilters slots are not
        // touched here, so callers that need a full reset also zero the array, as BackToSearchMenu
        // does.
        selectedEasyTwice = selectedNormalTwice = selectedHardTwice = selectedVeryHardTwice = selectedEasyGhostTwice = selectedMediumGhostTwice = selectedExtremeGhostTwice = false;
        foreach (GameObject highlight in difficultyHighlights) {
            highlight.SetActive(false);
        }
    }

    public void EasyFaceSelected() {
        // Same toggle pattern as the length buttons: the flag, the highlight at index 0 and filter
        // slot 0 change together. The other six difficulty methods use indexes 1 to 6.
        selectedEasyTwice = !selectedEasyTwice;
        difficultyHighlights[0].SetActive(selectedEasyTwice);
        difficultyFilters[0] = Convert.ToInt32(selectedEasyTwice);
    }

    public void NormalFaceSelected() {
        selectedNormalTwice = !selectedNormalTwice;
        difficultyHighlights[1].SetActive(selectedNormalTwice);
        difficultyFilters[1] = Convert.ToInt32(selectedNormalTwice);
    }

    public void HardFaceSelected() {
        selectedHardTwice = !selectedHardTwice;
        difficultyHighlights[2].SetActive(selectedHardTwice);
        difficultyFilters[2] = Convert.ToInt32(selectedHardTwice);
    }

    public void VeryHardFaceSelected() {
        selectedVeryHardTwice = !selectedVeryHardTwice;
        difficultyHighlights[3].SetActive(selectedVeryHardTwice);
        difficultyFilters[3] = Convert.ToInt32(selectedVeryHardTwice);
    }

    public void EasyGhostSelected() {
        selectedEasyGhostTwice = !selectedEasyGhostTwice;
        difficultyHighlights[4].SetActive(selectedEasyGhostTwice);
        difficultyFilters[4] = Convert.ToInt32(selectedEasyGhostTwice);
    }

    public void MediumGhostSelected() {
        selectedMediumGhostTwice = !selectedMediumGhostTwice;
        difficultyHighlights[5].SetActive(selectedMediumGhostTwice);
        difficultyFilters[5] = Convert.ToInt32(selectedMediumGhostTwice);
    }

    public void ExtremeGhostSelected() {
        selectedExtremeGhostTwice = !selectedExtremeGhostTwice;
        difficultyHighlights[6].SetActive(selectedExtremeGhostTwice);
        difficultyFilters[6] = Convert.ToInt32(selectedExtremeGhostTwice);
    }
    #endregion

    /// <summary>
    /// Runs a preset query picked by choice. It uses the same UI reset as SearchLevels but sends no
    /// text or filters.
    /// </summary>
    public void QuickSearchLevels(int choice) {
        searchedForLevels = true;
        //Destroy any leftover result objects
        while (resultsRect.transform.childCount > 0) {
            Transform childTransform = resultsRect.transform.GetChild(0);
            childTransform.SetParent(null);
            Destroy(childTransform.gameObject);
        }
        // The page label and arrows stay hidden and the spinner stays on until a populate callback
        // arrives.
        pageText.gameObject.SetActive(false);
        searchResultsSpinner.SetActive(true);
        leftButton.SetActive(false);
        rightButton.SetActive(false);
        searchMenu.SetActive(false);
        searchResults.SetActive(true);
        searchCanvasTitle.text = "Level Search Results";
        ManagerBehaviour<ServerManager>.Instance.QuickSearchLevels(choice, PopulateSearchResults);
    }

    public void SearchLevels() {
        searchedForLevels = true;
        //Destroy any leftover result objects
        while (resultsRect.transform.childCount > 0) {
            Transform childTransform = resultsRect.transform.GetChild(0);
            childTransform.SetParent(null);
            Destroy(childTransform.gameObject);
        }
        pageText.gameObject.SetActive(false);
        searchResultsSpinner.SetActive(true);
        leftButton.SetActive(false);
        rightButton.SetActive(false);
        searchMenu.SetActive(false);
        searchResults.SetActive(true);
        searchCanvasTitle.text = "Level Search Results";
        string searchTerm = searchInputField.text;
        int ID;
        // Int32.TryParse accepts a plain integer, optionally with a sign or surrounding
        // whitespace. For example "42" searches by server ID 42, while "42a" or an empty box falls
        // through to a text search.
        bool isID = Int32.TryParse(searchTerm, out ID);
        string selectedDifficulties = string.Empty;
        string selectedLengths = string.Empty;
        // Each selected index is appended with a trailing pipe. If easy (0) and hard (2) are on,
        // the string is "0|2|"; if nothing is selected, it stays empty.
        for (int i = 0; i < difficultyFilters.Length; ++i) {
            if (difficultyFilters[i] == 1) {
                selectedDifficulties += i.ToString() + "|";
            }
        }
        for (int i = 0; i < timeFilters.Length; ++i) {
            if (timeFilters[i] == 1) {
                selectedLengths += i.ToString() + "|";
            }
        }
        if (isID) {
            ManagerBehaviour<ServerManager>.Instance.SearchForLevel(ID, selectedDifficulties, selectedLengths, PopulateSearchResults);
        }
        else {
            ManagerBehaviour<ServerManager>.Instance.SearchForLevel(searchTerm, selectedDifficulties, selectedLengths, PopulateSearchResults);
        }
    }

    public void SearchAccounts() {
        // An empty box does nothing at all: the menu stays open and no request is sent.
        if (!string.IsNullOrEmpty(searchInputField.text)) {
            searchedForLevels = false;
            //Destroy any leftover result objects
            while (resultsRect.transform.childCount > 0) {
                Transform childTransform = resultsRect.transform.GetChild(0);
                childTransform.SetParent(null);
                Destroy(childTransform.gameObject);
            }
            pageText.gameObject.SetActive(false);
            searchResultsSpinner.SetActive(true);
            leftButton.SetActive(false);
            rightButton.SetActive(false);
            searchMenu.SetActive(false);
            searchResults.SetActive(true);
            searchCanvasTitle.text = "User Search Results";
            string searchTerm = searchInputField.text;
            int ID;
            // As with levels, a numeric entry such as "7" is sent as a user ID and anything else
            // as a name.
            bool isID = Int32.TryParse(searchTerm, out ID);
            if (isID) {
                ManagerBehaviour<ServerManager>.Instance.SearchForUser(ID, PopulateSearchResults);
            }
            else {
                ManagerBehaviour<ServerManager>.Instance.SearchForUser(searchTerm, PopulateSearchResults);
            }
        }
    }

    /// <summary>
    /// Callback for level searches. A null result only turns off the spinner and leaves the results
    /// panel empty.
    /// </summary>
    public void PopulateSearchResults(Dictionary<int, ServerManager.ServerLevelData> levelSearchResults) {
        searchResultsSpinner.SetActive(false);
        if (levelSearchResults != null) {
            resultsRect.transform.position = new Vector3(resultsRect.transform.position.x, scrollRectOriginalY, resultsRect.transform.position.z);
            totalNumResults = levelSearchResults.Count;
            // Ceiling division. For example, 23 results at 10 per page gives 2 + 1 = 3 pages, and
            // 20 results gives exactly 2. Zero results gives 0, which the next line raises to 1,
            // so the label reads "1 / 1".
            numResultsPages = (totalNumResults / numResultsPerPage) + ((totalNumResults % numResultsPerPage) == 0 ? 0 : 1);
            numResultsPages = Mathf.Max(numResultsPages, 1);
            currentResultPage = 1;
            leftButton.SetActive(numResultsPages > 1);
            rightButton.SetActive(numResultsPages > 1);

            // Dictionary order decides which results appear on which page, and the same ordered
            // list is used for every later page rebuild.
            levelResults = levelSearchResults.ToList();
            // A single page shows every result; otherwise a full page is shown.
            int resultsToShow = numResultsPages > 1 ? numResultsPerPage : totalNumResults;
            for (int i = 0; i < resultsToShow; ++i) {
                KeyValuePair<int, ServerManager.ServerLevelData> pair = levelResults[i];
                ServerManager.ServerLevelData levelData = pair.Value;
                GameObject result = Instantiate(levelSearchResultPrefab);
                SearchResultLevel resultLevel = result.GetComponent<SearchResultLevel>();
                bool levelDownloaded = ManagerBehaviour<GameManager>.Instance.HasDownloadedLevel(levelData.ID);
                resultLevel.SetResultData(
                    levelData.ID, 
                    levelData.Name, 
                    levelData.Username, 
                    levelData.Length, 
                    levelData.Rating, 
                    difficultyIcons[levelData.Rating], 
                    levelData.Description, 
                    levelData.LevelData, 
                    levelData.Downloads, 
                    levelData.Likes, 
                    levelData.Version, 
                    levelData.CurrentlyFeatured || levelData.PreviouslyFeatured || levelData.CurrentlyInSpotlight || levelData.PreviouslyInSpotlight,
                    levelData.SongName,
                    levelDownloaded
                );
                // Entries get a reference back to this menu, which the user-result entries do not
                // receive.
                resultLevel.SetSearchMenuReference(this);
                result.transform.SetParent(resultsRect.transform);
                // The scale is set to one after reparenting, so the entry does not keep a scale
                // taken from the instantiated prefab.
                result.transform.localScale = Vector3.one;
            }
            pageText.text = string.Format("{0} / {1}", currentResultPage, numResultsPages);
            pageText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Callback for account searches. It follows the same paging steps as the level overload, but
    /// builds user entries.
    /// </summary>
    public void PopulateSearchResults(Dictionary<int, AS_AccountInfo> userSearchResults) {
        searchResultsSpinner.SetActive(false);
        if (userSearchResults != null) {
            resultsRect.transform.position = new Vector3(resultsRect.transform.position.x, scrollRectOriginalY, resultsRect.transform.position.z);
            totalNumResults = userSearchResults.Count;
            numResultsPages = (totalNumResults / numResultsPerPage) + ((totalNumResults % numResultsPerPage) == 0 ? 0 : 1);
            numResultsPages = Mathf.Max(numResultsPages, 1);
            currentResultPage = 1;
            leftButton.SetActive(numResultsPages > 1);
            rightButton.SetActive(numResultsPages > 1);

            userResults = userSearchResults.ToList();
            int resultsToShow = numResultsPages > 1 ? numResultsPerPage : totalNumResults;
            for (int i = 0; i < resultsToShow; ++i) {
                KeyValuePair<int, AS_AccountInfo> pair = userResults[i];
                AS_AccountInfo userData = pair.Value;
                GameObject result = Instantiate(userSearchResultPrefab);
                SearchResultUser resultUser = result.GetComponent<SearchResultUser>();
                // The avatar sprites are looked up by the account's stored customization indexes
                // through the preference components collected in Start.
                Sprite characterChoice = characterPref.GetCharacter(userData.customInfo.characterChoice);
                Sprite boardChoice = boardPref.GetBoard(userData.customInfo.boardChoice);
                Sprite jetpackChoice = jetpackPref.GetJetpack(userData.customInfo.jetpackChoice);
                resultUser.SetResultData(userData, characterChoice, boardChoice, jetpackChoice, miniProfile);
                result.transform.SetParent(resultsRect.transform);
                result.transform.localScale = Vector3.one;
            }
            pageText.text = string.Format("{0} / {1}", currentResultPage, numResultsPages);
            pageText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Pages wrap around. For example, with 3 pages, going back from page 1 gives page 3, and going
    /// forward from page 3 gives page 1. Any other move adds direction to the current page.
    /// </summary>
    public void GoToResultsPage(int direction) {
        searchResultsSpinner.SetActive(false);
        if (currentResultPage == 1 && direction < 0) {
            currentResultPage = numResultsPages;
        }
        else if (currentResultPage == numResultsPages && direction > 0) {
            currentResultPage = 1;
        }
        else {
            currentResultPage = currentResultPage + direction;
        }
        pageText.text = string.Format("{0} / {1}", currentResultPage, numResultsPages);
        DisplayParticularResultsPage();
    }

    private void DisplayParticularResultsPage() {
        // Destroy other result objects
        while (resultsRect.transform.childCount > 0) {
            GameObject resultObject = resultsRect.transform.GetChild(0).gameObject;
            resultObject.transform.SetParent(null);
            Destroy(resultObject);
        }
        resultsRect.transform.position = new Vector3(resultsRect.transform.position.x, scrollRectOriginalY, resultsRect.transform.position.z);

        if (searchedForLevels) {
            // Slices one page out of the stored list. For example, with 23 results at 10 per page,
            // page 3 starts at 20, and since 20 + 10 exceeds 23, it shows 3 entries (indexes 20 to
            // 22).
            int startInd = (currentResultPage - 1) * numResultsPerPage;
            int numResultsToShow = (startInd + numResultsPerPage) <= levelResults.Count ? numResultsPerPage : levelResults.Count - startInd;
            int endInd = startInd + numResultsToShow;
            // Read once before the loop. It is true only during the restore in Start, which is
            // when the entry for the reopened level must be captured.
            bool profileFromSearchCanvas = ManagerBehaviour<GameManager>.Instance.GetProfileFromSearchCanvasFlag();
            for (int i = startInd; i < endInd; ++i) {
                KeyValuePair<int, ServerManager.ServerLevelData> pair = levelResults[i];
                ServerManager.ServerLevelData levelData = pair.Value;
                GameObject result = Instantiate(levelSearchResultPrefab);
                SearchResultLevel resultLevel = result.GetComponent<SearchResultLevel>();
                bool levelDownloaded = ManagerBehaviour<GameManager>.Instance.HasDownloadedLevel(levelData.ID);
                resultLevel.SetResultData(
                    levelData.ID,
                    levelData.Name,
                    levelData.Username,
                    levelData.Length,
                    levelData.Rating,
                    difficultyIcons[levelData.Rating],
                    levelData.Description,
                    levelData.LevelData,
                    levelData.Downloads,
                    levelData.Likes,
                    levelData.Version,
                    levelData.CurrentlyFeatured || levelData.PreviouslyFeatured || levelData.CurrentlyInSpotlight || levelData.PreviouslyInSpotlight,
                    levelData.SongName,
                    levelDownloaded
                );
                resultLevel.SetSearchMenuReference(this);
                // The mini profile is passed to the entry only when the profile flow started from
                // a user's level list; otherwise the entry gets null.
                resultLevel.SetMiniProfileReference(!ManagerBehaviour<GameManager>.Instance.GetProfileFromUserLevelsFlag() ? 
                    null : 
                    miniProfile.GetComponent<MiniProfile>()
                );
                result.transform.SetParent(resultsRect.transform);
                result.transform.localScale = Vector3.one;
                // Entries are matched by server ID, so the entry stored here is the one shown for
                // the reopened level on this page.
                if (profileFromSearchCanvas && chosenLevelData != null && chosenLevelData.GetServerID() == levelData.ID) {
                    //if it is the level we want to jump into, save a reference for it
                    chosenLevelEntry = resultLevel;
                }
            }
        }
        else {
            // The same slicing rule as the level branch, applied to userResults.
            int startInd = (currentResultPage - 1) * numResultsPerPage;
            int numResultsToShow = (startInd + numResultsPerPage) <= userResults.Count ? numResultsPerPage : userResults.Count - startInd;
            int endInd = startInd + numResultsToShow;
            for (int i = startInd; i < endInd; ++i) {
                KeyValuePair<int, AS_AccountInfo> pair = userResults[i];
                AS_AccountInfo userData = pair.Value;
                GameObject result = Instantiate(userSearchResultPrefab);
                SearchResultUser resultUser = result.GetComponent<SearchResultUser>();
                Sprite characterChoice = characterPref.GetCharacter(userData.customInfo.characterChoice);
                Sprite boardChoice = boardPref.GetBoard(userData.customInfo.boardChoice);
                Sprite jetpackChoice = jetpackPref.GetJetpack(userData.customInfo.jetpackChoice);
                resultUser.SetResultData(userData, characterChoice, boardChoice, jetpackChoice, miniProfile);
                result.transform.SetParent(resultsRect.transform);
                result.transform.localScale = Vector3.one;
            }
        }
    }

    public void UpdateDisplay(int ID, string levelName, string description, string songName, int length, int rating, int downloads, int loves, int version) {
        // Searches the stored level results for the key ID. Dictionary keys are unique, so there
        // is at most one match; if there is none, nothing changes.
        List<KeyValuePair<int, ServerManager.ServerLevelData>> levelResult = levelResults.Where(pair => pair.Key == ID).ToList();
        if (levelResult.Count == 1) {
            // The new values are written into the stored ServerLevelData, so the next page rebuild
            // shows the edited name, rating and counts.
            levelResult[0].Value.Length = length;
            levelResult[0].Value.Name = levelName;
            levelResult[0].Value.Likes = loves;
            levelResult[0].Value.Downloads = downloads;
            levelResult[0].Value.Version = version;
            levelResult[0].Value.SongName = songName;
            levelResult[0].Value.Description = description;
            levelResult[0].Value.Rating = rating;
        }
    }

    public void BackToSearchMenu() {
        searchResultsSpinner.SetActive(false);
        // The pending server search is stopped before the menu is shown again.
        ManagerBehaviour<ServerManager>.Instance.StopSearching();
        searchInputField.text = string.Empty;
        NoDifficultySelected();
        NoLengthSelected();
        searchResults.SetActive(false);
        searchMenu.SetActive(true);
        searchCanvasTitle.text = "Search";
        while (resultsRect.transform.childCount > 0) {
            Transform childTransform = resultsRect.transform.GetChild(0);
            childTransform.SetParent(null);
            Destroy(childTransform.gameObject);
        }
        // The counts 7 and 4 match the sizes of the filter arrays allocated in Start. The toggles
        // were cleared above, so the flags and array slots end up agreeing.
        for (int i = 0; i < 7; ++i) {
            difficultyFilters[i] = 0;
        }
        for (int i = 0; i < 4; ++i) {
            timeFilters[i] = 0;
        }
    }

    /// <summary>
    /// Hides the search menu, the results and the title's parent object, then shows the level
    /// profile and hands it every display field, the stored LevelData and the result entry.
    /// </summary>
    public void OpenLevelProfile(int ID, string title, string username, int length, int rating, string description, 
        string songName, string downloads, string likes, string version, bool featured, 
        LevelData levelData, SearchResultLevel levelSearchResult) 
    {
        searchMenu.SetActive(false);
        searchResults.SetActive(false);
        searchCanvasTitle.transform.parent.gameObject.SetActive(false);
        levelProfile.SetActive(true);
        levelProfile.GetComponent<LevelProfile>().FillProfileDetails(ID, title, username, length, rating, description, 
            songName, downloads, likes, version, featured, levelData, levelSearchResult);
    }

    /// <summary>
    /// Reverses OpenLevelProfile, but returns to the results rather than the search menu. It also
    /// stops any server work and the profile's loading, and clears LevelManager's active downloaded
    /// level.
    /// </summary>
    public void CloseLevelProfile() {
        ManagerBehaviour<ServerManager>.Instance.StopSearching();
        levelProfile.GetComponent<LevelProfile>().StopLoadingProfile();
        levelProfile.SetActive(false);
        ManagerBehaviour<LevelManager>.Instance.SetActiveDownloadedLevelData(null);
        searchCanvasTitle.transform.parent.gameObject.SetActive(true);
        searchResults.SetActive(true);
    }

    /// <summary>
    /// Looks up the creator of the downloaded level by name. The mini profile opens only when that
    /// lookup returns.
    /// </summary>
    public void OpenMiniProfile() {
        string username = ManagerBehaviour<LevelManager>.Instance.GetDownloadedLevelCreatorName();
        ManagerBehaviour<ServerManager>.Instance.SearchForUser(username, SetUpMiniProfile);
    }

    public void OpenMiniProfile(string username) {
        ManagerBehaviour<ServerManager>.Instance.SearchForUser(username, SetUpMiniProfile);
    }

    /// <summary>
    /// Only the first returned account fills the profile. A null or empty result leaves the mini
    /// profile closed.
    /// </summary>
    private void SetUpMiniProfile(Dictionary<int, AS_AccountInfo> userData) {
        if ((userData != null) && userData.ToList().Count > 0) {
            miniProfile.GetComponent<MiniProfile>().FillInProfileFields(userData.ToList()[0].Value);
            miniProfile.SetActive(true);
        }
    }

    public void CloseMiniProfile() {
        miniProfile.SetActive(false);
        // Clearing this flag means a later return from a level profile restores level results
        // instead of user results.
        ManagerBehaviour<GameManager>.Instance.SetProfileFromSearchedUsersFlag(false);
    }

    public Sprite GetDifficultyIcon(int rating) {
        return difficultyIcons[rating];
    }

    /// <summary>
    /// If the entry holds anything other than ASCII letters, digits or spaces, the field is
    /// rewritten with only the characters that pass char.IsLetterOrDigit or char.IsWhiteSpace. For
    /// example, "ab-c!" becomes "abc". Those tests also accept non-ASCII letters and other
    /// whitespace, so such characters are kept.
    /// </summary>
    public void ProcessEntry(string entry) {
        if (!Regex.IsMatch(entry, @"^[a-zA-Z0-9 ]*$")) {
            var charactersToKeep = entry.ToCharArray();
            charactersToKeep = Array.FindAll<char>(charactersToKeep, (c => (char.IsLetterOrDigit(c) || char.IsWhiteSpace(c))));
            entry = new string(charactersToKeep);
            searchInputField.text = entry;
        }
    }

    /// <summary>
    /// Saves the current page and page count to ServerManager, so RestoreSearchPageValues can
    /// rebuild the same page after a return.
    /// </summary>
    public void CacheSearchPageValues() {
        ManagerBehaviour<ServerManager>.Instance.SetSearchPageValues(currentResultPage, numResultsPages);
    }

    public void RestoreSearchPageValues() {
        // Index 0 holds the current page and index 1 holds the page count, in the order
        // CacheSearchPageValues stores them.
        int[] pageValues = ManagerBehaviour<ServerManager>.Instance.GetSearchPageValues();
        currentResultPage = pageValues[0];
        numResultsPages = pageValues[1];
        leftButton.SetActive(numResultsPages > 1);
        rightButton.SetActive(numResultsPages > 1);
    }

    /// <summary>
    /// A level opened from a user's level list returns to that list and clears the other-user level
    /// state. Any other level closes back to the search results.
    /// </summary>
    public void ExitLevelProfile() {
        bool userLevelflag = ManagerBehaviour<LevelManager>.Instance.GetPlayingOtherUserLevelFlag();
        if (!userLevelflag) {
            CloseLevelProfile();
        }
        else {
            ManagerBehaviour<LevelManager>.Instance.SetActiveOtherDownloadedLevelData(null);
            ManagerBehaviour<LevelManager>.Instance.SetPlayingOtherUserLevelFlag(false);
            ManagerBehaviour<GameManager>.Instance.SetProfileFromUserLevelsFlag(false);
            miniProfile.GetComponent<MiniProfile>().GoBackToUserLevels();
        }
    }

    /// <summary>
    /// Hides the same three parts of the search UI that OpenLevelProfile hides, without opening
    /// anything in their place.
    /// </summary>
    public void HideMainUI() {
        searchMenu.SetActive(false);
        searchResults.SetActive(false);
        searchCanvasTitle.transform.parent.gameObject.SetActive(false);
    }
}
