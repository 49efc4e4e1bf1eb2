// Playing a downloaded level (scene "PlayerLevel": DownloadedLevel builds and plays it), its results screen
// (DownloadedLevelCompleteScript: the records, and the way back to the level's profile) and the share rewards.
// The level comes from the server stand-in's sample data through the online menus, from the records an earlier
// download left, or is handed to the scene as LevelProfile.PlayDownloadedLevel hands it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests for playing downloaded levels. Each test gets a fresh engine, data directory and
/// PlayerPrefs from the GameTest constructor, drives the game through host command lines with Run,
/// and then inspects scene objects by name.
/// </summary>
public class DownloadedLevelTests : GameTest
{
    readonly ServerData sample = JsonSerializer.Deserialize<ServerData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-data.json")));
    GameServerStandIn server;

    public override void Dispose()
    {
        if (server != null) server.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        base.Dispose();
    }

    /// <summary>
    /// Reads the string a named Text object shows, such as progress, tries or profile texts.
    /// </summary>
    static string TextOf(string name) { return Find<Text>(name).text; }

    /// <summary>
    /// Uses overrideSprite rather than sprite, since that is where the background colour change
    /// shows.
    /// </summary>
    static string Shown(string name) { return Find<Image>(name).overrideSprite.name; }

    /// <summary>
    /// Sample level 7 (a bundled song) as downloaded level `id`, with three music lines made as the editor makes
    /// them: at 0, 2 and 4 s, each line's duration the time since the line before.
    /// </summary>
    LevelData QuickLevel(int id, bool featured, int rating)
    {
        // The stored LevelData is itself a serialized string, so each call deserializes a separate
        // copy that a test can change without touching the sample.
        LevelData level = sample.Levels[6].LevelData.DeserializeFromString<LevelData>();
        level.SetServerID(id);
        level.SetName("Quick Hop");
        level.SetFeaturedFlag(featured);
        level.SetRating(rating);
        // The sample's own lines are dropped. The loop adds i=0 at x 0, time 0, duration 0; i=1 at
        // x 10, time 2, duration 2; and i=2 at x 20, time 4, duration 2.
        level.GetMusicLineData().Clear();
        for (int i = 0; i < 3; i++)
            level.GetMusicLineData().Add(new MusicLineData(new Vector3(10f * i, 0f, 0f), i + 1, i + 1, 0, 0, 0, 0, 0, Color.white, false, 2f * i, i == 0 ? 0f : 2f));
        return level;
    }

    [Fact]
    public void ADownloadedLevelPlaysItsLinesAndTheEndOfTheLevelComesAfterTheLast()
    {
        File.Copy(Path.Combine(AppContext.BaseDirectory, "sample-data.json"), Path.Combine(dataDir, "server.json"));
        server = new GameServerStandIn(Path.Combine(dataDir, "server.json"));
        // The base constructor points this variable at a closed port, so the game only reaches a
        // server when a test sets it like this.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        // Level 6 has three lines, at 0, 5 and 10 s; its song comes from the server.
        Run("pref showprogressbar 1", "scene MainMenu", "frames 1", "call OnlineLevelsButton Press", "frames 1", "call SearchButton Press", "frames 2",
            "type SearchInput Extreme", "call SearchLevelsButton Press", "frames 2", "call ActionButton Press", "frames 1", "call ActionButton Press", "frames 3",
            "call PlayButton Press", "frames 62");

        Assert.Equal("PlayerLevel", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        AudioSource song = Find<AudioSource>("LevelMusic");
        Assert.Equal("Tasty Song 0-0", song.clip.name);
        Assert.True(song.isPlaying);
        DashPlayer player = Find<DashPlayer>("Player");
        Assert.Equal(DashPlayer.Vehicle.Board, player.vehicle);
        Assert.False(player.normalMode);
        // FindObjectsOfType promises no order, so the x positions are sorted before they are
        // compared.
        Assert.Equal(new[] { 0f, 10f, 20f }, UnityEngine.Object.FindObjectsOfType<MusicLine>().Select(l => l.transform.position.x).OrderBy(x => x));
        // Each line changes the background when the runner reaches it: red at the start, green
        // after 300 frames, blue after 600.
        Assert.Equal("RedBackground", Shown("Background"));

        Run("frames 300");
        Assert.Equal("GreenBackground", Shown("Background"));
        Assert.Equal("50%", TextOf("ProgressText"));
        // Halfway through, the level end has not been spawned yet; it only appears after the last
        // line.
        Assert.Null(GameObject.Find("LevelEnd(Clone)"));
        Run("frames 300");
        Assert.Equal("BlueBackground", Shown("Background"));
        Transform end = GameObject.Find("LevelEnd(Clone)").transform;
        // The end is placed between 5 and 10 units ahead of the runner once the last line has
        // passed.
        Assert.InRange(end.position.x - player.transform.position.x, 5f, 10f);
        Run("frames 60");
        Assert.Equal("100%", TextOf("ProgressText"));
        Assert.Null(GameObject.Find("AttemptsCanvas"));
        // After the end, the song has dropped below full volume.
        Assert.True(song.volume < 1f);
    }

    /// <summary>What LevelProfile.PlayDownloadedLevel leaves before it loads the level: the level and its song.</summary>
    void PlayLevel(LevelData level)
    {
        // A generated stereo clip of 60 s at 44100 Hz (60 * 44100 samples) stands in for the
        // level's song.
        ManagerBehaviour<LevelManager>.Instance.SetActiveDownloadedLevelData(level);
        ManagerBehaviour<LevelManager>.Instance.SetDownloadedLevelMusic(AudioClip.Create("Bundled Song 0", 60 * 44100, 2, 44100, false));
        // A single frame is enough for the scene to build the level, so the tests can inspect it
        // right away.
        Run("scene PlayerLevel", "frames 1");
    }

    [Fact]
    public void TheLevelIsBuiltWithItsVehicleSpikesFloorPatternAndPairedTeleporters()
    {
        LevelData level = QuickLevel(8, false, 1);
        // The vehicle, top spikes, ground and background design are set by text replacement. This
        // only works if each field is written exactly as "name":0; if a replace matches nothing,
        // the level keeps its defaults and the asserts below fail.
        string json = ConversionUtility.SerializeToString(level).Replace("\"vehicleID\":0", "\"vehicleID\":3").Replace("\"topSpikesDesignID\":0", "\"topSpikesDesignID\":1")
            .Replace("\"groundID\":0", "\"groundID\":2").Replace("\"whiteBGDesignID\":0", "\"whiteBGDesignID\":1");
        level = json.DeserializeFromString<LevelData>();
        // two portal pairs, the first with its entrance first, the second with its exit first; one pair near the start
        int[][] portals = { new[] { 10, 11, 1 }, new[] { 11, 10, 0 }, new[] { 21, 20, 0 }, new[] { 20, 21, 1 } };
        // The positions pair with the portal rows: IDs 10 and 11 stand at x 4 and 6, and IDs 21
        // and 20 at x 30 and 40. Each row holds the obstacle ID, the partner's ID and 1 for an
        // entrance.
        float[] xs = { 4f, 6f, 30f, 40f };
        for (int i = 0; i < portals.Length; i++)
            level.GetObstacleData().Add(new ObstacleData(new Vector3(xs[i], 5f, 0f), 1f, Quaternion.identity, Color.white, (int)ObstacleCategoryKey.PowerUps, 1,
                portals[i][0], new List<int>(), null, portals[i][1], portals[i][2] == 1, false));
        PlayLevel(level);

        Assert.Equal(DashPlayer.Vehicle.Flappy, Find<DashPlayer>("Player").vehicle);
        Assert.True(DashPlayer.flappyTeleport);
        Assert.False(DashPlayer.doubleJump);
        Assert.NotNull(GameObject.Find("NeonTopSpikes(Clone)"));
        Assert.Null(GameObject.Find("ClassicTopSpikes"));
        Assert.Equal("IceGround", Find<SpriteRenderer>("Floor").sprite.name);
        Assert.Equal("PatternStripes", Find<Image>("BackgroundPattern").sprite.name);
        // ToDictionary throws if two obstacles in the scene share an ID.
        Dictionary<int, Obstacle> byID = UnityEngine.Object.FindObjectsOfType<Obstacle>().ToDictionary(o => o.GetID());
        foreach (int[] portal in portals)
        {
            Teleporter teleporter = byID[portal[0]].GetTeleporter();
            // Pairing is checked by reference: a teleporter's other end must be the very instance
            // its partner holds.
            Assert.Same(byID[portal[1]].GetTeleporter(), teleporter.GetOtherTeleporter());
            Assert.Equal(portal[2] == 1 ? "TeleporterEntrance" : "TeleporterExit", teleporter.GetComponent<SpriteRenderer>().sprite.name);
        }
        // what stands past the fade-in area waits hidden
        Assert.Equal(1f, byID[10].GetAlpha());
        // ID 10 at x 4 lies inside the fade-in area and shows fully, while ID 20 at x 40 lies past
        // it and has alpha 0.
        Assert.Equal(0f, byID[20].GetAlpha());
    }

    [Fact]
    public void FinishingAFeaturedLevelRecordsItsResultAndBackReopensItsProfile()
    {
        // downloaded in an earlier run: the records it left
        PlayerPrefs.SetString("ServerLevelData", ConversionUtility.SerializeToString(new List<KeyValuePair<int, string>>
            { new KeyValuePair<int, string>(9, ConversionUtility.SerializeToString(QuickLevel(9, true, 5))) }));
        // Level starts at 30, so the 45 asserted below is this one completion adding 15.
        Run("pref Level 30", "scene MainMenu", "frames 1", "call OnlineLevelsButton Press", "frames 1", "call RecentlyDownloadedButton Press", "frames 2",
            "call ActionButton Press", "frames 2");
        // The profile shows 0% before the first play.
        Assert.Equal("0%", TextOf("ProfilePercentageText"));
        Run("call PlayButton Press", "frames 62");
        // lines at 0, 2 and 4 s; the runner reaches the end about 2 s later, the results show 3 s after that
        Run("frames 600");
        Assert.True(GameObject.Find("LevelComplete").activeSelf);
        Assert.Null(GameObject.Find("PracticeComplete"));
        Assert.Equal("By - bob", TextOf("CreatorText"));
        Assert.Equal("It only took: \n1 attempt(s)!", TextOf("TriesText"));
        Run("frames 400");
        Assert.Equal("Trophy1", Find<Image>("CompletionBadge").sprite.name);
        Assert.Equal("Trophy1", Find<Image>("FirstAttemptBadge").sprite.name);
        Assert.Equal("LockedTrophy", Find<Image>("PracticeBadge").sprite.name);

        // The completion is stored as exactly one record, level 9 at 100%.
        Assert.Equal(new KeyValuePair<int, int>(9, 100), PlayerPrefs.GetString("ServerLevelPercentages").DeserializeFromString<List<KeyValuePair<int, int>>>().Single());
        KeyValuePair<int, int[]> unlocks = PlayerPrefs.GetString("ServerLevelUnlocks").DeserializeFromString<List<KeyValuePair<int, int[]>>>().Single();
        // Only the first five unlock flags are checked.
        Assert.Equal(new[] { 0, 0, 1, 1, 0 }, unlocks.Value.Take(5));
        // a featured level's first completion: rating 5 adds 15 and counts a ghost level; two trophies
        Assert.Equal(45, PlayerPrefs.GetInt("Level"));
        Assert.Equal(1, PlayerPrefs.GetInt("GhostLevelsCompleted"));
        Assert.Equal(2, PlayerPrefs.GetInt("TrophiesObtained"));

        // Back leads to the recently-downloaded profile again, now showing the stored 100%.
        Run("call BackToProfileButton Press", "frames 3");
        Assert.NotNull(GameObject.Find("recentlydownloadedcanvas(Clone)"));
        Assert.Equal("Quick Hop", TextOf("ProfileLevelName"));
        Assert.Equal("100%", TextOf("ProfilePercentageText"));
    }

    [Fact]
    public void ASpikeKillsTheRunnerTheLevelReloadsAndAJumpClearsIt()
    {
        LevelData level = QuickLevel(8, false, 1);
        // a spike on the runner's path: it runs into it about 1.3 s after the start
        level.GetObstacleData().Add(new ObstacleData(new Vector3(7f, 1f, 0f), 1f, Quaternion.identity, Color.white, (int)ObstacleCategoryKey.Platforms, 2,
            1, new List<int>(), null, -1, false, false));
        PlayLevel(level);
        Run("frames 80");
        Assert.True(DashPlayer.isDead);
        // The runner died short of the spike's x.
        Assert.True(Find<DashPlayer>("Player").transform.position.x < 7f);
        Run("frames 60");
        Assert.False(DashPlayer.isDead);
        // 60 frames later the level has reloaded, and the load counter marks this as the second
        // try.
        Assert.Equal(2, TriesCounter.countLoads);

        // a board jump a second into the second try clears it
        Run("frames 60", "call Player PointerDown", "frames 1", "call Player PointerUp", "frames 1000");
        // The jump clears the spike, so the results count two attempts and leave the first-attempt
        // trophy locked.
        Assert.Equal("It only took: \n2 attempt(s)!", TextOf("TriesText"));
        Assert.Equal("Trophy1", Find<Image>("CompletionBadge").sprite.name);
        Assert.Equal("LockedTrophy", Find<Image>("FirstAttemptBadge").sprite.name);
    }

    [Fact]
    public void SharingGrantsEachRewardOnceAndRestartPlaysTheLevelAfresh()
    {
        List<string> opened = new List<string>();
        Action<string> record = opened.Add;
        // The handler is removed in finally so that a failing run leaves nothing attached to the
        // static event.
        Application.urlOpened += record;
        try
        {
            PlayLevel(QuickLevel(8, false, 1));
            // By 780 frames the results screen is showing, with its share buttons.
            Run("frames 780");
            // Each button is pressed twice. Every press opens its page, as the four URLs show, but
            // rewards come only from the first press.
            Run("call FacebookButton Press", "frames 15", "call FacebookButton Press", "call TwitterButton Press", "frames 15", "call TwitterButton Press", "frames 15");
        }
        finally { Application.urlOpened -= record; }

        Assert.Equal(new[] { "https://www.facebook.com/examplegamepage", "https://www.facebook.com/examplegamepage",
            "https://www.twitter.com/exampledeveloper", "https://www.twitter.com/exampledeveloper" }, opened);
        // The two rewards show as two unlock flags, a character count of 3 and one unlock object
        // per button, in the order they were pressed.
        Assert.Equal(3, PlayerPrefs.GetInt("CharactersUnlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("Unlock74"));
        Assert.Equal(1, PlayerPrefs.GetInt("Unlock28"));
        Transform screen = GameObject.Find("LevelEndCanvas").transform;
        Assert.Equal(new[] { "Unlock74(Clone)", "Unlock28(Clone)" }, screen.Cast<Transform>().Select(t => t.name).Where(n => n.StartsWith("Unlock")));
        bool achieved;
        SteamUserStats.GetAchievement("NEW_ACHIEVEMENT_1_8", out achieved);
        Assert.True(achieved);
        Assert.Contains("NEW_ACHIEVEMENT_1_8", File.ReadAllLines(Path.Combine(dataDir, "steam-achievements.txt")));

        // Restart reloads the level fresh: the load counter goes back to 1, the runner is near x 0
        // and practice is off.
        Run("call RestartButton Press", "frames 1");
        Assert.Null(GameObject.Find("LevelEnd(Clone)"));
        Assert.Equal(1, TriesCounter.countLoads);
        Assert.True(Find<DashPlayer>("Player").transform.position.x < 1f);
        Assert.False(DashPlayer.inPractice);
    }
}
