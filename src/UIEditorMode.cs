/*
 * Links the level editor's UI panels to the LevelController of the active level. Awake finds the
 * playtest buttons by their child index and loads seven decoration colors from PlayerPrefs.
 * OnEnable subscribes to LevelManager events: creating a level binds the controller and enters
 * build mode, while line generation, playtest and verification events hide or show panels and save
 * or restore the controller's editor mode. The public methods are button targets that pass work to
 * the controller or the current level and keep the playtest buttons' state in step. Most of them
 * need SetLevelController to have run first, since levelController and currentLevel stay null
 * until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIEditorMode : MonoBehaviour
{
    // Important Comps
    private LevelController levelController;

    [Tooltip("Canvas for all main UI")]
    [SerializeField]
    private Canvas mainCanvas;

    [Tooltip("Canvas for level building UI")]
    [SerializeField]
    private GameObject buildUI;

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private GameObject editUI;

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private GameObject buttonBackgrounds;

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private GameObject otherUI;

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private Slider cameraSlider;

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private GameObject playtestButtonPanel;

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private GameObject playtestButtonCanvas; // For hiding the play, pause, and stop buttons entirely

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private GameObject verificiationButtonPanel;

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private GameObject verificationButtonCanvas;

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private Slider musicLineSlider;

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private GameObject musicLineHandle;

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private GameObject musicTimelineLineContainer;

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private GameObject cameraSliderLineContainer;

    // Other Comps
    private CustomLevel currentLevel;
    /// <summary>
    /// Found in Awake from fixed child positions of the two button panels.
    /// </summary>
    private Button playButton, pauseButton, stopButton, verificationStopButton;
    private bool canManipulateObjects;

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private Text currentSongTime;

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private Text totalSongTime;

    /// <summary>
    /// Index into decorationColors, kept in PlayerPrefs under "CurrentColorIndex". It must stay
    /// within 0 to 6.
    /// </summary>
    private int currentColorIndex;
    /// <summary>
    /// After Awake this holds exactly seven colors, one per stored slot.
    /// </summary>
    private List<Color> decorationColors;

    [SerializeField]
    private SpikeRowDesignPairs spikeRowDesignPair;

    private Sprite editorBG;

    /// <summary>
    /// This class never reads these choices itself. It only stores them for the getters and setters
    /// below.
    /// </summary>
    private int vehicleChoice;
    private int groundChoice;
    private int whiteBGDesignChoice;

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private GameObject buildModeButton;


    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private GameObject editModeButton;

    [Tooltip("Canvas for level editing UI")]
    [SerializeField]
    private GameObject editorPool;

    [Tooltip("Box where the player can interact with the grid")]
    [SerializeField]
    private Image interactionPanel;

    [Tooltip("Box where the player can interact with the grid")]
    [SerializeField]
    private GameObject grid;

    /// <summary>
    /// Amount added or removed by one press of the default size buttons.
    /// </summary>
    [Tooltip("Box where the player can interact with the grid")]
    [SerializeField]
    private float sizeAdditive;

    /// <summary>
    /// Bounds are checked before a step, not after it.
    /// </summary>
    [Tooltip("Box where the player can interact with the grid")]
    [SerializeField]
    private float minSize = 0.5f, maxSize = 2.0f;

    /// <summary>
    /// Default obstacle scale, reset to 1.0 in Awake and copied to the level on each accepted step.
    /// </summary>
    private float defaultSize;

    [SerializeField]
    private List<CanvasGroup> buttonContainers;

    [SerializeField]
    private List<GameObject> mobileCameraPanel;

    [SerializeField]
    private GameObject mobileCameraToggleButton;

    /// <summary>
    /// The sprite on the toggle button's first child shows whether camera swipe is on; the toggle
    /// methods read it back from there.
    /// </summary>
    [SerializeField]
    private Sprite cameraPanelOnIcon, cameraPanelOffIcon;

    [SerializeField]
    Text musicLineCounter;

    /// <summary>
    /// Visible only while a playtest is running.
    /// </summary>
    public GameObject dashPlayerButton;

    /// <summary>
    /// Played on every accepted default size step, and never when a press is ignored at a bound.
    /// </summary>
    public Animation defaultSizeAnim;

    private void Awake()
    {
        if (!buildUI)
        {
            Debug.LogError("A Canvas Renderer for Building is required for " + this.name + "!", this.gameObject);
        }

        if (!editUI)
        {
            Debug.LogError("A Canvas Renderer for Editing is required for " + this.name + "!", this.gameObject);
        }

        canManipulateObjects = false;


        // GetInt returns 0 when the key has never been written, so the first color slot is the
        // default.
        currentColorIndex = PlayerPrefs.GetInt("CurrentColorIndex");

        defaultSize = 1.0f;


        // Children 0, 1 and 2 of the panel must be play, pause and stop in that order, each with a
        // Button and a CanvasGroup.
        playButton = playtestButtonPanel.transform.GetChild(0).GetComponent<Button>();
        pauseButton = playtestButtonPanel.transform.GetChild(1).GetComponent<Button>();
        stopButton = playtestButtonPanel.transform.GetChild(2).GetComponent<Button>();

        verificationStopButton = verificiationButtonPanel.transform.GetChild(0).GetComponent<Button>();

        // At rest only play is usable. StopPlaytesting puts the buttons back into this same state.
        ToggleButton(playButton.gameObject.GetComponent<CanvasGroup>(), true);
        ToggleButton(pauseButton.gameObject.GetComponent<CanvasGroup>(), false);
        ToggleButton(stopButton.gameObject.GetComponent<CanvasGroup>(), false);


        decorationColors = new List<Color>();
        // Each slot is stored as "r|g|b". For example, "0.2|0.5|1" becomes Color(0.2, 0.5, 1, 1),
        // because alpha is always forced to 1.
        for (int i = 0; i < 7; ++i)
        {
            string colorslot = string.Format("ColorSlot{0}", i);
            string color = PlayerPrefs.GetString(colorslot);
            if (!string.IsNullOrEmpty(color))
            {
                // Fields after the third are ignored.
                string[] rgba = color.Split(new char[] { '|' });
                float rgb_r = Convert.ToSingle(rgba[0]);
                float rgb_g = Convert.ToSingle(rgba[1]);
                float rgb_b = Convert.ToSingle(rgba[2]);
                float rgb_a = 1.0f;
                Color decorationColor = new Color(rgb_r, rgb_g, rgb_b, rgb_a);

                decorationColors.Add(decorationColor);
            }
            else
            {
                // An empty or missing slot still adds an entry, so index i always matches
                // ColorSlot i.
                decorationColors.Add(Color.black);
            }
        }

        editorBG = null;
        vehicleChoice = groundChoice = whiteBGDesignChoice = 0;

       // The mobile camera panels and their toggle start hidden.
       foreach(GameObject panel in mobileCameraPanel)
        {
            panel.SetActive(false);
        }

        if(mobileCameraToggleButton != null)
        {
            mobileCameraToggleButton.SetActive(false);
        }


    }

    private void OnEnable()
    {
        // These handlers are added here and removed in OnDisable, so each enable adds them again.
        LevelManager.OnLevelCreated += SetLevelController;
        // These two pairs undo each other. Line generation start hides the editor UI and saves the
        // mode, and closing the music line menu restores both.
        LevelManager.OnLineGenerationStart += HideEditorUI;
        LevelManager.OnMusicLineMenuClose += ShowEditorUI;
        LevelManager.OnLineGenerationEnd += ReportMusicLineCount;
        LevelManager.OnMusicLineEffectsMenuClose += ClearCurrentMusicLine;
        LevelManager.OnPlaytestStart += HideAllUI;
        LevelManager.OnPlaytestStop += ShowAllUI;
        LevelManager.OnVerificationStart += HidePlaytestButtonPanel;
        LevelManager.OnVerificationEnd += ShowPlaytestButtonPanel;
    }

    private void OnDisable()
    {
        LevelManager.OnLevelCreated -= SetLevelController;
        LevelManager.OnLineGenerationStart -= HideEditorUI;
        LevelManager.OnMusicLineMenuClose -= ShowEditorUI;
        LevelManager.OnLineGenerationEnd -= ReportMusicLineCount;
        LevelManager.OnMusicLineEffectsMenuClose -= ClearCurrentMusicLine;
        LevelManager.OnPlaytestStart -= HideAllUI;
        LevelManager.OnPlaytestStop -= ShowAllUI;
        LevelManager.OnVerificationStart -= HidePlaytestButtonPanel;
        LevelManager.OnVerificationEnd -= ShowPlaytestButtonPanel;
    }

    /// <summary>
    /// Runs when a level is created. It binds to the active level, gives it the grid and UI
    /// references it draws into, applies the chosen color, and opens in build mode.
    /// </summary>
    void SetLevelController()
    {
        currentLevel = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel();
        levelController = currentLevel.gameObject.GetComponent<LevelController>();

        // currentColorIndex must already be valid here, or the lookup throws.
        levelController.SetActiveObstacleColor(decorationColors[currentColorIndex]);
        currentLevel.SetGrid(grid);
        currentLevel.SetSpecificUI(musicLineSlider, musicLineHandle, musicTimelineLineContainer, cameraSliderLineContainer, currentSongTime, totalSongTime, interactionPanel, musicLineCounter);

        BuildMode();
    }

    /// <summary>
    /// Undoes HideEditorUI.
    /// </summary>
    void ShowEditorUI()
    {
        playtestButtonCanvas.SetActive(true);
        buttonBackgrounds.SetActive(true);
        otherUI.SetActive(true);
        cameraSlider.gameObject.SetActive(true);

        // The mode is restored before GetMode is read, so the build or edit panel shown matches
        // the restored mode rather than MusicLine.
        levelController.RestoreCurrentEditorSpecificMode();

        buildUI.SetActive(levelController.GetMode() == LevelController.Mode.Build);
        editUI.SetActive(levelController.GetMode() == LevelController.Mode.Edit);

        editorPool.SetActive(true);
    }

    /// <summary>
    /// Undoes HideAllUI. Only the main canvas is turned back on, because HideAllUI turned off
    /// nothing else.
    /// </summary>
    void ShowAllUI()
    {
        mainCanvas.gameObject.SetActive(true);
        levelController.RestoreCurrentEditorSpecificMode();

        editorPool.SetActive(true);
    }

    /// <summary>
    /// Runs when line generation ends: the counter shows the lines made against the song's length.
    /// </summary>
    void ReportMusicLineCount()
    {
        currentLevel.ReportMusicLineCount();
    }

    /// <summary>
    /// Runs when the music line effects menu closes: no line is being edited any more.
    /// </summary>
    void ClearCurrentMusicLine()
    {
        currentLevel.SetCurrentMusicLine(0);
    }

    /// <summary>
    /// Hides the editor panels while music lines are being generated.
    /// </summary>
    void HideEditorUI()
    {
        playtestButtonCanvas.SetActive(false);
        buttonBackgrounds.SetActive(false);
        otherUI.SetActive(false);
        cameraSlider.gameObject.SetActive(false);

        buildUI.SetActive(false);
        editUI.SetActive(false);

        editorPool.SetActive(false);

        // The current mode is saved before it is switched to MusicLine, so ShowEditorUI can return
        // to build or edit. Reversing the order would save MusicLine.
        levelController.SaveCurrentEditorSpecificMode();
        levelController.SetMode(LevelController.Mode.MusicLine);
    }

    void HideAllUI()
    {
        mainCanvas.gameObject.SetActive(false);
        // The same save-then-switch order as HideEditorUI, so ShowAllUI restores the mode that was
        // in use before the playtest.
        levelController.SaveCurrentEditorSpecificMode();
        levelController.SetMode(LevelController.Mode.Playtest);
    }

    /// <summary>
    /// Both flags are ignored. Ending verification always swaps back to the playtest panel.
    /// </summary>
    private void ShowPlaytestButtonPanel(bool madeItToGoal = true, bool bothKeysCollected = true)
    {
        verificationButtonCanvas.SetActive(false);
        playtestButtonPanel.SetActive(true);
    }

    /// <summary>
    /// Shows the verification canvas with its stop button usable, in place of the play, pause and
    /// stop panel.
    /// </summary>
    private void HidePlaytestButtonPanel(bool madeItToGoal = true, bool bothKeysCollected = true)
    {
        playtestButtonPanel.SetActive(false);

        verificationButtonCanvas.SetActive(true);
        ToggleButton(verificationStopButton.gameObject.GetComponent<CanvasGroup>(), true);
    }

    private void Start()
    {
    }

    /// <summary>
    /// Clears selection, free scale and color modification before the panel switch, so no edit-mode
    /// selection carries over into build mode.
    /// </summary>
    public void BuildMode()
    {

        levelController.TurnOffFreeScale();

        levelController.DeselectCell();
        levelController.DeselectObstacles();
        levelController.TurnOffColorModification();

        buildUI.gameObject.SetActive(true);
        editUI.gameObject.SetActive(false);

        // Only the button for the other mode is shown, so it acts as a switch.
        editModeButton.SetActive(true);
        buildModeButton.SetActive(false);

        levelController.SetMode(LevelController.Mode.Build);
    }

    public void EditMode()
    {

        levelController.TurnOffFreeScale();

        levelController.DeselectCell();
        levelController.DeselectObstacles();
        levelController.TurnOffColorModification();

        // The edit buttons are found by child index; child 1 is not changed here. All edit buttons
        // start dimmed because nothing is selected after the deselect calls above.
        ToggleButton(editUI.transform.GetChild(0).GetComponent<CanvasGroup>(), false); // Rotate
        ToggleButton(editUI.transform.GetChild(2).GetComponent<CanvasGroup>(), false); // Scale
        ToggleButton(editUI.transform.GetChild(3).GetComponent<CanvasGroup>(), false); // Move to Front
        ToggleButton(editUI.transform.GetChild(4).GetComponent<CanvasGroup>(), false); // Move to Back
        // Copy Paste stays usable when the controller still holds copyable obstacles, so a copy
        // survives a mode switch.
        ToggleButton(editUI.transform.GetChild(5).GetComponent<CanvasGroup>(), levelController.GetCopyableObstacles().Count > 0); // Copy Paste
        ToggleButton(editUI.transform.GetChild(6).GetComponent<CanvasGroup>(), false); // Group
        ToggleButton(editUI.transform.GetChild(7).GetComponent<CanvasGroup>(), false); // Ungroup
        ToggleButton(editUI.transform.GetChild(8).GetComponent<CanvasGroup>(), false); // Data

        buildUI.gameObject.SetActive(false);
        editUI.gameObject.SetActive(true);

        buildModeButton.SetActive(true);
        editModeButton.SetActive(false);

        levelController.SetMode(LevelController.Mode.Edit);
    }

    public void OpenExtraEditorOptionsMenu()
    {
        // Loaded additively, so the editor scene stays loaded beneath the options scene.
        SceneManager.LoadScene("Extra Options", LoadSceneMode.Additive);
    }

    public void Remove()
    {
        levelController.Remove(false, false);
    }

    public void Restart()
    {
        levelController.RemoveAllObstacles();
    }

    /// <summary>
    /// InitialPlaytestCheck may decline to start. The buttons change only when the level reports
    /// IsPlaytesting afterwards, otherwise play stays the only usable button.
    /// </summary>
    public void StartPlaytesting()
    {
        currentLevel.InitialPlaytestCheck();

        if (currentLevel.IsPlaytesting)
        {
            dashPlayerButton.SetActive(true);
            ToggleButton(playButton.gameObject.GetComponent<CanvasGroup>(), false);
            ToggleButton(pauseButton.gameObject.GetComponent<CanvasGroup>(), true);
            ToggleButton(stopButton.gameObject.GetComponent<CanvasGroup>(), true);
        }
    }

    /// <summary>
    /// While paused, play resumes and stop is still allowed. Pause is dimmed because it is already
    /// in effect.
    /// </summary>
    public void PausePlaytest()
    {
        currentLevel.PausePlaytesting();

        ToggleButton(playButton.gameObject.GetComponent<CanvasGroup>(), true);
        ToggleButton(pauseButton.gameObject.GetComponent<CanvasGroup>(), false);
        ToggleButton(stopButton.gameObject.GetComponent<CanvasGroup>(), true);
    }

    /// <summary>
    /// Needs UIPreEditor and UIPlaytestMode on this same GameObject. The buttons go back to the
    /// rest state before the result is passed on for verification.
    /// </summary>
    public void StopPlaytesting(bool madeItToGoal)
    {
        dashPlayerButton.SetActive(false);
        GetComponent<UIPreEditor>().HideSelectionMenu();
        currentLevel.StopPlaytesting();

        ToggleButton(playButton.gameObject.GetComponent<CanvasGroup>(), true);
        ToggleButton(pauseButton.gameObject.GetComponent<CanvasGroup>(), false);
        ToggleButton(stopButton.gameObject.GetComponent<CanvasGroup>(), false);

        GetComponent<UIPlaytestMode>().EvaluateVerificationResults(madeItToGoal);
    }

    /// <summary>
    /// Dims every playtest and verification button, leaving none usable until another method turns
    /// one back on.
    /// </summary>
    public void DisablePlaytestButtons()
    {
        ToggleButton(playButton.gameObject.GetComponent<CanvasGroup>(), false);
        ToggleButton(pauseButton.gameObject.GetComponent<CanvasGroup>(), false);
        ToggleButton(stopButton.gameObject.GetComponent<CanvasGroup>(), false);

        ToggleButton(verificationStopButton.gameObject.GetComponent<CanvasGroup>(), false);
    }

    public void ResetPlaytestForVerification()
    {
        // The verification stop button is turned back on before the level and playtest UI are
        // reset for another run.
        ToggleButton(verificationStopButton.gameObject.GetComponent<CanvasGroup>(), true);
        currentLevel.ResetPlaytestForVerification();
        GetComponent<UIPlaytestMode>().PerformVerificationReset();
    }

    public int GetCurrentColorIndex()
    {
        return currentColorIndex;
    }

    /// <summary>
    /// The index is saved to PlayerPrefs at once, then the color is applied to new obstacles and to
    /// the decoration icons. It must be 0 to 6.
    /// </summary>
    public void SetCurrentColorIndex(int index)
    {
        currentColorIndex = index;
        PlayerPrefs.SetInt("CurrentColorIndex", index);
        Color nextColor = decorationColors[currentColorIndex];
        levelController.SetActiveObstacleColor(nextColor);
        GetComponent<UIObstacleSelection>().ColorDecorationIcons(nextColor);
    }

    /// <summary>
    /// Callers get the same list instance, so any change they make shows up here.
    /// </summary>
    public List<Color> GetDecorationColors()
    {
        return decorationColors;
    }

    public Color GetSelectedColor()
    {
        return decorationColors[currentColorIndex];
    }

    public Sprite GetEditorBackground()
    {
        return editorBG;
    }

    public void SetEditorBackground(Sprite background)
    {
        editorBG = background;
    }

    public SpikeRowDesignPairs GetSpikeRowDesignPair()
    {
        return spikeRowDesignPair;
    }

    public void SetSpikeRowDesignPair(SpikeRowDesignPairs designPair)
    {
        spikeRowDesignPair = designPair;
    }

    public int GetVehicleChoice()
    {
        return vehicleChoice;
    }

    public void SetVehicleChoice(int choice)
    {
        vehicleChoice = choice;
    }

    public int GetGroundChoice()
    {
        return groundChoice;
    }

    public void SetGroundChoice(int choice)
    {
        groundChoice = choice;
    }

    public int GetWhiteBackgroundDesignChoice()
    {
        return whiteBGDesignChoice;
    }

    public void SetWhiteBackgroundDesignChoice(int choice)
    {
        whiteBGDesignChoice = choice;
    }

    public void Undo()
    {
        levelController.Undo();
    }

    public void Redo()
    {
        levelController.Redo();
    }

    public void SaveLevel()
    {
        ManagerBehaviour<LevelManager>.Instance.SaveLevel();
    }

    public float GetDefaultSize()
    {
        return defaultSize;
    }

    /// <summary>
    /// Checks the bound before stepping. For example, with sizeAdditive 0.25 and starting from 1.0,
    /// four presses reach 2.0 and a fifth is ignored.
    /// </summary>
    public void IncreaseDefaultSize()
    {
        if(defaultSize < maxSize)
        {
            defaultSizeAnim.Play();

            defaultSize += sizeAdditive;

            //Update the message
            gameObject.GetComponent<UIObstacleSelection>().UpdateDefaultScaleMessage(defaultSize);

            //Set this value to level
            currentLevel.SetDefaultScale(defaultSize);
        }
    }

    /// <summary>
    /// With sizeAdditive 0.25 and minSize 0.5, two presses from 1.0 reach 0.5 and further presses
    /// are ignored.
    /// </summary>
    public void DecreaseDefaultSize()
    {
        if(defaultSize > minSize)
        {
            defaultSizeAnim.Play();

            defaultSize -= sizeAdditive;

            //Update the message
            gameObject.GetComponent<UIObstacleSelection>().UpdateDefaultScaleMessage(defaultSize);

            //Set this value to level
            currentLevel.SetDefaultScale(defaultSize);
        }
    }

    /// <summary>
    /// Dims and blocks a button through its CanvasGroup: alpha 0.5 when off and 1 when on.
    /// UICameraSlider also calls this.
    /// </summary>
    public void ToggleButton(CanvasGroup canvasGroup, bool interactable)
    {
        canvasGroup.interactable = interactable;
        canvasGroup.alpha = interactable ? 1.0f : 0.5f;
    }

    /// <summary>
    /// Clears selection first so camera swipes don't act on a selected cell or obstacle.
    /// </summary>
    public void ToggleMobileCameraControlPanel()
    {
        levelController.DeselectCell();
        levelController.DeselectObstacles();
        levelController.TurnOffFreeScale();
        levelController.TurnOffColorModification();

        Image image = mobileCameraToggleButton.transform.GetChild(0).GetComponent<Image>();
        // The current state is read from the icon, not from the controller.
        bool isSwipeOn= image.overrideSprite == cameraPanelOnIcon;

        levelController.ToggleCameraSwipe(!isSwipeOn);

        // The icon is set from the controller's actual state after the request, so it shows
        // whatever the controller accepted.
        image.overrideSprite = levelController.IsCameraSwipeEnabled() ? cameraPanelOnIcon : cameraPanelOffIcon;
    }

    public void ResetCameraSwipeFlag()
    {
        Image image = mobileCameraToggleButton.transform.GetChild(0).GetComponent<Image>();
        // Sends the state shown by the icon back to the controller, bringing the two into line
        // again.
        levelController.ToggleCameraSwipe(image.overrideSprite == cameraPanelOnIcon);
    }

    public void EditTrigger()
    {
        // Loaded additively over the editor scene, like the extra options menu.
        SceneManager.LoadScene("Trigger Menu", LoadSceneMode.Additive);
    }
}
