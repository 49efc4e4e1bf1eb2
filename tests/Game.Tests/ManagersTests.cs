/*
 * Drives the game's long-lived managers through harness commands and checks what players see and
 * keep. The dialog tests set DialogManager's message, actions and flags first and only then load
 * the DialogBox scene additively, because the box reads that state when it opens. They then press
 * its buttons and watch for the scene to unload. The main-menu test loads the menu under each
 * level-profile return flag. The last two tests check that download records and a serialized
 * LevelData come back after Engine.Reset and PlayerPrefs.Reload.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ManagersTests : GameTest
{
    /// <summary>
    /// GameObject.Find only returns active objects, so a button that exists but is hidden counts as
    /// not shown.
    /// </summary>
    static bool Shown(string name) { return GameObject.Find(name) != null; }

    [Fact]
    public void DialogShowsTheCallersMessageAndAChoiceRunsItsActionAndClosesTheBox()
    {
        Run("pref English 2", "scene 1", "frames 1");
        // A failed download's notice, set up as SearchResultLevel does.
        DialogManager.Instance.SetDecisionFlag(false);
        DialogManager.Instance.SetNotification(StatusMessages.NoServerConnectionFunc());
        DialogManager.Instance.SetDialogActions(null, null, null);
        SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
        // Two frames give the additive load time to finish and the box time to fill its text
        // before the text is read.
        Run("frames 2");
        Assert.Equal(StatusMessages.NoServerConnectionFunc(), Find<Text>("Notification").text);
        Assert.StartsWith("Pouvais pas", Find<Text>("Notification").text);
        // With the decision flag false, only the acknowledge button is active. The confirm button
        // is hidden, so Find does not see it.
        Assert.True(Shown("AcknowledgeButton"));
        Assert.False(Shown("ConfirmButton"));
        // Acknowledging closes the box by unloading its scene, which is checked a frame later.
        Run("call DialogBox Acknowledge", "frames 1");
        Assert.False(SceneManager.GetSceneByName("DialogBox").isLoaded);

        // A decision: confirm and deny shown, confirm runs its action and the box goes.
        int confirmed = 0, denied = 0;
        // The setters run in a different order here than above. Only their coming before the load
        // matters.
        ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.DeleteLevelConfirmFunc());
        ManagerBehaviour<DialogManager>.Instance.SetDialogActions(() => confirmed++, () => denied++, null);
        ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(true);
        SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
        Run("frames 2");
        Assert.True(Shown("ConfirmButton"));
        Assert.True(Shown("DenyButton"));
        Assert.False(Shown("AcknowledgeButton"));
        // Invoking onClick runs the listeners a real click would, so the action and the close both
        // go through the box's own wiring.
        Find<Button>("ConfirmButton").onClick.Invoke();
        Run("frames 1");
        // Counters rather than flags, so a confirm action that ran twice, or a deny that also ran,
        // would fail the check.
        Assert.Equal((1, 0), (confirmed, denied));
        Assert.False(SceneManager.GetSceneByName("DialogBox").isLoaded);
        Assert.False(Shown("Notification"));
        Assert.True(Shown("ShowChartboostAd"));
    }

    [Fact]
    public void DialogKeptOpenByTheClosingFlagIsRewrittenInPlaceAndClosesOnAcknowledgement()
    {
        // As UIPreEditor's submission prompt: the box stays after confirm, the action turns it into a notice.
        DialogManager manager = ManagerBehaviour<DialogManager>.Instance;
        // With the closing flag false, confirm runs its action but keeps the DialogBox scene
        // loaded, so the action can rewrite the same box.
        manager.SetNotification("Submit?");
        manager.SetClosingFlag(false);
        manager.SetDialogActions(() =>
        {
            // Inside the action the box becomes a plain notice: new text, no actions, no decision.
            // UpdateDialogUI redraws it and HideChoices hides the choice buttons; the check below
            // finds neither confirm nor acknowledge.
            manager.SetNotification("Submitting");
            manager.SetDialogActions(null, null, null);
            manager.SetDecisionFlag(false);
            manager.UpdateDialogUI();
            manager.HideChoices();
        }, null, null);
        manager.SetDecisionFlag(true);
        SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
        // Confirm is called on the box itself rather than through its button.
        Run("frames 2", "call DialogBox Confirm", "frames 1");
        Assert.True(SceneManager.GetSceneByName("DialogBox").isLoaded);
        Assert.Equal("Submitting", Find<Text>("Notification").text);
        Assert.False(Shown("ConfirmButton") || Shown("AcknowledgeButton"));

        // Closing is switched back on and the UI refreshed before acknowledging, and the test
        // expects this acknowledgement to unload the box.
        manager.SetClosingFlag(true);
        manager.UpdateDialogUI();
        Run("call DialogBox Acknowledge", "frames 1");
        Assert.False(SceneManager.GetSceneByName("DialogBox").isLoaded);
    }

    [Fact]
    public void MainMenuOpensTheCanvasThatTheReturnFlagsPoint()
    {
        // With no return flag set, the first menu load opens the landscape main canvas.
        Run("scene 1", "frames 1");
        Assert.True(Shown("mainlandscapecanvas(Clone)"));
        // Each case pairs a return-flag setter, called by name through the harness, with the
        // canvas prefab it should bring up. Clones carry the "(Clone)" suffix.
        var cases = new[]
        {
            ("SetProfileFromSearchCanvasFlag", "searchcanvas"),
            ("SetProfileFromFeaturedCanvasFlag", "featuredcanvas"),
            ("SetProfileFromRDCanvasFlag", "recentlydownloadedcanvas"),
        };
        // A return always comes from a level profile, which left its level active.
        ManagerBehaviour<LevelManager>.Instance.SetActiveDownloadedLevelData(new LevelData(0, 7, "Short Hop", "", 1, 0, 0, 0, new List<ObstacleData>(), new List<MusicLineData>(), new List<float[]>(), 0, 0, 0, 0, 0, 0, "Song 1", "bob", 0, 0, 1, 200, 10, true, false, false));
        foreach (var (flag, canvas) in cases)
        {
            // Clearing the search and featured flags before each pass makes the pass depend on its
            // own flag alone. The recently-downloaded flag comes last in the list, so no earlier
            // pass has set it.
            Run("call Managers SetProfileFromSearchCanvasFlag false", "call Managers SetProfileFromFeaturedCanvasFlag false",
                "call Managers SetLevelProfileReturnFlag true", "call Managers " + flag + " true", "scene 1", "frames 1");
            Assert.True(Shown(canvas + "(Clone)"), canvas);
            Assert.False(Shown("mainlandscapecanvas(Clone)"));
        }
        // The managers outlive the menu; the menu's own copy of them removes itself.
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.Equal(3, GameManager.Instance.GetMusicOrganizer().GetMusic().Length);
    }

    [Fact]
    public void DownloadedLevelRecordsAreKeptAcrossARestart()
    {
        Run("scene 1", "frames 1");
        GameManager manager = ManagerBehaviour<GameManager>.Instance;
        // No save follows these three calls, yet the checks after the restart expect both levels
        // and the love mark back. These calls must therefore write their own stored records.
        manager.AddLevelToDownloadLists(12, "level twelve");
        manager.AddLevelToDownloadLists(30, "level thirty");
        manager.AddLevelLove(30);
        // A finished run of level 12, saved as DownloadedLevelCompleteScript saves it.
        int[] unlocks = manager.GetDownloadedLevelUnlock(12);
        unlocks[2] = 1;
        manager.SetDownloadedLevelUnlock(unlocks, 12);
        // The unlock and percentage tables are stored by the test under their keys, and that is
        // what brings level 12's values back.
        PlayerPrefs.SetString("ServerLevelUnlocks", ConversionUtility.SerializeToString(manager.GetDownloadedLevelUnlocks()));
        manager.SetDownloadedLevelPercentage(85, 12);
        PlayerPrefs.SetString("ServerLevelPercentages", ConversionUtility.SerializeToString(manager.GetDownloadedLevelPercentages()));
        manager.SetDownloadedLevelDatum("level twelve v2", 12);   // kept in memory only until a caller saves the list

        // Reset, reload and a fresh menu load make the managers rebuild from stored preferences,
        // so the manager reference must be fetched again.
        Engine.Reset();
        PlayerPrefs.Reload();
        Run("scene 1", "frames 1");
        manager = GameManager.Instance;
        // Keys come back in the order the levels were added.
        Assert.Equal(new[] { 12, 30 }, manager.GetDownloadedLevelData().ConvertAll(r => r.Key));
        Assert.Equal("level twelve", manager.GetDownloadedLevelDatum(12));
        Assert.Equal(new[] { 0, 0, 1, 0, 0, 0, 0 }, manager.GetDownloadedLevelUnlock(12));
        Assert.Equal(85, manager.GetDownloadedLevelPercentage(12));
        // A listed level with no saved percentage reads 0. An unlisted one (7) has no record, and
        // its datum is null.
        Assert.Equal(0, manager.GetDownloadedLevelPercentage(30));
        Assert.True(manager.LovesThisLevel(30));
        Assert.False(manager.LovesThisLevel(12));
        Assert.False(manager.HasDownloadedLevel(7));
        Assert.Null(manager.GetDownloadedLevelDatum(7));
        // The return flag is not carried across the restart.
        Assert.False(manager.GetLevelProfileReturnFlag());
    }

    [Fact]
    public void SavedLevelComesBackUnchanged()
    {
        TriggerData trigger = new TriggerData(Trigger.TriggerType.Rotate, 2, true, false, 1.5f, 0.1f, true, false, true, false, 3, 4, 0.3f, -2.75f, 1);
        // The first obstacle has a 45° turn about z (sin and cos of 22.5°), a group list and a
        // trigger. The second has null groups and a null trigger, to check that nulls survive.
        List<ObstacleData> obstacles = new List<ObstacleData>
        {
            new ObstacleData(new Vector3(1.1f, 2.2f, 0f), 0.7f, new Quaternion(0f, 0f, 0.3826834f, 0.9238795f), new Color(0.1f, 0.2f, 0.3f, 1f), 3, 7, 11, new List<int> { 1, 2 }, trigger, -1, true, false),
            new ObstacleData(new Vector3(5f, -1f, 0f), 1f, Quaternion.identity, Color.white, 1, 2, 12, null, null, 15, false, true),
        };
        // One third and 12.25 cover a float with no exact decimal form and an exact one.
        List<MusicLineData> lines = new List<MusicLineData>
        {
            new MusicLineData(new Vector3(10f, 0f, 0f), 1, 2, 3, 4, 5, 6, 7, new Color(1f, 0.5f, 0f, 1f), true, 1f / 3f, 12.25f),
        };
        // The quotes in the name and the newline in the description exercise escaping in the
        // string form.
        LevelData level = new LevelData(4, 99, "Night \"Run\"", "two\nlines", 2, 0, 1, 2, obstacles, lines,
            new List<float[]> { new float[] { 0.1f, 123.456f } }, 1, 2, 3, 4, 5, (int)LevelLength.Small, "Song", "maker", 10, 5, 2, 40, 12, true, false, true);

        // Kept as LevelManager.SaveLevel keeps it, read back as UIPreEditor reads it after a restart.
        string saved = ConversionUtility.SerializeToString<LevelData>(level);
        PlayerPrefs.SetString("LevelData4", saved);
        PlayerPrefs.Reload();
        LevelData loaded = PlayerPrefs.GetString("LevelData4").DeserializeFromString<LevelData>();

        // Serializing the loaded level again must yield the same string, which covers every field
        // not checked one by one below.
        Assert.Equal(saved, ConversionUtility.SerializeToString(loaded));
        Assert.Equal("Night \"Run\"", loaded.GetName());
        Assert.Equal(new[] { 40, 12 }, loaded.GetGridSize());
        ObstacleData first = loaded.GetObstacleData()[0];
        Assert.Equal(new Vector3(1.1f, 2.2f, 0f), first.GetPosition());
        // 0.9238795 is cos 22.5°, and it must come back exactly.
        Assert.Equal(0.9238795f, first.GetRotation().w);
        Assert.Equal(new List<int> { 1, 2 }, first.GetGroups());
        Assert.Equal(Trigger.TriggerType.Rotate, first.GetTriggerData().GetTriggerType());
        Assert.Equal(-2.75f, first.GetTriggerData().GetDistances()[1]);
        // A null trigger stays null rather than turning into an empty TriggerData.
        Assert.Null(loaded.GetObstacleData()[1].GetTriggerData());
        Assert.Equal(15, loaded.GetObstacleData()[1].GetOtherTeleporterID());
        Assert.Equal(1f / 3f, loaded.GetMusicLineData()[0].GetTimeSpawned());
        Assert.Equal(new Color(1f, 0.5f, 0f, 1f), loaded.GetMusicLineData()[0].GetParticleColor());
        Assert.Equal(123.456f, loaded.GetMusicLineMarkerPositions()[0][1]);
        Assert.True(loaded.GetServerFlag() && loaded.GetSpeedBoosterFixFlag() && !loaded.GetFeaturedFlag());
    }
}
