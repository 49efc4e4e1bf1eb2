/*
 * Exercises the level editor scene end to end: creating a level from a song, saving it to
 * PlayerPrefs, listing, opening and deleting saved levels, and the prompts shown on leaving.
 * CreateLevel and SaveLevel replay the UI's button presses and typing, addressing controls by
 * object name. The assertions then read the CustomLevel found in the scene, the notification text
 * and the prefs keys LevelData1 and LevelsCreated. Dispose leaves for the main menu before the
 * base class checks the engine error list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelEditorTests : GameTest
{
    /// <summary>Opens the editor, fills the new-level form and creates the level from the chosen song.</summary>
    void CreateLevel(string name, int song, int rating = 0)
    {
        // Button names are built from the arguments, so rating 3 presses Rating3 and song 1
        // presses Song1; three frames run after Create before any test reads the level.
        Run("scene \"Level Editor\"", "frames 2", "call NewLevelButton Press", "type NameField " + name,
            "call Rating" + rating + " Press", "call Song" + song + " Press", "call CreateButton Press", "frames 3");
    }

    void SaveLevel()
    {
        // A frame runs after Save before the acknowledge press, which closes the notification the
        // save shows.
        Run("call SaveMenuButton Press", "call SaveButton Press", "frames 1", "call AcknowledgeButton Press", "frames 1");
    }

    /// <summary>
    /// Looked up on every read, so after a scene reload it returns the level in the current scene.
    /// </summary>
    static CustomLevel Level { get { return Object.FindObjectOfType<CustomLevel>(); } }

    static string Notification { get { return Find<Text>("Notification").text; } }

    public override void Dispose()
    {
        // Leaving the editor scene unsubscribes its UI from LevelManager's static events.
        Run("scene NewMainMenu", "frames 1");
        // base.Dispose runs after the menu load, so errors raised while leaving the editor also
        // fail the test.
        base.Dispose();
    }

    [Fact]
    public void SavedLevelsAreListedWithTheirDetailsAndCanBeSelected()
    {
        CreateLevel("Desert Run", 1, 3);
        SaveLevel();
        Run("scene \"Level Editor\"", "frames 2");

        Transform row = GameObject.Find("SavedLevels").transform.GetChild(0);
        Assert.Equal(1, row.parent.childCount);
        Assert.Equal("Desert Run", row.Find("Name").GetComponent<Text>().text);
        Assert.Equal("Song 2", row.Find("Song").GetComponent<Text>().text);
        // An unverified level shows VerifiedNo, and rating 3 shows the VeryHardFace sprite.
        Assert.Equal("VerifiedNo", row.Find("Verified").GetComponent<Image>().overrideSprite.name);
        Assert.Equal("VeryHardFace", row.Find("Difficulty").GetComponent<Image>().overrideSprite.name);
        Assert.Equal("Mini", row.Find("Length").GetComponent<Text>().text);
        // Open stays disabled until a row is pressed; pressing it enables both Open and Delete.
        Assert.False(Find<Button>("OpenButton").interactable);

        row.GetComponent<Button>().Press();
        Assert.True(Find<Button>("OpenButton").interactable);
        Assert.True(Find<Button>("DeleteButton").interactable);
    }

    [Fact]
    public void NewLevelFromA30SecondSongGetsASongSizedGridAndBothKeys()
    {
        CreateLevel("Tiny", 0);

        CustomLevel level = Level;
        Assert.Equal(30f, level.GetMusic().length, 3);
        Assert.Equal("Song 1", level.GetSongName());
        Assert.Equal(1, level.GetLocalID());
        // 5 units a second over 0.76-unit cells: 197 cells for 30 s, 12 rows.
        BoxCollider2D gridArea = Find<LevelGrid>("Grid").GetCollider();
        // 30 s at 5 units a second is 150 units, and 150 / 0.76 is about 197.4, giving 197 cells
        // of 0.76 each; the height is 12 cells, and comparisons use three decimal places.
        Assert.Equal(197 * 0.76f, gridArea.size.x, 3);
        Assert.Equal(12 * 0.76f, gridArea.size.y, 3);
        // Boundaries are rounded to three places first, so float error in the products does not
        // fail the exact array comparison.
        Assert.Equal(new[] { 0f, 0f, 197 * 0.76f, 12 * 0.76f }, level.GetBoundaries().Select(b => (float)System.Math.Round(b, 3)).ToArray());
        // A new level holds exactly two obstacles, both in the Keys category, which the counter
        // shows as 2 of 9000.
        Assert.Equal(new[] { ObstacleCategoryKey.Keys, ObstacleCategoryKey.Keys }, level.GetLevelObstacles().Select(o => o.GetCategory()).ToArray());
        Assert.Equal("2 / 9000", Find<Text>("ObstacleCounter").text);
        Assert.Equal(LevelController.Mode.Build, level.GetLevelController().GetMode());
        Assert.Null(GameObject.Find("LevelMenu"));
        Assert.True(level.GetUnsavedChangesFlag());
    }

    [Fact]
    public void OpeningASavedLevelRebuildsItsObstaclesAsSaved()
    {
        CreateLevel("Blocks", 1);
        Obstacle block = Find<ScriptableObjectController>("ScriptableObjects").GetObstacleCategorizer().GetSpecificPrefab(ObstacleCategoryKey.Platforms, 0);
        // A platform prefab is placed at grid cell (10, 3) and world position (8, 2.6); the
        // positions of all three obstacles are kept to compare after reopening.
        Level.GetLevelController().AddObstacle(block, new Point2(10, 3), new TransformInfo(new Vector3(8f, 2.6f, 0f), Vector3.one), false, false, Color.white);
        Vector3[] placed = Level.GetLevelObstacles().Select(o => o.transform.position).ToArray();
        SaveLevel();

        // The quoted name addresses the saved row's clone; reopening must restore the two keys
        // first and then the block, at the same positions.
        Run("scene \"Level Editor\"", "frames 2", "call \"SavedLevel(Clone)\" Press", "call OpenButton Press", "frames 3");

        CustomLevel level = Level;
        Assert.Equal("Blocks", level.GetName());
        Assert.Equal(new[] { "NormalKey", "DemonKey", "Block" }, level.GetLevelObstacles().Select(o => o.GetOriginalPrefab().name).ToArray());
        Assert.Equal(placed, level.GetLevelObstacles().Select(o => o.transform.position).ToArray());
        // The second song gives a grid of 394 cells, and a freshly opened level has no unsaved
        // changes.
        Assert.Equal(394 * 0.76f, Find<LevelGrid>("Grid").GetCollider().size.x, 3);
        Assert.Equal(3, level.GetTotalObstaclesCreated());
        Assert.False(level.GetUnsavedChangesFlag());
        Assert.Null(GameObject.Find("LevelMenu"));
    }

    [Fact]
    public void SavingWritesTheLevelAndCountsItWhileAnEmptyNameIsRefused()
    {
        CreateLevel("Sky High!", 0);
        // The ! typed in the name field is not kept in the level name.
        Assert.Equal("Sky High", Level.GetName());
        // Typing "" clears the name field; saving with it shows the name-required message and
        // writes neither prefs key.
        Run("call SaveMenuButton Press", "type NameField \"\"", "type DescriptionField Hard? Yes!!", "call SaveButton Press", "frames 1");
        Assert.Equal(StatusMessages.NameRequiredFunc(), Notification);
        Assert.False(PlayerPrefs.HasKey("LevelData1"));
        Assert.False(PlayerPrefs.HasKey("LevelsCreated"));

        Run("call AcknowledgeButton Press", "type NameField Sky High", "call SaveButton Press", "frames 1");
        Assert.Equal(StatusMessages.SuccessfulLevelSaveFunc(), Notification);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsCreated"));
        // The saved entry is read back through DeserializeFromString; its two obstacles are the
        // two keys the new level started with.
        LevelData saved = PlayerPrefs.GetString("LevelData1").DeserializeFromString<LevelData>();
        Assert.Equal("Sky High", saved.GetName());
        Assert.Equal("Hard? Yes!!", saved.GetDescription());
        Assert.Equal(2, saved.GetObstacleData().Count);
        Assert.False(Level.GetUnsavedChangesFlag());
    }

    [Fact]
    public void DeletingASavedLevelAsksThenRemovesIt()
    {
        CreateLevel("Gone", 0);
        SaveLevel();
        // Delete asks first, and the level data stays in prefs until Confirm is pressed.
        Run("scene \"Level Editor\"", "frames 2", "call \"SavedLevel(Clone)\" Press", "call DeleteButton Press", "frames 1");
        Assert.Equal(StatusMessages.DeleteLevelConfirmFunc(), Notification);
        Assert.True(PlayerPrefs.HasKey("LevelData1"));

        Run("call ConfirmButton Press", "frames 1");
        Assert.False(PlayerPrefs.HasKey("LevelData1"));
        // LevelsCreated stays at 1 after the delete, while the list empties and Delete is disabled
        // again with no row selected.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsCreated"));
        Assert.Equal(0, GameObject.Find("SavedLevels").transform.childCount);
        Assert.False(Find<Button>("DeleteButton").interactable);
    }

    [Fact]
    public void LeavingWithUnsavedChangesAsksFirstAndEscapeOffersTheExit()
    {
        CreateLevel("Unsaved", 0);
        // Exit with unsaved changes shows the unsaved warning, and Deny keeps the editor open.
        Run("call ExitButton Press", "frames 1");
        Assert.Equal(StatusMessages.UnsavedLevelChangesFunc(), Notification);
        Run("call DenyButton Press", "frames 1");
        Assert.Equal("Level Editor", SceneManager.GetActiveScene().name);

        // Two frames after Escape the notification offers Exit?, and Confirm leaves for the main
        // menu although the level is still unsaved.
        Run("key Escape", "frames 2");
        Assert.Equal("Exit?", Notification);
        Run("call ConfirmButton Press", "frames 1");
        Assert.Equal("NewMainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LeavingASavedLevelNeedsNoPrompt()
    {
        CreateLevel("Kept", 0);
        SaveLevel();
        Run("call ExitButton Press", "frames 1");
        // A saved level leaves at once, and the DialogBox scene is never loaded.
        Assert.Equal("NewMainMenu", SceneManager.GetActiveScene().name);
        Assert.False(SceneManager.GetSceneByName("DialogBox").isLoaded);
    }

    [Fact]
    public void TheEditorUIFollowsTheLevelAgainAfterItIsDisabledAndEnabled()
    {
        Run("scene \"Level Editor\"", "frames 2");
        GameObject ui = GameObject.Find("UI Controller");
        // The UI is switched off for one frame and back on before a level is created, so the
        // checks below show whether its handlers still reach the new level.
        ui.SetActive(false);
        Run("frames 1");
        ui.SetActive(true);
        Run("call NewLevelButton Press", "type NameField Again", "call Rating0 Press", "call Song1 Press", "call CreateButton Press", "frames 3");

        // the mode buttons and the line ID toggle act on the new level
        Run("call EditModeButton Press", "frames 1");
        Assert.Equal(LevelController.Mode.Edit, Level.GetLevelController().GetMode());
        Run("call BuildModeButton Press", "call IDVisibleButton Press", "frames 1");
        Assert.Equal(LevelController.Mode.Build, Level.GetLevelController().GetMode());

        // a verification run that ends without both keys asks for them
        ManagerBehaviour<LevelManager>.Instance.ProcessLevelVerificationEnd(true, false);
        Run("frames 1");
        Assert.Equal(StatusMessages.KeyCollectionRequiredFunc(), Notification);
    }
}
