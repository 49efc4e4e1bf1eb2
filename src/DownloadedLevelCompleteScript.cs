/*
 * Runs the results screen shown when a downloaded level ends. Start picks the level data that was
 * played, reads the run's progress, mode and key flags from static state, and hands them to the
 * EndDownloadedLevelEnum coroutine. That coroutine reveals each badge in turn and grants points
 * and counters the first time a featured level earns one. It then saves the best percentage and
 * the unlock array to PlayerPrefs. The button handlers, also reachable from a gamepad in Update,
 * either share with a one-time unlock, reload the level, or clear the static run state before
 * loading scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class DownloadedLevelCompleteScript : MonoBehaviour
{
    public Text text1;
    public Text text2;
    public Text text3;
    public GameObject LB;
    public GameObject RB;
    public GameObject X;
    public GameObject Y;
    public GameObject EveryplayButton;
    public Animation LevelCompleteAnim;
    public Animation LevelAttemptAnim;
    public Animation LevelPracticeAnim;
    public Animation LevelSecretAnim;
    public Animation LevelDemonSecretAnim;
    public Sprite LevelCompleteSprite01;
    public Sprite LevelCompleteSprite02;
    public Sprite LevelCompleteSprite03;
    public Sprite LevelCompleteSprite04;
    public Sprite LevelCompleteSprite05;
    public Sprite LevelSecretSprite;
    public Sprite LevelDemonSecretSprite;
    public Image LevelCompleteImage;
    public Image LevelAttemptImage;
    public Image LevelPracticeImage;
    public Image LevelSecretImage;
    public Image LevelDemonSecretImage;
    public GameObject AUDIOgameObject;
    public GameObject LEVELCOMPLETEgameObject;
    public GameObject LevelComplete;
    public GameObject PracticeComplete;
    public GameObject everyplayGameObject;
    /// <summary>
    /// Level data of the finished run. It is set in the first synchronous step of
    /// EndDownloadedLevelEnum, which runs inside Start, and ShareTwitter reads its name.
    /// </summary>
    private LevelData completedLevelData;
    private DownloadedLevel downloadedLevel;

    /// <summary>
    /// Gamepad shortcuts apply only while a joystick is connected: the left bumper runs
    /// FacebookButton, X runs ShareTwitter, Y restarts and B returns to the menu.
    /// </summary>
    void Update()
    {
        if (Input.GetJoystickNames().Length > 0)
        {
            if (Input.GetButtonDown("LeftBumper"))
            {
                FacebookButton();
            }

            if (Input.GetButtonDown("XButton"))
            {
                ShareTwitter();
            }

            if (Input.GetButtonDown("YButton"))
            {
                RestartButton();
            }

            if(Input.GetButtonDown("BButton"))
            {
                MenuButton();
            }
        }
    }

    void Start()
    {
        downloadedLevel = ManagerBehaviour<LevelManager>.Instance.GetActiveDownloadedLevel();
        downloadedLevel.PlayResetAnimations();

        // Orientation value 1 enlarges the two texts and switches both key badges to their
        // landscape animations.
        if (PlayerPrefs.GetInt("orientation") == 1)
        {
            text1.fontSize = 60;
            text2.fontSize = 60;
            LevelDemonSecretAnim.Play("landscapeKey2");
            LevelSecretAnim.Play("landscapeKey");
        }
        // Controller button hints are enabled only if a joystick is connected when the scene
        // starts.
        if ((Input.GetJoystickNames().Length > 0))
        {               
            LB.SetActive(true);
            RB.SetActive(true);
            X.SetActive(true);
            Y.SetActive(true);
        }

        EveryplayButton.SetActive(false);

        if (PlayerPrefs.GetInt("recordgame") == 0)
        {
            EveryplayButton.SetActive(false);
        }

        // Only one of the two result banners is enabled, chosen by whether the run was in practice
        // mode.
        if (DashPlayer.inPractice)
        {
            PracticeComplete.SetActive(true);
        }
        else
        {
            LevelComplete.SetActive(true);
        }

        // The run's results: the level played, how far the progress bar got, the mode, whether this
        // was the first load of the level, and the keys collected.
        LevelManager levelManager = ManagerBehaviour<LevelManager>.Instance;
        LevelData levelData = levelManager.GetPlayingOtherUserLevelFlag() ? levelManager.GetActiveOtherDownloadedLevelData() : levelManager.GetActiveDownloadedLevelData();
        // The percentage is the static value last written by
        // DownloadedLevelProgressBarScript.CalculateProgress. completedLevel and completedPractice
        // are always opposite, so a single run can earn only one of those two badges.
        StartCoroutine(EndDownloadedLevelEnum(levelData, DownloadedLevelProgressBarScript.percentComplete, !DashPlayer.inPractice, DashPlayer.inPractice,
            !DashPlayer.inPractice && TriesCounter.countLoads < 2, DashPlayer.secretKeyBool, DashPlayer.secretDemonKeyBool));
    }

    public void ShareEveryplay()
    {
    }

    /// <summary>
    /// The page opens at once. The unlock coroutine starts only while Unlock74 is still 0, and its
    /// effects follow about 0.2 s later.
    /// </summary>
    public void FacebookButton()
    {
        if (PlayerPrefs.GetInt("Unlock74") == 0)
        {
            StartCoroutine(facebookLevelEnum());
        }
        Application.OpenURL("https://www.facebook.com/examplegamepage");
    }

    /// <summary>
    /// Plays a sound, spawns the unlock prefab from Resources under the results object, marks
    /// Unlock74 so it is not granted twice, and adds 2 to CharactersUnlocked.
    /// </summary>
    IEnumerator facebookLevelEnum()
    {
        yield return new WaitForSeconds(0.2f);
        AUDIOgameObject.GetComponent<PlayAudioDash>().PlayPowerUp();
        GameObject unlocks = Resources.Load("Unlocks/Unlock74") as GameObject;
        GameObject newUnlock = Instantiate(unlocks, new Vector3(0f, 1.1f, -3.9f), transform.rotation);
        // Passing false keeps the instance's current local values, so the position given to
        // Instantiate becomes an offset inside LEVELCOMPLETEgameObject.
        newUnlock.transform.SetParent(LEVELCOMPLETEgameObject.transform, false);
        PlayerPrefs.SetInt("Unlock74", 1);
        PlayerPrefs.SetInt("CharactersUnlocked", PlayerPrefs.GetInt("CharactersUnlocked") + 2);
        if (PlayerPrefs.GetInt("Unlock74") == 0)
        {
            Steamworks.SteamUserStats.SetAchievement("NEW_ACHIEVEMENT_1_9");
            Steamworks.SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// As in FacebookButton, the unlock coroutine starts only while Unlock28 is 0, and the page
    /// opens either way.
    /// </summary>
    public void ShareTwitter()
    {
        if (PlayerPrefs.GetInt("Unlock28") == 0)
        {
            StartCoroutine(tweetLevelEnum());
        }

        string levelCreator = ManagerBehaviour<LevelManager>.Instance.GetDownloadedLevelCreatorName();
        string tweetMessage = string.Format("{0} by {1}", completedLevelData.GetName(), levelCreator);
        Application.OpenURL("https://www.twitter.com/exampledeveloper");
    }

    /// <summary>
    /// Waits 2 s before the first badge and 2 s after each badge shown, so a run showing all five
    /// takes about 12 s. Each badge appears if it was earned now or is already recorded in the
    /// level's unlock array, and rewards are granted only on a featured level's 0 to 1 change.
    /// Index 0 is the secret key, 1 the demon key, 2 completion, 3 first attempt and 4 practice,
    /// with an optional featured flag at 5. The array therefore needs at least five entries.
    /// </summary>
    public IEnumerator EndDownloadedLevelEnum(LevelData levelData, int percentage, bool completedLevel, bool completedPractice, bool firstAttempt, bool gotSecretKey, bool gotDemonKey)
    {
        completedLevelData = levelData;
        int serverID = levelData.GetServerID();
        text3.text = string.Format("By - {0}", completedLevelData.GetUsername());
        int trophiesUnlocked = 0;

        yield return new WaitForSeconds(2f);

        // Both values are stored per server ID. The percentage is compared later so that only a
        // better run is saved.
        int[] unlocks = ManagerBehaviour<GameManager>.Instance.GetDownloadedLevelUnlock(serverID);
        int currentPercentage = ManagerBehaviour<GameManager>.Instance.GetDownloadedLevelPercentage(serverID);
        bool featured = levelData.GetFeaturedFlag() || (unlocks.Length > 5 && unlocks[5] == 1); //if the level is or has been featured, we are saying that this counts for featured achievements as well


        //Showing LevelComplete
        if (completedLevel || unlocks[2] == 1)
        {
            // Reached when the level was completed now or on an earlier run, so after the first
            // completion this badge shows every time.
            AUDIOgameObject.GetComponent<PlayAudioDash>().PlayAwardSound();
            LevelCompleteAnim.Play();
            LevelCompleteImage.sprite = LevelCompleteSprite01;

            //unlocks "Finish a featured level"
            if (featured && unlocks[2] == 0)
            {
                // The first completion of a featured level counts one trophy and raises the saved
                // Level by an amount that depends on the rating.
                trophiesUnlocked++;

                int levelsToAdd;
                int rating = levelData.GetRating();
                int ghostLevelsCompleted = PlayerPrefs.GetInt("GhostLevelsCompleted");
                
                // Ratings 0 to 3 add 2, 4, 6 or 8. Rating 4 adds 10, rating 5 adds 15, and any
                // other value, including a negative one, adds 20; these last three cases also add
                // one to GhostLevelsCompleted. For example, rating 5 on a saved Level of 30 stores
                // 45.
                switch (rating)
                {
                    case 0: //default
                        levelsToAdd = 2;
                        break;
                    case 1: //default
                        levelsToAdd = 4;
                        break;
                    case 2: //default
                        levelsToAdd = 6;
                        break;
                    case 3: //default
                        levelsToAdd = 8;
                        break;
                    case 4: //easy
                        levelsToAdd = 10;
                        ghostLevelsCompleted++;
                        PlayerPrefs.SetInt("GhostLevelsCompleted", ghostLevelsCompleted);
                        break;
                    case 5: //medium
                        levelsToAdd = 15;
                        ghostLevelsCompleted++;
                        PlayerPrefs.SetInt("GhostLevelsCompleted", ghostLevelsCompleted);
                        break;
                    default: //hard
                        levelsToAdd = 20;
                        ghostLevelsCompleted++;
                        PlayerPrefs.SetInt("GhostLevelsCompleted", ghostLevelsCompleted);
                        break;
                }

                int level = PlayerPrefs.GetInt("Level") + levelsToAdd;
                PlayerPrefs.SetInt("Level", level);
            }
            // Recording the badge here means a later run skips the reward branch above but still
            // shows the badge.
            unlocks[2] = 1;

            yield return new WaitForSeconds(2f);
        }

        //Showing FirstAttempt
        if (firstAttempt || unlocks[3] == 1)
        {
            // The first-attempt badge follows the same pattern at index 3; it adds a trophy but no
            // Level points.
            AUDIOgameObject.GetComponent<PlayAudioDash>().PlayAwardSound();
            LevelAttemptAnim.Play();
            LevelAttemptImage.sprite = LevelCompleteSprite01;

            //unlocks "Beat a featured level first try"
            if (featured && unlocks[3] == 0)
            {
                trophiesUnlocked++;
            }
            unlocks[3] = 1;

            yield return new WaitForSeconds(2f);
        }

        //Showing PracticeComplete
        if (completedPractice || unlocks[4] == 1)
        {
            // Practice badge at index 4. Because completedPractice is the inverse of
            // completedLevel, a full run shows it only if practice was beaten on an earlier run.
            AUDIOgameObject.GetComponent<PlayAudioDash>().PlayAwardSound();
            LevelPracticeAnim.Play();
            LevelPracticeImage.sprite = LevelCompleteSprite01;

            //unlocks "Beat the practice mode of a featured level"
            if (featured && unlocks[4] == 0)
            {
                trophiesUnlocked++;
            }
            unlocks[4] = 1;

            yield return new WaitForSeconds(2f);
        }

        //Showing Secret
        if (gotSecretKey || unlocks[0] == 1)
        {
            // Key badges use the coin sound. On a featured level's first award they raise their
            // own counter instead of trophiesUnlocked.
            AUDIOgameObject.GetComponent<PlayAudioDash>().PlayCoinSound();
            LevelSecretAnim.Play();
            LevelSecretImage.sprite = LevelSecretSprite;

            //unlocks "Receive a secret key from a featured level"
            if (featured && unlocks[0] == 0)
            {
                int secretKeysUnlocked = PlayerPrefs.GetInt("SecretKeysUnlocked") + 1;
                PlayerPrefs.SetInt("SecretKeysUnlocked", secretKeysUnlocked);
            }
            unlocks[0] = 1;

            yield return new WaitForSeconds(2f);
        }

        //Showing SecretDemon
        if (gotDemonKey || unlocks[1] == 1)
        {
            // Same pattern as the secret key, tracked at index 1 with its own counter.
            AUDIOgameObject.GetComponent<PlayAudioDash>().PlayCoinSound();
            LevelDemonSecretAnim.Play();
            LevelDemonSecretImage.sprite = LevelDemonSecretSprite;

            //unlocks "Receive a demon key from a featured level"
            if (featured && unlocks[1] == 0)
            {
                int secretDemonKeysUnlocked = PlayerPrefs.GetInt("SecretDemonKeysUnlocked") + 1;
                PlayerPrefs.SetInt("SecretDemonKeysUnlocked", secretDemonKeysUnlocked);
            }
            unlocks[1] = 1;

            yield return new WaitForSeconds(2f);
        }

        // The whole per-server percentage list is reserialized and stored, not just this level's
        // entry.
        if (percentage > currentPercentage)
        {
            ManagerBehaviour<GameManager>.Instance.SetDownloadedLevelPercentage(percentage, serverID);
            List<KeyValuePair<int, int>> serverLevelPercentages = ManagerBehaviour<GameManager>.Instance.GetDownloadedLevelPercentages();
            string serverLevelPercentageData = ConversionUtility.SerializeToString<List<KeyValuePair<int, int>>>(serverLevelPercentages);
            PlayerPrefs.SetString("ServerLevelPercentages", serverLevelPercentageData);
        }

        // Trophies from this run are added in one write; at most three per run, from indices 2 to
        // 4.
        if (trophiesUnlocked > 0)
        {
            int trophiesObtained = PlayerPrefs.GetInt("TrophiesObtained") + trophiesUnlocked;
            PlayerPrefs.SetInt("TrophiesObtained", trophiesObtained);
        }

        // The unlock array, edited in place above, is saved every time, even when nothing changed.
        ManagerBehaviour<GameManager>.Instance.SetDownloadedLevelUnlock(unlocks, serverID);
        List<KeyValuePair<int, int[]>> serverLevelUnlocks = ManagerBehaviour<GameManager>.Instance.GetDownloadedLevelUnlocks();
        string serverLevelUnlocksData = ConversionUtility.SerializeToString<List<KeyValuePair<int, int[]>>>(serverLevelUnlocks);
        PlayerPrefs.SetString("ServerLevelUnlocks", serverLevelUnlocksData);
    }

    /// <summary>
    /// Clears the run's static state, every profile-return flag and the active level data, so scene
    /// 1 opens as a fresh visit.
    /// </summary>
    public void MenuButton()
    {
        TimerScript.setTimer = false;
        TimerScript.timer = 0;
        DashPlayer.deathInt = 0;
        DashPlayer.secretDemonKeyBool = false;
        DashPlayer.inPractice = false;
        DashPlayer.secretKeyBool = false;
        TriesCounter.countLoads = 0;

        ManagerBehaviour<GameManager>.Instance.SetLevelProfileReturnFlag(false);
        ManagerBehaviour<GameManager>.Instance.SetProfileFromRDCanvasFlag(false);
        ManagerBehaviour<GameManager>.Instance.SetProfileFromSearchCanvasFlag(false);
        ManagerBehaviour<GameManager>.Instance.SetProfileFromFeaturedCanvasFlag(false);
        ManagerBehaviour<GameManager>.Instance.SetProfileFromUserLevelsFlag(false);
        ManagerBehaviour<GameManager>.Instance.SetProfileFromSearchedUsersFlag(false);

        ManagerBehaviour<LevelManager>.Instance.SetPlayingOtherUserLevelFlag(false);
        ManagerBehaviour<LevelManager>.Instance.SetActiveDownloadedLevelData(null);
        ManagerBehaviour<LevelManager>.Instance.SetActiveOtherDownloadedLevelData(null);

        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Resets the run state but sets the level-profile return flag. FeaturedMainMenu.Start reads
    /// that flag to restore the cached featured page instead of starting on page 1. The active
    /// level data is left in place.
    /// </summary>
    public void BackToProfileButton()
    {
        TimerScript.setTimer = false;
        TimerScript.timer = 0;
        DashPlayer.deathInt = 0;
        DashPlayer.secretDemonKeyBool = false;
        DashPlayer.inPractice = false;
        DashPlayer.secretKeyBool = false;
        TriesCounter.countLoads = 0;

        ManagerBehaviour<GameManager>.Instance.SetLevelProfileReturnFlag(true);
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Reloads the current scene to replay the level. Practice mode and both key flags are cleared
    /// and countLoads is set back to 0, so the replay starts as a normal run.
    /// </summary>
    public void RestartButton()
    {
        if (DashPlayer.inPractice)
        {
            DashPlayer.inPractice = false;
        }

        DashPlayer.deathInt = 0;
        TriesCounter.countLoads = 0;

        if (DashPlayer.secretKeyBool)
        {
            DashPlayer.secretKeyBool = false;
        }
        if (DashPlayer.secretDemonKeyBool)
        {
            DashPlayer.secretDemonKeyBool = false;
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Same flow as facebookLevelEnum but for Unlock28. It adds 1 to CharactersUnlocked, then sets
    /// and stores a Steam achievement.
    /// </summary>
    IEnumerator tweetLevelEnum()
    {
        yield return new WaitForSeconds(0.2f);
        AUDIOgameObject.GetComponent<PlayAudioDash>().PlayPowerUp();
        GameObject unlocks = Resources.Load("Unlocks/Unlock28") as GameObject;
        GameObject newUnlock = Instantiate(unlocks, new Vector3(0f, 1.1f, -3.9f), transform.rotation);
        newUnlock.transform.SetParent(LEVELCOMPLETEgameObject.transform, false);
        PlayerPrefs.SetInt("Unlock28", 1);
        PlayerPrefs.SetInt("CharactersUnlocked", PlayerPrefs.GetInt("CharactersUnlocked") + 1);
        Steamworks.SteamUserStats.SetAchievement("NEW_ACHIEVEMENT_1_8");
        Steamworks.SteamUserStats.StoreStats();
    }
}
