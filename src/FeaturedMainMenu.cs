/*
 * Runs the featured-levels menu. On start it either begins at page 1 or restores a cached page,
 * then either requests the featured list from ServerManager or reopens the profile of another
 * user's level. The downloaded list is ordered with spotlight levels first and shown one page at a
 * time, each page activating the matching entry of featuredProfiles. The left and right controls
 * wrap around the list. Other handlers open and close a full level profile and a mini user
 * profile, and LevelsButton swaps image canvases by the static levelNumber.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;
using UnityEngine.UI;

public class FeaturedMainMenu : MonoBehaviour
{
    public GameObject MAINCANVASgameObject;
    //Level Select
    public static int levelNumber = 1;
    private bool startedGame;
    public GameObject A;
    public GameObject B;
    public GameObject RightBumper; 
    public GameObject LeftBumper;
    public Animation playLevelAnim;
    public static bool canPlay;

    public GameObject PB01;
    public GameObject PB011;
    public GameObject PB012;
    public GameObject PB02;
    public GameObject PB021;
    //Spotlight Level
    public GameObject spotlightPlayButton;
    //Level 1
    public GameObject level1PlayButton;
    //Level 2
    public GameObject level2PlayButton;
    //Level 3
    public GameObject level3PlayButton;
    //Level 4
    public GameObject level4PlayButton;
    //Level 5
    public GameObject level5PlayButton;
    //Level 6
    public GameObject level6PlayButton;
    //Level 7
    public GameObject level7PlayButton;

    public GameObject checkConnectionText;

    public GameObject spotlightCanvas;
    public GameObject level1Canvas;
    public GameObject level2Canvas;
    public GameObject level3Canvas;
    public GameObject level4Canvas;
    public GameObject level5Canvas;
    public GameObject level6Canvas;
    public GameObject level7Canvas;

    public GameObject LEVELIMAGEgameObject; 
    public GameObject LEVELSgameObject;

    public Animation leftButton;
    public Animation rightButton;

    bool gameStarted = false;
    private bool checkConnection = false;

    /// <summary>
    /// One profile view per featured page, indexed by page minus one; it needs at least as many
    /// entries as the downloaded list.
    /// </summary>
    [SerializeField]
    private List<LevelProfile> featuredProfiles;
    private int failedDownloads = 0;

    [SerializeField]
    private GameObject comingSoonCanvas;

    public GameObject miniProfile;
    public GameObject levelProfile;

	/// <summary>
	/// One-based page number.
	/// </summary>
	private int currentFeaturedLevel = 0;
    [SerializeField]
    private GameObject arrowContainer;

	/// <summary>
	/// Featured results after sorting. Start sets it to an empty list, so the paging checks in
	/// Update stay false until a download arrives.
	/// </summary>
	private List<ServerManager.ServerLevelData> levelData;

    void Start()
    {
        if (Input.GetJoystickNames().Length > 0)
        {
            A.SetActive(true); 
            B.SetActive(true);
            LeftBumper.SetActive(true); 
            RightBumper.SetActive(true);
        }

        failedDownloads = 0;
        levelData = new List<ServerManager.ServerLevelData>();
        miniProfile.GetComponent<MiniProfile>().InitializeIcons();

        // Returning from a level profile restores the page stored by CacheFeaturedPageValue;
        // otherwise the menu starts on page 1.
        bool levelProfileReturnFlag = ManagerBehaviour<GameManager>.Instance.GetLevelProfileReturnFlag();
        if (levelProfileReturnFlag == false)
        {
			currentFeaturedLevel = 1;
			// A fresh visit reopens no user's level, whatever profile was left open before.
			ManagerBehaviour<GameManager>.Instance.SetProfileFromUserLevelsFlag(false);
        }
        else
        {
			RestoreFeaturedPageValue();
        }

		// Only a return visit can reach the else branch, which rebuilds the other user's level
		// profile from stored level data instead of downloading.
		bool userProfileFlag = ManagerBehaviour<GameManager>.Instance.GetProfileFromUserLevelsFlag();
        if (userProfileFlag == false)
        {
			DownloadFeaturedLevels();
		}
        else
        {
			LevelData otherLevelData = ManagerBehaviour<LevelManager>.Instance.GetActiveOtherDownloadedLevelData();
			int levelID = otherLevelData.GetServerID();
			string levelName = otherLevelData.GetName();
			string username = otherLevelData.GetUsername();
			int length = otherLevelData.GetLength();
			int rating = otherLevelData.GetRating();
			string description = otherLevelData.GetDescription();
			string songName = otherLevelData.GetSongName();
			string downloads = otherLevelData.GetDownloads().ToString();
			string loves = otherLevelData.GetLoves().ToString();
			string version = otherLevelData.GetVersion().ToString();
			bool featured = otherLevelData.GetFeaturedFlag();

			SearchResultLevel levelSearchResult = miniProfile.GetComponent<MiniProfile>().ResetUserLevelsDisplay(levelID);

			OpenLevelProfile(levelID, levelName, username, length, rating, description, songName, downloads, loves, version, featured, otherLevelData, levelSearchResult);
		}

        // Both flags are cleared, so the next entry counts as a fresh visit unless something sets
        // them again.
        ManagerBehaviour<GameManager>.Instance.SetLevelProfileReturnFlag(false);
        ManagerBehaviour<GameManager>.Instance.SetProfileFromFeaturedCanvasFlag(false);
    }
		
    private void DownloadFeaturedLevels()
    {
        ManagerBehaviour<ServerManager>.Instance.GetFeaturedLevels(this.InitializeFeaturedLevelProfiles);
    }

    /// <summary>
    /// A null result leaves the screen unchanged. OrderByDescending on the bool puts spotlight
    /// levels first, and because the sort is stable, each group keeps the dictionary's order. The
    /// arrows show only for two or more levels, and an empty list hides every profile and shows the
    /// coming-soon canvas.
    /// </summary>
    private void InitializeFeaturedLevelProfiles(Dictionary<int, ServerManager.ServerLevelData> featuredLevelData)
    {
        if (featuredLevelData != null)
		{
			levelData = featuredLevelData.Values.OrderByDescending(data=>data.CurrentlyInSpotlight).ToList();
            if(levelData.Count > 0)
            {
                comingSoonCanvas.SetActive(false);
				arrowContainer.SetActive(levelData.Count > 1);

				LoadFeaturedLevel ();
            }
            else
            {
                for(int i = 0; i < featuredProfiles.Count; i++)
                {
                    featuredProfiles[i].gameObject.SetActive(false);
                }

                arrowContainer.SetActive(false);
                comingSoonCanvas.SetActive(true);
            }	
        }
    }

     /// <summary>
     /// Stops the current page's profile loading, destroys this menu canvas and spawns the level
     /// editor main menu prefab from Resources in its place.
     /// </summary>
     public void BackButton()
    {
        featuredProfiles[currentFeaturedLevel - 1].StopLoadingProfile();

        ManagerBehaviour<LevelManager>.Instance.SetActiveDownloadedLevelData(null);
        Destroy(MAINCANVASgameObject);
        GameObject levelEditorMainMenu = Resources.Load("leveleditormainmenu") as GameObject;
        Instantiate(levelEditorMainMenu, new Vector3(0f, 1.1f, -3.9f), transform.rotation);
    }

    /// <summary>
    /// Wraps past the last page: with 3 levels, page 3 becomes 0 and then 1. The current profile
    /// stops loading before the page changes.
    /// </summary>
    public void RightButton()
    {
        int levelProfileIndex = currentFeaturedLevel - 1;
        featuredProfiles[levelProfileIndex].StopLoadingProfile();

        if (currentFeaturedLevel == levelData.Count)
        {
            currentFeaturedLevel -= levelData.Count;
        }

        currentFeaturedLevel++;

        rightButton.Play();
        LoadFeaturedLevel();
    }

    /// <summary>
    /// Wraps before the first page: with 3 levels, page 1 becomes 4 and then 3.
    /// </summary>
    public void LeftButton()
    {
        int levelProfileIndex = currentFeaturedLevel - 1;
        featuredProfiles[levelProfileIndex].StopLoadingProfile();

        if(currentFeaturedLevel == 1)
        {
            currentFeaturedLevel += levelData.Count;
        }

        currentFeaturedLevel--;

        leftButton.Play();
        LoadFeaturedLevel();
    }

    /// <summary>
    /// Deserializes the page's level data and activates only its profile. It then fills that
    /// profile with the server fields, always marked featured and with no search result.
    /// </summary>
    private void LoadFeaturedLevel()
    {
        int levelProfileIndex = currentFeaturedLevel - 1;

        ServerManager.ServerLevelData levelProperties = levelData[levelProfileIndex];

        LevelData profileLevelData = ConversionUtility.DeserializeFromString<LevelData> (levelProperties.LevelData);

        for (int i = 0; i < featuredProfiles.Count; i++)
        {
            featuredProfiles[i].gameObject.SetActive(i == levelProfileIndex);
        }

        featuredProfiles[levelProfileIndex].FillProfileDetails(
            levelProperties.ID, 
            levelProperties.Name, 
            levelProperties.Username, 
            levelProperties.Length, 
            levelProperties.Rating, 
            levelProperties.Description, 
            levelProperties.SongName, 
            levelProperties.Downloads.ToString(), 
            levelProperties.Likes.ToString(), 
            levelProperties.Version.ToString(), 
            true,
            profileLevelData,
            null
        );
    }

    /// <summary>
    /// Each levelNumber shows one canvas and hides its neighbours, wrapping between the spotlight
    /// canvas and level 7. For example, 3 shows level2Canvas and hides level1Canvas and
    /// level3Canvas. Values outside 1 to 8 change nothing.
    /// </summary>
    public void LevelsButton()
    {
        if (levelNumber == 1)
        {
            LEVELIMAGEgameObject.GetComponent<ChangeFeaturedLevelImage>().SpotlightImage();
            spotlightCanvas.SetActive(true);
            level1Canvas.SetActive(false);
            level7Canvas.SetActive(false);
            if (Input.GetJoystickNames().Length > 0)
            {
                A.SetActive(true); 
            } 
        }

        if (levelNumber == 2)
        {
            LEVELIMAGEgameObject.GetComponent<ChangeFeaturedLevelImage>().Level1Image();
            level1Canvas.SetActive(true);
            level2Canvas.SetActive(false);
            spotlightCanvas.SetActive(false);
        }

        if (levelNumber == 3)
        {
            LEVELIMAGEgameObject.GetComponent<ChangeFeaturedLevelImage>().Level2Image();
            level1Canvas.SetActive(false);
            level2Canvas.SetActive(true);
            level3Canvas.SetActive(false);
        }

        if (levelNumber == 4)
        {
            LEVELIMAGEgameObject.GetComponent<ChangeFeaturedLevelImage>().Level3Image();
            level2Canvas.SetActive(false);
            level3Canvas.SetActive(true);
            level4Canvas.SetActive(false);
        }

        if (levelNumber == 5)
        {
            LEVELIMAGEgameObject.GetComponent<ChangeFeaturedLevelImage>().Level4Image();
            level3Canvas.SetActive(false);
            level4Canvas.SetActive(true);
            level5Canvas.SetActive(false);
        }

        if (levelNumber == 6)
        {
            LEVELIMAGEgameObject.GetComponent<ChangeFeaturedLevelImage>().Level5Image();
            level4Canvas.SetActive(false);
            level5Canvas.SetActive(true);
            level6Canvas.SetActive(false);
        }

        if (levelNumber == 7)
        {
            LEVELIMAGEgameObject.GetComponent<ChangeFeaturedLevelImage>().Level6Image();
            level5Canvas.SetActive(false);
            level6Canvas.SetActive(true);
            level7Canvas.SetActive(false);
        }

        if (levelNumber == 8)
        {
            LEVELIMAGEgameObject.GetComponent<ChangeFeaturedLevelImage>().Level7Image();
            level6Canvas.SetActive(false);
            level7Canvas.SetActive(true);
            spotlightCanvas.SetActive(false);
        }
    }

	/// <summary>
	/// Hides the mini profile and all featured pages, so only the single full levelProfile is
	/// visible.
	/// </summary>
	public void OpenLevelProfile(int ID, string title, string username, int length, int rating, string description, string songName, string downloads, string likes, string version, bool featured, LevelData levelData, SearchResultLevel levelSearchResult)
    {
        miniProfile.SetActive(false);

        for(int i = 0; i < featuredProfiles.Count; i++)
        {
            featuredProfiles[i].gameObject.SetActive(false);
        }

        levelProfile.SetActive(true);
		levelProfile.GetComponent<LevelProfile>().FillProfileDetails(ID, title, username, length, rating, description, songName, downloads, likes, version, featured, levelData, levelSearchResult);
    }

    /// <summary>
    /// Searches for the active downloaded level's creator; the result arrives through
    /// SetUpMiniProfile.
    /// </summary>
    public void OpenMiniProfile()
    {
        string usernameToSearch = ManagerBehaviour<LevelManager>.Instance.GetDownloadedLevelCreatorName();
        ManagerBehaviour<ServerManager>.Instance.SearchForUser(usernameToSearch, this.SetUpMiniProfile);
    }

    /// <summary>
    /// Stops any pending search and the profile's loading, then requests the featured list again,
    /// which reactivates a page through LoadFeaturedLevel.
    /// </summary>
    public void CloseLevelProfile()
    {
        ManagerBehaviour<ServerManager>.Instance.StopSearching();

        levelProfile.GetComponent<LevelProfile>().StopLoadingProfile();
        levelProfile.SetActive(false);
        DownloadFeaturedLevels();
    }

    public void OpenMiniProfile(string username)
    {
        ManagerBehaviour<ServerManager>.Instance.SearchForUser(username, this.SetUpMiniProfile);
    }

    /// <summary>
    /// Uses the first account in the search result, so it expects at least one.
    /// </summary>
    private void SetUpMiniProfile(Dictionary<int, AS_AccountInfo> userData)
    {
        miniProfile.GetComponent<MiniProfile>().FillInProfileFields(userData.ToList()[0].Value);
        miniProfile.SetActive(true);
    }

    public void CloseMiniProfile()
    {
        miniProfile.SetActive(false);
    }

    /// <summary>
    /// Clears the other-level state set for a user-levels visit and returns the mini profile to
    /// that user's level list.
    /// </summary>
    public void ExitLevelProfile()
    {
        ManagerBehaviour<LevelManager>.Instance.SetActiveOtherDownloadedLevelData(null);
        ManagerBehaviour<GameManager>.Instance.SetProfileFromUserLevelsFlag(false);
        ManagerBehaviour<LevelManager>.Instance.SetPlayingOtherUserLevelFlag(false);

        miniProfile.GetComponent<MiniProfile>().GoBackToUserLevels();
    }

    public void HideMainUI()
    {
        for(int i = 0; i < featuredProfiles.Count; i++)
        {
            featuredProfiles[i].gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Stores the page on ServerManager so a later Start with the return flag can restore it.
	/// </summary>
	public void CacheFeaturedPageValue()
	{
		ManagerBehaviour<ServerManager>.Instance.SetFeaturedPageValue(currentFeaturedLevel);
	}

	public void RestoreFeaturedPageValue()
	{
		currentFeaturedLevel = ManagerBehaviour<ServerManager>.Instance.GetFeaturedPageValue();
	}

    /// <summary>
    /// Arrow keys and bumpers page only when results exist, since paging indexes both levelData and
    /// featuredProfiles.
    /// </summary>
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.RightArrow) && levelData.Count > 0)
		{
			RightButton();
		}

		if(Input.GetKeyDown(KeyCode.LeftArrow) && levelData.Count > 0)
		{
			LeftButton();
		}
            
        if(Input.GetKeyDown(KeyCode.UpArrow) == false && Input.GetKeyDown(KeyCode.Space))
        {
        }

        if (Input.GetJoystickNames().Length > 0)
        {
            if (Input.GetButtonDown("StartButton"))
            {
            }

            if (Input.GetButtonDown("BButton"))
            {
                BackButton();
            }

            if (Input.GetButtonDown("LeftBumper") && levelData.Count > 0)
            {
                LeftButton();
            }

            if (Input.GetButtonDown("RightBumper") && levelData.Count > 0)
            {
                RightButton();
            }
        }
    }
}
