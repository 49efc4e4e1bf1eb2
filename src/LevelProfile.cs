using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/** The LevelProfile component class, which is the main script
 *  powering the (server) level preview screen.
 *  This component class handles the level preview screen's initial
 *  population of the level details/metadata.
 */
public class LevelProfile : MonoBehaviour
{
    [SerializeField] private GameObject loadingSpinner;
    [SerializeField] private GameObject mainLoadingSpinner;
    [SerializeField] private GameObject backButton;

    /* Level song details */
    [SerializeField] private Text songText;
    [SerializeField] private Text lengthText;

    /* Level details */
    [SerializeField] private List<GameObject> difficultyIcons;
    [SerializeField] private Text levelNameText;
    [SerializeField] private Text levelCreatorText;

    /* Level progress details */
    [SerializeField] private Slider percentageSlider;
    [SerializeField] private Text percentageText;

    /* Level unlocks/trophies */
    [SerializeField] private Image practiceTrophy;
    [SerializeField] private Image completionTrophy;
    [SerializeField] private Image firstAttemptTrophy;
    [SerializeField] private Image secretKey;
    [SerializeField] private Image demonKey;

    /* Locked unlock/trophy sprites */
    [SerializeField] private Sprite lockedKey;
    [SerializeField] private Sprite lockedTrophy;

    /* Unlocked unlock/trophy sprites */
    [SerializeField] private Sprite unlockedSecretKey;
    [SerializeField] private Sprite unlockedDemonKey;
    [SerializeField] private Sprite unlockedTrophy1;
    [SerializeField] private Sprite unlockedTrophy2;
    [SerializeField] private Sprite unlockedTrophy3;
    [SerializeField] private Sprite unlockedTrophy4;
    [SerializeField] private Sprite unlockedTrophy5;

    /* (Other level details) */
    [SerializeField] private Text expText;
    [SerializeField] private Text lovesText;
    [SerializeField] private Button loveButton;

    /* (Other level details) */
    [SerializeField] private Text descriptionText;

    /* Cached level data */
    private LevelData levelData;

    /* Core level script references */
    private AudioClip levelMusic;

    /* Dynamic level gameplay flow control */
    [SerializeField] private Button playButton;
    [SerializeField] private Animation playLevelAnim;
    [SerializeField] private GameObject LEVELSgameObject;
    [SerializeField] private GameObject PB01;
    [SerializeField] private GameObject PB011;
    [SerializeField] private GameObject PB012;
    [SerializeField] private GameObject PB02;
    [SerializeField] private GameObject PB021;
    private bool gameStarted;

    /* Browsing canvas references */
    [SerializeField] private SearchMainMenu searchMenu;
    private SearchResultLevel levelSearchResult;
    [SerializeField] private FeaturedMainMenu featuredMenu;

    /* Level profile canvas details */
    [SerializeField] private Button refreshButton;
    [SerializeField] private Button nameButton;
	[SerializeField] private Text versionText;
	[SerializeField] private Text idText;
    [SerializeField] private GameObject featuredIcon;
    private IEnumerator profileLoadCoroutine;

    /* Result set caches */
    [SerializeField] private GameObject profileContentContainer;

    /* Spotlight indicator objects */
    [SerializeField] private List<GameObject> spotlightObjects;
	public Animation LoveAnim;



    /**
     *  (public) FillProfileDetails
     *  Populates the profile content elements of the level preview
     *  screen canvass, as well as logic relating to the flow of
     *  state for the canvas.
	 *  
	 *  @param	ID			
	 *  @param	title		
	 *  @param	username			
	 *  @param	length	
	 *  @param	rating				
	 *  @param	description			
	 *  @param	songName		
	 *  @param	downloads		
	 *  @param	loves	 
	 *  @param	version	
     *  @param  featured                        
	 *  @param	levelData		
	 *  @param	levelSearchResult	
     */
    public void FillProfileDetails(int ID,
        string title,
        string username,
        int length,
        int rating,
        string description,
        string songName,
        string downloads,
        string loves,
		string version,
        bool featured,
        LevelData levelData,
        SearchResultLevel levelSearchResult)
    {
        // All setup below runs only while this screen is active. gameStarted is still reset at the
        // end either way.
        if (gameObject.activeSelf == true)
        {
            // True only when the search result exists and came from a mini profile. Both managers
            // get the same flag so they agree on which level slot is active.
            bool usingProfileForUserLevels = ((levelSearchResult != null) &&
                (levelSearchResult.GetMiniProfileReference() != null));

            ManagerBehaviour<GameManager>.Instance.SetProfileFromUserLevelsFlag(
                usingProfileForUserLevels
            );
            ManagerBehaviour<LevelManager>.Instance.SetPlayingOtherUserLevelFlag(
                usingProfileForUserLevels
            );

            /* Some elements of the level profile canvas'
             * functionality require server connectivity
             */
            backButton.SetActive(true);
            // Content and buttons stay hidden and disabled until the level music is available.
            // Each music branch below turns them back on.
            profileContentContainer.SetActive(false);
            refreshButton.interactable = false;
            playButton.interactable = false;
            loveButton.interactable = false;
            nameButton.interactable = false;

            /* Cache the received level data */
            this.levelData = levelData;

            // Convert.ToInt32 returns 0 for a null string and throws FormatException for
            // non-numeric text, so all three strings must be numeric or null.
            int lvDownloads = Convert.ToInt32(downloads);
            int lvLoves = Convert.ToInt32(loves);
            int lvVersion = Convert.ToInt32(version);

            /* Cache level search result */
            this.levelSearchResult = levelSearchResult;

            /* If the current level id is not a part of the pre-existing data,
             * or the fields have changed in some way,
             * serialize and save a new level metadata for the level.
             */
            bool newEdits = false;
            // Each field that differs from the cached level data marks it for saving. Only those
            // fields are written back.
            if (levelData.GetServerID() != ID)
            {
                levelData.SetServerID(ID);
                newEdits = true;
            }
            if (levelData.GetUsername() != username)
            {
                levelData.SetUsername(username);
                newEdits = true;
            }
            if (levelData.GetDownloads() != lvDownloads)
            {
                levelData.SetDownloads(lvDownloads);
                newEdits = true;
            }
            if (levelData.GetLoves() != lvLoves)
            {
                levelData.SetLoves(lvLoves);
                newEdits = true;
            }
            if (levelData.GetVersion() != lvVersion)
            {
                levelData.SetVersion(lvVersion);
                newEdits = true;
            }
            if (levelData.GetSongName() != songName)
            {
                levelData.SetSongName(songName);
                newEdits = true;
            }
            if (levelData.GetRating() != rating)
            {
                levelData.SetRating(rating);
                newEdits = true;
            }
            if (levelData.GetFeaturedFlag() != featured)
            {
                levelData.SetFeaturedFlag(featured);
                newEdits = true;
            }

            // A level with no stored datum, or an empty one, is always saved, even when no field
            // changed.
            if (!ManagerBehaviour<GameManager>.Instance.
                HasDownloadedLevel(ID))
            {
                newEdits = true;
            }
            else
            {
                string levelDatum = ManagerBehaviour<GameManager>.Instance.
                    GetDownloadedLevelDatum(ID);
                if (string.IsNullOrEmpty(levelDatum))
                {
                    newEdits = true;
                }
            }

            if (newEdits)
            {
                // The datum must be stored in GameManager before the whole list is serialized, so
                // that PlayerPrefs gets a list that includes this level.
                string levelDataString = ConversionUtility.
                    SerializeToString<LevelData>(levelData);
                ManagerBehaviour<GameManager>.Instance.
                    SetDownloadedLevelDatum(levelDataString, ID);
                string serializedData = ConversionUtility.SerializeToString<
                    List<KeyValuePair<int, string>>>(
                        ManagerBehaviour<GameManager>.Instance.
                    GetDownloadedLevelData());
                PlayerPrefs.SetString("ServerLevelData", serializedData);
            }

            /* Set the level data and the level creator in
             * appropriate fields for later use
             */
            if (!usingProfileForUserLevels)
            {
                // A profile opened from a user's levels fills a separate active-level slot, so the
                // two flows do not overwrite each other.
                ManagerBehaviour<LevelManager>.Instance.
                    SetActiveDownloadedLevelData(levelData);
            }
            else
            {
                ManagerBehaviour<LevelManager>.Instance.
                    SetActiveOtherDownloadedLevelData(levelData);
            }

            ManagerBehaviour<LevelManager>.Instance.
                SetDownloadedLevelCreatorName(username);

            ManagerBehaviour<LevelManager>.Instance.
                SetDownloadedLevelFeaturedFlag(featured);

            /* Flag as featured if applicable */
            if (spotlightObjects.Count > 0)
            {
                if (featuredIcon != null)
                {
                    featuredIcon.SetActive(false);
                }

                foreach (GameObject spotlightObject in spotlightObjects)
                {
                    spotlightObject.SetActive(true);
                }
            }
            else if (featuredIcon != null)
            {
                featuredIcon.SetActive(featured);
            }

            /* Set the level metadata in the level
             * preview screen canvas, as necessary
             */
            levelNameText.text = title;
            levelCreatorText.text = string.Format("By: {0}", username);
            // This reads the length from levelData, not from the length argument. 0, 1 and 2 map
            // to their own labels, and every other value, including negatives, gets the long
            // label.
            switch (levelData.GetLength ()) {
			case 0:
				lengthText.GetComponent<TranslateMini> ().Translate ();
				break;
			case 1:
				lengthText.GetComponent<TranslateShort> ().Translate ();
				break;
			case 2:
				lengthText.GetComponent<TranslateNormal> ().Translate ();
				break;
			default:
				lengthText.GetComponent<TranslateLong> ().Translate ();
				break;
			}

            descriptionText.text = description;
            songText.text = songName;
            lovesText.text = loves;
			versionText.text = string.Format("Version #{0}", version);
			idText.text = string.Format("ID: {0}", ID.ToString());

            /* Amount of experience awarded for the level */
            int expMax = 0;
            Sprite trophyUnlock;
            // Rating sets the experience and the trophy art. 0→2, 1→4, 2→6, 3→8, 4→10 and 5→15
            // exp, and any other value gives 20. Ratings of 4 and above, and negatives, share the
            // fifth trophy sprite.
            switch (rating)
            {
                case 0:
                    expMax = 2;
                    trophyUnlock = unlockedTrophy1;
                    break;
                case 1:
                    expMax = 4;
                    trophyUnlock = unlockedTrophy2;
                    break;
                case 2:
                    expMax = 6;
                    trophyUnlock = unlockedTrophy3;
                    break;
                case 3:
                    expMax = 8;
                    trophyUnlock = unlockedTrophy4;
                    break;
                case 4:
                    expMax = 10;
                    trophyUnlock = unlockedTrophy5;
                    break;
                case 5:
                    expMax = 15;
                    trophyUnlock = unlockedTrophy5;
                    break;
                default:
                    expMax = 20;
                    trophyUnlock = unlockedTrophy5;
                    break;
            }
            expText.text = expMax.ToString();

            // Only the icon whose index equals the rating is shown. A rating outside the list
            // hides all of them.
            for (int i = 0; i < difficultyIcons.Count; i++)
            {
                difficultyIcons[i].SetActive(i == rating);
            }

            /* If the level has already been downloaded
             * earlier, additional pre-existing level
             * data can be merged on this screen
             */
            bool previouslyDownloadedLevel = ManagerBehaviour<GameManager>.Instance.
                HasDownloadedLevel(ID);
            if (previouslyDownloadedLevel)
            {
                // Unlock array layout: [0] secret key, [1] demon key, [2] completion, [3] first
                // attempt, [4] practice, [5] featured flag as 0/1, [6] rating. It must hold at
                // least seven entries.
                int[] previousUnlocks = ManagerBehaviour<GameManager>.Instance.
                    GetDownloadedLevelUnlock(ID);

                /* Set unlocked things appropriately based on previous level playthroughs
                 * (if applicable)
                 */
                secretKey.overrideSprite = (previousUnlocks[0] == 1) ?
                    unlockedSecretKey : lockedKey;
                demonKey.overrideSprite = (previousUnlocks[1] == 1) ?
                    unlockedDemonKey : lockedKey;

                /* Set previously unlocks on this map, if there are any that could have occurred */
                completionTrophy.overrideSprite = (previousUnlocks[2] == 1) ?
                    trophyUnlock : lockedTrophy;
                firstAttemptTrophy.overrideSprite = (previousUnlocks[3] == 1) ?
                    trophyUnlock : lockedTrophy;
                practiceTrophy.overrideSprite = (previousUnlocks[4] == 1) ?
                    trophyUnlock : lockedTrophy;

                /* Check if the current level is in the spotlight/featured */
                int currentFeaturedFlag = Convert.ToInt32(featured);
                // The unlock record is rewritten and persisted only when the stored featured flag
                // or rating no longer matches the server values.
                if ((previousUnlocks[5] != currentFeaturedFlag) ||
                    (previousUnlocks[6] != rating))
                {
                    /* Save as appropriate, if the spotlight status is different */
                    previousUnlocks[5] = Convert.ToInt32(featured);
                    previousUnlocks[6] = rating;
                    ManagerBehaviour<GameManager>.Instance.SetDownloadedLevelUnlock(previousUnlocks, ID);
                    string serializedData = ConversionUtility.SerializeToString<
                        List<KeyValuePair<int, int[]>>>(
                            ManagerBehaviour<GameManager>.Instance.GetDownloadedLevelUnlocks()
                    );
                    PlayerPrefs.SetString("ServerLevelUnlocks", serializedData);
                }

                /* Set the previous amount of progress/completion for the level, if applicable */
                int previousCompletionPercentage = ManagerBehaviour<GameManager>.Instance.
                    GetDownloadedLevelPercentage(ID);
                percentageText.text = string.Format("{0}%", previousCompletionPercentage.ToString());
                percentageSlider.value = previousCompletionPercentage;
            }

            /* Download the level music */
            int playlistID = levelData.GetPlaylistID();
            int albumID = levelData.GetAlbumID();
            int songID = levelData.GetSongID();
            levelMusic = null;
            // Playlist 0 takes music bundled with the game, indexed by song ID. Other playlists
            // use the server's clip cache, keyed by song name, and download on a miss.
            if (playlistID == 0)
            {
                /* Assign the music resource to the level preview screen */
                profileLoadCoroutine = null;
				// Clearing the handle leaves StopLoadingProfile nothing to stop, since no download
				// runs in this branch.
				levelMusic = ManagerBehaviour<GameManager>.Instance.GetMusicOrganizer().GetMusic()[songID];
                ManagerBehaviour<LevelManager>.Instance.SetDownloadedLevelMusic(levelMusic);

                /* Update gameplay-canvas level flow control */
                mainLoadingSpinner.SetActive(false);
                playButton.interactable = true;
                refreshButton.interactable = true;
                // Love stays disabled for a level the player has already loved.
                loveButton.interactable = !ManagerBehaviour<GameManager>.Instance.
                    LovesThisLevel(ID);
                nameButton.interactable = true;

                profileContentContainer.SetActive(true);
            }
            else
            {
                levelMusic = ManagerBehaviour<ServerManager>.Instance.
                    GetCachedClip(songName);
                if (levelMusic != null)
                {
                    /* Assign the music resource to the level preview screen */
                    ManagerBehaviour<LevelManager>.Instance.SetDownloadedLevelMusic(levelMusic);
                    profileLoadCoroutine = null;

                    /* Update gameplay-canvas level flow control */
                    mainLoadingSpinner.SetActive(false);
                    playButton.interactable = true;
                    refreshButton.interactable = true;
                    loveButton.interactable = !ManagerBehaviour<GameManager>.Instance.
                        LovesThisLevel(ID);
                    nameButton.interactable = true;

                    profileContentContainer.SetActive(true);
                }
                else
                {
                    // The handle is kept so StopLoadingProfile can cancel the download.
                    profileLoadCoroutine = DownloadNetworkSong(playlistID, albumID, songID);
                    StartCoroutine(profileLoadCoroutine);
                }
            }
        }
        gameStarted = false;
    }

    /**
     *  (public) LoveLevel
     *  Sends a network/server message indicating that the
     *  level's "amount of loves" should be incremented by one.
     *  A visible response should occur for the player, on the level
     *  preview screen, if a successful write operation (to the server) occurs.
     *  Otherwise, a notication message will appear, with the option to return to
     *  the main menu.
     */
    public void LoveLevel()
    {
        // The love is recorded locally before the request, so a second tap cannot send another one
        // while the request is pending. ProcessLevelLove undoes it on failure.
        int currentID = levelData.GetServerID();
        if (!ManagerBehaviour<GameManager>.Instance.
            LovesThisLevel(currentID))
        {
            /* First, update the local download 'loves' cache */
            ManagerBehaviour<GameManager>.Instance.
                AddLevelLove(currentID);

            /* Temporarily disable some content until the server returns a response. */
            loveButton.interactable = false;
            // Back is disabled too, so the screen cannot be left before the callback re-enables
            // these buttons.
            LoveAnim.Play();
            playButton.interactable = false;
            refreshButton.interactable = false;
            nameButton.interactable = false;
            backButton.GetComponent<Button>().interactable = false;

            /* Send a server request to increment the level's loves. */
            ManagerBehaviour<ServerManager>.Instance.
                LoveLevel(levelData.GetServerID(), ProcessLevelLove);
        }
    }

    /**
     *  (private) ProcessLevelLove
     *  Processes the server response message after attempting to
     *  increment the 'amount of loves' (likes) count for some level.
     *  A visible response should occur for the player, on the level
     *  preview screen, if a successful write operation (to the server) occurs.
     *  Otherwise, a notication message will appear, with the option to return to
     *  the main menu.
     *
     *  @param  success     Boolean flag representing whether the operation was
     *                      successful.
     *  @param  loves       The updated amount of loves/likes for the level.
     */
    private void ProcessLevelLove(bool success, int loves)
    {
        // Callback for ServerManager.LoveLevel. The love button is not re-enabled here on either
        // outcome.
        int currentID = levelData.GetServerID();
        if (success)
        {
            /* Update text on the screen with the new love count */
            lovesText.text = loves.ToString();

            /* Update level data on nearest search results or featured/recent (if applicable) */
            levelData.SetLoves(loves);
            // The remaining fields are read from levelData so the search lists are refreshed with
            // the new love count and unchanged values for the rest.
            string name = levelData.GetName();
            string songName = levelData.GetSongName();
            int downloads = levelData.GetDownloads();
            int version = levelData.GetVersion();
            string description = levelData.GetDescription();
            int length = levelData.GetLength();
            int rating = levelData.GetRating();

            if (searchMenu != null)
            {
                searchMenu.UpdateDisplay(currentID, name, description,
                    songName, length, rating, downloads, loves, version);
            }
            if (levelSearchResult != null)
            {
                string levelCreatorName;
                levelSearchResult.UpdateDisplay(name, songName, rating, length, downloads,
                    loves, version, out levelCreatorName);
            }

            /* Load new serialized data into the downloaded level data. */
            string serializedData = ConversionUtility.SerializeToString<LevelData>(
                levelData);
            ManagerBehaviour<GameManager>.Instance.
                SetDownloadedLevelDatum(serializedData, currentID);
            string serializedAll = ConversionUtility.SerializeToString<
                List<KeyValuePair<int, string>>>(
                    ManagerBehaviour<GameManager>.Instance.
                GetDownloadedLevelData());
            PlayerPrefs.SetString("ServerLevelData", serializedAll);
        }
        else
        {
            /* Remove the local download 'loves' cache update */
            ManagerBehaviour<GameManager>.Instance.
                RemoveLevelLove(currentID);

            /* Engage the notification (no options)
             * flow in the main menu
             * whenever a server disconnection
             * occurs.
             */
            ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(false);
            ManagerBehaviour<DialogManager>.Instance.
                SetNotification(StatusMessages.NoServerConnectionFunc());
            ManagerBehaviour<DialogManager>.Instance.
                SetDialogActions(null, null, null);
            SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
        }

        /* Update button states */
        playButton.interactable = true;
        refreshButton.interactable = true;
        nameButton.interactable = true;
        backButton.GetComponent<Button>().interactable = true;
    }

    /**
     *  (private) DownloadNetworkSong
     *  Coroutine for downloading a song for a server level on the
     *  level menu.
     *
     *  @param  playlistID      Playlist ID for the song.
     *  @param  albumID         Album ID for the song.
     *  @param  songID          ID for the song.
     *
     *  @return IEnumerator
     */
    private IEnumerator DownloadNetworkSong(int playlistID,
        int albumID,
        int songID)
    {
        /* Engage the title/level profile's loading canvas. */
        mainLoadingSpinner.SetActive(true);

        /* Download the song's AudioClip using the selected
         * song's playlist, album and song IDs.
         */
        bool errorOccurred = false;

        // Playlist 1 looks the song up by song ID alone. Any other nonzero playlist needs both
        // album and song ID.
        ServerManager.NetworkSongData data = (playlistID == 1) ?
            ManagerBehaviour<ServerManager>.Instance.GetArgofoxSongData(songID) :
            ManagerBehaviour<ServerManager>.Instance.GetTastySongData(albumID, songID);

        string assetBundle = data.AssetBundleURL;
        string asset = data.AssetName;
        string songURL = data.URL;
        WWW songDownload = new WWW(assetBundle);
        // Waiting stops early if reachability leaves local-area network. Carrier data or no
        // connection is then treated as a failure below.
        while ((!songDownload.isDone) &&
            (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork))
        {
            yield return null;
        }

        if ((songDownload.error != null) ||
            (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork))
        {
            errorOccurred = true;
        }
        else
        {
            AssetBundle currentBundle = songDownload.assetBundle;
            // The bundle asset is loaded by name as an AudioClip. The wait keeps the frame from
            // blocking.
            AssetBundleRequest request = currentBundle.LoadAssetAsync(asset, typeof(AudioClip));
            while (!request.isDone)
            {
                yield return null;
            }

            levelMusic = (AudioClip)request.asset;
            // The clip stays loaded; the bundle is let go so the same bundle can be loaded again.
            currentBundle.Unload(false);
        }
        songDownload.Dispose();

        if (!errorOccurred)
        {
            // The cache key is songText.text, which FillProfileDetails set to songName, so it
            // matches the lookup made there on the next visit.
            ManagerBehaviour<ServerManager>.Instance.CacheAudioClip(songText.text, levelMusic);
        }
        else
        {
            /* Engage the notification options (OK, Main)
             * flow in the main menu
             * whenever a server disconnection
             * occurs.
             */
            ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(false);
            ManagerBehaviour<DialogManager>.Instance.
                SetNotification(StatusMessages.NoServerConnectionFunc());
            ManagerBehaviour<DialogManager>.Instance.
                SetDialogActions(null, null, ProcessFailedDownload);
            SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
            yield break;
        }

        /* Assign the music resource to the level preview screen */
        ManagerBehaviour<LevelManager>.Instance.SetDownloadedLevelMusic(levelMusic);
        profileLoadCoroutine = null;

        /* Update gameplay-canvas level flow control */
        mainLoadingSpinner.SetActive(false);
        playButton.interactable = true;
        refreshButton.interactable = true;
        loveButton.interactable = !ManagerBehaviour<GameManager>.Instance.
            LovesThisLevel(levelData.GetServerID());
        nameButton.interactable = true;

        profileContentContainer.SetActive(true);
    }

    /**
     *  (private) ProcessFailedDownload
     *  Processes a delegate action for whenever a download attempt
     *  fails on the level preview screen.
     */
    private void ProcessFailedDownload()
    {
        /* Assign the music resource to the level preview screen */
        ManagerBehaviour<LevelManager>.Instance.SetDownloadedLevelMusic(levelMusic);
        profileLoadCoroutine = null;

        /* Update gameplay-canvas level flow control */
        mainLoadingSpinner.SetActive(false);
        playButton.interactable = true;
        refreshButton.interactable = true;
        loveButton.interactable = !ManagerBehaviour<GameManager>.Instance.
            LovesThisLevel(levelData.GetServerID());
        nameButton.interactable = true;

        profileContentContainer.SetActive(true);
    }

    /**
     *  (public) PlayDownloadedLevel
     *  Kicks off a flow path for playing the
     *  target downloaded level.
     */
    public void PlayDownloadedLevel()
    {
        if (!gameStarted)
        {
            /* Fetch the current level ID, and cache the level data locally if applicable. */
            string[] splitID = idText.text.Split(' ');
            int levelID = Convert.ToInt32(splitID[1]);

            // Keeps a datum for levels never stored, so the played level can be found by ID.
            if (!ManagerBehaviour<GameManager>.Instance.HasDownloadedLevel(levelID))
            {
                string levelDataString = ConversionUtility.
                    SerializeToString<LevelData>(levelData);
                ManagerBehaviour<GameManager>.Instance.
                    SetDownloadedLevelDatum(levelDataString, levelID);
            }

           /* Set flags to prepare the level to be played. */
            TimerScript.setTimer = true;
            DashPlayer.inPractice = false;
            // The coroutine runs up to its first yield before StartCoroutine returns, so
            // gameStarted is already true and a second press is ignored.
            StartCoroutine(LaunchPlayerLevelScene());
        }
    }

    /**
     *  (private) PB01Enum
     *  
     *  Play-related animation.
     */
    private IEnumerator PB01Enum()
    {
        // Each object appears in turn: 0.2 s after PB01, then 0.3 s later, at 0.5 s in total.
        this.PB01.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        this.PB011.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        this.PB012.SetActive(true);
    }

    /**
     *  (private) PB02Enum
     *  
     *  Play-related animation.
     */
    private IEnumerator PB02Enum()
    {
        // PB021 appears 0.5 s after PB02.
        this.PB02.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        this.PB021.SetActive(true);
    }

    /**
     *  (private) LaunchPlayerLevelScene
     *  Initializes status control flags for the
     *  level preview screens, in preparedness to
     *  switch to the target level's scene.
     *
     *  @return IEnumerator
     */
    private IEnumerator LaunchPlayerLevelScene()
    {
        /* Set up mini profile transition, if applicable */
        MiniProfile miniProfile = (levelSearchResult != null) ?
            levelSearchResult.GetMiniProfileReference() : null;

        /* Set status flags for profile data caching */
        ManagerBehaviour<GameManager>.Instance.SetProfileFromRDCanvasFlag(
            (searchMenu == null) && (featuredMenu == null)
        );
        ManagerBehaviour<GameManager>.Instance.SetProfileFromSearchCanvasFlag(
            (searchMenu != null)
        );
        ManagerBehaviour<GameManager>.Instance.SetProfileFromFeaturedCanvasFlag(
            (featuredMenu != null)
        );

        /* Cache search pages, if applicable */
        if (searchMenu != null)
        {
            searchMenu.CacheSearchPageValues();
        }

        if (featuredMenu != null)
        {
            featuredMenu.CacheFeaturedPageValue();
        }

        /* Cache user profile pages, if applicable */
        if (miniProfile != null)
        {
            miniProfile.CacheUserPageValues();
        }

        gameStarted = true;
        if (DashPlayer.isEditorPiece)
        {
            DashPlayer.isEditorPiece = false;
        }

        /* First, play the animation of the play-level button
         * that the player pressed.
         */
        if (PlayerPrefs.GetInt("CurrentPlaySound") == 0)
        {
            playLevelAnim.Play("playbutton00");
            LEVELSgameObject.GetComponent<PlaySoundsSlow>().ButtonSound00();
        }
        else if (PlayerPrefs.GetInt("CurrentPlaySound") == 1)
        {
            playLevelAnim.Play("playbutton01");
            LEVELSgameObject.GetComponent<PlaySoundsSlow>().ButtonSound01();

            StartCoroutine(PB01Enum());
        }
        else if (PlayerPrefs.GetInt("CurrentPlaySound") == 2)
        {
            playLevelAnim.Play("playbutton02");
            LEVELSgameObject.GetComponent<PlaySoundsSlow>().ButtonSound02();

            StartCoroutine(PB02Enum());
        }
        else if (PlayerPrefs.GetInt("CurrentPlaySound") == 3)
        {
            playLevelAnim.Play("playbutton03");
            LEVELSgameObject.GetComponent<PlaySoundsSlow>().ButtonSound03();
        }
        else if (PlayerPrefs.GetInt("CurrentPlaySound") == 4)
        {
            playLevelAnim.Play("playbutton04");
            LEVELSgameObject.GetComponent<PlaySoundsSlow>().ButtonSound04();
        }
        else if (PlayerPrefs.GetInt("CurrentPlaySound") == 5)
        {
            playLevelAnim.Play("playbutton05");
            LEVELSgameObject.GetComponent<PlaySoundsSlow>().ButtonSound05();
        }

        // The play button is hidden at once, and the one-second wait lets the chosen animation run
        // before the scene switch.
        playButton.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.0f);

        /* Then, load the player level scene. */
        AsyncOperation levelLoad = SceneManager.LoadSceneAsync("PlayerLevel");
        while (!levelLoad.isDone)
        {
            yield return null;
        }
    }

    /**
     *  (public) RefreshLevelProfile
     *  Reloads and replaces the information cached on the current
     *  level profile canvas with newly retrieved data based
     *  on the current profile.
     */
    public void RefreshLevelProfile()
    {
        /* Disable player input until the refresh
         * has finished.
         */
        refreshButton.interactable = false;
        playButton.interactable = false;
        loveButton.interactable = false;
        nameButton.interactable = false;

        /* Indicate load state visually. */
        profileContentContainer.SetActive(false);
        mainLoadingSpinner.SetActive(true);

        /* Request the current level's data from the server. */
        ManagerBehaviour<ServerManager>.Instance.
            SearchForLevel(levelData.GetServerID(), string.Empty,
                string.Empty, ProcessLevelRefresh);
    }

    /**
     *  (private) ProcessLevelRefresh
     *  Processes the server response contents from
     *  a refresh operation for the level preview screen.
     *  Content is updated in the level preview screen,
     *  and reloaded in the nearest search result set.
     *
     *  @param  refreshedLevelData  The set of returned server
     *                              levels, indicating a mapping
     *                              from the level ID to the
     *                              meta-data.
     */
    private void ProcessLevelRefresh(Dictionary<int, ServerManager.ServerLevelData>
        refreshedLevelData)
    {
        /* If filled, the particular server-cached level that we
         * are considering will appear only once in the result set.
         */
        if (refreshedLevelData != null)
        {
            /* Load the data as appropriate, and deserialize
             * if necessary/applicable.
             */
            ServerManager.ServerLevelData meta = refreshedLevelData.ToList()[0].Value;
            LevelData deserializedData = ConversionUtility.
                DeserializeFromString<LevelData>(meta.LevelData);
            deserializedData.SetName(meta.Name);
            deserializedData.SetUsername(meta.Username);
            deserializedData.SetSongName(meta.SongName);
            deserializedData.SetDescription(meta.Description);
            deserializedData.SetRating(meta.Rating);
            deserializedData.SetServerID(meta.ID);
            deserializedData.SetDownloads(meta.Downloads);
            deserializedData.SetLoves(meta.Likes);
            deserializedData.SetLength(meta.Length);

            /* Update level contents, as applicable */
            if (searchMenu != null)
            {
                int levelID = meta.ID;
                string name = meta.Name;
                string description = meta.Description;
                string songName = meta.SongName;
                int length = meta.Length;
                int rating = meta.Rating;
                int downloads = meta.Downloads;
                int loves = meta.Likes;
                int version = meta.Version;

                searchMenu.UpdateDisplay(
                    levelID,
                    name,
                    description,
                    songName,
                    length,
                    rating,
                    downloads,
                    loves,
                    version
                );
            }

            if (levelSearchResult != null)
            {
                string name = meta.Name;
                string songName = meta.SongName;
                int length = meta.Length;
                int rating = meta.Rating;
                int downloads = meta.Downloads;
                int loves = meta.Likes;
                int version = meta.Version;

                string levelCreatorName;
                levelSearchResult.UpdateDisplay(
                    name,
                    songName,
                    rating,
                    length,
                    downloads,
                    loves,
                    version,
                    out levelCreatorName
                );
            }

            /* Refill the profile with the refreshed data. */
            FillProfileDetails(
                meta.ID,
                meta.Name,
                meta.Username,
                meta.Length,
                meta.Rating,
                meta.Description,
                meta.SongName,
                meta.Downloads.ToString(),
                meta.Likes.ToString(),
                meta.Version.ToString(),
                (meta.CurrentlyFeatured || meta.PreviouslyFeatured ||
                meta.CurrentlyInSpotlight || meta.PreviouslyInSpotlight),
                deserializedData,
                levelSearchResult
            );
        }
        else
        {
            // A null result keeps the old content. Love stays disabled because no fresh love state
            // is known.
            mainLoadingSpinner.SetActive(false);
            refreshButton.interactable = true;
            playButton.interactable = true;
            loveButton.interactable = false;
            nameButton.interactable = true;
            profileContentContainer.SetActive(true);
        }
    }

    /**
     *  (public) StopLoadingProfile
     *  Stops the profile coroutine,
     *  and disables any loading spinner
     *  canvasses on call.
     */
    public void StopLoadingProfile()
    {
        // Stops a pending song download. Buttons keep whatever state they had when it was stopped.
        if (profileLoadCoroutine != null)
        {
            StopCoroutine(profileLoadCoroutine);
            profileLoadCoroutine = null;
        }

        if (mainLoadingSpinner != null)
        {
            mainLoadingSpinner.SetActive(false);
        }

        if (loadingSpinner != null)
        {
            loadingSpinner.SetActive(false);
        }
    }
}
