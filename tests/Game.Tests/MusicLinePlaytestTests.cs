/*
 * Drives the level editor through harness commands to check music lines: tapping them in, editing
 * them, the effects, trigger and options menus, and playtests. Most tests start with
 * CreateLevelWithLines, which creates a level, taps lines at frame gaps and saves them. The checks
 * read the CustomLevel found in the scene, whose lines sit at 5 units of x per second of song time
 * unless a speed gate or boost changes the pace. Place adds obstacles through the level controller
 * without clicks. Dispose returns to the main menu, so each test starts outside the editor.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MusicLinePlaytestTests : GameTest
{
    /// <summary>
    /// Found anew on each access rather than cached, so it follows whatever level object the
    /// current scene holds.
    /// </summary>
    static CustomLevel Level { get { return Object.FindObjectOfType<CustomLevel>(); } }

    /// <summary>
    /// Spawn times are rounded to two places so frame timing leaves no stray fractions; a time of
    /// about 2.0166 s reads 2.02.
    /// </summary>
    static float[] LineTimes { get { return Level.GetMusicLines().Select(l => (float)System.Math.Round(l.GetTimeSpawned(), 2)).ToArray(); } }

    /// <summary>
    /// Leaving the editor through a normal scene change happens before the base cleanup.
    /// </summary>
    public override void Dispose()
    {
        Run("scene NewMainMenu", "frames 1");
        base.Dispose();
    }

    /// <summary>Creates a level on the 30-second song and taps out lines after the given frame gaps (60 a second), then saves them.</summary>
    void CreateLevelWithLines(params int[] gaps)
    {
        // The song menu's generate button puts the editor into line tapping. The frames between
        // steps let each screen finish loading.
        Run("scene \"Level Editor\"", "frames 2", "call NewLevelButton Press", "type NameField Taps", "call Song0 Press", "call CreateButton Press", "frames 3",
            "call SongMenuButton Press", "call GenerateLinesButton Press", "frames 2");
        // Each gap is waited out before its tap, so gaps add up: 120 frames and then 90 put taps
        // about 2 s and 3.5 s in.
        foreach (int gap in gaps) Run("frames " + gap, "call TapArea Press");
        // Stop, save, then acknowledge the notice the save shows, which closes that dialog.
        Run("call LineStopButton Press", "frames 1", "call LineSaveButton Press", "frames 1", "call AcknowledgeButton Press", "frames 1");
    }

    static Obstacle Place(ObstacleCategoryKey category, int index, Vector3 position)
    {
        // Reaches the prefab through the scene's obstacle categorizer by category and index.
        Obstacle prefab = Object.FindObjectOfType<ScriptableObjectController>().GetObstacleCategorizer().GetSpecificPrefab(category, index);
        // Adds it at the grid point for the position. The new obstacle is read back as the last in
        // the level's list.
        Level.GetLevelController().AddObstacle(prefab, Level.ConvertPositionToPoint(position), new TransformInfo(position, Vector3.one), false, false, Color.white);
        return Level.GetLevelObstacles().Last();
    }

    [Fact]
    public void TappedLinesAreSavedWithTheLevelAndComeBackOnOpen()
    {
        // Gaps 120, 90, 30, 60: the third tap comes 0.5 s after the second and is refused. The
        // fourth therefore lands 1.5 s after the second (3.52 → 5.02).
        CreateLevelWithLines(120, 90, 30, 60);

        // the tap 0.5 s after another is refused; the lines show in the editor again
        Assert.Equal(new[] { 0f, 2.02f, 3.52f, 5.02f }, LineTimes);
        // x is five times the spawn time to three places; 2.02 s gives about 10.1.
        Assert.All(Level.GetMusicLines(), l => Assert.Equal(5f * l.GetTimeSpawned(), l.transform.position.x, 3));
        Assert.True(Level.GetMusicLines().All(l => l.gameObject.activeSelf));
        // Four lines, counting the one at time 0.
        Assert.Equal("4 / 30", Find<Text>("MusicLineCounter").text);
        Assert.Equal(LevelController.Mode.Build, Level.GetLevelController().GetMode());
        Assert.NotNull(GameObject.Find("BuildUI"));

        // Save, go back to the editor's level list and open the saved level. The times and the IDs
        // 1 to 4 must come back.
        Run("call SaveMenuButton Press", "call SaveButton Press", "frames 1", "call AcknowledgeButton Press",
            "scene \"Level Editor\"", "frames 2", "call \"SavedLevel(Clone)\" Press", "call OpenButton Press", "frames 3");
        Assert.Equal(new[] { 0f, 2.02f, 3.52f, 5.02f }, LineTimes);
        Assert.Equal(new[] { 1, 2, 3, 4 }, Level.GetMusicLines().Select(l => l.GetID()).ToArray());
    }

    [Fact]
    public void LinesAreRemovedAddedAndMovedInEditMode()
    {
        // Three gaps of 120 frames give lines at 0, 2.02, 4.02 and 6.02 s.
        CreateLevelWithLines(120, 120, 120);
        Run("call EditModeButton Press", "call LineRemoveButton Press");
        // a click on line 2 removes it; the last line takes its ID and the gap
        Vector3 screen = Camera.main.WorldToScreenPoint(Level.GetMusicLines()[1].transform.position);
        Run(string.Format("click {0} {1}", (int)screen.x, (int)screen.y), "frames 2");
        Assert.Equal(new[] { 0f, 4.02f, 6.02f }, LineTimes);
        Assert.Equal(new[] { 1, 2, 3 }, Level.GetMusicLines().Select(l => l.GetID()).ToArray());
        Assert.Equal(4.02f, Level.GetMusicLines()[1].GetDuration(), 2);

        // in addition mode a click on the grid adds a line there, in time order
        screen = Camera.main.WorldToScreenPoint(new Vector3(10f, 4f, 0f));
        Run("call LineAddButton Press", string.Format("click {0} {1}", (int)screen.x, (int)screen.y), "frames 2");
        Assert.Equal(4, Level.GetMusicLines().Count);
        Assert.Equal(2, Level.GetMusicLines().First(l => System.Math.Abs(l.transform.position.x - 10f) < 0.1f).GetID());

        // Y shows the areas lines may not enter; line 3 (x 20.08) dragged to 27 is refused (line 4 is at 30.08),
        // dragged to 25 it takes 5 s
        Run("call LineAddButton Press", "key Y", "frames 1");
        Assert.True(Level.GetMusicLines().All(l => l.transform.Find("InvalidArea").gameObject.activeSelf));
        MusicLine third = Level.GetMusicLines()[2];
        Vector3 from = Camera.main.WorldToScreenPoint(third.transform.position);
        Vector3 bad = Camera.main.WorldToScreenPoint(new Vector3(27f, 4f, 0f));
        Vector3 good = Camera.main.WorldToScreenPoint(new Vector3(25f, 4f, 0f));
        // A drag is a hold at the start, a hold at the end and a release. The refused drag leaves
        // the line at x 20.08.
        Run(string.Format("hold {0} {1}", (int)from.x, (int)from.y), "frames 1", string.Format("hold {0} {1}", (int)bad.x, (int)bad.y), "frames 1", "release", "frames 1");
        Assert.Equal(20.08f, third.transform.position.x, 2);
        Run(string.Format("hold {0} {1}", (int)from.x, (int)from.y), "frames 1", string.Format("hold {0} {1}", (int)good.x, (int)good.y), "frames 1", "release", "frames 1");
        // 25 units at 5 a second is 5 s.
        Assert.Equal(5f, third.GetTimeSpawned(), 1);
    }

    [Fact]
    public void TheEffectsMenuSetsALinesEffectsAndPlayerStartOnClose()
    {
        CreateLevelWithLines(120, 120);
        // Saving first clears the unsaved flag, so the flag checked at the end is set by the
        // effects menu alone.
        Run("call SaveMenuButton Press", "call SaveButton Press", "frames 1", "call AcknowledgeButton Press", "call EditModeButton Press");
        MusicLine second = Level.GetMusicLines()[1];
        Vector3 screen = Camera.main.WorldToScreenPoint(second.transform.position);
        // In edit mode a click on a line opens the effects scene for that line, headed with its
        // ID.
        Run(string.Format("click {0} {1}", (int)screen.x, (int)screen.y), "frames 2");
        Assert.True(SceneManager.GetSceneByName("Music Line Effects").isLoaded);
        Assert.Equal("2", Find<Text>("EditedLine").text);

        // Two steps forward reach Green. The choices reach the line only when the menu closes, so
        // until then it still shows Blue.
        Run("call BackgroundNext Press", "call BackgroundNext Press", "call ParticleColorPrevious Press", "call SlowMoToggle Press", "call PlayerStartToggle Press");
        Assert.Equal("Green", Find<Text>("BackgroundChoice").text);
        Assert.Equal("Blue", Level.GetMusicLines()[1].GetBackground().name.Replace("Background", ""));
        Run("call CloseEffectsButton Press", "frames 1");

        Assert.False(SceneManager.GetSceneByName("Music Line Effects").isLoaded);
        Assert.Equal("GreenBackground", second.GetBackground().name);
        Assert.Equal(new Color(0f, 1f, 1f), second.GetParticleColor());
        Assert.True(second.GetSlowMoFlag());
        // Closing also makes this line the player start and clears the current line.
        Assert.Same(second, Level.GetPlayerStart());
        Assert.Null(Level.GetCurrentMusicLine());
        Assert.True(Level.GetUnsavedChangesFlag());
    }

    [Fact]
    public void ATriggerSetToMoveItsGroupMovesItInAPlaytestAndPutsItBack()
    {
        CreateLevelWithLines(120, 120);
        Obstacle block = Place(ObstacleCategoryKey.Platforms, 0, new Vector3(12f, 3f, 0f));
        // The block joins group 3, the group the trigger is set to move below.
        block.SetGroups(new List<int> { 3 });
        Obstacle trigger = Place(ObstacleCategoryKey.Triggers, 0, new Vector3(20f, 3f, 0f));
        Vector3 start = block.transform.position;
        Run("call EditModeButton Press");
        Level.GetLevelController().SelectASingleObstacle(trigger);
        Run("call TriggerMenuButton Press", "frames 1");
        // A newly placed trigger's menu opens on the Move type.
        Assert.Equal("Move", Find<Text>("TriggerType").text);
        // Group 3, 2 units up over 1 s, started by the auto-start toggle rather than by the
        // runner.
        Run("type GroupField 3", "type YDistanceField 2", "type DurationField 1", "type SpeedField fast", "call AutoStartToggle Press", "call CloseTriggerButton Press", "frames 1");
        Assert.False(SceneManager.GetSceneByName("Trigger Menu").isLoaded);
        Assert.Equal(3, trigger.GetTrigger().GetData().GetGroupID());

        // 2 units up in 1 s, then it stops
        Run("call PlayButton Press", "frames 30");
        // 30 frames is half the 1 s duration, so the block is halfway, 1 unit up. After 90 frames
        // in all the move has ended at 2 up, with x untouched.
        Assert.Equal(start.y + 1f, block.transform.position.y, 1);
        Run("frames 60");
        Assert.Equal(start.y + 2f, block.transform.position.y, 1);
        Assert.Equal(start.x, block.transform.position.x, 3);
        Run("call StopButton Press", "frames 1");
        // Stopping the playtest puts the block back exactly.
        Assert.Equal(start, block.transform.position);

        // saved through its data
        Run("call SaveMenuButton Press", "call SaveButton Press", "frames 1");
        // LevelData1 holds this first level. The trigger was the last obstacle added, and its
        // distances are x then y: 0 and 2.
        TriggerData saved = PlayerPrefs.GetString("LevelData1").DeserializeFromString<LevelData>().GetObstacleData().Last().GetTriggerData();
        Assert.Equal(new[] { 0f, 2f }, saved.GetDistances());
        Assert.True(saved.GetStartActivationFlag());
    }

    [Fact]
    public void ObstaclesPastTheEdgeLeaveTheSceneWhenAShorterSongShrinksTheGrid()
    {
        // Song1 is longer, so blocks at x 200 and x 100 both fit its grid.
        Run("scene \"Level Editor\"", "frames 2", "call NewLevelButton Press", "type NameField Long", "call Song1 Press", "call CreateButton Press", "frames 3");
        Place(ObstacleCategoryKey.Platforms, 0, new Vector3(200f, 3f, 0f));
        Place(ObstacleCategoryKey.Platforms, 0, new Vector3(100f, 3f, 0f));

        // Switching to Song0 and regenerating sets the right edge to 150 (30 s × 5 units). Only
        // the block at 100 stays, both in the level's list and as a scene object.
        Run("call SongMenuButton Press", "call Song0 Press", "call GenerateLinesButton Press", "frames 2");
        Assert.Equal(150f, Level.GetBoundaries()[2], 0);
        Assert.Single(Level.GetLevelObstacles(), o => o.name == "Block(Clone)");
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Block(Clone)");
    }

    [Fact]
    public void ObstaclesPastTheEdgeLeaveTheSceneWhenASpeedGateMoveShrinksTheGrid()
    {
        // Gaps of 600 frames put lines near 10 s and 20 s. After a speed-2 gate at 2.66 the 20 s
        // line lands near 2.66 + 10 × (20 − 0.532) ≈ 197.3, well past 150.
        CreateLevelWithLines(600, 600);
        // the gate (speed 2) carries the last line, at 20 s, past the song's end: the grid grows to reach it
        Obstacle gate = Place(ObstacleCategoryKey.PowerUps, 0, new Vector3(2.66f, 1.9f, 0f));
        float edge = Level.GetBoundaries()[2];
        Assert.True(edge > 190f);
        // A block 2 units inside the grown edge.
        Place(ObstacleCategoryKey.Platforms, 0, new Vector3(edge - 2f, 3f, 0f));

        // the gate 5 units on brings the line 5 units back, and the grid shrinks past the block
        Run("call EditModeButton Press");
        Level.GetLevelController().SelectASingleObstacle(gate);
        // Ctrl+Shift+D moves the gate 5 units right. The line then lands at 7.66 + 10 × (20 −
        // 1.532) ≈ 192.3, 5 less than before, so the edge comes in by more than 4 and the block
        // falls outside.
        Run("keys LeftControl LeftShift D", "frames 1");
        Assert.True(Level.GetBoundaries()[2] < edge - 4f);
        Assert.DoesNotContain(Level.GetLevelObstacles(), o => o.name == "Block(Clone)");
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "Block(Clone)");
    }

    [Fact]
    public void AFlashTriggerTouchedWhileItsGroupFlashesKeepsItFlashing()
    {
        CreateLevelWithLines(120, 120);
        Obstacle block = Place(ObstacleCategoryKey.Platforms, 0, new Vector3(12f, 3f, 0f));
        block.SetGroups(new List<int> { 3 });
        // on the bottom row in the runner's way, flashing its group from the start every quarter second
        Obstacle trigger = Place(ObstacleCategoryKey.Triggers, 2, new Vector3(5f, 0.38f, 0f));
        // Set on the trigger directly: group 3, duration 0.25 s, active from the start.
        trigger.GetTrigger().SetGroupID(3);
        trigger.GetTrigger().SetDuration(0.25f);
        trigger.GetTrigger().SetStartActivationFlag(true);

        Run("call PlayButton Press", "frames 90");
        // After 90 frames the runner is more than a unit past the trigger, so it touched the
        // trigger while the group was already flashing.
        Assert.True(GameObject.Find("EditorPlayer").transform.position.x > trigger.transform.position.x + 1f);
        List<float> alphas = new List<float>();
        // Four samples 15 frames (0.25 s) apart. The alphas 0.5 and 1 must both appear, and no
        // other value.
        for (int i = 0; i < 4; i++) { Run("frames 15"); alphas.Add(block.GetAlpha()); }
        Assert.Equal(new[] { 0.5f, 1f }, alphas.Distinct().OrderBy(a => a).ToArray());
    }

    [Fact]
    public void ARotateTriggerTouchedByTheRunnerTurnsOnlyTheRotatableObstaclesOfItsGroup()
    {
        CreateLevelWithLines(120, 120);
        Obstacle block = Place(ObstacleCategoryKey.Platforms, 0, new Vector3(12f, 3f, 0f));
        // The new level already holds a NormalKey, which reports that it cannot be rotated.
        Obstacle key = Level.GetLevelObstacles().First(o => o.name == "NormalKey(Clone)");
        Assert.False(key.CanBeRotated());
        block.SetGroups(new List<int> { 3 });
        key.SetGroups(new List<int> { 3 });
        // on the bottom row in the runner's way: each turns about itself for a second
        Trigger trigger = Place(ObstacleCategoryKey.Triggers, 1, new Vector3(4.5f, 0.38f, 0f)).GetTrigger();
        trigger.SetGroupID(3);
        // Group and centre group are both 3, turning at speed 1 for 1 s.
        trigger.SetCenterGroupID(3);
        trigger.SetSpeed(1f);
        trigger.SetDuration(1f);

        Run("call PlayButton Press", "frames 90");
        Assert.True(GameObject.Find("EditorPlayer").transform.position.x > trigger.transform.position.x + 1f);
        // After 1.5 s the block's z angle is off zero, while the key's is still 0 to one place.
        Assert.NotEqual(0f, block.transform.eulerAngles.z, 1);
        Assert.Equal(0f, key.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void AGateAfterAForwardBoostSetsTheSpeedFromTheBoostsImpulseOn()
    {
        CreateLevelWithLines(120, 120);
        // a forward boost (speed 2: 0.6 units of impulse) and then a gate (speed 2), both before line 2
        Obstacle boost = Place(ObstacleCategoryKey.PowerUps, 0, new Vector3(2.66f, 1.9f, 0f));
        // Retagging the first child turns this power-up into a forward boost. The second one stays
        // a speed-2 gate.
        boost.transform.GetChild(0).tag = "BoostForward";
        Obstacle gate = Place(ObstacleCategoryKey.PowerUps, 0, new Vector3(6.46f, 1.9f, 0f));

        // to the boost at speed 1, 0.3 s of impulse, and from its end on at the gate's speed 2
        MusicLine line = Level.GetMusicLines()[1];
        // With the boost at 2.66: 2.66 / 5 = 0.532 s to reach it, 0.3 s of impulse to 3.26, then
        // (6.46 − 3.26) / 10 = 0.32 s to the gate, which is 1.152 s in all.
        float impulseEnd = boost.transform.position.x + 0.6f;
        float reached = boost.transform.position.x / 5f + 0.3f + (gate.transform.position.x - impulseEnd) / 10f;
        // After the gate the rest of the line's time runs at 10 units a second; a line at 2.02 s
        // lands at 6.46 + 10 × 0.868 ≈ 15.14.
        Assert.Equal(gate.transform.position.x + 10f * (line.GetTimeSpawned() - reached), line.transform.position.x, 3);
    }

    [Fact]
    public void ExtraOptionsAreKeptForTheSaveAndGiveThePlaytestItsSpikes()
    {
        CreateLevelWithLines(120);
        // One step forward on spike design and white background, two on vehicle, and one back on
        // ground.
        Run("call ExtraOptionsButton Press", "frames 1", "call SpikeDesignNext Press", "call VehicleNext Press", "call VehicleNext Press",
            "call GroundPrevious Press", "call WhiteBackgroundNext Press");
        Assert.Equal("Neon", Find<Text>("SpikeDesignChoice").text);
        Assert.Equal("Jetpack", Find<Text>("VehicleChoice").text);
        Assert.Equal("Ice", Find<Text>("GroundChoice").text);
        Run("call CloseOptionsButton Press", "frames 1");
        Assert.False(SceneManager.GetSceneByName("Extra Options").isLoaded);
        // Closing the menu applies the spike design to the scene right away.
        Assert.NotNull(GameObject.Find("NeonTopSpikes(Clone)"));

        Run("call SaveMenuButton Press", "call SaveButton Press", "frames 1");
        LevelData saved = PlayerPrefs.GetString("LevelData1").DeserializeFromString<LevelData>();
        // The saved IDs follow those steps: spikes 1, vehicle 2, ground 2, white background 1.
        Assert.Equal(new[] { 1, 2, 2, 1 }, new[] { saved.GetTopSpikesDesignID(), saved.GetVehicleID(), saved.GetGroundID(), saved.GetWhiteBackgroundID() });
    }

    [Fact]
    public void APlaytestRunsThroughTheLinesEffectsAndStopsAtTheGoal()
    {
        Run("scene \"Level Editor\"", "frames 2", "call NewLevelButton Press", "type NameField Run", "call Song0 Press", "call CreateButton Press", "frames 3");
        // no lines yet: the prompt offers line generation
        Run("call PlayButton Press", "frames 1");
        Assert.Equal(StatusMessages.LinesRequiredFunc(), Find<Text>("Notification").text);
        Run("call ConfirmButton Press", "frames 2");
        Assert.Equal(LevelController.Mode.MusicLine, Level.GetLevelController().GetMode());
        foreach (int gap in new[] { 120, 120 }) Run("frames " + gap, "call TapArea Press");
        Run("call LineStopButton Press", "frames 1", "call LineSaveButton Press", "frames 1", "call AcknowledgeButton Press", "frames 1");
        // IDs 1 and 3 give the Red and Purple backgrounds checked below, while the first line
        // keeps Blue.
        Level.GetMusicLines()[1].SetBackgroundID(1);
        Level.GetMusicLines()[2].SetBackgroundID(3);

        Run("call PlayButton Press", "frames 30");
        GameObject player = GameObject.Find("EditorPlayer");
        // show lists the scene's objects and their sprites. The editor canvas is gone while the
        // playtest runs.
        Assert.Contains("sprite=BlueBackground", Run("show"));
        Assert.Null(GameObject.Find("EditorCanvas"));
        Run("frames 100");
        Assert.Contains("sprite=RedBackground", Run("show"));
        // 130 frames at 5 units a second: 5 × 130 / 60 ≈ 10.83.
        Assert.Equal(5f * 130 / 60, player.transform.position.x, 1);

        // paused, the player and the song hold
        Run("call PauseButton Press", "frames 30");
        Assert.Equal(5f * 130 / 60, player.transform.position.x, 1);
        // 120 more frames take the runner past the third line, so Purple shows and the goal has
        // appeared.
        Run("call PlayButton Press", "frames 120");
        Assert.Contains("sprite=PurpleBackground", Run("show"));
        Assert.NotNull(GameObject.Find("PlaytestGoal(Clone)"));
        Assert.True(Level.IsPlaytesting);

        // the goal ahead ends the run and the editor comes back as it was
        Run("frames 150");
        Assert.False(Level.IsPlaytesting);
        Assert.Null(GameObject.Find("PlaytestGoal(Clone)"));
        Assert.Equal(LevelController.Mode.Build, Level.GetLevelController().GetMode());
        Assert.NotNull(GameObject.Find("EditorCanvas"));
        // Back at x 0, with the background cleared, Play enabled and Stop disabled.
        Assert.Equal(0f, player.transform.position.x, 3);
        Assert.Null(Find<SpriteRenderer>("Background").sprite);
        Assert.True(Find<Button>("PlayButton").GetComponent<CanvasGroup>().interactable);
        Assert.False(Find<Button>("StopButton").GetComponent<CanvasGroup>().interactable);
    }
}
