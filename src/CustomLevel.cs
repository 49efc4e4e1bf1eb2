using System.Collections;
using System.Collections.Generic;

using System.Linq;

using UnityEngine;

using UnityEngine.UI;

// represents the configuration of a custom level created by the player
[System.Serializable]
[RequireComponent(typeof(LevelPanel))]
public class CustomLevel : MonoBehaviour
{
    private string levelName;           // the name of the level
    private string levelDescription;    // a description accompanying the level
    /// <summary>
    /// In seconds; it sets the grid width at 5 units per second, the line cap and the pruning of
    /// late lines.
    /// </summary>
    private float levelLength;          // the length, in seconds, of the level
    private bool isOnDatabase;          // whether or not the level has been saved onto the local database

    // providing the line generator access to music lines within the game
    public GameObject musicLine;                          // the music line prefab used for line generation
    private GameObject mainMusicLine;                     // the music line prefab used for generation and playtesting
    private Slider musicLineSlider;                       // the slider representing the music line's progression in psuedo-time
    private RectTransform musicSlideArea;                 // the slider's render space
    private RectTransform cameraSlideArea;                // the camera slider's render space
    private GameObject musicLineHandle;                   // the sprite displaying the music line's position
    private GameObject musicTimelineLineContainer;        // the container that parents the timeline line markers
    private GameObject cameraSliderLineContainer;         // the container that parents the camera slider line markers
    private LevelController levelController;              // the unit responsible for monitoring user input
    /// <summary>
    /// True for lines made since StartLineGeneration; ExitLineGeneration discards all lines while
    /// it is set.
    /// </summary>
    private bool hasUnsavedLines;                         // whether or not there are unsaved music lines
    private bool hasUnsavedChanges;                       // whether or not there are unsaved changes to a saved level
    private int mainLineBeat;                             // to be used for syncing the music lines to the main audio of the level, if necessary
    [Tooltip("The MesgRenderer attached to the grid's quad")]
    [SerializeField]
    private Color standardLineColor;                      // default color displayed by the music line within the grid
    [Tooltip("The MesgRenderer attached to the grid's quad")]
    [SerializeField]
    private Color playerStartLineColor;                   // the line color for the player start
    [Tooltip("The MesgRenderer attached to the grid's quad")]
    [SerializeField]
    private LevelGrid grid;                               // the level grid upon which the player is placed

    // mechanisms that limit the creation of assets based on the size of the level
    private int totalObstaclesCreated;                    // the total number of obstacles that have been created during the level's current configuration

    // level playtesting information
    private RhythmEventProvider eventProvider;            // the component responsible for triggering visual events and animations based on music analysis
    private RhythmTool rhythmTool;                        // the main unit tasked with level music processing for level creation
    /// <summary>
    /// IDs are 1-based positions in this list; SetCurrentMusicLine, RemoveMusicLine,
    /// CheckLastMusicLine and the slider markers all rely on ID - 1 being the index.
    /// </summary>
    private List<MusicLine> musicLines;                   // a list of all music lines that have been generated
    [Tooltip("The music to be played during this level")]
    [SerializeField]
    private AudioClip levelMusic;                         // the music clip the levels is to be built around

    // access to level panel specific data
    private LevelPanel levelPanel;

    // the boundaries of the level
    private Point2 minPoint;                              // the bottom-left point of the grid
    private Point2 maxPoint;                              // the top-right point of the grid

    [SerializeField]
    [Tooltip("Location at which the main music line resides when inactive")]
    private Vector3 offScreenLinePos;
    [SerializeField]
    [Tooltip("Location at which the main music line resides when first appearing in the level")]
    private Vector3 onScreenLinePos;

    // variables used for music line generation
    private MusicLine currentLine;                                // the music line object currently being interacted with within the grid
    private bool makingMusicLines;                                // whether or not the grid is prepared to keep track of music lines
    private bool reachedEndOfSong;                                // whether or not the character has reached the end of the song without stopping
    private bool isPlaytesting;                                   // whether or not the level is being playtested
    /// <summary>
    /// Equals Time.timeScale whenever play is not paused.
    /// </summary>
    private float defaultTimeScale;                               // the normal time scale when a level is not being played
    /// <summary>
    /// Indexed like musicLines: every insert or removal must touch both lists at the same index.
    /// ProcessMusicLines takes its waits from here, not from the lines.
    /// </summary>
    private List<float> musicLineDurations;                       // the duration of stopping at each music line, if determined manually
    private List<ObstacleRange> obstacleRanges;                   // a list of obstacle ranges to be assigned to each scriptable music line

    // song display
    private Text currentSongTimeLabel;                            // the time displayed on the timeline during the song
    private Text totalSongTimeLabel;                              // the total time for the song

    // grid boundaries
    [SerializeField]
    [Tooltip("Location at which the main music line resides when first appearing in the level")]
    private GameObject obstacleRangePrefab;                       // the prefab used for obstacle ranges

    // object scaling
    [SerializeField]
    [Tooltip("Location at which the main music line resides when first appearing in the level")]
    private Vector3 defaultObstacleScale;                         // the default object scale for an obstacle
    private float slowScroll;                                     // the amount the camera scrolls when space is being held
    [SerializeField]
    [Tooltip("Location at which the main music line resides when first appearing in the level")]
    private float minimumScale;                                   // the smallest scale at which objects can be to the camera
    [SerializeField]
    [Tooltip("Location at which the main music line resides when first appearing in the level")]
    private float maximumScale;                                   // the largest scale at which objects can be to the camera
    private float songTimeScale;                                  // the preset time scale for a given level, in case it changes

    // song information
    private int playlistIndex;                                    // the playlist the level song belongs to
    private Image panel;                                          // used to determine the UI space on-screen
    private Vector3 bottomLeft;                                   // the bottom-left corner of the UI space
    private Vector3 topRight;                                     // the top-right corner of the UI space
    private float xChange, yChange;                               // the change in position to be made to the camera based on mouse drag distance
    /// <summary>
    /// The grid's right edge caps line x; both are 0 until a grid is set up.
    /// </summary>
    private float minX, maxX;                                     // maximum camera extents
    private float minY, maxY;                                     // maximum camera extents

    private AudioSource audioSource;                              // the music energy source of the level
    private int albumID;                                          // the ID of the album associated with the custom level
    private int songID;                                           // the ID of the song associated with the custom level

    // established level information
    private int currentPlaylistIndex;                             // the current playlist loaded into the editor
    private int currentAlbumID;                                   // the current album ID loaded into the editor
    private int currentSongID;                                    // the current song ID loaded into the editor

    // editor line markers
    [SerializeField]
    [Tooltip("Location at which the main music line resides when first appearing in the level")]
    private GameObject musicLineMarker;                           // the marker that enables the user to place music lines in the editor interface

    // keys to the level
    [SerializeField]
    private Obstacle normalKeyPrefab;                             // the prefab containing the hiding place for a player normal key
    [SerializeField]
    private Obstacle demonKeyPrefab;                              // the prefab containing the hiding place for the demon key
    /// <summary>
    /// Becomes true once the keys exist, from the first grid setup or a loaded save, so they are
    /// added only once.
    /// </summary>
    private bool addedKeysToLevel;                                // whether or not the demon and player normal keys have been added to the level

    // playtesting player controls
    private DashPlayer player;                                    // the underlying functionality of the Player object
    private GameObject obstacleSpawnPoint;                        // the location of the player spawn point
    /// <summary>
    /// Holds the song time at which the last line was placed, 0 at the start of generation.
    /// </summary>
    private float timeSinceLastLine;                              // the amount of time that passed since the last line was generated

    // make an enemy to race against if playtesting
    [SerializeField]
    private float characterSpeed;                                 // the speed at whit the enemy character will move

    // line generation handlers
    private bool songLoadedForLineGeneration;                     // whether or not the song has finished loading before generating the music lines
    [SerializeField]
    private int numRows;                                          // number of rows for the level grid

    private int rating;                                           // the rating given by the user to the level in terms of quality

    private Vector3 originalCameraPosition;                       // the position of the camera before playtesting

    // database support
    private int localID;                                          // the ID of the level on the local database
    private int serverID;                                         // the ID of the level on the client database
    private bool isOnServer;                                      // whether or not the level has been uploaded to the server
    /// <summary>
    /// -1 until DecideLevelLength stores a LevelLength value.
    /// </summary>
    private int lengthClassification;                             // how long the level is, in terms of milliseconds
    private string songName;                                      // the name of the song

    // song level creation specific
    private bool loadedLevelFromSave;                             // whether or not the level was loaded from a save state
    private MonoBehaviour smoothFollow2DScript;                   // the main camera's camera follow manager when the player is controlled by code
    /// <summary>
    /// Saved with the level; a load re-times lines for speed obstacles only while this is off.
    /// </summary>
    private bool fixedSpeedBoosters;                              // whether or not a level's speed boosters were adjusted to reflect a proper speed from a previous version
    private UIExtras extraUI;                                     // the set of options used in editor support
    private bool loadedNewSong;                                   // whether or not a new song was loaded by the user

    // handling keyboard input
    private bool processInput;                                    // whether or not keyboard input should be monitored

    // music line related
    private Text musicLineCounter;                                // displays the number of lines that have been generated in the level compared to the level's length
    /// <summary>
    /// May hold null entries; loops over it skip them.
    /// </summary>
    private List<Obstacle> levelObstacles = new List<Obstacle>(); // all of the obstacles present in the level

    // audio fade properties
    [SerializeField]
    private float audioFadeTime = 0.5f;                           // how long it takes for the audio to fade either out or in, in seconds

    // game audio
    [SerializeField]
    private float minTimeDiff = 1.0f;                             // the minimum time difference between two new lines

    // pixel conversion of song time to game space
    [SerializeField]
    [Tooltip("The number of cells that represent a length in the song of  one second")]
    private float oneSecondDistance = 12f;                        // the rate at which the game grid will convert time into distance

    // level grid size, 60 cells / 150 pixel = 0.4f
    public static readonly Vector2 GridSize = new Vector2(0.4f, 0.4f);

    #region Properties

    /// <summary>
    /// Fixed at 9000.
    /// </summary>
    public int MAX_NUM_OBSTACLES
    {
        get { return 9000; }
    }

    public int TotalMusicLines
    {
        // 0 before the list exists.
        get { return musicLines != null ? musicLines.Count : 0; }
    }

    public int TotalObstacles
    {
        get { return levelObstacles != null ? levelObstacles.Count : 0; }
    }

    public bool IsPlaytesting
    {
        get { return isPlaytesting; }
        private set { isPlaytesting = value; }
    }

    #endregion

	// Use this for initialization
	void Awake()
    {
        processInput = true;

        // no change to the listener
        AudioListener.pause = false;
        AudioListener.volume = 1.0f;

        lengthClassification = -1;
		isOnDatabase = false;
        loadedLevelFromSave = false;

        // Music arrives only through SetMusic; any clip set in the inspector is dropped.
        levelMusic = null;

        musicLines = new List<MusicLine>();
        musicLineDurations = new List<float>();
        obstacleRanges = new List<ObstacleRange>();

        levelPanel = GetComponent<LevelPanel>();
        levelController = GetComponent<LevelController>();
        rhythmTool = GetComponent<RhythmTool>();

        // get the main camera's camera follow script
        smoothFollow2DScript = Camera.main.GetComponent("SmoothFollow2D") as MonoBehaviour;
        reachedEndOfSong = false;
        hasUnsavedLines = false;
        hasUnsavedChanges = false;

		makingMusicLines = false;
        IsPlaytesting = false;
        songLoadedForLineGeneration = false;

        // The list is empty here, so the first obstacle gets ID 0.
        totalObstaclesCreated = levelObstacles.Count;

        slowScroll = 0.01f;
        audioSource = GetComponent<AudioSource>();
        addedKeysToLevel = false;

        isOnServer = false;
        // Also sets defaultTimeScale, which StartPlaytesting compares against.
        ChangeTimeScale(1f);
        // -1 so the first song selection always counts as new.
        currentAlbumID = currentSongID = currentPlaylistIndex = -1;

        loadedNewSong = false;
        fixedSpeedBoosters = false;
    }

    /// <summary>
    /// Gathers sections from an random editor interface used for level construction.
    /// </summary>
    /// <param name="slider">The slider corresponding to the energy source of the level.</param>
    /// <param name="handle">The sprite corresponding to the main music line, which is tracked by the slider.</param>
    /// <param name="timelineContainer">The container sorting each music line, spanning the length of the music energy source.</param>
    /// <param name="sliderContainer">The container sorting each music line, spanning the entirety of the camera slider.</param>
    public void SetSpecificUI(Slider slider, GameObject handle, GameObject timelineContainer, GameObject sliderContainer, Text currentSongTime, Text totalSongTime, Image interactionPanel, 
                              Text lineCounter)
    {
        // store the main music line components
        musicLineSlider = slider;
        musicLineHandle = handle;

        // locate the space within which the slider can travel
        musicSlideArea = musicLineHandle.transform.parent.GetComponent<RectTransform>();

        // store the line marker containers
        musicTimelineLineContainer = timelineContainer;
        cameraSliderLineContainer = sliderContainer;

        // store the camera slider information
        cameraSlideArea = cameraSliderLineContainer.transform.parent.GetComponent<RectTransform>();

        // store the current song time text component
        currentSongTimeLabel = currentSongTime;
        totalSongTimeLabel = totalSongTime;

        // store the interaction panel
        panel = interactionPanel;

        // location needed by levels to handle mouse interaction
        bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(panel.transform.position.x, panel.transform.position.y - panel.rectTransform.rect.size.y));
        topRight = Camera.main.ScreenToWorldPoint(new Vector3(panel.transform.position.x + panel.rectTransform.rect.size.x, panel.transform.position.y));

        // store line counter information
        musicLineCounter = lineCounter;
    }

    void OnLevelWasLoaded()
    {
        // set ourselves as the current level
        ManagerBehaviour<LevelManager>.Instance.SetActiveCreatedLevel(this);
    }

	// Update is called once per frame
	void Update()
    {
        if (makingMusicLines)
        {
            // move the song marker over the editor interface depending on the starting frame of the song
            MoveMainMusicLine();

            // update the song time marker
            currentSongTimeLabel.text = ConvertTimeToText((int)GetComponent<AudioSource>().time);
        }

        // determine if unmodifiable input can be processed within the editor
        processInput = ManagerBehaviour<LevelManager>.Instance.CanProcessInteractiveInput();

        // accept input from the keyboard
        if (processInput && Input.anyKey)
        {
            // Input.anyKey is also true for mouse buttons, so shortcuts are skipped on the frame
            // any mouse button goes down.
            if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2))
            {
                // process mostly non-editor relevant data from the keyboard
                KeyboardInputProcessor();
            }
        }
	}

    /// <summary>
    /// Process necessesary interface interactions via keyboard input.
    /// </summary>
    private void KeyboardInputProcessor()
    {
        // Branch order decides which shortcut wins. Escape, Return, P and Backspace are checked
        // before the mode filter, so they work in every mode, with Return disabled during music
        // line work; everything after needs a mode other than MusicLine and Playtest.
        LevelController.Mode mode = levelController.GetMode();

        // both the escape key and return key are fine to press during level editing
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // attempt to display the emergency exit menu, if possible
            DisplayEmergencyExitMenu();
        }
        else if (Input.GetKeyDown(KeyCode.Return))
        {
            // make sure the user is not currently generating music lines, otherwise this would be unnecessary
            if (mode != LevelController.Mode.MusicLine)
            {
                // attempt to playtest if possible
                ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIEditorMode>().StartPlaytesting();
            }
        }
        // pause key is fine to press during playtesting
        else if (Input.GetKeyDown(KeyCode.P))
        {
            if (mode == LevelController.Mode.Playtest)
            {
                // initiate playtest pausing
                ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIEditorMode>().PausePlaytest();
            }
        }
        // back key is fine to press during playtesting
        else if (Input.GetKeyDown(KeyCode.Backspace))
        {
            if (mode == LevelController.Mode.Playtest)
            {
                // attempt to stop playtesting
                ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIEditorMode>().StopPlaytesting(false);
            }
        }
        // at this point, we must make sure the user is not within the music line generation page or playtesting
        else if (mode != LevelController.Mode.MusicLine && mode != LevelController.Mode.Playtest)
        {
            // check for camera scrolling
            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow))
            {
                // Arrow keys come first, so holding an arrow blocks every Ctrl combination below.
                Camera.main.GetComponent<CameraController>().ScrollLevelByKeys();
            }
            // check for control or command key combinations
            else if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand))
            {
                // check for 5f precise movement
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    // up
                    if (Input.GetKeyDown(KeyCode.W))
                    {
                        if (mode == LevelController.Mode.Edit)
                        {
                            // Ctrl+Shift+WASD moves by 5 and only in Edit mode; Shift is checked
                            // before the plain Ctrl keys, so Ctrl+Shift+D moves right rather than
                            // deselecting.
                            levelController.Move(Point2.up, false, false, 5f);
                        }
                    }
                    // left
                    else if (Input.GetKeyDown(KeyCode.A))
                    {
                        if (mode == LevelController.Mode.Edit)
                        {
                            levelController.Move(Point2.left, false, false, 5f);
                        }
                    }
                    // down
                    else if (Input.GetKeyDown(KeyCode.S))
                    {
                        if (mode == LevelController.Mode.Edit)
                        {
                            levelController.Move(Point2.down, false, false, 5f);
                        }
                    }
                    // right
                    else if (Input.GetKeyDown(KeyCode.D))
                    {
                        if (mode == LevelController.Mode.Edit)
                        {
                            levelController.Move(Point2.right, false, false, 5f);
                        }
                    }
                }
                // undo
                else if (Input.GetKeyDown(KeyCode.Z))
                {
                    // Undo, redo and zoom work in any mode that gets here; copy, deselect and
                    // paste need Edit mode.
                    levelController.Undo();
                }
                // redo
                else if (Input.GetKeyDown(KeyCode.Y))
                {
                    levelController.Redo();
                }
                // copy item
                else if (Input.GetKeyDown(KeyCode.C))
                {
                    if (mode == LevelController.Mode.Edit)
                    {
                        levelController.SetCopyableObstacles();
                    }
                }
                // deselect everything
                else if (Input.GetKeyDown(KeyCode.D))
                {
                    if (mode == LevelController.Mode.Edit)
                    {
                        levelController.DeselectObstacles();
                        levelController.TurnOffFreeScale();
                        levelController.TurnOffColorModification();
                    }
                }
                // paste item
                else if (Input.GetKeyDown(KeyCode.V))
                {
                    if (mode == LevelController.Mode.Edit)
                    {
                        levelController.PasteObstacle();
                    }
                }
                // zoom in
                else if (Input.GetKeyDown(KeyCode.I))
                {
                    Camera.main.GetComponent<CameraController>().ZoomIn();
                }
                // zoom out
                else if (Input.GetKeyDown(KeyCode.O))
                {
                    Camera.main.GetComponent<CameraController>().ZoomOut();
                }
            }
            // show/hide index for items
            else if (Input.GetKeyDown(KeyCode.T))
            {
                // Plain T and Y are reached only without Ctrl, so Ctrl+Y stays redo.
                ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIExtras>().IDVisibleToggle();
            }
            // lock/unlock index movement
            else if (Input.GetKeyDown(KeyCode.Y))
            {
                ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIExtras>().IDMoveToggle();
            }
            // in build mode, we can switch modes or change the default obstacle size
            else if (mode == LevelController.Mode.Build)
            {
                // check for switching modes
                if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
                {
                    // Build mode takes this branch whatever key is pressed, so Shift moves,
                    // Delete, key 1, G, H, Q, E, plain WASD and C below never run in Build mode.
                    GameObject ui = ManagerBehaviour<LevelManager>.Instance.GetUIController();
                    ui.GetComponent<UIEditorMode>().EditMode();
                    ui.GetComponent<UIObstacleSelection>().DisplayEditUI();
                }
                // decrease default obstacle size
                else if (Input.GetKeyDown(KeyCode.Comma))
                {
                    ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIEditorMode>().DecreaseDefaultSize();
                }
                // increase default obstacle size
                else if (Input.GetKeyDown(KeyCode.Period))
                {
                    ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIEditorMode>().IncreaseDefaultSize();
                }
            }
            // check for either shift key being pressed concurrently to a mowement key
            else if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                // up
                if (Input.GetKeyDown(KeyCode.W))
                {
                    // Shift+WASD moves by 1 and plain WASD below by 0.1, in any mode except Build,
                    // MusicLine and Playtest.
                    levelController.Move(Point2.up, false, false, 1f);
                }
                // left
                else if (Input.GetKeyDown(KeyCode.A))
                {
                    levelController.Move(Point2.left, false, false, 1f);
                }
                // down
                else if (Input.GetKeyDown(KeyCode.S))
                {
                    levelController.Move(Point2.down, false, false, 1f);
                }
                // right
                else if (Input.GetKeyDown(KeyCode.D))
                {
                    levelController.Move(Point2.right, false, false, 1f);
                }
            }
            // delete item
            else if (Input.GetKeyDown(KeyCode.Delete))
            {
                levelController.Remove(false, false);
            }
            // switch to build mode
            else if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
            {
                GameObject ui = ManagerBehaviour<LevelManager>.Instance.GetUIController();
                ui.GetComponent<UIEditorMode>().BuildMode();
                ui.GetComponent<UIObstacleSelection>().DisplayBuildUI();
            }
            // toggle snap to grid
            else if (Input.GetKeyDown(KeyCode.G))
            {
                levelController.ToggleSnapToCell();
            }
            // toggle free scaling
            else if (Input.GetKeyDown(KeyCode.H))
            {
                levelController.ToggleFreeScale();
            }
            // anticlockwise rotation
            else if (Input.GetKeyDown(KeyCode.Q))
            {
                ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIObstacleEditor>().RotateLeft();
            }
            // clockwise rotation
            else if (Input.GetKeyDown(KeyCode.E))
            {
                ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIObstacleEditor>().RotateRight();
            }
            // the rest are 0.1f movements
            else if (Input.GetKeyDown(KeyCode.W))
            {
                levelController.Move(Point2.up, false, false, 0.1f);
            }
            // left
            else if (Input.GetKeyDown(KeyCode.A))
            {
                levelController.Move(Point2.left, false, false, 0.1f);
            }
            // down
            else if (Input.GetKeyDown(KeyCode.S))
            {
                levelController.Move(Point2.down, false, false, 0.1f);
            }
            // right
            else if (Input.GetKeyDown(KeyCode.D))
            {
                levelController.Move(Point2.right, false, false, 0.1f);
            }
            else if (Input.GetKeyDown(KeyCode.C))
            {
                // Plain C toggles color editing; with Ctrl held it copies instead.
                levelController.ToggleColorModification();
            }
        }
    }

    /// <summary>
    /// Allow emergency exiting of the the editor at any point in time through the emergency exit button.
    /// </summary>
    public void DisplayEmergencyExitMenu()
    {
        // if the dialog box is not loaded already...
        if (!UnityEngine.SceneManagement.SceneManager.GetSceneByName("DialogBox").isLoaded)
        {
            // provide prompt for exiting level creation
            string notification = string.Empty;
            // The language comes from the "English" PlayerPrefs key compared with Language values;
            // a value matching none leaves the prompt empty.
            if (PlayerPrefs.GetInt("English") == (int)Language.English)
            {
                notification = "Exit?";
            }
            else if (PlayerPrefs.GetInt("English") == (int)Language.Spanish)
            {
                notification = "¿Salir?";
            }
            else if (PlayerPrefs.GetInt("English") == (int)Language.French)
            {
                notification = "Jeu?";
            }
            else if (PlayerPrefs.GetInt("English") == (int)Language.Italian)
            {
                notification = "Gioco?";
            }
            else if (PlayerPrefs.GetInt("English") == (int)Language.Portuguese)
            {
                notification = "Sair?";
            }
            else if (PlayerPrefs.GetInt("English") == (int)Language.Albanian)
            {
                notification = "Të Dalë?";
            }
            else if (PlayerPrefs.GetInt("English") == (int)Language.Romanian)
            {
                notification = "¿Salir?";
            }
            else if (PlayerPrefs.GetInt("English") == (int)Language.Russian)
            {
                notification = "выйти?";
            }
            else if (PlayerPrefs.GetInt("English") == (int)Language.Korean)
            {
                notification = "게임을?";
            }
            else if (PlayerPrefs.GetInt("English") == (int)Language.Chinese)
            {
                notification = "退出游戏？";
            }

            // Skipped entirely while the DialogBox scene is loaded, so only one dialog opens at a
            // time; OnEmergencyExit is the only action given.
            ManagerBehaviour<DialogManager>.Instance.SetNotification(notification);
            ManagerBehaviour<DialogManager>.Instance.SetDialogActions(OnEmergencyExit, null, null);
            ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(true);
            UnityEngine.SceneManagement.SceneManager.LoadScene("DialogBox", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
    }

    /// <summary>
    /// PausePlaytesting sets Time.timeScale to 0, so time is restored to the default before leaving
    /// for the main menu.
    /// </summary>
    private void OnEmergencyExit()
    {
        // reset time scale
        Time.timeScale = defaultTimeScale;

        // go back to the main menu
        UIPreEditor preEditor = ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIPreEditor>();
        preEditor.GoBackToMainMenu();
    }

    public int GetPlaylistIndex()
    {
        return playlistIndex;
    }

    /// <summary>
    /// Each Set call raises loadedNewSong only when the value differs from the last one seen;
    /// OnReadyToPlay consumes it. Repeating the same value does nothing.
    /// </summary>
    public void SetPlaylistIndex(int index)
    {
        playlistIndex = index;

        // determine if the user loaded a new song
        if (playlistIndex != currentPlaylistIndex)
        {
            currentPlaylistIndex = playlistIndex;
            loadedNewSong = true;
        }
    }

    public int GetAlbumID()
    {
        return albumID;
    }

    public void SetAlbumID(int index)
    {
        albumID = index;

        if (albumID != currentAlbumID)
        {
            currentAlbumID = albumID;
            loadedNewSong = true;
        }
    }

    public int GetSongID()
    {
        return songID;
    }

    public void SetSongID(int index)
    {
        songID = index;

        if (songID != currentSongID)
        {
            currentSongID = songID;
            loadedNewSong = true;
        }
    }

    public AudioClip GetMusic()
    {
        return levelMusic;
    }

    public void SetLevelName(string name)
    {
        levelName = name;
    }

    public void SetLevelDescription(string description)
    {
        levelDescription = description;
    }

    public string GetName()
    {
        return levelName;
    }

    public string GetDescription()
    {
        return levelDescription;
    }

    /// <summary>
    /// Sets the level music.
    /// </summary>
    /// <param name="music">The new level music.</param>
    public void SetMusic(AudioClip music)
    {
        levelMusic = music;
        
        // A null clip leaves levelLength and RhythmTool as they were.
        if (levelMusic != null)
        {
            levelLength = levelMusic.length;
            rhythmTool.NewSong(music);
        }
    }

    public bool SongHasLoaded()
    {
        return rhythmTool.songLoaded;
    }

    /// <summary>
    /// Enables line generation for the assigned level music.
    /// </summary>
    private void OnReadyToPlay()
    {
        // A level loaded from a save skips this once, because WaitToCompleteCreation builds the
        // grid from saved data; that coroutine also clears the flag when it finishes.
        if (loadedLevelFromSave)
        {
            loadedLevelFromSave = false;
            return;
        }

        // update level controller obstacle requirements after config is saved
        if (loadedNewSong)
        {
            // Only a change of playlist, album or song resizes the grid; reloading the same song
            // leaves obstacles and lines in place.
            loadedNewSong = false;

            // adjust any necessary level flags
            hasUnsavedChanges = true;

            // set the boundaries for the new music
            SetObstacleRange();
        }
        
        // ready to begin generating music lines on song load
        if (songLoadedForLineGeneration)
        {
            InitialLineGenerationCheck();
        }
        // happens if a song loaded after song menu has been closed
        else
        {
            ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIMusicSelection>().CloseMenu();
        }
    }

    /// <summary>
    /// Removes all obstacles from the given level.
    /// </summary>
    public void RemoveAllObstacles()
    {
        // totalObstaclesCreated is not reset, so later obstacles keep getting IDs above those used
        // before.
        for (int count = 0; count < levelObstacles.Count; count++)
        {
            Destroy(levelObstacles[count].gameObject);
            levelObstacles[count] = null;
        }

        // clear out the obstacle arrays
        levelObstacles.Clear();
        
        hasUnsavedChanges = true;
    }

    /// <summary>
    /// Adds the given obstacle to the game, provided specificied transform data.
    /// </summary>
    /// <param name="obstacle">The given obstacle to be added.</param>
    /// <param name="point">The grid point to be used for later recreation of obstacles.</param>
    /// <param name="transformInfo">The position, scale, and rotation of the given obstacle.</param>
    /// <param name="actualObstacle">The obstacle result of the instantiation process.</param>
    /// <param name="isUndo">Whether or not this add is in response to an undo operation.</param>
    /// <param name="isRedo">Whether or not this add is in response to a redo operation.</param>
    /// <param name="color">The color of the object.</param>
    /// <param name="oldID">The ID of the obstacle before deletion, provided an undo/redo operation is being made.</param>
	public bool Add(Obstacle obstacle, Point2 point, TransformInfo transformInfo, out Obstacle actualObstacle,
					bool isUndo, bool isRedo, Color color, int oldID = 0)
    {
        // create prefab
        Obstacle newlyCreatedObstacle = Instantiate(obstacle);
        // New placements get defaultObstacleScale, unless the obstacle cannot be scaled, and drop
        // the incoming rotation; undo and redo restore scale and rotation from transformInfo. Any
        // obstacle whose name contains "Speed" or "Forward" re-times the music lines; Instantiate
        // keeps the prefab name and adds "(Clone)".
        ObstacleCategoryKey key = newlyCreatedObstacle.GetCategory();

        // set the position
        newlyCreatedObstacle.transform.position = transformInfo.Position;
        // The position is recorded before SnapToGrid runs, so the original position is the
        // unsnapped one.
        newlyCreatedObstacle.SetOriginalPosition(newlyCreatedObstacle.transform.position);
        newlyCreatedObstacle.SetOriginalPrefab(obstacle);

        // set the color and emission
        color.a = 1f;
        // Alpha is forced to 1. Fresh placements then take totalObstaclesCreated and advance it,
        // starting at 0; undo and redo reuse oldID so lookups by ID, such as Remove with
        // recreation data, still match.
        newlyCreatedObstacle.SetColor(color);

        // store the obstacle's ID
        newlyCreatedObstacle.SetID(!isUndo && !isRedo ? totalObstaclesCreated++ : oldID);

        // store the obstacle's original cell
        newlyCreatedObstacle.SetOriginalCell(point);

        // store the level obstacle for saving purposes
        levelObstacles.Add(newlyCreatedObstacle);

        // standard snap to grid procedure
        grid.SnapToGrid(newlyCreatedObstacle.transform.position, newlyCreatedObstacle.transform);

        // update the scale using a scale value passed in by the editor, if the scaling flag is off
        newlyCreatedObstacle.transform.localScale = (isUndo || isRedo || !newlyCreatedObstacle.CanBeScaled()) ? transformInfo.Scale : defaultObstacleScale;

        // rotate the object quaternion if button was pressed
        newlyCreatedObstacle.transform.rotation = (isUndo || isRedo) ? transformInfo.Rotation : new Quaternion();

        // store the actual object to be handled by the editor
        actualObstacle = newlyCreatedObstacle;
        
        // determine if the object being added contains a fixed speed, as this would affect the time of music lines
        if (actualObstacle.name.Contains("Speed") || actualObstacle.name.Contains("Forward"))
        {
            // store the list of speed influencing obstacles
            List<SpeedInfluencer> uniqueInfluencers = (from obs in levelObstacles
                                                       where obs.name.Contains("Speed") || obs.name.Contains("Forward")
                                                       select obs.GetComponent<SpeedInfluencer>()).ToList();

            // begin aggregating the time for each music line using a fixed speed framework
            AdjustMusicLines(uniqueInfluencers);
        }

        hasUnsavedChanges = true;
        return true;
    }

    /// <summary>
    /// Adds the given obstacle using its level reconstruction data.
    /// </summary>
    /// <param name="obstacleData">The data generated from the obstacle's last level editing configuration.</param>
    /// <param name="isUndo">Whether or not this add is in response to an undo operation.</param>
    /// <param name="isRedo">Whether or not this add is in response to a redo operation.</param>
    /// <param name="actualObstacle">The obstacle instance created after its prefab is instantiated.</param>
    /// <returns>Whether or not an obstacle was added.</returns>
    public bool Add(ObstacleRecreationData obstacleData, bool isUndo, bool isRedo, out Obstacle actualObstacle)
    {
        // actualObstacle stays null when the data holds no prefab.
        actualObstacle = null;

        // verify the user is passing in a valid prefab
        if (obstacleData.originalPrefab != null)
        {
            // create obstacle prefab
            Obstacle newlyCreatedObstacle = Instantiate(obstacleData.originalPrefab);
            // Keeps the saved ID, transform and color as given; unlike the other overload it
            // neither snaps to the grid nor advances totalObstaclesCreated.
            newlyCreatedObstacle.SetOriginalPrefab(obstacleData.originalPrefab);
            newlyCreatedObstacle.SetID(obstacleData.originalID);

            // set the position
            newlyCreatedObstacle.transform.position = obstacleData.originalTransform.Position;
            newlyCreatedObstacle.SetOriginalPosition(newlyCreatedObstacle.transform.position);

            // update the scale using a scale value passed in by the editor
            newlyCreatedObstacle.transform.localScale = obstacleData.originalTransform.Scale;

            // rotate the object quaternion if button was pressed
            newlyCreatedObstacle.transform.rotation = obstacleData.originalTransform.Rotation;

            // update the obstacle color
            newlyCreatedObstacle.SetColor(obstacleData.originalColor);

            // store the level obstacle for saving purposes
            levelObstacles.Add(newlyCreatedObstacle);

            // store the actual object to be handled by the editor
            actualObstacle = newlyCreatedObstacle;

            // determine if the object being added contains a fixed speed, as this would affect the time of music lines
            if (actualObstacle.name.Contains("Speed") || actualObstacle.name.Contains("Forward"))
            {
                // store the list of speed influencing obstacles
                List<SpeedInfluencer> uniqueInfluencers = (from obs in levelObstacles
                                                           where obs.name.Contains("Speed") || obs.name.Contains("Forward")
                                                           select obs.GetComponent<SpeedInfluencer>()).ToList();

                // begin aggregating the time for each music line using a fixed speed framework
                AdjustMusicLines(uniqueInfluencers);
            }

            hasUnsavedChanges = true;
        }

        return true;
    }

    /// <summary>
    /// Removes the given obstacle from the level.
    /// </summary>
    /// <param name="obstacle">The obstacle to be destroyed.</param>
	public bool Remove(Obstacle obstacle)
    {
        // Obstacles that CanBeDeleted rejects stay in the level and the call returns false. The
        // speed list is built after the obstacle has left levelObstacles, so the new timing no
        // longer counts it.
        bool removedItem = false;

        // verify the item can be deleted
        if (obstacle != null && obstacle.CanBeDeleted())
        {
            // remove from saving databse
            levelObstacles.Remove(obstacle);

            // determine if the object being Removedcontains a fixed speed, as this would affect the time of music lines
            if (obstacle.name.Contains("Speed") || obstacle.name.Contains("Forward"))
            {
                // store the list of speed influencing obstacles
                List<SpeedInfluencer> uniqueInfluencers = (from obs in levelObstacles
                                                           where obs.name.Contains("Speed") || obs.name.Contains("Forward")
                                                           select obs.GetComponent<SpeedInfluencer>()).ToList();

                // begin aggregating the time for each music line using a fixed speed framework
                AdjustMusicLines(uniqueInfluencers);
            }

            // destroy the gameobject
            Destroy(obstacle.gameObject);
            removedItem = hasUnsavedChanges = true;
        }

		return removedItem;
	}

    /// <summary>
    /// Initiates the removal of multiple obstacles during the level editing process.
    /// </summary>
    /// <param name="recreationData">The data for the obstacles to be destroyed.</param>
    /// <returns>Whether or not multiple obstacles were destroyed at once.</returns>
    public bool Remove(List<ObstacleRecreationData> recreationData)
    {
        int numObjsBeforeRemoval = levelObstacles.Count;

        bool containsSpeedBooster = false;

        // remove all obstacles
        foreach (ObstacleRecreationData datum in recreationData)
        {
            // Single throws when no obstacle or more than one has the ID; the catch skips that
            // entry and continues with the rest.
            try
            {
                // locate the object we are looking for
                Obstacle obstacle = levelObstacles.Single(o => o.GetID() == datum.originalID);

                // determine if we are removing a speed booster
                if (obstacle.name.Contains("Speed") || obstacle.name.Contains("Forward"))
                {
                    containsSpeedBooster = true;
                }

                // ensure that our transform is clear of children
                obstacle.transform.SetParent(null);

                // store the trigger settings, if any
                Trigger trigger = obstacle.GetTrigger();
                // Trigger settings and groups are copied into the datum before the obstacle is
                // destroyed, so an undo can rebuild it from the datum alone.
                datum.originalTriggerData = trigger == null ? null : new TriggerData(trigger.GetData());

                // store the group settings, if any
                List<int> groups = new List<int>(obstacle.GetGroups());
                datum.originalGroups = groups;

                // actually proceed with removal
                Remove(obstacle);
            }
            catch (System.Exception)
            {
                // skip this obstacle if no match was found
            }
        }

        // check to ensure we have removed our items successfully
        bool successfulRemoval = !(numObjsBeforeRemoval == levelObstacles.Count);

        // if the obstacle we removed was a speed obstacle, the timing of the music lines must be adjusted
        if (successfulRemoval && containsSpeedBooster)
        {
            // store the list of speed influencing obstacles
            List<SpeedInfluencer> uniqueInfluencers = (from obs in levelObstacles
                                                       where obs.name.Contains("Speed") || obs.name.Contains("Forward")
                                                       select obs.GetComponent<SpeedInfluencer>()).ToList();

            // begin aggregating the time for each music line using a fixed speed framework
            AdjustMusicLines(uniqueInfluencers);
        }

        hasUnsavedChanges |= successfulRemoval;
        return successfulRemoval;
    }

    /// <summary>
    /// Initiates the removal of multiple obstacles during a level save procedure.
    /// </summary>
    /// <param name="container">The container object whose children are about to be deleted.</param>
    /// <returns>Whether or not multiple obstacles were destroyed at once.</returns>
    public bool Remove(GameObject container)
    {
        int numObjsBeforeRemoval = levelObstacles.Count;

        // Child 0 of a container is never treated as an obstacle; Move, Rotate and Scale also
        // start at index 1.
        int totalObstaclesToRemove = container.transform.childCount - 1;
        // Stays at 1 because each detached child lets the next one slide into index 1; the total
        // is taken up front since childCount shrinks as children leave.
        int childIndex = 1;

        // removes all children in the container's container, since they will also be destroyed
        bool containsSpeedBooster = false;
        for (int obstacleCount = 1; obstacleCount <= totalObstaclesToRemove; obstacleCount++)
        {
            Obstacle childObj = container.transform.GetChild(childIndex).GetComponent<Obstacle>();

            // unparent the obstacle if it is found
            if (childObj != null)
            {
                // unparent
                childObj.transform.SetParent(null);

                // determine speed boosters
                if (childObj.name.Contains("Speed") || childObj.name.Contains("Forward"))
                {
                    containsSpeedBooster = true;
                }

                // remove
                Remove(childObj);
            }
        }

        // check to ensure we have removed our items successfully
        bool successfulRemoval = !(numObjsBeforeRemoval == levelObstacles.Count);

        // if the object we removed was a speed obstacle, the timing of the music lines must be adjusted
        if (successfulRemoval && containsSpeedBooster)
        {
            // store the list of speed influencing obstacles
            List<SpeedInfluencer> uniqueInfluencers = (from obs in levelObstacles
                                                       where obs.name.Contains("Speed") || obs.name.Contains("Forward")
                                                       select obs.GetComponent<SpeedInfluencer>()).ToList();

            // begin aggregating the time for each music line using a fixed speed framework
            AdjustMusicLines(uniqueInfluencers);
        }

        hasUnsavedChanges |= successfulRemoval;
        return successfulRemoval;
    }

    /// <summary>
    /// Move a container by specified grid units on the level editor.
    /// </summary>
    /// <param name="container">The container to be moved.</param>
    /// <param name="point">The direction to move the container.</param>
    /// <param name="movementMultiplier">The number of grid units to move the container.</param>
    public bool Move(GameObject container, Point2 point, float movementMultiplier)
    {
        // otherwise, move the container analog to the grid
        container.transform.position = new Vector3(container.transform.position.x + point.x * movementMultiplier,
                                                   container.transform.position.y + point.y * movementMultiplier,
                                                   container.transform.position.z);

        // store the list of speed influencing obstacles
        bool containsSpecialObj = false;

        // update the original position
        for (int obstacleCount = 1; obstacleCount < container.transform.childCount; obstacleCount++)
        {
            // grab the object underneath the obstacle
            Obstacle childObj = container.transform.GetChild(obstacleCount).GetComponent<Obstacle>();

            // determine speed boosters
            if (childObj.name.Contains("Speed") || childObj.name.Contains("Forward"))
            {
                // Children are moved by the container and their original positions are refreshed
                // from the new world positions; any speed obstacle in the group re-times the
                // lines.
                containsSpecialObj = true;
            }

            // store the new, moved position
            childObj.SetOriginalPosition(childObj.transform.position);
        }

        // determine if the object being moved was boost speed, as this would affect the time of music lines
        if (containsSpecialObj)
        {
            // store the list of speed influencing obstacles
            List<SpeedInfluencer> uniqueInfluencers = (from obs in levelObstacles
                                                       where obs.name.Contains("Speed") ||
                                                             obs.name.Contains("Forward")
                                                       select obs.GetComponent<SpeedInfluencer>()).ToList();

            AdjustMusicLines(uniqueInfluencers);
        }

        // save configuration has now changed
        hasUnsavedChanges = true;

        return true;
    }

    /// <summary>
    /// Rotate a container in increments of 90 degrees clockwise or anticlockwise.
    /// </summary>
    /// <param name="container">The container to be rotated.</param>
    /// <param name="degrees">The rotation, in multiples of 90 degrees.</param>
    /// <returns>Whether or not any given container can be rotated.</returns>
    public bool Rotate(GameObject container, int degrees = 90)
    {
        // check for null container
        if (!container)
        {
            // A missing container cannot be rotated.
            return false;
        }

        // check for valid degress (multiples of 90 degress)
        if (degrees % 90 != 0)
        {
            // Only multiples of 90 pass; negative multiples such as -90 also pass and turn the
            // other way.
            return false;
        }
        
        // unparent any children that cannot rotate
        List< Obstacle> unparentedObjects = new List<Obstacle>();
        for (int obstacleCount = 1; obstacleCount < container.transform.childCount; obstacleCount++)
        {
            Obstacle childObj = container.transform.GetChild(obstacleCount).GetComponent<Obstacle>();
            bool canBeRotated = childObj.CanBeRotated();
            if (childObj != null && !canBeRotated)
            {
                unparentedObjects.Add(childObj);
            }
        }

        // Children that cannot rotate are detached so the container's turn leaves them as they
        // were; SetParent keeps world position and rotation by default.
        foreach (Obstacle obj in unparentedObjects)
        {
            obj.transform.SetParent(null);
        }

        // rotate the container via the z-axis
        container.transform.Rotate(Vector3.forward, degrees);

        // reparent unparented children
        foreach (Obstacle obj in unparentedObjects)
        {
            // Reattached children are appended at the end of the sibling list, so child order can
            // differ after a rotate; index 0 is untouched.
            obj.transform.SetParent(container.transform);
        }

        // save configuration has now changed
        hasUnsavedChanges = true;

        return true;
    }

    /// <summary>
    /// Scale a container within the range of 5% and 200% of its original size.
    /// </summary>
    /// <param name="container">The container whose scale is to be modified.</param>
    /// <param name="oldScale">The scale before the change.</param>
    /// <param name="newScale">The scale after the change.</param>
    public bool Scale(GameObject container, float oldScale, float newScale)
    {
        // determine the direction of the scale, where 1f would indicate growth, and -1f would indicate shrinkage
        int direction = oldScale > newScale ? -1 : 1;

        // stop the scale from inproperly increasing
        for (int childCount = 1; childCount < container.transform.childCount; childCount++)
        {
            // prevents bad growth
            if (container.transform.GetChild(childCount).lossyScale.x == maximumScale && direction > 0)
            {
                // A child whose world x scale equals maximumScale blocks any growth of the whole
                // container, and one at minimumScale blocks shrinking. Equal old and new scales
                // count as growth.
                return false;
            }
            // prevents bad shrinkage
            else if (container.transform.GetChild(childCount).lossyScale.x == minimumScale && direction < 0)
            {
                return false;
            }
        }

        // scale the container overall
        container.transform.localScale = new Vector3(newScale, newScale, newScale);

        // scale the obstacles within the container by the same amount
        for (int obstacleCount = 1; obstacleCount < container.transform.childCount; obstacleCount++)
        {
            // grab the object underneath the obstacle
            Obstacle childObj = container.transform.GetChild(obstacleCount).GetComponent<Obstacle>();

            // determine whether the child can be scaled, and in which direction
            bool canBeScaled = childObj.CanBeScaled();
            // Scalable children keep local scale 1 and follow the container; the rest get 1 /
            // newScale so their world size holds. Example: newScale 2 gives local 0.5 and a world
            // scale of 1.
            float scaleChange = canBeScaled ? 1f : (1f / newScale);

            // scale the child as well, without modifying original sizes
            childObj.transform.localScale = new Vector3(scaleChange, scaleChange, scaleChange);
        }

        // save configuration has now changed
        hasUnsavedChanges = true;

        return true;
    }

    /// <summary>
    /// Get the size of the level grid.
    /// </summary>
    /// <returns>Returns the size of the level grid.</returns>
    public Vector2 GetSize()
    {
        // The collider's own size, without the grid transform's scale.
        return grid.GetCollider().size;
    }

    /// <summary>
    /// Gets the screen size in terms of the camera's unit system.
    /// </summary>
    /// <returns>Returns the size of the level screen.</returns>
    public Vector2 GetScreenSize()
    {
        // A zero vector until SetSpecificUI sets both corners; z is dropped.
        return topRight - bottomLeft;
    }

    /// <summary>
    /// Set the obstacle range by modifying the size of the level grid by a default amount reflective of the length of the level song
    /// and possibly other factors.
    /// </summary>
    private void SetObstacleRange()
    {
        // unselect cell for editing purposes
        levelController.DeselectCell();

        // deselect all objects in the game
        levelController.DeselectObstacles();

        // ensure we are not active in editing mode for the menu
        levelController.TurnOffFreeScale();
        levelController.TurnOffColorModification();

        // attempt to get the camera controller for boundary re-calculation
        CameraController cameraController = Camera.main.gameObject.GetComponent<CameraController>();

        // configure the grid level
        float horzCells = 5f * levelLength / 0.76f;           // the time in seconds the song runs for, multiplied by the amount of cells
                                                              // taken up by 1 second in the song on average; 5f / 0.76
        float vertCells = numRows;
        Vector3 gridPosition = new Vector3(grid.transform.position.x, 0f, 0f);
        // Example: a 152 s song gives 5 × 152 / 0.76 = 1000 columns, with numRows rows; the int
        // cast drops any fraction. The grid keeps its x, but its y and z are set to 0.
        grid.SetUp(gridPosition, (int)horzCells, (int)vertCells, out minPoint, out maxPoint);

        // get the attributes of the collider in creation or loaded in, as well as the center of the grid shape
        BoxCollider2D collider = grid.GetCollider();
        Vector2 center = collider.offset;       // center of the grid's collider
        Vector2 half = collider.size * 0.5f;    // half of the actual grid when the grid is first setup

        // adjust level boundaries
        minX = grid.transform.position.x;
        // The right edge is the grid's x plus the collider width and the bottom is the grid's y,
        // so the grid is taken to extend right and up from its position.
        maxX = grid.transform.position.x + half.x * 2f;
        minY = grid.transform.position.y;
        maxY = grid.transform.position.y + half.y * 2f;
        levelController.SetBoundaries(minX, minY, maxX, maxY);

        // prune out-of-bounds items if the grid is getting smaller
        if (levelObstacles.Count > 0)
        {
            // Walks backwards so RemoveAt does not shift entries not yet visited. Only deletable
            // obstacles past the right edge are dropped.
            for (int index = levelObstacles.Count - 1; index >= 0; index--)
            {
                Obstacle obj = levelObstacles[index];
                if (obj != null)
                {
                    // determine obstacles that fall outside the grid
                    if (obj.transform.position.x > maxX && obj.CanBeDeleted())
                    {
                        // delete the obstacle
                        levelObstacles.RemoveAt(index);
                        Destroy(obj.gameObject);
                    }
                }
            }
        }

        // prune music lines if the grid is getting smaller
        if (musicLines.Count > 0)
        {
            int numLinesRemoved = 0;
            // Lines spawned after the song's end or lying past the grid edge are pruned, walking
            // backwards for the same reason.
            for (int index = musicLines.Count - 1; index >= 0; index--)
            {
                MusicLine line = musicLines[index];
                if (line != null)
                {
                    // determine music lines that should be deleted as a result of obstacle removal
                    if (line.GetTimeSpawned() > levelLength || line.transform.position.x > maxX)
                    {
                        // remove the references to the music line
                        musicLines.RemoveAt(index);
                        // musicLineDurations is indexed like musicLines, so it loses the same
                        // entry.
                        musicLineDurations.RemoveAt(index);
                        Destroy(line.gameObject);

                        // storage for removalk of markers for the camera slider line container
                        numLinesRemoved++;
                    }
                }
            }
            
            // remove the markers for the camera slider line container if necessary
            if (numLinesRemoved > 0)
            {
                // The pruned lines are the rightmost ones, so their markers are taken to be the
                // last numLinesRemoved children of the camera slider container. Example: 10
                // markers and 3 pruned lines remove markers 7, 8 and 9.
                int beginningIndex = cameraSliderLineContainer.transform.childCount - numLinesRemoved;
                for (int markerIndex = cameraSliderLineContainer.transform.childCount; markerIndex > beginningIndex; markerIndex--)
                {
                    // The index never moves: each marker is detached before Destroy, so the next
                    // one slides into the same slot. Destroy only takes effect at the end of the
                    // frame, so without the detach the child count would not drop and the same
                    // marker would be returned again.
                    Transform markerChild = cameraSliderLineContainer.transform.GetChild(beginningIndex);
                    markerChild.SetParent(null);
                    Destroy(markerChild.gameObject);
                }
            }
        }

        // add the keys to the level if we have not already done so
        if (!addedKeysToLevel)
        {
            // mark the level as having added the necessary keys
            addedKeysToLevel = true;

            // create the normal key prefab
            Obstacle createdNormalObstacle;
            // The keys are added once per level, through Add, so they are snapped and given IDs
            // like any placement; Point2.up and Point2.right are stored as their original cells,
            // and z is set to 0 below.
            Add(normalKeyPrefab, Point2.up, new TransformInfo(new Vector3(0.5f, 0.5f), Vector3.one), out createdNormalObstacle, false, false, Color.white);

            // create the demon key prefab
            Obstacle createdDemonObstacle;
            Add(demonKeyPrefab, Point2.right, new TransformInfo(new Vector3(5.5f, 0.5f), Vector3.one), out createdDemonObstacle, false, false, Color.white);

            // force the keys into the foreground
            createdNormalObstacle.transform.position = new Vector3(createdNormalObstacle.transform.position.x, createdNormalObstacle.transform.position.y, 0f);
            createdDemonObstacle.transform.position = new Vector3(createdDemonObstacle.transform.position.x, createdDemonObstacle.transform.position.y, 0f);
            
            // disable obstacle buttons if we have reached the maximum number of obstacles in the level
            levelController.ReportObstacleCount();
        }
        else
        {
            // Only a resize of a level that already has its keys marks unsaved changes here; the
            // first call already did through Add.
            hasUnsavedChanges = true;
        }

        // update the camera control boundaries
        if (cameraController != null)
        {
            // adjust the boundaries
            cameraController.Recalculate(Camera.main.orthographicSize);
        }
    }

    /// <summary>
    /// Set the obstacle range by modifying the size of the level grid by a default amount reflective of the length of the level song
    /// and possibly other factors.
    /// </summary>
    /// <param name="width">The width of the grid, in pre-computered grid cells.</param>
    /// <param name="height">The height of the grid, in pre-computered grid cells.</param>

    private void BackupSetObstacleRange(int width, int height)
    {
        // unselect cell for editing purposes
        levelController.DeselectCell();

        // deselect all objects in the game
        levelController.DeselectObstacles();

        // ensure we are not active in editing mode for the menu
        levelController.TurnOffFreeScale();
        levelController.TurnOffColorModification();

        // attempt to get the camera controller for boundary re-calculation
        CameraController cameraController = Camera.main.gameObject.GetComponent<CameraController>();

        // configure the grid level
        float horzCells = width;                              // the given grid width
        float vertCells = height;                             // the given grid height
        Vector3 gridPosition = new Vector3(grid.transform.position.x, 0f, 0f);
        // Same steps as SetObstacleRange, but the size comes from a saved width and height rather
        // than the song length.
        grid.SetUp(gridPosition, (int)horzCells, (int)vertCells, out minPoint, out maxPoint);

        // get the attributes of the collider in creation or loaded in, as well as the center of the grid shape
        BoxCollider2D collider = grid.GetCollider();
        Vector2 center = collider.offset;       // center of the grid's collider
        Vector2 half = collider.size * 0.5f;    // half of the actual grid when the grid is first setup

        // adjust level boundaries
        minX = grid.transform.position.x;
        maxX = grid.transform.position.x + half.x * 2f;
        minY = grid.transform.position.y;
        maxY = grid.transform.position.y + half.y * 2f;
        levelController.SetBoundaries(minX, minY, maxX, maxY);

        // prune out-of-bounds items if the grid is getting smaller
        if (levelObstacles.Count > 0)
        {
            for (int index = levelObstacles.Count - 1; index >= 0; index--)
            {
                Obstacle obj = levelObstacles[index];
                if (obj != null)
                {
                    // determine obstacles that fall outside the grid
                    if (obj.transform.position.x > maxX && obj.CanBeDeleted())
                    {
                        // delete the obstacle
                        levelObstacles.RemoveAt(index);
                        Destroy(obj.gameObject);
                    }
                }
            }
        }

        // prune music lines if the grid is getting smaller
        if (musicLines.Count > 0)
        {
            int numLinesRemoved = 0;
            // Unlike SetObstacleRange, lines are pruned by x alone, not by spawn time past the
            // song's end.
            for (int index = musicLines.Count - 1; index >= 0; index--)
            {
                MusicLine line = musicLines[index];
                if (line != null)
                {
                    // determine music lines that should be deleted as a result of obstacle removal
                    if (line.transform.position.x > maxX)
                    {
                        // remove the references to the music line
                        musicLines.RemoveAt(index);
                        musicLineDurations.RemoveAt(index);
                        Destroy(line.gameObject);

                        // storage for removalk of markers for the camera slider line container
                        numLinesRemoved++;
                    }
                }
            }

            // remove the markers for the camera slider line container if necessary
            if (numLinesRemoved > 0)
            {
                // Same trailing-marker removal as in SetObstacleRange.
                int beginningIndex = cameraSliderLineContainer.transform.childCount - numLinesRemoved;
                for (int markerIndex = cameraSliderLineContainer.transform.childCount; markerIndex > beginningIndex; markerIndex--)
                {
                    Transform markerChild = cameraSliderLineContainer.transform.GetChild(beginningIndex);
                    markerChild.SetParent(null);
                    Destroy(markerChild.gameObject);
                }
            }
        }

        // add the keys to the level if we have not already done so
        if (!addedKeysToLevel)
        {
            // mark the level as having added the necessary keys
            addedKeysToLevel = true;

            // create the normal key prefab
            Obstacle createdNormalObstacle;
            Add(normalKeyPrefab, Point2.up, new TransformInfo(new Vector3(0.5f, 0.5f), Vector3.one), out createdNormalObstacle, false, false, Color.white);

            // create the demon key prefab
            Obstacle createdDemonObstacle;
            Add(demonKeyPrefab, Point2.right, new TransformInfo(new Vector3(5.5f, 0.5f), Vector3.one), out createdDemonObstacle, false, false, Color.white);

            // force the keys into the foreground
            createdNormalObstacle.transform.position = new Vector3(createdNormalObstacle.transform.position.x, createdNormalObstacle.transform.position.y, 0f);
            createdDemonObstacle.transform.position = new Vector3(createdDemonObstacle.transform.position.x, createdDemonObstacle.transform.position.y, 0f);

            // disable obstacle buttons if we have reached the maximum number of obstacles in the level
            levelController.ReportObstacleCount();
        }
        else
        {
            hasUnsavedChanges = true;
        }

        // update the camera control boundaries
        if (cameraController != null)
        {
            // adjust the boundaries
            cameraController.Recalculate(Camera.main.orthographicSize);
        }
    }

    /// <summary>
    /// Expects whole, non-negative seconds and does not wrap into hours. Examples: 125 gives
    /// "2:05", 9 gives "0:09", 3725 gives "62:05".
    /// </summary>
    public string ConvertTimeToText(int time)
    {
        int minutes = time / 60;
        int seconds = time % 60;
        string formattedSeconds = seconds >= 10 ? seconds.ToString() : "0" + seconds.ToString();

        return string.Format("{0}:{1}", minutes.ToString(), formattedSeconds);
    }

    /// <summary>
    /// Starts generating the list of music lines necessary for the level. This process is used to place obstacles and map obstacles
    /// to given parts of the song. This process is only used for greater flexibility through user input during music line generation,
    /// and not for the actual generation of the files during level save.
    /// </summary>
    public void StartLineGeneration()
    {
        // reset the main line beat and the unsaved line status
        mainLineBeat = -1;
        hasUnsavedLines = false;

        // generate at the beginning of the song
        musicLineSlider.value = 0f;
        // Order matters below: the first line is forced at time 0 by the override, which skips the
        // spacing check, before SetDefaultPlayerStart, which needs musicLines[0] to exist.
        timeSinceLastLine = 0f;

        // instruct the grid to prepare for generation
        makingMusicLines = true;
        reachedEndOfSong = false;

        // ensure that we have not begun playing music unintentionally
        audioSource.Stop();

        // update the volume back to normal
        audioSource.volume = 1f;

        // make a music line at the position of the line
        GenerateMusicLine(true);
                                                                
        // place the player at the beginning of the generated line
        SetDefaultPlayerStart();

        // hide the grid shape during generation
        grid.GetShape().enabled = false;

        // ensure grid collision is enabled for music line generation
        grid.GetCollider().enabled = true;

        // set the times
        currentSongTimeLabel.text = "0:00";
        // Also truncated to whole seconds.
        totalSongTimeLabel.text = ConvertTimeToText((int)levelMusic.length);

        // play the song
        rhythmTool.Play();
    }

    public bool GenerateMusicLine(Vector3 position)
    {
        // The count is capped near one line per second of song: with 90.4 s, counts 0 to 90 pass,
        // allowing 91 lines; with exactly 90 s, 90 lines.
        bool canMakeLine = TotalMusicLines < levelLength;

        // verify if we can create the line
        if (canMakeLine)
        {
            // instantiate the music line
            GameObject listenLine = Instantiate(this.musicLine);

            // update the music line's position
            listenLine.transform.position = new Vector3(position.x, grid.transform.position.y + grid.GetCollider().offset.y, this.musicLine.transform.position.z);

            // add a duration set to zero for a new music line
            musicLineDurations.Add(0f);

            // store in list of music lines
            MusicLine currentMusicLine = listenLine.GetComponent<MusicLine>();
            currentMusicLine.SetThresholdAction(TriggerMusicLineEffects);
            musicLines.Add(currentMusicLine);
            // Temporary ID; the sort below renumbers every line from 1.
            musicLines[TotalMusicLines - 1].SetID(TotalMusicLines);

            // organize music lines from left to right
            musicLines = musicLines.OrderBy(musicLine => musicLine.transform.position.x).ToList();
            // After sorting, IDs, spawn times and durations are all derived from x, so here time
            // follows position. Example: lines at x 0, 25 and 40 on a grid at x 0 get times 0, 5
            // and 8 and durations 0, 5 and 3; the first line's duration equals its own time.
            for (int count = 0; count < musicLines.Count; count++)
            {
                // update the id
                int newID = count + 1;
                musicLines[count].SetID(newID);

                // update the time spawned
                float newTimeSpawned = (musicLines[count].transform.position.x - grid.transform.position.x) / 5f;
                musicLines[count].SetTimeSpawned(newTimeSpawned);

                // update the duration
                float newDuration = (count > 0) ? musicLines[count].GetTimeSpawned() - musicLines[count - 1].GetTimeSpawned() : newTimeSpawned;
                musicLines[count].SetDuration(newDuration);

                // update the duration list
                musicLineDurations[count] = newDuration;

                // update the cameraSliderLineContainer marker, which has been rendered higher in order up
                if (count < cameraSliderLineContainer.transform.childCount)
                {
                    // adjust the position of the slider to match the song time
                    float sliderX = FloatUtility.ConvertFloatBetweenRanges(musicLines[count].transform.position.x, minX, maxX, cameraSlideArea.rect.xMin, cameraSlideArea.rect.xMax);
                    // Slider markers are matched to lines by index; a line with no marker at its
                    // index is left without one.
                    Vector3 changedMarkerPosition = cameraSliderLineContainer.transform.GetChild(count).localPosition;
                    changedMarkerPosition.x = sliderX;
                    cameraSliderLineContainer.transform.GetChild(count).localPosition = changedMarkerPosition;
                }
            }

            // find the unique speed influencers in the level
            List<SpeedInfluencer> uniqueInfluencers = (from obs in levelObstacles
                                                       where obs.name.Contains("Speed") ||
                                                             obs.name.Contains("Forward")
                                                       select obs.GetComponent<SpeedInfluencer>()).ToList();

            // adjust level music lines to new boundaries, provided we have fixed speed boosters
            if (uniqueInfluencers.Count > 0)
            {
                AdjustMusicLines(uniqueInfluencers);
            }

            // level configuration has changes
            hasUnsavedChanges = true;
        }

        return canMakeLine;
    }

    /// <summary>
    /// Generate a new music line if the current mouse cursor is over the editor interface and if the
    /// time since the last line was generated exceeds a minimum time.
    /// </summary>
	public void GenerateMusicLine(bool overrideTimeCheck = false)
	{
		// ensure only one line in a given time frame can be generated
		if (GetComponent<AudioSource>().time - timeSinceLastLine >= minTimeDiff || overrideTimeCheck == true)
        {
            // update the time to the new time
            timeSinceLastLine = overrideTimeCheck == false ? GetComponent<AudioSource>().time : 0f;

            // make a new marker in the timeline container
            GameObject lineMarker = Instantiate(musicLineMarker);
            // timeSinceLastLine holds the song time of the last placed line, so lines placed while
            // the song plays are at least minTimeDiff seconds apart. The override places a line
            // regardless and resets that time to 0.
            lineMarker.transform.SetParent(musicTimelineLineContainer.transform);

            // move the marker to the exact position above the slider where the mouse was clicked
            lineMarker.transform.localPosition = musicLineSlider.handleRect.localPosition;
            lineMarker.transform.localScale = Vector3.one;

            // make a new marker in the camera slider line container
            GameObject cameraSliderMarker = Instantiate(musicLineMarker);
            cameraSliderMarker.transform.SetParent(cameraSliderLineContainer.transform);

            // convert the horizontal slider position to the marker's context on its slider
            Vector3 adjustedMarkerPosition = lineMarker.transform.localPosition;
            // Maps the timeline marker's x from the music slide area's width onto the camera slide
            // area's width.
            adjustedMarkerPosition.x = FloatUtility.ConvertFloatBetweenRanges(adjustedMarkerPosition.x, musicSlideArea.rect.xMin, musicSlideArea.rect.xMax,
                                                cameraSlideArea.rect.xMin, cameraSlideArea.rect.xMax);

            // align the line to the same position as the visual marker on the slider
            cameraSliderMarker.transform.localPosition = adjustedMarkerPosition;
            cameraSliderMarker.transform.localScale = lineMarker.transform.localScale;

            // create a temporary float that will dictate where to place the music line
            float position = 5f * timeSinceLastLine + grid.transform.position.x;
            // x = 5 × song time + grid x, capped at the grid's right edge. Example: at 12.4 s on a
            // grid at x 0 the line goes to 62; with maxX at 60 it sits at 60 but keeps spawn time
            // 12.4.
            float actualPosition = Mathf.Min(position, maxX);
            Debug.Log("Test X: " + position + ", Max X: " + maxX + ", World X: " + actualPosition);

            // instantiate a music line at the position of the slider
            GameObject listenLine = Instantiate(musicLine);
        	// Lines stay inactive during generation; ExitLineGeneration activates them.
        	listenLine.SetActive(false);
        
        	// update the music line's position
            listenLine.transform.position = new Vector3(actualPosition, grid.transform.position.y + grid.GetCollider().offset.y, musicLine.transform.position.z);

            // update timing information
            MusicLine currentMusicLine = listenLine.GetComponent<MusicLine>();
            currentMusicLine.SetTimeSpawned(timeSinceLastLine);
            // Duration is the gap to the previous line's spawn time, 0 for the first. This
            // overload appends without sorting and relies on song time growing while the song
            // plays.
            currentMusicLine.SetDuration(TotalMusicLines > 0 ? currentMusicLine.GetTimeSpawned() - musicLines[TotalMusicLines - 1].GetTimeSpawned() : 0f);
            currentMusicLine.SetThresholdAction(TriggerMusicLineEffects);

            // add the duration of the new music line
            musicLineDurations.Add(currentMusicLine.GetDuration());

            // store in list of music lines
            musicLines.Add(currentMusicLine);
            musicLines[TotalMusicLines - 1].SetID(TotalMusicLines);

            // disable the first line's movement on the horizontal axis
            if (TotalMusicLines == 1)
            {
                musicLines[TotalMusicLines - 1].DisableHorizontalMovement();
            }
            
        	// level configuration has changes
        	hasUnsavedLines = true;
		}
	}

    /// <summary>
    /// Setting reachedEndOfSong makes a later start ask before overwriting lines and makes
    /// PlayMusic reset instead of replaying.
    /// </summary>
    public void StopLineGeneration()
    {
        // disable grid collision for music line generation
        grid.GetCollider().enabled = false;

        // used for playback counting
        makingMusicLines = false;

        // game specific attributes
        reachedEndOfSong = true;
    }

    /// <summary>
    /// Lines are re-timed for speed obstacles before confirming; from here they count as saved, so
    /// leaving no longer discards them. The dialog runs ExitLineGeneration.
    /// </summary>
    public void SaveMusicLines()
    {
        // aggregate the speed gates through this process as well
        List<SpeedInfluencer> uniqueInfluencers = (from obs in levelObstacles
                                                   where obs.name.Contains("Speed") ||
                                                         obs.name.Contains("Forward")
                                                   select obs.GetComponent<SpeedInfluencer>()).ToList();

        // skip marking the music lines if there are no speed influencers in the clevel
        if (uniqueInfluencers.Count > 0)
        {
            AdjustMusicLines(uniqueInfluencers);
        }

        // display the successful line save prompt
        ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.SuccessfulLineSaveFunc());
        ManagerBehaviour<DialogManager>.Instance.SetDialogActions(null, null, ExitLineGeneration);
        ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(false);
        UnityEngine.SceneManagement.SceneManager.LoadScene("DialogBox", UnityEngine.SceneManagement.LoadSceneMode.Additive);

        // the line placements have been saved
        hasUnsavedLines = false;

        // level configuration has changes
        hasUnsavedChanges = true;
    }

    /// <summary>
    /// ID is 1-based. ID 1 is never removed because the index must be above 0, so the first line
    /// always stays.
    /// </summary>
    public bool RemoveMusicLine(int ID)
    {
        int index = ID - 1;
        bool successRemoval = false;

        // if the index falls within the scope of the music lines and the music line exists, we can take action
        if (index > 0 && index < TotalMusicLines && musicLines[index] != null)
        {
            // a removed player start goes back to the first line
            bool wasPlayerStart = musicLines[index].GetPlayerStartFlag();

            // remove the references to the music lines
            Destroy(musicLines[index].gameObject);
            musicLines.RemoveAt(index);
            musicLineDurations.RemoveAt(index);
            successRemoval = true;

            // the lines after it move up one ID, and the next line's duration now spans the gap
            for (int count = index; count < TotalMusicLines; count++)
            {
                musicLines[count].SetID(count + 1);
            }
            if (index < TotalMusicLines)
            {
                musicLineDurations[index] = musicLines[index].GetTimeSpawned() - musicLines[index - 1].GetTimeSpawned();
                musicLines[index].SetDuration(musicLineDurations[index]);
            }
            if (wasPlayerStart)
            {
                SetDefaultPlayerStart();
            }

            // specifically remove only one marker in the music timeline line container that reflects which line has been removed
            if (index < musicTimelineLineContainer.transform.childCount)
            {
                // The markers at the same index go; each is detached first so the container's
                // child count drops at once.
                GameObject child = musicTimelineLineContainer.transform.GetChild(index).gameObject;
                child.transform.SetParent(null);
                Destroy(child);
            }
            if (index < cameraSliderLineContainer.transform.childCount)
            {
                GameObject child = cameraSliderLineContainer.transform.GetChild(index).gameObject;
                child.transform.SetParent(null);
                Destroy(child);
            }

            // find the unique speed influencers in the level
            List<SpeedInfluencer> uniqueInfluencers = (from obs in levelObstacles
                                                       where obs.name.Contains("Speed") ||
                                                             obs.name.Contains("Forward")
                                                       select obs.GetComponent<SpeedInfluencer>()).ToList();

            // adjust level music lines to new boundaries, provided we have fixed speed boosters
            if (uniqueInfluencers.Count > 0)
            {
                AdjustMusicLines(uniqueInfluencers);
            }

            // level configuration has changes
            hasUnsavedChanges = true;
        }

        return successRemoval;
    }

    /// <summary>
    /// Clear all of the music lines currently placed in the level.
    /// </summary>
    /// <param name="clearingFromClose">Whether or not the user is exiting the level editor.</param>
    public void ClearMusicLines(bool clearingFromClose)
    {
        // determine if all music lines should be destroyed
        int startingIndex = (clearingFromClose) ? 0 : 1;
        
        // delete existing markers and music lines within the container, if any
        for (int count = TotalMusicLines; count > startingIndex; count--)
        {
            // remove the references to the music lines
            if (musicLines[startingIndex] != null)
            {
                // Removal always happens at startingIndex because each RemoveAt shifts the next
                // line into that slot. With startingIndex 1 the first line and its markers
                // survive; 5 lines leave 1.
                Destroy(musicLines[startingIndex].gameObject);
                musicLines.RemoveAt(startingIndex);
                musicLineDurations.RemoveAt(startingIndex);
            }

            // specifically remove only one marker in the camera slider line container that reflects which line has been removed
            if (startingIndex < cameraSliderLineContainer.transform.childCount)
            {
                // Markers are detached before Destroy so the next marker takes this slot within
                // the same frame.
                GameObject child = cameraSliderLineContainer.transform.GetChild(startingIndex).gameObject;
                child.transform.SetParent(null);
                Destroy(child);
            }

            // specifically remove only one marker in the music timeline line container that reflects which line has been removed
            if (startingIndex < musicTimelineLineContainer.transform.childCount)
            {
                GameObject child = musicTimelineLineContainer.transform.GetChild(startingIndex).gameObject;
                child.transform.SetParent(null);
                Destroy(child);
            }
        }

        // make sure the lists are being cleared, but only if the user is closing the level editor
        if (clearingFromClose)
        {
            // Also empties any entries the loop left behind, such as null lines.
            musicLines.Clear();
            musicLineDurations.Clear();
        }

        // there are no more unsaved lines
        hasUnsavedLines = false;
    }

    /// <summary>
    /// Prompts only when unsaved lines exist; confirming runs ExitLineGeneration, which discards
    /// them.
    /// </summary>
    public void AttemptLineGenerationExit()
    {
        // there are unsaved lines, so exit prompts would be necessary
        if (hasUnsavedLines)
        {
            // make the line generation exit prompt 
            ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.UnsavedLinesFunc());
            ManagerBehaviour<DialogManager>.Instance.SetDialogActions(ExitLineGeneration);
            ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(true);
            UnityEngine.SceneManagement.SceneManager.LoadScene("DialogBox", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
        // otherwise, we can safely exit the editor
        else
        {
            ExitLineGeneration();
        }
    }

    /// <summary>
    /// Verifies if reinitiating music line generation is possible.
    /// </summary>
    public void AttemptLineGenerationStart()
    {
        // ask for intent to overwrite the lines if we have tried to generate lines before and we have previously generated lines
        if (reachedEndOfSong && TotalMusicLines > 0)
        {
            // Asks before overwriting only after a full pass ended with lines present.
            ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.OverwritingLinesFunc());
            ManagerBehaviour<DialogManager>.Instance.SetDialogActions(StartFromScratch);
            ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(true);
            UnityEngine.SceneManagement.SceneManager.LoadScene("DialogBox", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
        // otherwise, simply play music from the beginning
        else
        {
            PlayMusic();
        }
    }

    public void CheckToPlayPreview()
    {
        if (levelController.GetMode() != LevelController.Mode.MusicLine)
        {
            ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIMusicSelection>().PreviewMusic();
        }
    }

    /// <summary>
    /// Restarts generating the list of music lines necessary for the level by resetting all music line data to a previous point.
    /// </summary>
    private void StartFromScratch()
    {
        // clear the existing music lines
        ClearMusicLines(true);

        // instruct the Level Manager to reset beginning statuses
        ManagerBehaviour<LevelManager>.Instance.ProcessLineGenerationStart();
    }

    /// <summary>
    /// Exits the line generation page.
    /// </summary>
	public void ExitLineGeneration()
	{
        // delete unsaved lines
        if (hasUnsavedLines)
        {
            // ClearMusicLines(true) discards every line, not only those added since
            // StartLineGeneration.
            ClearMusicLines(true);
        }
        
        // reset the complete status of the level, as this will need to be recalculated to determine if the level is complete
        // essentially, we have to reset the process in which the level was complete
        ManagerBehaviour<LevelManager>.Instance.ProcessMusicLineMenuClose();

        // rest the level state
        musicLineSlider.value = 0f;

        // ensure that the music lines are visible again
        for (int count = 0; count < TotalMusicLines; count++)
        {
            // Lines made during generation were created inactive.
            musicLines[count].gameObject.SetActive(true);
        }

        // ensure that the grid shape is visible again
        grid.GetShape().enabled = true;

        // rengage grid collision
        grid.GetCollider().enabled = true;

        // give the obstacles their original visibility back
        foreach (Obstacle obstacle in levelObstacles)
        {
            // skip possibly null obstacles
            if (obstacle != null)
            {
                obstacle.gameObject.SetActive(true);
            }
        }

        // no longer able to play anymore
        reachedEndOfSong = false;
	}

    /// <summary>
    /// Destroys the music line at the given index.
    /// </summary>
    /// <param name="lineIndex">The index of the music line to be destroyed.</param>
    public void DestroyMusicLine(int lineIndex)
    {
        Destroy(musicLines[lineIndex].gameObject);
    }

    public MusicLine GetCurrentMusicLine()
    {
        return currentLine;
    }

    /// <summary>
    /// Set the current music line to the music line with the given ID.
    /// </summary>
    /// <param name="ID">The ID of the music line to be set.</param>
    public void SetCurrentMusicLine(int ID)
    {
        // ensure we have generated the line to the system
        if (ID >= 1)
        {
            // IDs are 1-based; any ID at or below 0 clears the current line, and an ID above the
            // count is out of range.
            currentLine = musicLines[ID - 1];
        }
        // signifies there is no actual line
        else
        {
            currentLine = null;
        }
    }

    /// <summary>
    /// Returns null when no line, or more than one, carries the flag, since Single throws in both
    /// cases.
    /// </summary>
    public MusicLine GetPlayerStart()
    {
        try
        {
            return musicLines.Single(l => l.GetPlayerStartFlag());
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    public void SetPlayerStart(bool isPlayerStart)
    {
        MusicLine previousStart = GetPlayerStart();

        // update the old player start
        if (previousStart != null)
        {
            // reset the default player start when the player start is already the currently handled line
            if (previousStart == currentLine)
            {
                if (!isPlayerStart)
                {
                    SetDefaultPlayerStart();
                }
            }
            // reset the current line
            else if (isPlayerStart)
            {
                ReplacePlayerStart();
            }
        }

        // store the index
        int lineIndex = currentLine.GetID() - 1;

        // update the new line
        currentLine.SetPlayerStartFlag(isPlayerStart);

        // update the line color
        musicLines[lineIndex].GetImage().color = !isPlayerStart ? standardLineColor : playerStartLineColor;

        // update the slider as well
        if (lineIndex < cameraSliderLineContainer.transform.childCount)
        {
            // Slider markers share the line's index; a missing marker is skipped.
            cameraSliderLineContainer.transform.GetChild(lineIndex).GetComponent<Image>().color = !isPlayerStart ? standardLineColor : playerStartLineColor;
        }
    }

    public void SetDefaultPlayerStart()
    {
        if (TotalMusicLines > 0)
        {
            // set the player start
            musicLines[0].SetPlayerStartFlag(true);

            // update the color of the music line for both the main line grid and the slider
            if (cameraSliderLineContainer.transform.childCount > 0)
            {
                cameraSliderLineContainer.transform.GetChild(0).GetComponent<Image>().color = playerStartLineColor;
            }
            musicLines[0].GetImage().color = playerStartLineColor;
        }
    }

    public bool CheckFirstMusicLine(MusicLine line)
    {
        return line != null ? line.GetID() == 1 : false;
    }

    /// <summary>
    /// Relies on IDs running from 1 to TotalMusicLines in list order.
    /// </summary>
    public bool CheckLastMusicLine(MusicLine line)
    {
        return line != null ? line.GetID() == TotalMusicLines : false;
    }

    /// <summary>
    /// Begins playing music from the beginning of the song.
    /// </summary>
    public void PlayMusic()
    {
        // illegal to play music after the song has already been played in the line editor
        if (!reachedEndOfSong)
        {
            // play the music
            rhythmTool.Play();
        }
        else
        {
            // instruct level manager to refresh to a beginning-state only
            ManagerBehaviour<LevelManager>.Instance.ProcessLineGenerationStart();

            // reset level editor values
            levelController.DeselectObstacles();
            levelController.DeselectCell();
            levelController.TurnOffFreeScale();
            levelController.TurnOffColorModification();

            // ensure that the obstacles in the level will not waste processing power
            foreach (Obstacle obj in levelObstacles)
            {
                if (obj != null)
                {
                    // After a finished pass, obstacles are deactivated while lines are redone;
                    // ExitLineGeneration turns them back on.
                    obj.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Pause playing music back.
    /// </summary>
    public void PauseMusic()
    {
        rhythmTool.Pause();
    }

    /// <summary>
    /// Stops the music back.
    /// </summary>
    public void StopMusic()
    {
        // pause playback
        rhythmTool.Stop();

        // set the visual sliders to max value, since the music stopped
        musicLineSlider.value = 1f;
        // Drives the slider to its end and treats the stop as the song ending.
        OnEndOfSong();
    }

    /// <summary>
    /// Slider value is currentFrame / totalFrames; frames outside 0 to totalFrames leave it
    /// unchanged. Example: frame 300 of 1200 gives 0.25.
    /// </summary>
    private void MoveMainMusicLine()
    {
        // keep the timer active
        if (rhythmTool.currentFrame >= 0 && rhythmTool.currentFrame <= rhythmTool.totalFrames)
        {
            musicLineSlider.value = (float)rhythmTool.currentFrame / rhythmTool.totalFrames;
        }
    }

    /// <summary>
    /// Initiating actions once the music stops playing.
    /// </summary>
    private void OnEndOfSong()
    {
        // instruct the grid to cease music line generation activities
        reachedEndOfSong = true;
        ManagerBehaviour<LevelManager>.Instance.ProcessLineGenerationEnd();
    }

    /// <summary>
    /// Removes color from a level line, representing the replacement of the player start.
    /// </summary>
    public void ReplacePlayerStart()
    {
        // check in all music lines for the start of the level
        for (int index = 0; index < TotalMusicLines; index++)
        {
            // Clears the first flagged line only; a slider marker must exist at the same index,
            // since GetChild throws past the child count.
            if (musicLines[index].GetPlayerStartFlag())
            {
                // update the level's line
                musicLines[index].SetPlayerStartFlag(false);

                // provide a fresh color
                Color freshColor = standardLineColor;

                // update corresponding slider
                cameraSliderLineContainer.transform.GetChild(index).GetComponent<Image>().color = freshColor;

                // update the main grid
                musicLines[index].GetImage().color = freshColor;

                // end the checking procedure here
                break;
            }
        }
    }

    /// <summary>
    /// Monitors the initial state of line generation if no music lines have been added to the level to provide an adequate experience
    /// for upcoming generation.
    /// </summary>
    public void InitialLineGenerationCheck()
    {
        // instruct the level manager to change the status of line generation to playable
        // go ahead and generate line generation automatically if no lines are present in the level
        if (TotalMusicLines == 0)
        {
            // With no lines, generation starts straight away without a prompt.
            ManagerBehaviour<LevelManager>.Instance.ProcessLineGenerationStart();
        }
        // prompt the user for the option
        else
        {
            ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.OverwritingLinesFunc());
            ManagerBehaviour<DialogManager>.Instance.SetDialogActions(StartFromScratch, CheckToPlayPreview);
            ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(true);
            UnityEngine.SceneManagement.SceneManager.LoadScene("DialogBox", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
    }

    /// <summary>
    /// Monitors the level for music lines.
    /// </summary>
    public void InitialPlaytestCheck()
    {
        // go ahead and begin playtesting if stock lines have been generated
        if (TotalMusicLines > 0)
        {
            // Playtesting needs at least one line; StartPlaytesting reads the last line's spawn
            // time for the progress bar.
            ManagerBehaviour<LevelManager>.Instance.ProcessPlaytestStart();
        }
        // prompt the user for more steps, as music lines are necessary for playtesting
        else
        {
            UIMusicSelection uiMusicSelection = ManagerBehaviour<LevelManager>.Instance.GetUIController().
                                                                               GetComponent<UIMusicSelection>();
            ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.LinesRequiredFunc());
            ManagerBehaviour<DialogManager>.Instance.SetDialogActions(uiMusicSelection.StartGeneratingMusicLines);
            ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(true);
            UnityEngine.SceneManagement.SceneManager.LoadScene("DialogBox", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
    }

    /// <summary>
    /// Start playtesting levels within the editor.
    /// </summary>
    public void StartPlaytesting()
    {
        // trigger the scrolling of the level
        if (Time.timeScale == defaultTimeScale)
        {
            // retrieve the playtest mode manager
            UIPlaytestMode playtestMode = ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIPlaytestMode>();

            // store the camera position before playtesting
            originalCameraPosition = Camera.main.transform.position;

            // Time at its default means a fresh start. Any other value is a resume after
            // PausePlaytesting set timeScale to 0, and the else branch only restores time and
            // unpauses the audio.
            levelController.DeselectCell();
            levelController.DeselectObstacles();
            levelController.TurnOffFreeScale();
            levelController.TurnOffColorModification();

            // instruct the system to use the follow camera system for following the player throughout playtesting
            smoothFollow2DScript.enabled = true;
            // The main camera needs a component named SmoothFollow2D; Awake looks it up by that
            // name and it is enabled here.
            Camera.main.GetComponent<CameraController>().SetGridCameraFollow(true);

            // hide the grid appearance
            grid.ToggleGridAppearance(false);
            IsPlaytesting = true;

            // set up the progress bar used to check the player's status through the level
            playtestMode.SetUpProgressBar(musicLines[TotalMusicLines - 1].GetTimeSpawned());

            // determine whether the level is being playtested for completion verification
            bool verifyingLevel = playtestMode.GetVerificationFlag();

            // reset all level obstacle positions to their original values to ensure consistent results for verification
            foreach (Obstacle obj in levelObstacles)
            {
                if (obj != null)
                {
                    // Each obstacle's transform is cached before play so
                    // ResetPlaytestForVerification and StopPlaytesting can restore it.
                    obj.SetFadingFlag(verifyingLevel);

                    // store the initial transform of the object just incase playtesting is being used to check for verification
                    obj.CacheTransformData();

                    // reset the powerup ability of each obstacle provided it is required for verification
                    obj.ResetPowerUpTag();

                    // reset the animations of each obstacle
                    obj.PlayAnimation();

                    // re-enable each obstacle's collider component
                    List<BoxCollider2D> colliders = obj.GetColliders();
                    foreach (BoxCollider2D bc in colliders)
                    {
                        // Colliders are on only during play; StopPlaytesting turns them off again.
                        bc.enabled = true;
                    }

                    // check to see if we are verifying level obstacles, as this would change the visibility of the obstacles
                    if (verifyingLevel)
                    {
                        // verify only the obstacles plotted in the region outside of the fade begin collider are visible
                        BoxCollider2D fadeInCollider = playtestMode.GetFadeInCollider();
                        // The fade boundary is the collider's world x plus its offset. Obstacles
                        // at or left of it start visible, those to its right start invisible, and
                        // obstacles with a trigger always start invisible.
                        Vector3 position = fadeInCollider.gameObject.transform.position;
                        position.x += fadeInCollider.offset.x;

                        Trigger objTrigger = obj.GetTrigger();
                        if (objTrigger == null)
                        {
                            obj.SetAlpha(obj.transform.position.x <= position.x ? 1f : 0f);
                        }
                        else
                        {
                            obj.SetAlpha(0f);
                        }
                    }
                }
            }

            // turn off music lines which should no longer be visible
            foreach (MusicLine line in musicLines)
            {
                if (line != null)
                {
                    // The coroutine below is started by name so StopCoroutine("ProcessMusicLines")
                    // in StopPlaytesting and ResetPlaytestForVerification can end it; Unity stops
                    // a coroutine started with a string only through that same string.
                    line.ToggleDisplay(false);
                }
            }

            // begin processing the music lines
            StartCoroutine("ProcessMusicLines");
        }
        // pause the scrolling while keeping all animations intact
        else
        {
            // Resume: time goes back to the default and the paused audio carries on.
            Time.timeScale = defaultTimeScale;
            audioSource.UnPause();
        }
    }

    /// <summary>
    /// Replays line effects on a timer: each wait is that line's duration, the gap to the previous
    /// line, so line k fires close to its spawn time after the start. Example: durations 0, 5 and 3
    /// fire at 0, 5 and 8 s. WaitForSeconds runs on scaled time, so a pause with timeScale 0 also
    /// holds the schedule.
    /// </summary>
    private IEnumerator ProcessMusicLines()
    {
        // store a reference to the playtest mode UI system
        UIPlaytestMode playtestModeUI = ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIPlaytestMode>();

        // store the equality between user intention to verify a level and completion of playtest
        bool isVerifyingLevel = playtestModeUI.GetVerificationFlag();

        // determine the starting point for the music line generation
        int startingIndex = !isVerifyingLevel ? GetPlayerStart().GetID() - 1 : 0;

        // store the game boolean used to trigger effects corresponding to this early check
        bool startingFromFirstLine = startingIndex == 0;

        // begin playing music from the point to which the speed function of the player has been adjusted
        if (levelMusic != null)
        {
            // Audio jumps to the player start's spawn time and then fades in, so the music and the
            // first fired line begin together.
            audioSource.clip = levelMusic;
            audioSource.time = GetPlayerStart().GetTimeSpawned();
            StartFadingInAudio();
            audioSource.Play();
        }

        // check all music lines and changes to the player, background, camera, etc., based on the music
        for (int count = startingIndex; count < musicLineDurations.Count; count++)
        {
            // change the player's behavior to fit the line's description and animations
            float waitTime = musicLineDurations[count];
            if (!startingFromFirstLine)
            {
                startingFromFirstLine = true;
                waitTime = 0f;
            }

            // wait until the player has reached the next music line to make any changes
            yield return new WaitForSeconds(waitTime);

            // store the music line which corresponds to the index
            MusicLine musicLine = musicLines[count];

            // determine whether or not this is the last line
            bool isLastLine = CheckLastMusicLine(musicLine);

            // store the effects that the music line carries with it
            Sprite background = musicLine.GetBackground();
            AnimationClip backgroundAnimation = musicLine.GetBackgroundAnimation();
            AnimationClip whiteBackgroundAnimation = musicLine.GetWhiteBackgroundAnimation();
            AnimationClip cameraAnimation = musicLine.GetCameraAnimation();
            Color particleColor = musicLine.GetParticleColor();
            AnimationClip topSpikesAnimation = musicLine.GetTopSpikesAnimation();
            AnimationClip bottomSpikesAnimation = musicLine.GetBottomSpikesAnimation();

            // change the player's behavior to fit the line's description and animations
            playtestModeUI.ReflectChange(isLastLine, background, backgroundAnimation, whiteBackgroundAnimation,
                                         cameraAnimation, particleColor, null, topSpikesAnimation, bottomSpikesAnimation, false);
        }
    }

    /// <summary>
    /// Runs when a line's threshold is crossed, as set through SetThresholdAction; unlike
    /// ProcessMusicLines it forwards the line's slow-motion flag.
    /// </summary>
    private void TriggerMusicLineEffects(MusicLine musicLine)
    {
        // store certain data about the music line
        float duration = musicLine.GetDuration();
        bool isLastLine = CheckLastMusicLine(musicLine);
        bool hasSlowMo = musicLine.GetSlowMoFlag();
        Sprite background = musicLine.GetBackground();
        AnimationClip backgroundAnimation = musicLine.GetBackgroundAnimation();
        AnimationClip whiteBackgroundAnimation = musicLine.GetWhiteBackgroundAnimation();
        AnimationClip cameraAnimation = musicLine.GetCameraAnimation();
        Color particleColor = musicLine.GetParticleColor();
        AnimationClip topSpikesAnimation = musicLine.GetTopSpikesAnimation();
        AnimationClip bottomSpikesAnimation = musicLine.GetBottomSpikesAnimation();

        // channel the line's information to the level manager
        ManagerBehaviour<LevelManager>.Instance.ProcessMusicLineCrossed(isLastLine, background, backgroundAnimation, whiteBackgroundAnimation,
                                                                        cameraAnimation, particleColor, null, topSpikesAnimation, bottomSpikesAnimation, hasSlowMo);
    }

    /// <summary>
    /// Pause playtesting a level.
    /// </summary>
    public void PausePlaytesting()
    {
        // Scaled time stops, which also holds ProcessMusicLines and the fades; StartPlaytesting
        // sees the difference from defaultTimeScale and resumes.
        Time.timeScale = 0f;
        audioSource.Pause();
    }

    /// <summary>
    /// Reset the level to its playtesting state, but with a complete restart.
    /// </summary>
    public void ResetPlaytestForVerification()
    {
        // ensure the scroll speed it brought back to a normal state
        ChangeTimeScale(1f);

        // stop the level
        StopCoroutine("ProcessMusicLines");
        // ChangeTimeScale above resets both timeScale and defaultTimeScale, so a paused playtest
        // restarts at normal speed. Unlike StopPlaytesting, the grid stays hidden, IsPlaytesting
        // stays true and LevelManager is not told the playtest ended.
        audioSource.Stop();

        // turn off the follow camera system and put the player back in control
        smoothFollow2DScript.enabled = false;
        Camera.main.GetComponent<CameraController>().SetGridCameraFollow(false);
        // The camera returns to the position stored when playtesting started.
        Camera.main.transform.position = originalCameraPosition;
        Camera.main.GetComponent<CameraController>().SetGridCameraPosition();

        // return the scene to a normal position
        foreach (Obstacle obj in levelObstacles)
        {
            if (obj != null)
            {
                // reset animations individually in each child
                obj.DisableMovement();
                obj.DisableRotation();
                obj.SetFlashingFlag(false);
                // Uses the cache taken in StartPlaytesting.
                obj.RestoreTransformData();
                obj.ResetPowerUpTag();
                obj.StopAnimation();
                // reset triggers individually in each child
                Trigger trigger = obj.GetTrigger();
                if (trigger != null)
                {
                    trigger.StopTrigger();
                }
                // reset the teleporter individually in each child
                Teleporter teleporter = obj.GetTeleporter();
                if (teleporter != null)
                {
                    teleporter.ResetPortal();
                }
            }
        }
    }

    /// <summary>
    /// Stop playtesting a level.
    /// </summary>
    public void StopPlaytesting()
    {
        // ensure the scroll speed it brought back to a normal state
        ChangeTimeScale(1f);

        // stop the level
        StopCoroutine("ProcessMusicLines");
        audioSource.Stop();
        ManagerBehaviour<LevelManager>.Instance.ProcessPlaytestEnd();

        // turn off the follow camera system and put the player back in control
        smoothFollow2DScript.enabled = false;
        Camera.main.GetComponent<CameraController>().SetGridCameraFollow(false);
        Camera.main.transform.position = originalCameraPosition;
        Camera.main.GetComponent<CameraController>().SetGridCameraPosition();

        // make the grid visible again
        grid.ToggleGridAppearance(true);
        IsPlaytesting = false;

        // return the scene to a normal position
        foreach (Obstacle obj in levelObstacles)
        {
            if (obj != null)
            {
                // reset the object's visiblity from the previous state in the level editor
                obj.gameObject.SetActive(true);

                // reset animations individually in each child
                obj.StopAnimation();

                // reset the teleporter individually in each child
                Teleporter teleporter = obj.GetTeleporter();
                if (teleporter != null)
                {
                    teleporter.ResetPortal();
                }

                // disable each obstacle's collider component
                List<BoxCollider2D> colliders = obj.GetColliders();
                foreach (BoxCollider2D bc in colliders)
                {
                    // Obstacles have no active colliders in the editor.
                    bc.enabled = false;
                }

                // restore playtest-untouched attributes
                obj.SetAlpha(1f);
                obj.DisableMovement();
                obj.DisableRotation();
                obj.SetFlashingFlag(false);
                obj.ResetPowerUpTag();
                obj.RestoreTransformData();
            }
        }

        // turn on music lines which should only be visible within the editor
        foreach (MusicLine line in musicLines)
        {
            if (line != null)
            {
                line.ToggleDisplay(true);
            }
        }
    }

    /// <summary>
    /// Change the time scale of the level.
    /// </summary>
    /// <param name="timeScale">The new time scale variable.</param>
    public void ChangeTimeScale(float timeScale)
    {
        // Both values change together, so a new speed set here counts as running rather than
        // paused in StartPlaytesting.
        Time.timeScale = defaultTimeScale = timeScale;
    }

    public float GetSlowScroll()
    {
        return slowScroll;
    }

    public void SetSlowScroll(float scroll)
    {
        slowScroll = scroll;
    }

    public List<Obstacle> GetLevelObstacles()
    {
        return levelObstacles;
    }

    public List<MusicLine> GetMusicLines()
    {
        return musicLines;
    }

    /// <summary>
    /// Get the level grid's point conversion of a given Vector3 position.
    /// </summary>
    /// <param name="position">irginal Vector3 position to be converted.</param>
    /// <returns>New grid point converted from given Vector3.</returns>
    public Point2 ConvertPositionToPoint(Vector3 position)
    {
        return grid.ConvertPositionToPoint(position);
    }

    /// <summary>
    /// Get the position on the level screen of the given position in the game space.
    /// </summary>
    /// <param name="position">Given position used to determine conversion via the grid.</param>
    /// <returns>Level grid's position of the given Vector3.</returns>
    public Vector2 GetPositionOnGrid(Vector3 position)
    {
        return grid.GetPositionOnGrid(position);
    }

    /// <summary>
    /// Provide the cell spacing of the level editor's grid to the correspoinging objects needing modîfication.
    /// </summary>
    /// <returns>The space between two cells on the editor's grid.</returns>
    public float GetGridCellSpacing()
    {
        return grid.GetCellSpacing();
    }

    /// <summary>
    /// Get the level grid's point of the given position.
    /// </summary>
    /// <param name="position">Position provided for snapping.</param>
    /// <param name="objectTransform">The transform of the object subject to mapping to a designated grid cell.</param>
    public void SnapToGrid(Vector3 position, Transform objectTransform)
    {
        grid.SnapToGrid(position, objectTransform);
    }

    /// <summary>
    /// Checks whether the given position is within the level.
    /// </summary>
    /// <param name="position">Position to check.</param>
    /// <returns>Whether or not the provided position is valid.</returns>
    public bool IsWithinGrid(Vector2 position)
    {
        BoxCollider2D gridCollider = grid.GetCollider();
        Vector2 gridCenter = (Vector2)grid.transform.position + gridCollider.offset;
        Vector2 gridSize = gridCollider.size;
        // A box centered at the grid's position plus the collider offset, with the collider's
        // size; the grid's scale and rotation are not applied. The point gets z 0 and the box has
        // zero depth at z 0, so only x and y decide.
        Bounds gridBounds = new Bounds(gridCenter, gridSize);

        return gridBounds.Contains(position);
    }

    public void SetGrid(GameObject levelGrid)
    {
        grid = levelGrid.GetComponent<LevelGrid>();
    }

    public float[] GetBoundaries()
    {
        // Same order as SetBoundaries: minX, minY, maxX, maxY.
        return new float[] { minX, minY, maxX, maxY };
    }

    public int GetTotalObstaclesCreated()
    {
        return totalObstaclesCreated;
    }

    public void SetTotalObstaclesCreated(int value)
    {
        totalObstaclesCreated = value;
    }

    /// <summary>
    /// Get the level data necessary for saving from the main editor page.
    /// </summary>
    /// <param name="uiController">Pointer to the top level user interface category controller.</param>
    /// <param name="scriptableObjController">Pointer to the scriptable object used to categorize the level's obstacle prefabs.</param>
    /// <returns>Level save data from the current level configuration.</returns>
    public LevelData GetData(GameObject uiController, ScriptableObjectController scriptableObjController)
    {
        // store the level obstacles for saving
        List<ObstacleData> unsavedObstacles = new List<ObstacleData>();
        List<MusicLineData> unsavedLines = new List<MusicLineData>();
        List<float[]> unsavedSliderPositions = new List<float[]>();
        
        foreach (Obstacle obstacle in levelObstacles)
        {
            // skip null obstacles
            if (obstacle != null)
            {
                // Null entries are skipped, so the saved obstacle count can be lower than
                // levelObstacles.Count.
                unsavedObstacles.Add(obstacle.GetData(scriptableObjController));
            }
        }

        // store the music lines for saving
        foreach (MusicLine line in musicLines)
        {
            // skip null lines
            if (line != null)
            {
                unsavedLines.Add(line.GetData(scriptableObjController));
            }
        }

        // store the markers on the slider line container
        for (int count = 0; count < cameraSliderLineContainer.transform.childCount; count++)
        {
            Transform child = cameraSliderLineContainer.transform.GetChild(count);
            // Each marker is saved as its local [x, y, z]; WaitToCompleteCreation reads them back
            // in that order.
            unsavedSliderPositions.Add(new float[] { child.localPosition.x, child.localPosition.y, child.localPosition.z });
        }

        // convert the UI's spike row design pair to an id, to be handled by the CustomLevel
        UIEditorMode uiEditorMode = uiController.GetComponent<UIEditorMode>();
        SpikeRowDesignPairs designPair = uiEditorMode.GetSpikeRowDesignPair();
        int topDesignID = scriptableObjController.GetSpikesColorOrganizer().GetIndexOfDesignPair(designPair);
        // An unknown design pair, reported as -1, is stored as 0; the bottom ID always equals the
        // top.
        if (topDesignID == -1) { topDesignID = 0; }
        int bottomDesignID = topDesignID;

        // convert the UI's vehicle and ground choice to an id, to be handled by the CustomLevel
        int vehicleID = uiEditorMode.GetVehicleChoice();
        int groundID = uiEditorMode.GetGroundChoice();
        int whiteBackgroundDesignID = uiEditorMode.GetWhiteBackgroundDesignChoice();

        // store the grid's coordinates and size and send it to data
        Vector3 gridSize = grid.GetShape().To;

        // package all aspects into a singular data object
        LevelData gridLevel = new LevelData(localID, serverID, levelName, levelDescription, rating, playlistIndex, albumID, songID, unsavedObstacles,
                                            unsavedLines, unsavedSliderPositions, topDesignID, bottomDesignID, vehicleID, groundID, whiteBackgroundDesignID,
                                            lengthClassification, songName, string.Empty, 0, 0, 0, (int)gridSize.x, (int)gridSize.y, fixedSpeedBoosters,
                                            false, isOnServer);

        // Grid width and height are saved as int casts of the grid shape's To; on load
        // BackupSetObstacleRange uses them when both are positive.
        return gridLevel;
    }

    /// <summary>
    /// Initialize a level editor instance using the data generated from a previously existing level.
    /// </summary>
    /// <param name="data">Level data used to restore a previous configuration of the stated level.</param>
    /// <param name="uiController">Pointer to the top level user interface category controller.</param>
    /// <param name="musicSelectionUI">The UI element used to control song choice for a given level.</param>
    /// <param name="scriptableObjController">Pointer to the scriptable object used to categorize the level's obstacle prefabs.</param>
    public void CreateFromLevelData(LevelData data, GameObject uiController, UIMusicSelection musicSelectionUI, ScriptableObjectController scriptableObjController)
    {
        extraUI = uiController.GetComponent<UIExtras>();

        // Makes OnReadyToPlay skip once, since WaitToCompleteCreation sets up the grid from the
        // save.
        loadedLevelFromSave = true;

        // store the level name and description
        localID = data.GetLocalID();
        serverID = data.GetServerID();
        levelName = data.GetName();
        levelDescription = data.GetDescription();

        // store the section for the assigned song
        playlistIndex = currentPlaylistIndex = data.GetPlaylistID();
        // The current IDs are set to the loaded ones, so later Set calls with the same IDs do not
        // raise loadedNewSong and resize the grid.
        albumID = currentAlbumID = data.GetAlbumID();
        songID = currentSongID = data.GetSongID();
        rating = data.GetRating();
        fixedSpeedBoosters = data.GetSpeedBoosterFixFlag();

        // retrieve the necessary UI pieces
        UIEditorMode uiEditorMode = uiController.GetComponent<UIEditorMode>();
        UIPlaytestMode uiPlaytestMode = uiController.GetComponent<UIPlaytestMode>();

        // re-apply trap design pair
        int levelTrapDesignPairID = data.GetTopSpikesDesignID();
        // Only the top design ID is read back; GetData writes the same ID for top and bottom.
        SpikeRowDesignPairs levelTrapDesignPair = scriptableObjController.GetSpikesColorOrganizer().GetDesign(levelTrapDesignPairID);
        uiEditorMode.SetSpikeRowDesignPair(levelTrapDesignPair);

        // re-apply vehicle choice
        int levelVehicleChoice = data.GetVehicleID();
        uiEditorMode.SetVehicleChoice(levelVehicleChoice);

        // re-apply ground choice
        int levelGroundChoice = data.GetGroundID();
        uiEditorMode.SetGroundChoice(levelGroundChoice);

        // re-apply the white background design
        int levelWhiteBackgroundDesign = data.GetWhiteBackgroundID();
        uiEditorMode.SetWhiteBackgroundDesignChoice(levelWhiteBackgroundDesign);

        // re-apply the options into the PlaytestMode script
        uiPlaytestMode.ApplyExtraOptions();

        // store the server flag for the level
        isOnServer = data.GetServerFlag();

        // allow the song menu UI system to aggregate all information to properly load it onto the editor system
        musicSelectionUI.LoadLevelSong(false);

        // wait for the level to finish its intended load process
        StartCoroutine(WaitToCompleteCreation(data, scriptableObjController, musicSelectionUI, uiPlaytestMode));
    }

    /// <summary>
    /// Wait for the level's stopping conditions to be met before setting the final configuration.
    /// </summary>
    /// <param name="data">Information needed for instantiating obstacle prefabs and setting their attributes.</param>
    /// <param name="scriptableObjController">Pointer to the scriptable object used to categorize the level's obstacle prefabs.</param>
    /// <param name="musicSelectionUI">The component within which the level's song is stored.</param>
    /// <param name="playtestModeUI">Data to be used to restore aspects of the level reflecting playtesting problems, if any.</param>
    /// <returns>Root method for waiting for certain triggers to be activated.</returns>
    private IEnumerator WaitToCompleteCreation(LevelData data, ScriptableObjectController scriptableObjController, UIMusicSelection musicSelectionUI, UIPlaytestMode playtestModeUI)
    {
        // wait for the levelMusic to be assigned before beginning the process
        while (levelMusic == null)
        {
            // Waits one frame at a time until the music is set or the selection UI reports the
            // song assigned.
            bool assignedSong = musicSelectionUI.GetSongAssignmentFlag();
            if (assignedSong)
            {
                break;
            }
            yield return null;
        }

        // mark the editor as having the keys in a previously loaded configuration
        addedKeysToLevel = true;

        // spawn in each obstacle from the stored level data
        List<ObstacleData> obstacleData = data.GetObstacleData();
        // Keys arrive with the saved obstacles, so addedKeysToLevel is set beforehand to keep
        // SetObstacleRange from adding a second pair.
        Dictionary<int, Teleporter> unpairedEntrances = new Dictionary<int, Teleporter>();
        Dictionary<int, Teleporter> unpairedExits = new Dictionary<int, Teleporter>();
        bool containsSpeedBooster = false;
        for (int count = 0; count < obstacleData.Count; count++)
        {
            // store the data of the child to be used in linking to its parent
            ObstacleData child = obstacleData[count];

            // create the child obstacles first
            Obstacle prefab = scriptableObjController.GetObstacleCategorizer().GetSpecificPrefab((ObstacleCategoryKey)child.GetCategoryID(), child.GetPrefabID());
            Obstacle obstacle = Instantiate(prefab);

            if (obstacle.name.Contains("Speed") || obstacle.name.Contains("Forward"))
            {
                containsSpeedBooster = true;
            }
            // recreate the obstacle from its saved data
            obstacle.CreateFromData(prefab, child);
            // Saved obstacles are renumbered 0 to n-1 in load order, and
            // SetTotalObstaclesCreated(count) afterwards makes new placements continue from n.
            // Example: 12 saved obstacles get IDs 0 to 11 and the next placement gets 12.
            obstacle.SetID(count);
            obstacle.SetAlpha(1f);

            // add the obstacle to the list of obstacles
            levelObstacles.Add(obstacle);

            // obtain the teleporter, if any
            Teleporter objectTeleporter = obstacle.GetTeleporter();
            if (objectTeleporter != null)
            {
                // obtain save relevant details
                bool isEntrance = child.GetEntranceFlag();
                int otherID = child.GetOtherTeleporterID();

                // set the teleporter fields
                objectTeleporter.SetEntranceFlag(isEntrance);
                objectTeleporter.SetAboveOtherTeleporterFlag(child.GetAboveFlag());
                objectTeleporter.SetOtherTeleporterID(otherID);
                objectTeleporter.ChangePortal();

                // entrances are the only teleporters that do not have a corresponding entrance
                // therefore we should save off references to the unpaired entrances to pair with
                // exits once we've checked all the obstacle data
                if (isEntrance)
                {
                    // Teleporters pair by saved level ID: an entrance looks for a waiting exit
                    // whose level ID equals its partner ID, and an exit does the reverse.
                    // Whichever appears first waits in its dictionary, and a pair is linked both
                    // ways once both are seen. A teleporter whose partner never appears stays
                    // unpaired; Dictionary.Add throws if two waiting teleporters of the same kind
                    // share a level ID.
                    if (unpairedExits.ContainsKey(otherID))
                    {
                        objectTeleporter.SetOtherTeleporter(unpairedExits[otherID]);
                        unpairedExits[otherID].SetOtherTeleporter(objectTeleporter);
                        unpairedExits.Remove(otherID);

                    }
                    else
                    {
                        unpairedEntrances.Add(child.GetLevelID(), objectTeleporter);
                    }
                }
                else
                {
                    if (unpairedEntrances.ContainsKey(otherID))
                    {
                        objectTeleporter.SetOtherTeleporter(unpairedEntrances[otherID]);
                        unpairedEntrances[otherID].SetOtherTeleporter(objectTeleporter);
                        unpairedEntrances.Remove(otherID);
                    }
                    else
                    {
                        unpairedExits.Add(child.GetLevelID(), objectTeleporter);
                    }
                }
            }
        }

        // provide the level editor with music line information
        List<MusicLineData> musicLineData = data.GetMusicLineData();
        for (int count = 0; count < musicLineData.Count; count++)
        {
            // instantiate a music line with in-level references
            MusicLine newLine = Instantiate(musicLine).GetComponent<MusicLine>();
            newLine.CreateFromData(musicLineData[count], scriptableObjController);
            newLine.SetThresholdAction(TriggerMusicLineEffects);

            // add to both music line stores
            musicLines.Add(newLine);
            // Durations come straight from the save and are not recomputed, and lines are added in
            // saved order without re-sorting.
            musicLineDurations.Add(musicLineData[count].GetDuration());
        }

        // provide the level editor with camera slider music line container markers
        List<float[]> sliderMarkerPositions = data.GetMusicLineMarkerPositions();
        for (int count = 0; count < sliderMarkerPositions.Count; count++)
        {
            // insantiate a marker
            GameObject marker = Instantiate(musicLineMarker);

            // set up the components of the music line within the container so the music line marker is populated correctly
            marker.transform.SetParent(cameraSliderLineContainer.transform);
            marker.transform.localPosition = new Vector3(sliderMarkerPositions[count][0], sliderMarkerPositions[count][1], sliderMarkerPositions[count][2]);
            marker.transform.localScale = Vector3.one;
        }

        // verify if movement of music lines should be blocked due to containing fixed speed boosters
        extraUI.ToggleIDMoveButtonInteractability(!containsSpeedBooster);

        // provide the accurate level data in terms of size and obstacle placement
        if (containsSpeedBooster && !fixedSpeedBoosters)
        {
            // store the list of speed influencing obstacles
            List<SpeedInfluencer> uniqueInfluencers = (from obs in levelObstacles
                                                       where obs.name.Contains("Speed") ||
                                                             obs.name.Contains("Forward")
                                                       select obs.GetComponent<SpeedInfluencer>()).ToList();

            // Saves with speed obstacles whose fixedSpeedBoosters flag is off are re-timed, which
            // can also resize the grid. Otherwise the saved grid size is used, or the song-length
            // grid when either saved dimension is not positive.
            AdjustMusicLines(uniqueInfluencers);
        }
        else
        {
            // store the size of the grid
            int[] ranges = data.GetGridSize();

            // ensure we can generate a proper grid
            if (ranges[0] > 0 && ranges[1] > 0)
            {
                BackupSetObstacleRange(ranges[0], ranges[1]);
            }
            else
            {
                SetObstacleRange();
            }
        }

        // level has been recreated
        fixedSpeedBoosters = true;
        loadedLevelFromSave = false;
        // Every step above can set hasUnsavedChanges, so it is cleared last and a freshly loaded
        // level counts as saved. Setting fixedSpeedBoosters means the next save stores the flag as
        // on, and a later load of that save skips the re-timing.
        SetTotalObstaclesCreated(levelObstacles.Count);

        // update the UI panel for keys and obstacle-based indexes
        levelController.ReportObstacleCount();

        // recreate the star to show where the line should start playing from within the editor
        SetDefaultPlayerStart();

        // fix position of player on playtest mode
        playtestModeUI.TogglePlayerVisibility();
        
        // level configuration has not changed
        hasUnsavedChanges = false;

        // close the song select UI
        ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIMusicSelection>().CloseMenu();
    }

    /// <summary>
    /// Set the default scale of the object, typically in the case of loading from a file.
    /// </summary>
    /// <param name="scale">The scale to be applied to all object coordinates.</param>
    public void SetDefaultScale(float scale)
    {
        defaultObstacleScale.x = defaultObstacleScale.y = defaultObstacleScale.z = scale;
    }

    /// <summary>
    /// Begin the level audio by fading into the song's normal volume.
    /// </summary>
    public void StartFadingInAudio()
    {
        StartCoroutine("FadeInMusic");
    }

    /// <summary>
    /// Fade in the level audio through this coroutine.
    /// </summary>
    /// <returns>Root method for fading in the level audio.</returns>
    private IEnumerator FadeInMusic()
    {
        // Volume rises by deltaTime / audioFadeTime each frame and reaches full in audioFadeTime
        // seconds of scaled time, 0.5 s by default. With timeScale 0, deltaTime is 0 and the fade
        // waits.
        audioSource.volume = 0f;
        while (audioSource.volume < 1f)
        {
            // increase the amount the volume changes by the actual frame time and the fade time
            audioSource.volume += Time.deltaTime / audioFadeTime;
            yield return null;
        }

        // The last step can overshoot, so the volume is set to exactly 1.
        audioSource.volume = 1f;
    }

    /// <summary>
    /// Begin the level audio by fading away from the current volume intensity.
    /// </summary>
    public void StartFadingOutAudio()
    {
        StartCoroutine("FadeOutMusic");
    }

    /// <summary>
    /// Fade away the level from its current intensity to a quieter volume.
    /// </summary>
    /// <returns>Root method for fading away the level audio.</returns>
    private IEnumerator FadeOutMusic()
    {
        float originalVolume = audioSource.volume;

        // gradually lower the volume based on the frame time and the fade time
        while (audioSource.volume > 0f)
        {
            // The 0.2 factor makes the fade-out five times slower than the fade-in: from full
            // volume with the default 0.5 s it takes 2.5 s.
            audioSource.volume -= 0.2f * (Time.deltaTime / audioFadeTime);
            yield return null;
        }

        audioSource.volume = 0f;
    }

    public void SetPlaytestSpecificObjects(DashPlayer dashPlayer, GameObject spawnPoint)
    {
        player = dashPlayer;
        obstacleSpawnPoint = spawnPoint;
    }

    /// <summary>
    /// Display the music line contents.
    /// </summary>
    public void DisplayMusicLineInvalRects()
    {
        // iterate through all lines and show their invalid areas
        foreach(MusicLine line in musicLines)
        {
            line.DisplayInvalRects(minX, maxX);
        }
    }

    /// <summary>
    /// Rejects a move that overlaps another line's area. Otherwise the list is re-sorted by x and
    /// IDs, spawn times and durations are recomputed from position, as in
    /// GenerateMusicLine(Vector3).
    /// </summary>
    public bool CheckValidLineMove(MusicLine line)
    {
        // iterate through all lines and check their invalid areas
        foreach (MusicLine l in musicLines)
        {
            // skip the same line ID
            if (l.GetID() != line.GetID())
            {
                // check for a bad overlap
                if (l.CheckOverlappingRects(line))
                {
                    return false;
                }
            }
        }

        // reorganize the music lines in the data
        musicLines = musicLines.OrderBy(musicLine => musicLine.transform.position.x).ToList();
        for (int count = 0; count < musicLines.Count; count++)
        {
            // update the id
            int newID = count + 1;
            musicLines[count].SetID(newID);

            // update the time spawned
            float newTimeSpawned = (musicLines[count].transform.position.x - grid.transform.position.x) / 5f;
            musicLines[count].SetTimeSpawned(newTimeSpawned);

            // update the duration
            float newDuration = (count > 0) ? musicLines[count].GetTimeSpawned() - musicLines[count - 1].GetTimeSpawned() : newTimeSpawned;
            musicLines[count].SetDuration(newDuration);

            // update the duration list
            musicLineDurations[count] = newDuration;

            // update the cameraSliderLineContainer marker, which has been rendered higher in order up
            if (count < cameraSliderLineContainer.transform.childCount)
            {
                // adjust the position of the slider to match the song time
                float sliderX = FloatUtility.ConvertFloatBetweenRanges(musicLines[count].transform.position.x, minX, maxX, cameraSlideArea.rect.xMin, cameraSlideArea.rect.xMax);
                Vector3 changedMarkerPosition = cameraSliderLineContainer.transform.GetChild(count).localPosition;
                changedMarkerPosition.x = sliderX;
                cameraSliderLineContainer.transform.GetChild(count).localPosition = changedMarkerPosition;
            }
        }

        // level configuration has changed
        hasUnsavedChanges = true;

        return true;
    }

    /// <summary>
    /// Hide the music line contents.
    /// </summary>
    public void HideMusicLineInvalRects()
    {
        // iterate through all lines and hide their invalid areas
        foreach (MusicLine line in musicLines)
        {
            line.HideInvalRects();
        }
    }

    /// <summary>
    /// Sets whether or not the level can be generated with a music file.
    /// </summary>
    /// <param name="value">The status of music generation.</param>
    public void SetSongLoadingFlag(bool value)
    {
        songLoadedForLineGeneration = value;
    }

    /// <summary>
    /// Retrieve whether or not the user has made changes since the last save.
    /// </summary>
    /// <returns>Whether or not changes have been made since the last save operation.</returns>
    public bool GetUnsavedChangesFlag()
    {
        return hasUnsavedChanges;
    }

    /// <summary>
    /// Updates the level flags accordingly after music line effect saves.
    /// </summary>
    public void OnMusicLineEffectsSaved()
    {
        hasUnsavedChanges = true;
    }

    /// <summary>
    /// Updates the level flags accordingly after level saves.
    /// </summary>
    public void OnLevelSave()
    {
        hasUnsavedChanges = false;
    }

    /// <summary>
    /// Gets the user rating of the level.
    /// </summary>
    /// <returns>The level rating.</returns>
    public int GetRating()
    {
        return rating;
    }

    /// <summary>
    /// Sets the user rating of the level.
    /// </summary>
    /// <param name="value">The value of the level.</param>
    public void SetRating(int value)
    {
        rating = value;
    }

    /// <summary>
    /// Prompts only with unsaved changes; confirming returns to the main menu.
    /// </summary>
    public void InitialEditorExitCheck()
    {
        // return to the editor main menu while accounting for unsaved changes
        UIPreEditor uiPreEditorMode = ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIPreEditor>();
        if (hasUnsavedChanges)
        {
            ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.UnsavedLevelChangesFunc());
            ManagerBehaviour<DialogManager>.Instance.SetDialogActions(uiPreEditorMode.GoBackToMainMenu);
            ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(true);
            UnityEngine.SceneManagement.SceneManager.LoadScene("DialogBox", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
        else
        {
            uiPreEditorMode.GoBackToMainMenu();
        }
    }

    /// <summary>
    /// Hides music lines once the user has exited the settings to modify them.
    /// </summary>
    /// <param name="showLines">Whether or not music lines should be made visible once again.</param>
    public void ToggleLineAppearance(bool showLines)
    {
        foreach (MusicLine line in musicLines)
        {
            line.ToggleDisplay(showLines);
        }
    }

    public bool GetDatabaseFlag()
    {
        return isOnDatabase;
    }

    public void SetDatabaseFlag(bool value)
    {
        isOnDatabase = value;
    }

    public int GetLocalID()
    {
        return localID;
    }

    public void SetLocalID(int id)
    {
        localID = id;
    }

    public int GetServerID()
    {
        return serverID;
    }

    public void SetServerID(int id)
    {
        serverID = id;
    }

    public Vector3 GetGridPosition()
    {
        return grid.transform.position;
    }

    /// <summary>
    /// Adjust the infinite grid's size to account for added row music line marker reaches.
    /// </summary>
    /// <param name="xSize">The new X size of the grid state.</param>
    public void ResizeInfiniteGrid(float xSize)
    {
        // configure the grid level
        Vector3 gridPosition = new Vector3(grid.transform.position.x, 0f, 0f);
        // Only the grid is rebuilt; minX, maxX and the controller boundaries keep their old
        // values.
        grid.SetUp(gridPosition, xSize, numRows, out minPoint, out maxPoint);
    }

    public bool GetServerFlag()
    {
        return isOnServer;
    }

    public void SetServerFlag(bool value)
    {
        isOnServer = value;
    }

    public int GetLengthClassification()
    {
        return lengthClassification;
    }

    public void SetLengthClassification(int value)
    {
        lengthClassification = value;
    }

    /// <summary>
    /// Determines the length of the level according to a level length category.
    /// </summary>
    public void DecideLevelLength()
    {
        // Based on the last line's spawn time, so a level with no lines measures 0 and is Tiny.
        float length = TotalMusicLines > 0 ? musicLines[TotalMusicLines - 1].GetTimeSpawned() : 0f;
        
        if (length < 30f)
        {
            lengthClassification = (int)LevelLength.Tiny;
        }
        else if (length >= 30f && length < 60f)
        {
            lengthClassification = (int)LevelLength.Small;
        }
        else if (length >= 60f && length <= 120f)
        {
            // 120 s exactly is still Medium and anything longer is Large; 45 s is Small.
            lengthClassification = (int)LevelLength.Medium;
        }
        else
        {
            lengthClassification = (int)LevelLength.Large;
        }
    }

    public string GetSongName()
    {
        return songName;
    }

    public void SetSongName(string name)
    {
        songName = name;
    }

    public LevelController GetLevelController()
    {
        return levelController;
    }

    public bool GetSaveLoadedFlag()
    {
        return loadedLevelFromSave;
    }

    #region Music Line Aggregation On Speed Booster Types

    /// <summary>
    /// Adjust the distance between each music line such that speed boosters are taken into account.
    /// </summary>
    /// <param name="influencers">The unique set of speed influencers in the level configuration.</param>
    public void AdjustMusicLines(List<SpeedInfluencer> influencers)
    {
        // get the editor UI ready
        if (extraUI == null)
        {
            // Fetched here when missing because this can run from Add or Remove before
            // CreateFromLevelData has stored extraUI.
            extraUI = ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIExtras>();
        }

        // ensure we have music lines to work with
        if (TotalMusicLines > 0)
        {
            // store the position of the last line for aggregation
            float lastLinePositionX = musicLines[TotalMusicLines - 1].transform.position.x;

            // check for grid updating
            bool shouldResize = maxX > levelLength * 5f;

            // org speed influencers in terms of their position only
            if (influencers.Count > 0)
            {
                // With speed obstacles present, every line keeps its spawn time and only its x
                // changes. The walk starts at the previous line and passes each influencer between
                // the two, adding the time needed to cross each stretch at the speed then in
                // force. The line is placed where the remaining time runs out. Lines are handled
                // in list order, so the list must already be sorted by x, and each line's new x
                // sets the search range for the next one.
                extraUI.ToggleIDMoveButtonInteractability(false);

                // begin the aggregation
                // rendering times
                float totalTime = 0f;
                // Speed 1 is 5 world units per second, the same rate that turns spawn times into x
                // elsewhere. It is not reset between lines, so a booster before one line still
                // sets the spacing of every later line until another influencer changes it.
                float defaultSpeed = 1f;
                SpeedInfluencer lastInfluencer = null;
                List<int> seenInfluencers = new List<int>();

                // do not adjust the first line because it will not have been affected by influencers
                for (int lineCount = 1; lineCount < TotalMusicLines; lineCount++)
                {
                    // store the influencers between the old line and the current line marked for adjustment
                    List<SpeedInfluencer> betweenInfluencers = (from obstacle in influencers
                                                                where obstacle.transform.position.x >= musicLines[lineCount - 1].transform.position.x &&
                                                                      obstacle.transform.position.x < musicLines[lineCount].transform.position.x
                                                                select obstacle).ToList();
                    
                    // check for influencers
                    if (betweenInfluencers.Count > 0)
                    {
                        // clear influencers
                        seenInfluencers.Clear();

                        // sort the change to be the most distant influencer to the least distant influencer
                        betweenInfluencers = (from obstacle in betweenInfluencers
                                              orderby Vector3.Distance(musicLines[lineCount].transform.position, obstacle.transform.position) descending
                                              select obstacle).ToList();

                        // distance until the first influencer, in terms of F = D / T, meaning T = D / F
                        // store the distance in seconds
                        totalTime = musicLines[lineCount - 1].GetTimeSpawned();

                        // convert the distance to seconds according to the player's speed at this point
                        totalTime += (Mathf.Abs(betweenInfluencers[0].transform.position.x - musicLines[lineCount - 1].transform.position.x)) / (5f * defaultSpeed);

                        // declare the last influencer
                        lastInfluencer = betweenInfluencers[0];

                        // convert distance to seconds traveled based on the player's current speed and the distance in between the last line and the first influencer
                        // adjust time interval between line and subsequent speed booster type
                        for (int speedInfluencerCount = 1; speedInfluencerCount < betweenInfluencers.Count; speedInfluencerCount++)
                        {
                            // check to see if we have seen this influencer
                            int influencerID = betweenInfluencers[speedInfluencerCount].GetComponent<Obstacle>().GetID();
                            // IDs already swept up by an earlier forward impulse are skipped, so
                            // one influencer is not timed twice for the same line. The list is
                            // cleared only when a line has influencers of its own.
                            if (!seenInfluencers.Contains(influencerID))
                            {
                                // The kind of stretch is decided by the tag of the previous
                                // influencer's first child, so every speed influencer prefab needs
                                // at least one child. Tags containing "Board" and the exact tag
                                // "BoostForward" take the impulse branch; any other tag is timed
                                // as a plain speed gate.
                                string influencerTag = betweenInfluencers[speedInfluencerCount - 1].transform.GetChild(0).tag;

                                // a regular speed gate or forward boost is active
                                if (!influencerTag.Contains("Board") && influencerTag != "BoostForward")
                                {
                                    // adjust for the speed boosters at this point
                                    defaultSpeed = betweenInfluencers[speedInfluencerCount - 1].GetSpeed(true);
                                    // Plain gate: the stretch takes its length over 5 times the
                                    // gate's speed. Example: gates 12 units apart, the first
                                    // returning speed 2, add 12 / 10 = 1.2 s.
                                    float subsequentDistance = Mathf.Abs(betweenInfluencers[speedInfluencerCount].
                                                                                transform.position.x - betweenInfluencers[speedInfluencerCount - 1].transform.position.x);
                                    float subsequentSeconds = subsequentDistance / (5f * defaultSpeed);
                                    totalTime += subsequentSeconds;
                                }
                                // a hoverboard is active (any direction)
                                else
                                {
                                    // get the speed applied to the game object at this point
                                    float speedValue = 0f;
                                    // GetSpeed receives true while the carried speed is at most 2
                                    // and false above it; tags containing "Down" always pass true.
                                    if (influencerTag == "BoostForward")
                                    {
                                        speedValue = betweenInfluencers[speedInfluencerCount - 1].GetSpeed(defaultSpeed <= 2f);
                                    }
                                    else
                                    {
                                        speedValue = influencerTag.Contains("Down") ? betweenInfluencers[speedInfluencerCount - 1].GetSpeed(true) :
                                                                              betweenInfluencers[speedInfluencerCount - 1].GetSpeed(defaultSpeed <= 2f);
                                    }

                                    // find the direction of the forward impulse to load up to 0.3f extra seconds, if any
                                    float forwardDirection = 0.3f * speedValue;

                                    // this will find the final x value of interest in which influencers can be found
                                    float finalX = betweenInfluencers[speedInfluencerCount - 1].transform.position.x + forwardDirection;

                                    // store all uniquely visible influencers according to this adjusted position
                                    List<SpeedInfluencer> influencersWithin;
                                    // The impulse carries the player 0.3 × speed units past the
                                    // influencer, which lands behind it when the speed is
                                    // negative, so the search range is flipped in that case.
                                    // Example: speed 10 puts finalX 3 units ahead; speed -10 puts
                                    // it 3 units behind. The impulse always adds 0.3 s, and the
                                    // rest of the gap to the next influencer is timed from finalX
                                    // at the carried speed.
                                    if (finalX > betweenInfluencers[speedInfluencerCount - 1].transform.position.x)
                                    {
                                        // normal forward X value
                                        influencersWithin = (from obs in betweenInfluencers
                                                             where obs.transform.position.x >= betweenInfluencers[speedInfluencerCount - 1].transform.position.x &&
                                                                   obs.transform.position.x <= finalX
                                                             orderby obs.transform.position.x
                                                             select obs).ToList();
                                    }
                                    // very fast case of reverse accumulation
                                    else
                                    {
                                        // reverse range
                                        influencersWithin = (from obs in betweenInfluencers
                                                             where obs.transform.position.x >= finalX &&
                                                                   obs.transform.position.x <= betweenInfluencers[speedInfluencerCount - 1].transform.position.x
                                                             orderby obs.transform.position.x
                                                             select obs).ToList();
                                    }

                                    // add the time spent on the forward impulse
                                    totalTime += 0.3f;

                                    // this will handle the variability between phantom hits on influencers
                                    if (influencersWithin.Count > 0)
                                    {
                                        // store each seen influencer
                                        foreach (SpeedInfluencer sInfluencer in influencersWithin)
                                        {
                                            // Influencers inside the impulse range are marked as
                                            // seen so the outer loop does not time them again for
                                            // this line.
                                            int obsID = sInfluencer.GetComponent<Obstacle>().GetID();
                                            if (!seenInfluencers.Contains(obsID))
                                            {
                                                seenInfluencers.Add(obsID);
                                            }
                                        }

                                        // otherwise, secondary influencers are present, so attempt to find any available speed boosters that may influence its speed
                                        influencersWithin = (from obs in betweenInfluencers
                                                             where !obs.transform.GetChild(0).tag.Contains("Board") && obs.transform.GetChild(0).tag != "BoostForward"
                                                             orderby obs.transform.position.x
                                                             select obs).ToList();

                                        // assume that there is at least one other speed booster in this section
                                        if (influencersWithin.Count > 0)
                                        {
                                            // take the speed from the last speed booster before the forward-impulsed gameobjects in terms of speed
                                            defaultSpeed = influencersWithin[influencersWithin.Count - 1].GetSpeed(true);
                                        }
                                    }

                                    // determine the change in x the user has gone through from the accumulated force boost, which can be positive or negative
                                    float xChange = Mathf.Abs(betweenInfluencers[speedInfluencerCount].transform.position.x - finalX);

                                    // time passed based on distance found above
                                    totalTime += xChange / (5f * defaultSpeed);
                                }

                                // prepare for the next speed influencer
                                lastInfluencer = betweenInfluencers[speedInfluencerCount];
                            }
                        }

                        // take the distance from the last influencer to the line to find out how much time the line plays differently over
                        if (lastInfluencer.transform.position.x <= musicLines[lineCount].transform.position.x)
                        {
                            // The line is only repositioned from the last counted influencer when
                            // that influencer sits at or before the line.
                            string influencerTag = lastInfluencer.transform.GetChild(0).tag;

                            // store the change in time between the rendered position and the actual intended position of the music line
                            float timeChange = Mathf.Abs(musicLines[lineCount].GetTimeSpawned() - totalTime);

                            // a regular speed gate or forward boost is active
                            if (!influencerTag.Contains("Board") && influencerTag != "BoostForward")
                            {
                                // adjust for speed booster
                                defaultSpeed = lastInfluencer.GetSpeed(true);
                                // The line goes where the leftover time runs out at the gate's
                                // speed. Example: the previous line is at x 0, time 0; a gate at x
                                // 10 returns 2 from GetSpeed(true); the line spawned at 4 s.
                                // Reaching the gate takes 10 / (5 × 1) = 2 s, leaving 2 s, so the
                                // line moves from x 20 to 10 + 2 × 5 × 2 = 30.
                                float changedDistancePosition = defaultSpeed * 5f * timeChange;

                                // correct the object's position to account for speed influencers
                                musicLines[lineCount].transform.position = new Vector3(changedDistancePosition + lastInfluencer.transform.position.x,
                                                                                       musicLines[lineCount].transform.position.y,
                                                                                       musicLines[lineCount].transform.position.z);
                            }
                            // a hoverboard is active (any direction)
                            else
                            {
                                // get the speed applied to the game object at this point
                                float speedValue = 0f;
                                if (influencerTag == "BoostForward")
                                {
                                    speedValue = lastInfluencer.GetSpeed(defaultSpeed <= 2f);
                                }
                                else
                                {
                                    speedValue = influencerTag.Contains("Down") ? lastInfluencer.GetSpeed(true) :
                                                                          lastInfluencer.GetSpeed(defaultSpeed <= 2f);
                                }

                                // find the direction of the forward impulse to load up to 0.3f extra seconds, if any 
                                float forwardDirection = 0.3f * speedValue;
                                // After a board or forward boost, the leftover time is measured
                                // from the end of the impulse (0.3 × speed units past the
                                // influencer), not from the influencer itself.
                                float finalX = lastInfluencer.transform.position.x + forwardDirection;

                                // remove 0.3f from the total time if the cube is dashing down, because it was incremented above to allow for transit before reaching the object
                                // however, the time gained was all spent on the downward force and thus did not contribute towards the x calculation
                                if (influencerTag.Contains("Down"))
                                {
                                    // A downward dash spends its 0.3 s without moving along x, so
                                    // that time is taken back before the rest is turned into
                                    // distance.
                                    timeChange -= 0.3f;
                                }
                                float changedDistancePosition = defaultSpeed * 5f * timeChange;

                                // correct the object's position to account for the highest speed influencer nearby
                                musicLines[lineCount].transform.position = new Vector3(changedDistancePosition + finalX,
                                                                                       musicLines[lineCount].transform.position.y,
                                                                                       musicLines[lineCount].transform.position.z);
                            }
                        }
                    }
                    // fix the x position of the obstacle to account for time discrepancies
                    else
                    {
                        // based on distance from previous, because there is no adjusting ofr speed influencers
                        float newDur = musicLines[lineCount].GetDuration();
                        // With no influencer between them, a line sits its own duration past the
                        // previous line at the carried speed. Continuing the example above, a next
                        // line with duration 3 s lands at 30 + 2 × 5 × 3 = 60.
                        float distance = defaultSpeed * 5f * newDur;
                        musicLines[lineCount].transform.position = new Vector3(musicLines[lineCount - 1].transform.position.x + distance,
                                                                               musicLines[lineCount].transform.position.y,
                                                                               musicLines[lineCount].transform.position.z);
                    }
                }
            }
            // update the music line to reflect the original time-to-distance ratio in the event a speed booster is removed
            else
            {
                // With no speed obstacles left, every line returns to x = spawn time × 5 + grid x,
                // and moving lines by ID is allowed again; the branch above turns it off while
                // influencers exist.
                extraUI.ToggleIDMoveButtonInteractability(true);

                for (int count = 0; count < TotalMusicLines; count++)
                {
                    float xPos = musicLines[count].GetTimeSpawned();
                    // Example: a line spawned at 8 s on a grid at x -2 goes to 8 × 5 - 2 = 38.
                    musicLines[count].transform.position = new Vector3(xPos * 5f + grid.transform.position.x,
                                                                   musicLines[count].transform.position.y, musicLines[count].transform.position.z);
                }
            }

            // now that all the music lines have been updated, update the grid as well
            float musicLineXPosition = musicLines[TotalMusicLines - 1].transform.position.x;

            // check if the last line still fits within the grid and the song
            if (musicLineXPosition <= maxX && musicLineXPosition <= levelLength * 5f + grid.transform.position.x)
            {
                // restore the song-based grid if it was enlarged or never set up
                if (shouldResize || maxX == 0f)
                {
                    // shouldResize was taken before any line moved and is true when the grid's
                    // right edge lies past levelLength × 5, i.e. an earlier call enlarged it. The
                    // song-sized grid is rebuilt then, or when maxX is still 0 because no grid has
                    // been set up.
                    SetObstacleRange();
                }
            }
            // otherwise, the grid must be adjusted
            else
            {
                // The last line now lies past the grid edge or past the song's end distance, so
                // the grid is stretched to reach it.
                AdjustGrid(musicLineXPosition);
            }
        }
    }

    /// <summary>
    /// Modify the level grid to account for an increase in size due to music line changes.
    /// </summary>
    /// <param name="max">The maximum position of the last line, in X axis terms.</param>
    private void AdjustGrid(float max)
    {
        // disable grid collision for us to adjust boundaries
        grid.GetCollider().enabled = false;

        // turn off grid click for grid modifications
        levelController.TurnOffGridClick();

        // configure the grid level
        Vector3 gridPosition = new Vector3(grid.transform.position.x, 0f, 0f);
        // 0.76 world units count as one cell, as in SetObstacleRange. Example: a last line at x
        // 380 on a grid at x 0 gives 500 cells; the int cast can leave the grid slightly short of
        // the line.
        float horzCells = (max - grid.transform.position.x) / 0.76f;       // the distance to the last line, converted into grid cells
        grid.SetUp(gridPosition, (int)horzCells, numRows, out minPoint, out maxPoint);

        // get the attributes of the collider in creation or loaded in, as well as the center of the grid shape
        BoxCollider2D collider = grid.GetCollider();
        Vector2 center = collider.offset;       // center of the grid's collider
        Vector2 half = collider.size * 0.5f;    // half of the actual grid when the grid is first setup

        // adjust level boundaries
        minX = grid.transform.position.x;
        maxX = grid.transform.position.x + half.x * 2f;

        // make final adjustment to the final line
        if (maxX < max && TotalMusicLines > 0)
        {
            // When truncation leaves the edge short of the last line, the line is pulled back onto
            // the edge.
            Vector3 newPosition = musicLines[TotalMusicLines - 1].transform.position;
            newPosition.x = maxX;
            musicLines[TotalMusicLines - 1].transform.position = newPosition;
        }

        minY = grid.transform.position.y;
        maxY = grid.transform.position.y + half.y * 2f;
        levelController.SetBoundaries(minX, minY, maxX, maxY);

        // try to find the camera controller
        CameraController cameraController = Camera.main.gameObject.GetComponent<CameraController>();
        if (cameraController != null)
        {
            // update the underlying camera bounds to the level to keep the player within a reasonable area
            cameraController.Recalculate(Camera.main.orthographicSize);
        }

        // prune out-of-bounds items if the grid is getting smaller
        if (levelObstacles.Count > 0)
        {
            // Deletable obstacles past the new right edge are dropped; non-deletable ones remain
            // even when outside.
            for (int index = levelObstacles.Count - 1; index >= 0; index--)
            {
                Obstacle obj = levelObstacles[index];
                if (obj != null)
                {
                    // determine obstacles that fall outside the grid
                    if (obj.transform.position.x > maxX && obj.CanBeDeleted())
                    {
                        // delete the obstacle
                        levelObstacles.RemoveAt(index);
                        Destroy(obj.gameObject);
                    }
                }
            }
        }

        // re-enable grid collision for music line generation
        grid.GetCollider().enabled = true;
    }

    public void SetSpeedBoosterFixFlag(bool value)
    {
        fixedSpeedBoosters = value;
    }

    #endregion

    public void ToggleKeyboardInput(bool value)
    {
        processInput = value;
    }

    public void ReportMusicLineCount()
    {
        // Shows the line count over the song length in whole seconds.
        musicLineCounter.text = string.Format("{0} / {1}", TotalMusicLines, (int)levelLength);
    }
}
