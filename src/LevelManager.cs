/*
 * Relays level-editor and playtest events through static events, holds the level being edited plus
 * the state of a downloaded level, and saves or submits the edited level. Each Process method
 * raises its event only when it has at least one subscriber, and some also forward to the active
 * CustomLevel inside that same check. InitializeControllers and SetActiveCreatedLevel must run
 * before the load, save, submit and input-check methods, which use uiController,
 * scriptableObjController, mainMenu, groupMenu, activeCreatedLevel and activeLevelController
 * directly. Submission runs as a coroutine on ServerManager and reports back through
 * EvaluateLevelSubmissionResult, which may also save locally.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The ManagerBehaviour base supplies the Instance pattern this class also uses to reach
/// ServerManager, GameManager and DialogManager.
/// </summary>
public class LevelManager : ManagerBehaviour<LevelManager>
{
    public delegate void LevelCreationAction();
    public delegate void MusicLineEditorAction();
    /// <summary>
    /// Carries the visual settings of a crossed music line, such as background, camera and spike
    /// animations, particle colour and the slow-motion flag, to whatever applies them.
    /// </summary>
    public delegate void MusicLinePlaytestAction(bool isLastLine, Sprite bgColor, AnimationClip bgAnimation, AnimationClip whiteBGAnimation, AnimationClip cameraAnimation, Color particleColor, GameObject obj, AnimationClip topSpikesAnimation, AnimationClip bottomSpikesAnimation, bool isSlowMoLine);
    public delegate void MenuAction();
    public delegate void PlaytestAction();
    public delegate void ExtraOptionsAction();
    /// <summary>
    /// Both flags default to true, and ProcessLevelVerificationStart passes true, true explicitly.
    /// </summary>
    public delegate void LevelVerificationAction(bool madeItToGoal = true, bool bothKeysCollected = true);

    /// <summary>
    /// The events are static, so subscribers attach without holding a reference to the manager
    /// instance.
    /// </summary>
    public static event LevelCreationAction OnLevelCreated;
    public static event MusicLineEditorAction OnLineGenerationStart;
    public static event MusicLineEditorAction OnLineGenerationEnd;
    public static event MusicLinePlaytestAction OnMusicLineCrossed;
    public static event MenuAction OnMusicLineMenuClose;
    public static event MenuAction OnMusicLineEffectsMenuClose;
    public static event PlaytestAction OnPlaytestStart;
    public static event PlaytestAction OnPlaytestStop;
    public static event ExtraOptionsAction OnExtraOptionsSelected;
    public static event LevelVerificationAction OnVerificationStart;
    public static event LevelVerificationAction OnVerificationEnd;

    GameObject uiController;
    ScriptableObjectController scriptableObjController;
    GameObject groupMenu;
    GameObject mainMenu;
    /// <summary>
    /// The level open in the editor, and activeLevelController on the next line is always taken
    /// from it in SetActiveCreatedLevel.
    /// </summary>
    CustomLevel activeCreatedLevel;
    LevelController activeLevelController;
    DownloadedLevel activeDownloadedLevel;
    LevelData activeDownloadedLevelData;
    LevelData activeOtherDownloadedLevelData;
    AudioClip downloadedLevelMusic;
    string downloadedLevelCreatorName;
    bool featuredDownloadedLevel;
    bool playingOtherUserLevel;
    List<CustomLevel> customLevels = new List<CustomLevel>();

    void Start()
    {
        // Marks the root of this object's hierarchy as persistent, so the manager and its fields
        // survive scene loads.
        DontDestroyOnLoad(transform.root.gameObject);
    }

    public void InitializeControllers(GameObject mainMenu, GameObject groupMenu)
    {
        // GameObject.Find matches by name among active objects, so both named objects must exist
        // when this runs; if "ScriptableObjects" is missing, GetComponent is called on null and
        // throws.
        uiController = GameObject.Find("UI Controller");
        scriptableObjController = GameObject.Find("ScriptableObjects").GetComponent<ScriptableObjectController>();
        this.groupMenu = groupMenu;
        this.mainMenu = mainMenu;
    }

    public void ProcessLevelCreation()
    {
        if (OnLevelCreated != null)
        {
            OnLevelCreated();
        }
    }

    public void ProcessLineGenerationStart()
    {
        // activeCreatedLevel.StartLineGeneration runs only when the event has a subscriber; with
        // none, the level is not told to start.
        if (OnLineGenerationStart != null)
        {
            OnLineGenerationStart();
            activeCreatedLevel.StartLineGeneration();
        }
    }

    public void ProcessLineGenerationEnd()
    {
        if (OnLineGenerationEnd != null)
        {
            OnLineGenerationEnd();
            activeCreatedLevel.StopLineGeneration();
        }
    }

    public void ProcessMusicLineMenuClose()
    {
        if (OnMusicLineMenuClose != null)
        {
            OnMusicLineMenuClose();
        }
    }

    public void ProcessMusicLineEffectsMenuClose(bool hasUnsavedChanges)
    {
        if (OnMusicLineEffectsMenuClose != null)
        {
            OnMusicLineEffectsMenuClose();
            // The level is told its effects were saved only when the caller reports unsaved
            // changes, and only if the close event had a subscriber.
            if (hasUnsavedChanges)
            {
                activeCreatedLevel.OnMusicLineEffectsSaved();
            }
        }
    }

    public void ProcessPlaytestStart()
    {
        if (OnPlaytestStart != null)
        {
            // The start event is raised only when the level is not already playtesting, while
            // StartPlaytesting is still called on every invocation.
            if (!activeCreatedLevel.IsPlaytesting)
            {
                OnPlaytestStart();
            }
            activeCreatedLevel.StartPlaytesting();
        }
    }

    public void ProcessMusicLineCrossed(bool isLastLine, Sprite bgColor, AnimationClip bgAnimation, AnimationClip whiteBGAnimation, AnimationClip cameraAnimation, Color particleColor, GameObject obj, AnimationClip topSpikesAnimation, AnimationClip bottomSpikesAnimation, bool isSlowMoLine)
    {
        if (OnMusicLineCrossed != null)
        {
            OnMusicLineCrossed(isLastLine, bgColor, bgAnimation, whiteBGAnimation, cameraAnimation, particleColor, obj, topSpikesAnimation, bottomSpikesAnimation, isSlowMoLine);
        }
    }

    public void ProcessPlaytestEnd()
    {
        if (OnPlaytestStop != null)
        {
            OnPlaytestStop();
        }
    }

    public void ProcessExtraOptionSelection()
    {
        if (OnExtraOptionsSelected != null)
        {
            OnExtraOptionsSelected();
        }
    }

    public void ProcessLevelVerificationStart()
    {
        if (OnVerificationStart != null)
        {
            OnVerificationStart(true, true);
        }
    }

    public void ProcessLevelVerificationEnd(bool madeItToGoal, bool bothKeysCollected)
    {
        if (OnVerificationEnd != null)
        {
            OnVerificationEnd(madeItToGoal, bothKeysCollected);
        }
    }

    public CustomLevel GetActiveCreatedLevel()
    {
        return activeCreatedLevel;
    }

    public void SetActiveCreatedLevel(CustomLevel level)
    {
        activeCreatedLevel = level;
        // The controller is cached here for the save, submit and input-check methods; a null level
        // throws at this call.
        activeLevelController = level.GetLevelController();
    }

    public DownloadedLevel GetActiveDownloadedLevel()
    {
        return activeDownloadedLevel;
    }

    public void SetActiveDownloadedLevel(DownloadedLevel level)
    {
        activeDownloadedLevel = level;
        // Setting a downloaded level also starts it playing right away.
        activeDownloadedLevel.StartPlaying();
    }

    public LevelData GetActiveDownloadedLevelData()
    {
        return activeDownloadedLevelData;
    }

    public void SetActiveDownloadedLevelData(LevelData levelData)
    {
        activeDownloadedLevelData = levelData;
    }

    public LevelData GetActiveOtherDownloadedLevelData()
    {
        return activeOtherDownloadedLevelData;
    }

    public void SetActiveOtherDownloadedLevelData(LevelData levelData)
    {
        activeOtherDownloadedLevelData = levelData;
    }

    public AudioClip GetDownloadedLevelMusic()
    {
        return downloadedLevelMusic;
    }

    public void SetDownloadedLevelMusic(AudioClip audioClip)
    {
        downloadedLevelMusic = audioClip;
    }

    public string GetDownloadedLevelCreatorName()
    {
        return downloadedLevelCreatorName;
    }

    public void SetDownloadedLevelCreatorName(string name)
    {
        downloadedLevelCreatorName = name;
    }

    public bool GetDownloadedLevelFeaturedFlag()
    {
        return featuredDownloadedLevel;
    }

    public void SetDownloadedLevelFeaturedFlag(bool value)
    {
        featuredDownloadedLevel = value;
    }

    public bool GetPlayingOtherUserLevelFlag()
    {
        return playingOtherUserLevel;
    }

    public void SetPlayingOtherUserLevelFlag(bool value)
    {
        playingOtherUserLevel = value;
    }

    public GameObject GetUIController()
    {
        return uiController;
    }

    public ScriptableObjectController GetScriptableObjectController()
    {
        return scriptableObjController;
    }

    public void LoadLevel(UIMusicSelection musicSelectionUI, LevelData data)
    {
        // Rebuilds the active created level from saved data, which requires SetActiveCreatedLevel
        // and InitializeControllers to have run.
        activeCreatedLevel.CreateFromLevelData(data, uiController, musicSelectionUI, scriptableObjController);
    }

    public void SaveLevel()
    {
        // Selection, free scale and colour modification are turned off before the level length is
        // decided and its data is captured.
        activeLevelController.DeselectCell();
        activeLevelController.DeselectObstacles();
        activeLevelController.TurnOffFreeScale();
        activeLevelController.TurnOffColorModification();

        activeCreatedLevel.DecideLevelLength();
        LevelData levelData = activeCreatedLevel.GetData(uiController, scriptableObjController);
        string levelDataString = ConversionUtility.SerializeToString<LevelData>(levelData);
        // The key is built from the level's local ID, so a level with local ID 3 is stored under
        // "LevelData3" and every later save of it overwrites that entry.
        string key = string.Format("LevelData{0}", levelData.GetLocalID());
        PlayerPrefs.SetString(key, levelDataString);

        // The level is notified only after the PlayerPrefs write.
        activeCreatedLevel.OnLevelSave();
    }

    public void SubmitLevel()
    {
        activeLevelController.DeselectCell();
        activeLevelController.DeselectObstacles();
        activeLevelController.TurnOffFreeScale();
        activeLevelController.TurnOffColorModification();

        activeCreatedLevel.DecideLevelLength();
        LevelData levelData = activeCreatedLevel.GetData(uiController, scriptableObjController);
        // The same preparation as SaveLevel runs here, but nothing is written to PlayerPrefs; a
        // local save happens only in the callback when the server was reached.
        string levelDataString = ConversionUtility.SerializeToString<LevelData>(levelData);
        bool serverFlag = activeCreatedLevel.GetServerFlag();
        int serverID = activeCreatedLevel.GetServerID();
        // The submitting username is read from the account info held by ServerManager.
        string username = ManagerBehaviour<ServerManager>.Instance.GetAccountInfoAtFieldValue("Username");
        string levelName = levelData.GetName();
        string levelDescription = levelData.GetDescription();
        int levelRating = levelData.GetRating();
        int levelLength = levelData.GetLength();
        string songName = activeCreatedLevel.GetSongName();
        // The request carries the level's current server flag and ID along with the local time,
        // and ServerManager calls EvaluateLevelSubmissionResult when it completes.
        StartCoroutine(
            ManagerBehaviour<ServerManager>.Instance.SendLevelDataToDatabase(
                serverID,
                username,
                levelName,
                levelDescription,
                levelRating,
                levelDataString,
                levelLength,
                songName,
                DateTime.Now,
                serverFlag,
                EvaluateLevelSubmissionResult
            )
        );
    }

    /// <summary>
    /// Sorts the reply into four outcomes: a stored level, a refusal whose message mentions
    /// "featured", any other server-side failure, or no connection.
    /// </summary>
    void EvaluateLevelSubmissionResult(string message, bool connected, bool foundLevel, int newLevelID)
    {
        bool serverFlag = activeCreatedLevel.GetServerFlag();

        if (connected)
        {
            if (foundLevel)
            {
                // Only the first successful submission adopts the new server ID; a level already
                // flagged as on the server keeps its existing ID.
                if (!serverFlag)
                {
                    activeCreatedLevel.SetServerFlag(true);
                    activeCreatedLevel.SetServerID(newLevelID);
                }
                
                if (ManagerBehaviour<GameManager>.Instance.GetLevelCreationFlag())
                {
                    // With the game manager's level-creation flag set, the "LevelsCreated"
                    // preference is set to this level's local ID.
                    PlayerPrefs.SetInt("LevelsCreated", activeCreatedLevel.GetLocalID());
                }
                ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.SuccessfulLevelSubmissionFunc());
            }
            else if (message.Contains("featured"))
            {
                // For the "featured" refusal, only a notification is shown and the server flag and
                // ID are left unchanged.
                ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.NoFeaturedUpdateFunc());
            }
            else 
            {
                // Any other failure clears the flag and sets the ID to 0, so a later successful
                // submission takes a fresh ID through the branch above.
                activeCreatedLevel.SetServerFlag(false);
                activeCreatedLevel.SetServerID(0);
                ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.MySQLErrorFunc());
            }
            // Every connected outcome ends in a local save, which persists any flag or ID change
            // made above; with no connection nothing is saved.
            SaveLevel();
        }
        else
        {
            ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.NoServerConnectionFunc());
        }

        // Whatever the outcome, the dialog ends as a closable notification with no actions and no
        // decision, and the UI is refreshed last.
        ManagerBehaviour<DialogManager>.Instance.SetDialogActions(null, null, null);
        ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(false);
        ManagerBehaviour<DialogManager>.Instance.SetClosingFlag(true);
        ManagerBehaviour<DialogManager>.Instance.UpdateDialogUI();
    }

    public bool CanProcessInteractiveInput()
    {
        // Input is allowed only outside MusicLine and Playtest modes, with both menus inactive and
        // none of the four overlay scenes loaded; for example, Edit mode with the "DialogBox"
        // scene open returns false.
        LevelController.Mode mode = activeLevelController.GetMode();
        // GetSceneByName yields an invalid scene when no loaded scene has that name, and its
        // isLoaded is then false, so a missing overlay counts as not showing.
        bool isShowingTriggermenu = SceneManager.GetSceneByName("Trigger Menu").isLoaded;
        bool isShowingDialogBox = SceneManager.GetSceneByName("DialogBox").isLoaded;
        bool isShowingMusicLineMenu = SceneManager.GetSceneByName("Music Line Effects").isLoaded;
        bool isShowingLevelExtraOptions = SceneManager.GetSceneByName("Extra Options").isLoaded;
        return (
            mode != LevelController.Mode.MusicLine && 
            mode != LevelController.Mode.Playtest && 
            !mainMenu.activeSelf && 
            !groupMenu.activeSelf && 
            !isShowingDialogBox && 
            !isShowingMusicLineMenu &&
            !isShowingLevelExtraOptions &&
            !isShowingTriggermenu
        );
    }
}
