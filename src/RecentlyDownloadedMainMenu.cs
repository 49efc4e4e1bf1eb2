/*
 * Builds the recently downloaded levels screen from GameManager's stored downloads, newest first,
 * one page at most. On start it can reopen a level profile, either one of its own rows or one of
 * the mini profile's user-level rows. It opens another user's mini profile through a ServerManager
 * user search and switches between the level list, the level profile and the mini profile. A
 * controller's B button or the back button replaces the whole canvas with the level editor main
 * menu.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class RecentlyDownloadedMainMenu : MonoBehaviour
{
    public GameObject MAINCANVASgameObject;
    public GameObject levelPage;
    public GameObject canvasTitle;

    public GameObject levelGrid;
    public GameObject levelSearchResultPrefab;
    public int numResultsPerPage;

    // mini profile object
    public GameObject miniProfile;

    // level profile object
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

    public GameObject B;

    private void Start()
    {
        // The B prompt appears only when a joystick is connected at start; Update uses the same
        // check for the button press.
        if (Input.GetJoystickNames().Length > 0)
        {
            B.SetActive(true);
        }

        // Done before any rows or profiles are built, because MiniProfile needs its cached Images
        // before FillInProfileFields or ResetUserLevelsDisplay run.
        miniProfile.GetComponent<MiniProfile>().InitializeIcons();

        characterPref = GetComponent<CustomizeCharacterPref>();
        flagPref = GetComponent<CustomizeFlagsPref>();
        petPref = GetComponent<CustomizePetsPref>();
        boardPref = GetComponent<CustomizeCharacterBoardPref>();
        jetpackPref = GetComponent<CustomizeCharacterJetpackPref>();
        carPref = GetComponent<CustomizeCharacterFlyingCarPref>();
        spaceshipPref = GetComponent<CustomizeCharacterSpaceshipPref>();

        List<KeyValuePair<int, string>> downloadedLevels = ManagerBehaviour<GameManager>.Instance.GetDownloadedLevelData();

        // Walks the stored list from its last entry backwards, showing at most numResultsPerPage
        // rows. With 15 entries and 10 per page, indices 14 down to 5 are shown; with 4 entries,
        // indices 3 down to 0; with none, the loop does not run.
        int levelIndex = downloadedLevels.Count - 1;
        int levelEndIndex = downloadedLevels.Count >= numResultsPerPage ? downloadedLevels.Count - numResultsPerPage : 0;

        SearchResultLevel chosenLevelEntry = null;
        bool shouldProfileBeOpen = ManagerBehaviour<GameManager>.Instance.GetProfileFromRDCanvasFlag();
        bool playingUserLevel = ManagerBehaviour<LevelManager>.Instance.GetPlayingOtherUserLevelFlag();
        LevelData currentLevel = !playingUserLevel ? ManagerBehaviour<LevelManager>.Instance.GetActiveDownloadedLevelData() : ManagerBehaviour<LevelManager>.Instance.GetActiveOtherDownloadedLevelData();

        for (int i = levelIndex; i >= levelEndIndex; i--)
        {
            LevelData lvlData = ConversionUtility.DeserializeFromString<LevelData>(downloadedLevels[i].Value);

            GameObject searchLevelGO = Instantiate(levelSearchResultPrefab);

            SearchResultLevel resultLevel = searchLevelGO.GetComponent<SearchResultLevel>();

            // Each row's level is deserialized from its stored string, with the version raised to
            // at least 1. The row is always marked as downloaded, and the raw string is passed on
            // as its level data.
            resultLevel.SetResultData(lvlData.GetServerID(), lvlData.GetName(), lvlData.GetUsername(), lvlData.GetLength(), lvlData.GetRating(), difficultyIcons[lvlData.GetRating()], lvlData.GetDescription(), downloadedLevels[i].Value, lvlData.GetDownloads(), lvlData.GetLoves(), Mathf.Max(lvlData.GetVersion(), 1), lvlData.GetFeaturedFlag(), lvlData.GetSongName(), true);
            resultLevel.SetRecentlyDownloadedMenuReference(this);
            // The row gets the mini profile reference only when the profile was opened from a
            // user's level list; otherwise it gets null.
            resultLevel.SetMiniProfileReference(ManagerBehaviour<GameManager>.Instance.GetProfileFromUserLevelsFlag() ? miniProfile.GetComponent<MiniProfile>() : null);

            searchLevelGO.transform.SetParent(levelGrid.transform);
            searchLevelGO.transform.localScale = Vector3.one;

            // When returning to a downloaded level's profile, the row with the same server ID is
            // kept so the profile can be linked back to it.
            if(shouldProfileBeOpen && !playingUserLevel && currentLevel != null && currentLevel.GetServerID() == lvlData.GetServerID())
            {
                chosenLevelEntry = resultLevel;
            }
        }

        // currentLevel is dereferenced here, so whenever this flag is set, the matching active
        // level data must be present.
        if(shouldProfileBeOpen)
        {
            int serverID = currentLevel.GetServerID();
            
            // reset the user levels DB to fit the levels sected
            if (playingUserLevel)
            {
                // For another user's level, the entry comes from the mini profile's rebuilt page
                // instead of from this menu's rows.
                chosenLevelEntry = miniProfile.GetComponent<MiniProfile>().ResetUserLevelsDisplay(serverID);
                miniProfile.GetComponent<MiniProfile>().ResetUserLevelsDisplay(serverID);
            }

            OpenLevelProfile(currentLevel.GetServerID(), currentLevel.GetName(), currentLevel.GetUsername(), currentLevel.GetLength(), currentLevel.GetRating(), currentLevel.GetDescription(), currentLevel.GetSongName(), currentLevel.GetDownloads().ToString(), currentLevel.GetLoves().ToString(), currentLevel.GetVersion().ToString(), currentLevel.GetFeaturedFlag(), currentLevel, chosenLevelEntry);
        }

        // Both flags are cleared so that the next time this menu loads, it does not reopen the
        // profile again.
        ManagerBehaviour<GameManager>.Instance.SetLevelProfileReturnFlag(false);
        ManagerBehaviour<GameManager>.Instance.SetProfileFromRDCanvasFlag(false);
    }

    private void Update()
    {
        if (Input.GetJoystickNames().Length > 0 && Input.GetButtonDown("BButton"))
        {
            BackButton();
        }
    }

    /// <summary>
    /// Destroys the whole canvas, then loads and places the level editor main menu prefab from
    /// Resources.
    /// </summary>
    public void BackButton()
    {
        Destroy(MAINCANVASgameObject);

        GameObject levelEditorMainMenu = Resources.Load("leveleditormainmenu") as GameObject;
        Instantiate(levelEditorMainMenu, new Vector3(0f, 1.1f, -3.9f), transform.rotation);
    }

    public void OpenLevelProfile(int ID, string title, string username, int length, int rating, string description, string songName, string downloads, string likes, string version, bool featured, LevelData levelData, SearchResultLevel levelSearchResult)
    {
        levelPage.SetActive(false);
        canvasTitle.gameObject.SetActive(false);

        levelProfile.SetActive(true);
        levelProfile.GetComponent<LevelProfile>().FillProfileDetails(ID, title, username, length, rating, description, songName, downloads, likes, version, featured, levelData, levelSearchResult);
    }

    /// <summary>
    /// Stops any server search and profile loading in progress, then clears the active downloaded
    /// level before showing the list again.
    /// </summary>
    public void CloseLevelProfile()
    {
        ManagerBehaviour<ServerManager>.Instance.StopSearching();

        levelProfile.GetComponent<LevelProfile>().StopLoadingProfile();

        levelProfile.SetActive(false);
        ManagerBehaviour<LevelManager>.Instance.SetActiveDownloadedLevelData(null);

        canvasTitle.gameObject.SetActive(true);
        levelPage.SetActive(true);
    }

    public void OpenMiniProfile()
    {
        string username = ManagerBehaviour<LevelManager>.Instance.GetDownloadedLevelCreatorName();
        ManagerBehaviour<ServerManager>.Instance.SearchForUser(username, SetUpMiniProfile);
    }

    public void OpenMiniProfile(string username)
    {
        ManagerBehaviour<ServerManager>.Instance.SearchForUser(username, SetUpMiniProfile);
    }

    private void SetUpMiniProfile(Dictionary<int, AS_AccountInfo> userData)
    {
        // Uses the first user in the search result, so the search must return at least one
        // account.
        miniProfile.GetComponent<MiniProfile>().FillInProfileFields(userData.ToList()[0].Value);
        miniProfile.SetActive(true);
    }

    public void CloseMiniProfile()
    {
        miniProfile.SetActive(false);
    }

    public Sprite GetDifficultyIcon(int rating)
    {
        return difficultyIcons[rating];
    }

    // opens correct profile page when back button in level profile is pressed. This is strickly for user levels
    public void ExitLevelProfile()
    {
        bool playingUserLevel = ManagerBehaviour<LevelManager>.Instance.GetPlayingOtherUserLevelFlag();

        if (!playingUserLevel)
        {
            CloseLevelProfile();
        }
        else
        {
            ManagerBehaviour<LevelManager>.Instance.SetActiveOtherDownloadedLevelData(null);
            ManagerBehaviour<LevelManager>.Instance.SetPlayingOtherUserLevelFlag(false);
            ManagerBehaviour<GameManager>.Instance.SetProfileFromUserLevelsFlag(false);

            miniProfile.GetComponent<MiniProfile>().GoBackToUserLevels();
        }
    }

    /// <summary>
    /// MiniProfile.GetUserLevels calls this so the user-level list is shown without the downloaded
    /// list behind it.
    /// </summary>
    public void HideMainUI()
    {
        levelPage.SetActive(false);
        canvasTitle.gameObject.SetActive(false);
    }
}
