// Verifying and submitting a level to the game's server (the stand-in, started here on a free loopback
// port with a fresh data file), and the refusals before it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ServerTests : GameTest
{
    readonly string serverFile;
    GameServerStandIn server;

    public ServerTests()
    {
        // Each test gets its own server on a fresh data file under dataDir, because xUnit builds a
        // new class instance, and so runs this constructor, for every test; alice is its only
        // user, which is why sign-in reports ID 1.
        serverFile = Path.Combine(dataDir, "server.json");
        server = new GameServerStandIn(serverFile);
        server.AddUser("alice", "secret");
        // The game reads its server address from this variable, so it must be set before any
        // sign-in or submission.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
    }

    public override void Dispose()
    {
        server.Dispose();
        // The variable and reachability are put back because tests change them, and loading the
        // main menu leaves the editor before the base class cleans up.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Run("scene NewMainMenu", "frames 1");
        base.Dispose();
    }

    static string Notification { get { return Find<Text>("Notification").text; } }

    /// <summary>Creates and saves level 1, then gives its save three music lines, as a line-generation pass would have left it.
    /// The keys start on the bottom row, on the playtest player's run; a designer may drag them up one row off it.</summary>
    void SaveLevelWithLines(string name, bool keysOnThePath = true)
    {
        Run("scene \"Level Editor\"", "frames 2", "call NewLevelButton Press", "type NameField " + name, "call Song1 Press", "call CreateButton Press", "frames 3",
            "call EditModeButton Press", "frames 1");
        // With keys on the path nothing is dragged; otherwise each obstacle of the newly created
        // level is moved, using the editor's own drag input.
        foreach (Obstacle key in keysOnThePath ? new Obstacle[0] : ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel().GetLevelObstacles().ToArray())
        {
            // The target is worked out in world space and only then turned into screen
            // coordinates, so the move is 0.76 world units whatever the camera zoom.
            string from = At(key.transform.position), to = At(key.transform.position + new Vector3(0f, 0.76f, 0f));
            // The click selects the obstacle and the two holds and the release drag it, with a
            // frame after each step so every input is handled on its own frame.
            Run("click " + from, "frames 2", "hold " + from, "frames 1", "hold " + to, "frames 1", "release", "frames 1");
        }
        Run("call SaveMenuButton Press", "call SaveButton Press", "frames 1", "call AcknowledgeButton Press", "frames 1");
        // The lines are added to the stored save after the editor has saved, so the editor only
        // sees them when the level is next opened in Verify.
        LevelData saved = PlayerPrefs.GetString("LevelData1").DeserializeFromString<LevelData>();
        for (int i = 0; i < 3; i++)
        {
            float time = i * 2f;
            // For i = 0, 1, 2 this gives times 0, 2 and 4 and x positions 0, 10 and 20, numbers 1
            // to 3, and a last argument of 0 for the first line and 2 for the others.
            saved.GetMusicLineData().Add(new MusicLineData(new Vector3(5f * time, 0f, 0f), i + 1, 0, 0, 0, 0, 0, 0, Color.white, false, time, i == 0 ? 0f : 2f));
            saved.GetMusicLineMarkerPositions().Add(new[] { 5f * time, 0f, 0f });
        }
        PlayerPrefs.SetString("LevelData1", ConversionUtility.SerializeToString(saved));
    }

    /// <summary>Opens level 1 and confirms the verification prompt: the player runs the level from the first line to the goal.</summary>
    void Verify()
    {
        // This reopens the saved level from its list entry, so the lines added by
        // SaveLevelWithLines are loaded before Submit is pressed.
        Run("scene \"Level Editor\"", "frames 2", "call \"SavedLevel(Clone)\" Press", "call OpenButton Press", "frames 3",
            "call SaveMenuButton Press", "call SubmitButton Press", "frames 1");
        Assert.Equal(StatusMessages.LevelVerificationFunc(), Notification);
        // Four hundred frames give the run time to end, either at the goal or with a prompt.
        Run("call ConfirmButton Press", "frames 400");
    }

    /// <summary>Verifies level 1, collecting both keys on the way, and submits it.</summary>
    void VerifyAndSubmit()
    {
        Verify();
        // The submission prompt appears only after a run that counts as verified.
        Assert.Equal(StatusMessages.SubmissionConfirmationFunc(), Notification);
        Run("call ConfirmButton Press", "frames 3");
    }

    static string At(Vector3 world)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        // The invariant culture keeps '.' as the decimal point in every locale, so 412.5 becomes
        // "412.5" rather than "412,5" in the click and hold commands.
        return p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
    }

    static JsonElement ServerLevels(string file)
    {
        // The file is read again on every call, so the result shows the server's latest write.
        return JsonDocument.Parse(File.ReadAllText(file)).RootElement.GetProperty("Levels");
    }

    [Fact]
    public void AVerifiedLevelIsStoredOnTheServerThenUpdatedUnderItsID()
    {
        SaveLevelWithLines("Canyon");
        Assert.Equal("Signed in as alice (ID 1)", Run("login alice secret").Trim());

        VerifyAndSubmit();
        Assert.Equal(StatusMessages.SuccessfulLevelSubmissionFunc(), Notification);
        JsonElement stored = Assert.Single(ServerLevels(serverFile).EnumerateArray());
        // The first submission gets ID 1, and the local save then records the server flag and that
        // same ID.
        Assert.Equal(1, stored.GetProperty("ID").GetInt32());
        Assert.Equal("Canyon", stored.GetProperty("Name").GetString());
        Assert.Equal("alice", stored.GetProperty("Username").GetString());
        Assert.Equal(3, stored.GetProperty("LevelData").GetString().DeserializeFromString<LevelData>().GetMusicLineData().Count);
        LevelData local = PlayerPrefs.GetString("LevelData1").DeserializeFromString<LevelData>();
        Assert.True(local.GetServerFlag());
        Assert.Equal(1, local.GetServerID());

        VerifyAndSubmit();
        // A second submission of the same save still leaves one entry, with the same ID and
        // Version 2, so it is stored as an update.
        stored = Assert.Single(ServerLevels(serverFile).EnumerateArray());
        Assert.Equal(1, stored.GetProperty("ID").GetInt32());
        Assert.Equal(2, stored.GetProperty("Version").GetInt32());

        // Once the server is shut down the run still verifies, but submitting reports that there
        // is no connection.
        server.Dispose();
        VerifyAndSubmit();
        Assert.Equal(StatusMessages.NoServerConnectionFunc(), Notification);
    }

    [Fact]
    public void ARunThatMissesTheKeysAsksForThemAndRunsAgain()
    {
        SaveLevelWithLines("Canyon", false);
        Run("login alice secret");
        Verify();
        // With the keys dragged off the runner's row, the run reaches the goal without them.
        Assert.Equal(StatusMessages.KeyCollectionRequiredFunc(), Notification);
        Run("call AcknowledgeButton Press", "frames 30");
        Assert.True(ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel().IsPlaytesting);
        // Acknowledging restarts the playtest, and the stop button ends it without leaving the
        // dialog scene open or storing anything.
        Run("call VerificationStopButton Press", "frames 1");
        Assert.False(SceneManager.GetSceneByName("DialogBox").isLoaded);
        Assert.Empty(ServerLevels(serverFile).EnumerateArray());
    }

    [Fact]
    public void AVerificationRunThatDiesStartsAgainAndOnlyARunToTheGoalIsAccepted()
    {
        SaveLevelWithLines("Canyon");
        // a spike on the bottom row, 8 units on: the runner meets it 1.5 s into the run
        LevelData saved = PlayerPrefs.GetString("LevelData1").DeserializeFromString<LevelData>();
        // Only the position matters to this test; the spike goes into the save before the level is
        // opened, so the first verification run meets it.
        saved.GetObstacleData().Add(new ObstacleData(new Vector3(7.98f, 0.38f, 0f), 1f, Quaternion.identity, Color.white, (int)ObstacleCategoryKey.Platforms, 2,
            3, new System.Collections.Generic.List<int>(), null, -1, false, false));
        PlayerPrefs.SetString("LevelData1", ConversionUtility.SerializeToString(saved));
        Run("login alice secret");
        Run("scene \"Level Editor\"", "frames 2", "call \"SavedLevel(Clone)\" Press", "call OpenButton Press", "frames 3",
            "call SaveMenuButton Press", "call SubmitButton Press", "frames 1", "call ConfirmButton Press", "frames 95");
        Transform player = GameObject.Find("EditorPlayer").transform;
        Assert.True(DashPlayer.isDead);
        // While the player is dead the stop button cannot be used.
        Assert.False(GameObject.Find("VerificationStopButton").GetComponent<CanvasGroup>().interactable);

        // the run starts again from the first line, still verifying
        Run("frames 60");
        Assert.False(DashPlayer.isDead);
        // An x below 1 means the runner is back near the first line, which starts at x 0.
        Assert.True(player.position.x < 1f);
        Assert.False(SceneManager.GetSceneByName("DialogBox").isLoaded);
        Assert.True(ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel().IsPlaytesting);

        // a jump a second and a quarter in clears the spike; the run reaches the goal and the level may be submitted
        Run("frames 75", "call EditorPlayer PointerDown", "frames 1", "call EditorPlayer PointerUp", "frames 400");
        Assert.Equal(StatusMessages.SubmissionConfirmationFunc(), Notification);
    }

    [Fact]
    public void TheVerificationPromptRefusesWithoutAccountConnectionNameOrLines()
    {
        // Song0 with no added lines makes a level that can only fail the last check, and the
        // checks below are met one by one in order: account, connection, name, lines.
        Run("scene \"Level Editor\"", "frames 2", "call NewLevelButton Press", "type NameField Plain", "call Song0 Press", "call CreateButton Press", "frames 3",
            "call SaveMenuButton Press", "call SubmitButton Press", "frames 1");
        Assert.Equal(StatusMessages.AccountRequiredFunc(), Notification);
        // A wrong password leaves the player signed out, so Submit is refused again for the same
        // reason.
        Assert.StartsWith("Sign-in failed", Run("call AcknowledgeButton Press", "frames 1", "login alice wrong"));
        Run("call SubmitButton Press", "frames 1");
        Assert.Equal(StatusMessages.AccountRequiredFunc(), Notification);

        Run("call AcknowledgeButton Press", "frames 1", "login alice secret");
        // Carrier data counts as no connection even though the server is reachable.
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Run("call SubmitButton Press", "frames 1");
        Assert.Equal(StatusMessages.NoServerConnectionFunc(), Notification);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Run("call AcknowledgeButton Press", "frames 1", "type NameField \"\"", "call SubmitButton Press", "frames 1");
        Assert.Equal(StatusMessages.NameRequiredFunc(), Notification);

        Run("call AcknowledgeButton Press", "frames 1", "type NameField Plain", "call SubmitButton Press", "frames 1");
        Assert.Equal(StatusMessages.LinesRequiredFunc(), Notification);
        // No refusal sends anything to the server.
        Assert.Empty(ServerLevels(serverFile).EnumerateArray());
    }
}
