// The online level menus (search, featured, recently downloaded, level and mini profiles) against the
// server stand-in, started here on a free loopback port with the sample data and six more levels by dave
// (so that a quick search fills two pages, and a featured level comes before the spotlight one by ID).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test gets a fresh instance of this class, so the constructor builds and starts a new server
/// for every test and Dispose stops it; dataDir and the Run/Find helpers come from GameTest.
/// </summary>
public class OnlineLevelTests : GameTest
{
    /// <summary>
    /// The JSON file the running server was started from; ServerLevel reads it back to see counts
    /// the server has changed, such as downloads and likes.
    /// </summary>
    readonly string serverFile;
    /// <summary>
    /// An untouched copy of the sample data, kept apart from the extended copy the server gets;
    /// tests take users and level data from it.
    /// </summary>
    readonly ServerData sample;
    /// <summary>
    /// Replaced by StartServer, so tests that stop and restart the server leave Dispose with the
    /// current instance.
    /// </summary>
    GameServerStandIn server;

    public OnlineLevelTests()
    {
        sample = JsonSerializer.Deserialize<ServerData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-data.json")));
        // A second, separate deserialization, so adding dave's levels below changes only this copy
        // and never sample.
        ServerData data = JsonSerializer.Deserialize<ServerData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-data.json")));
        // The six extra levels get IDs 8 to 13, after the sample's levels. That makes thirteen
        // levels, which fill two quick search pages as 10 + 3. Only the last one, ID 13, is
        // featured. They reuse level 7's data and a bundled song name.
        for (int i = 1; i <= 6; i++)
        {
            data.Levels.Add(new LevelRecord
            {
                ID = 7 + i, Name = "Dave Track " + i, Username = "dave", Description = "A track by dave", Version = 1,
                SongName = "Bundled Song 0", LevelData = data.Levels[6].LevelData, CurrentlyFeatured = i == 6,
            });
        }
        // Written under dataDir, so the server reads this extended copy rather than the sample
        // file.
        serverFile = Path.Combine(dataDir, "server.json");
        File.WriteAllText(serverFile, JsonSerializer.Serialize(data));
        StartServer(serverFile);
    }

    /// <summary>
    /// The game locates the server through GAME_SERVER_URL. A restart can bind a different free
    /// port, so the variable is set again each time.
    /// </summary>
    void StartServer(string file)
    {
        server = new GameServerStandIn(file);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
    }

    /// <summary>
    /// Clears the URL after stopping the server, so later code doesn't keep pointing at a closed
    /// port; base cleanup runs last.
    /// </summary>
    public override void Dispose()
    {
        server.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        base.Dispose();
    }

    static string TextOf(string name) { return Find<Text>(name).text; }

    /// <summary>
    /// Enumerating a Transform yields only its direct children, in sibling order, so index 0 is the
    /// first row the list shows.
    /// </summary>
    static List<Transform> Rows(string list)
    {
        List<Transform> rows = new List<Transform>();
        foreach (Transform row in Commands.Find(list).transform) rows.Add(row);
        return rows;
    }

    static string Title(Transform row) { return row.Find("LevelTitle").GetComponent<Text>().text; }

    /// <summary>
    /// Fails the test right away if the button reports that the press didn't go through, for
    /// example when it is disabled.
    /// </summary>
    static void Press(Transform row, string button) { Assert.True(row.Find(button).GetComponent<Button>().Press()); }

    /// <summary>
    /// Rereads the file on every call, so it reflects the server's latest write; First throws if no
    /// level has that ID.
    /// </summary>
    JsonElement ServerLevel(int id)
    {
        return JsonDocument.Parse(File.ReadAllText(serverFile)).RootElement.GetProperty("Levels").EnumerateArray().First(l => l.GetProperty("ID").GetInt32() == id);
    }

    /// <summary>Scene 1, then the online hub and one of its menus.</summary>
    void OpenMenu(string button)
    {
        // The frames between steps let each menu finish instantiating before the next call looks
        // up a button inside it.
        Run("scene MainMenu", "frames 1", "call OnlineLevelsButton Press", "frames 1", "call " + button + " Press", "frames 2");
    }

    void SearchLevels(string term)
    {
        OpenMenu("SearchButton");
        Run("type SearchInput " + term, "call SearchLevelsButton Press", "frames 2");
    }

    /// <summary>Searches the level by name, downloads it from its row and opens its profile.</summary>
    Transform OpenDownloadedProfile(string name)
    {
        // The quoted name is expected to match exactly one row, and Single fails otherwise. The
        // first ActionButton press downloads the level, turning the icon to OpenIcon as the
        // download test checks. The second press opens the profile, and the two frames let it
        // load.
        SearchLevels("\"" + name + "\"");
        Transform row = Rows("ResultsList").Single();
        Press(row, "ActionButton");
        Press(row, "ActionButton");
        Run("frames 2");
        return row;
    }

    [Fact]
    public void ANameSearchWithFiltersListsJustTheMatchingLevels()
    {
        OpenMenu("SearchButton");
        // Only the HardButton and NormButton filters are switched on, and the typed "e!" is
        // expected to reach the field as "e".
        Run("type SearchInput e!", "call HardButton Press", "call NormButton Press", "call SearchLevelsButton Press", "frames 2");
        Assert.Equal("e", Find<SearchMainMenu>("searchcanvas(Clone)").searchInputField.text);
        Transform row = Rows("ResultsList").Single();
        Assert.Equal("Spike Garden", Title(row));
        Assert.Equal("alice", row.Find("CreatorButton/LevelCreator").GetComponent<Text>().text);
        Assert.Equal("HardFace", row.Find("LevelDifficulty").GetComponent<Image>().overrideSprite.name);
        Assert.Equal("1 / 1", TextOf("PageText"));
    }

    [Fact]
    public void QuickSearchShowsTenResultsAPageAndPagingWrapsAround()
    {
        OpenMenu("SearchButton");
        Run("call NewestLevelsButton Press", "frames 2");
        // Quick search orders by descending ID. With thirteen levels, page 1 holds IDs 13 down to
        // 4, which is why Dave Track 6 (ID 13) comes first.
        Assert.Equal(10, Rows("ResultsList").Count);
        Assert.Equal("Dave Track 6", Title(Rows("ResultsList")[0]));
        Assert.Equal("1 / 2", TextOf("PageText"));
        Run("call NextPageButton Press", "frames 1");
        // Page 2 holds the remaining IDs 3, 2 and 1.
        Assert.Equal(new[] { "Ghost Town", "Spike Garden", "Neon Run" }, Rows("ResultsList").Select(Title));
        Assert.Equal("2 / 2", TextOf("PageText"));
        // Pressing next on the last page wraps back to page 1, not past it.
        Run("call NextPageButton Press", "frames 1");
        Assert.Equal("1 / 2", TextOf("PageText"));
        Assert.Equal("Dave Track 6", Title(Rows("ResultsList")[0]));
    }

    [Fact]
    public void AUserSearchListsThePlayerWithTheirChoicesAndAnEmptyTermSendsNothing()
    {
        OpenMenu("SearchButton");
        // With an empty term nothing is sent, and the results panel stays hidden.
        Run("call SearchUsersButton Press", "frames 2");
        Assert.False(Commands.Find("searchcanvas(Clone)").transform.Find("SearchResults").gameObject.activeSelf);

        Run("type SearchInput carol", "call SearchUsersButton Press", "frames 2");
        Transform row = Rows("ResultsList").Single();
        Assert.Equal("carol", row.Find("UserName").GetComponent<Text>().text);
        Assert.Equal("Character5", row.Find("UserCharacter").GetComponent<Image>().overrideSprite.name);
        Assert.Equal("Board4", row.Find("UserBoard").GetComponent<Image>().overrideSprite.name);
        Assert.Equal("Jetpack2", row.Find("UserJetpack").GetComponent<Image>().overrideSprite.name);
        Assert.Equal(Color.white, row.Find("UserCharacterOutline").GetComponent<Image>().color);
        Press(row, "OpenProfileButton");
        Assert.Equal("carol", TextOf("MiniProfileUsername"));
    }

    [Fact]
    public void FeaturedShowsTheSpotlightLevelFirstAndPagesBothWays()
    {
        OpenMenu("FeaturedButton");
        Assert.Equal("Ghost Town", TextOf("ProfileLevelName"));
        Assert.Equal("Spotlight", TextOf("SpotlightBanner"));
        // The spotlight is shown first. Right goes to Dave Track 6, the first left returns to
        // Ghost Town, and the second left reaches Spike Garden before it.
        Run("call RightArrow Press", "frames 2");
        Assert.Equal("Dave Track 6", TextOf("ProfileLevelName"));
        Run("call LeftArrow Press", "frames 2", "call LeftArrow Press", "frames 2");
        Assert.Equal("Spike Garden", TextOf("ProfileLevelName"));
        Assert.Null(GameObject.Find("ComingSoon"));
    }

    [Fact]
    public void AFreshVisitToFeaturedShowsTheFeaturedLevelsAfterAPlayersLevelWasLeftOpen()
    {
        OpenMenu("FeaturedButton");
        // Opens the spotlight level's creator and their level list, then downloads and opens their
        // first level. This leaves a player's level as the open profile before Featured is visited
        // again.
        Run("call ProfileCreatorButton Press", "frames 2", "call UserLevelsButton Press", "frames 2");
        Transform first = Rows("UserLevelsGrid")[0];
        Press(first, "ActionButton");
        Press(first, "ActionButton");
        Run("frames 2", "call MenuBackButton Press", "frames 1", "call FeaturedButton Press", "frames 2");
        Assert.Equal("Ghost Town", TextOf("ProfileLevelName"));
        Assert.Equal("Spotlight", TextOf("SpotlightBanner"));
    }

    [Fact]
    public void FeaturedSaysComingSoonWhenNothingIsFeatured()
    {
        // The server is restarted on data that sets only the sample's users and no levels, so
        // nothing can be featured.
        server.Dispose();
        string empty = Path.Combine(dataDir, "empty.json");
        File.WriteAllText(empty, JsonSerializer.Serialize(new ServerData { Users = sample.Users }));
        StartServer(empty);
        OpenMenu("FeaturedButton");
        Assert.Equal("Coming soon", TextOf("ComingSoonText"));
        // With nothing to page through, the arrows aren't shown.
        Assert.Null(GameObject.Find("Arrows"));
    }

    [Fact]
    public void ADownloadedLevelIsRecordedAndListedInRecentlyDownloaded()
    {
        SearchLevels("Neon");
        Transform row = Rows("ResultsList").Single();
        Press(row, "ActionButton");
        // After the download the same button turns into the open action.
        Assert.Equal("OpenIcon", row.Find("ActionButton").GetComponent<Image>().overrideSprite.name);
        // Neon Run's server download count goes from 120 to 121.
        Assert.Equal(121, ServerLevel(1).GetProperty("Downloads").GetInt32());
        // The local store holds exactly one pair: the server ID and the serialized LevelData,
        // whose creator is read back to check it.
        KeyValuePair<int, string> record = PlayerPrefs.GetString("ServerLevelData").DeserializeFromString<List<KeyValuePair<int, string>>>().Single();
        Assert.Equal(1, record.Key);
        Assert.Equal("alice", record.Value.DeserializeFromString<LevelData>().GetUsername());

        // The back buttons lead to the hub, whose Recently Downloaded menu is read from local
        // storage.
        Run("call ResultsBackButton Press", "call MenuBackButton Press", "frames 1", "call RecentlyDownloadedButton Press", "frames 2");
        Assert.Equal("Neon Run", Title(Rows("LevelGrid").Single()));
    }

    [Fact]
    public void RecentlyDownloadedShowsTheNewestTenDownloadsWithoutTheServer()
    {
        // The server is stopped first, to show that this menu and the profile need only local
        // data.
        server.Dispose();
        // Level 7's song is one of the bundled ones, so its profile needs no server either.
        LevelData level = sample.Levels[6].LevelData.DeserializeFromString<LevelData>();
        List<KeyValuePair<int, string>> records = new List<KeyValuePair<int, string>>();
        // The same LevelData object is renamed and re-IDed on each pass, and each serialization
        // captures its state at that moment, giving twelve distinct records for IDs 1 to 12.
        for (int id = 1; id <= 12; id++)
        {
            level.SetName("Level " + id);
            level.SetServerID(id);
            records.Add(new KeyValuePair<int, string>(id, ConversionUtility.SerializeToString(level)));
        }
        PlayerPrefs.SetString("ServerLevelData", ConversionUtility.SerializeToString(records));
        OpenMenu("RecentlyDownloadedButton");
        // Only the last ten appended records, IDs 3 to 12, are listed, newest first: Level 12 down
        // to Level 3.
        Assert.Equal(Enumerable.Range(3, 10).Reverse().Select(id => "Level " + id), Rows("LevelGrid").Select(Title));
        // The record is already local, so one press opens the profile without a download.
        Press(Rows("LevelGrid")[0], "ActionButton");
        Run("frames 2");
        Assert.Equal("Level 12", TextOf("ProfileLevelName"));
    }

    [Fact]
    public void AFailedDownloadShowsTheNoServerConnectionDialog()
    {
        SearchLevels("Neon");
        // The server stops after the results are listed, so the download request fails.
        server.Dispose();
        Press(Rows("ResultsList").Single(), "ActionButton");
        Run("frames 1");
        Assert.Equal(StatusMessages.NoServerConnectionFunc(), TextOf("Notification"));
        // A failed download stores nothing, so the stored list reads back as null, and the row
        // keeps its download icon.
        Assert.Null(PlayerPrefs.GetString("ServerLevelData").DeserializeFromString<List<KeyValuePair<int, string>>>());
        Assert.Equal("DownloadIcon", Rows("ResultsList").Single().Find("ActionButton").GetComponent<Image>().overrideSprite.name);
    }

    [Fact]
    public void TheProfileShowsTheLevelsRecordsAndLoadsItsSongFromTheServer()
    {
        // Stores level 1 as already downloaded, together with its unlock flags and a 40% best, so
        // one press on its row opens the profile.
        PlayerPrefs.SetString("ServerLevelData", ConversionUtility.SerializeToString(new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(1, sample.Levels[0].LevelData) }));
        PlayerPrefs.SetString("ServerLevelUnlocks", ConversionUtility.SerializeToString(new List<KeyValuePair<int, int[]>> { new KeyValuePair<int, int[]>(1, new[] { 1, 0, 1, 0, 0, 1, 1 }) }));
        PlayerPrefs.SetString("ServerLevelPercentages", ConversionUtility.SerializeToString(new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(1, 40) }));
        SearchLevels("Neon");
        Press(Rows("ResultsList").Single(), "ActionButton");
        Run("frames 2");
        Assert.Equal("Neon Run", TextOf("ProfileLevelName"));
        Assert.Equal("By: alice", TextOf("ProfileCreator"));
        Assert.Equal("Short", TextOf("ProfileLength"));
        Assert.Equal("ID: 1", TextOf("ProfileLevelID"));
        Assert.Equal("40%", TextOf("ProfilePercentageText"));
        Assert.Equal("UnlockedSecretKey", Find<Image>("SecretKey").overrideSprite.name);
        Assert.Equal("LockedKey", Find<Image>("DemonKey").overrideSprite.name);
        Assert.Equal("Trophy2", Find<Image>("CompletionTrophy").overrideSprite.name);
        // Neon Run's song isn't one of the bundled ones, so the clip has to come from the server.
        // A positive length shows that audio was actually loaded.
        AudioClip song = ManagerBehaviour<LevelManager>.Instance.GetDownloadedLevelMusic();
        Assert.Equal("Argofox Song 0", song.name);
        Assert.True(song.length > 0f);
        Assert.True(Find<Button>("PlayButton").interactable);
    }

    [Fact]
    public void LoveRaisesTheServersCountOnceAndRefreshShowsTheServersCounts()
    {
        Transform row = OpenDownloadedProfile("Neon Run");
        // The row still shows the count from the search, from before this test's own download.
        Assert.Equal("120", row.Find("LevelDownloads").GetComponent<Text>().text);
        Run("call LoveButton Press", "frames 2");
        Assert.Equal("41", TextOf("ProfileLoves"));
        Assert.False(Find<Button>("LoveButton").interactable);
        // Calling LoveLevel directly, past the disabled button, must not raise the server's count
        // a second time; it stays at 41.
        Run("call LevelProfile LoveLevel", "frames 2");
        Assert.Equal(41, ServerLevel(1).GetProperty("Likes").GetInt32());

        // The refresh pulls the server's counts into the row: 121 includes this test's download,
        // and 41 the love.
        Run("call RefreshButton Press", "frames 2");
        Assert.Equal("121", row.Find("LevelDownloads").GetComponent<Text>().text);
        Assert.Equal("41", row.Find("LevelLoves").GetComponent<Text>().text);
        Assert.Equal("Neon Run", TextOf("ProfileLevelName"));
    }

    [Fact]
    public void TheCreatorsMiniProfileShowsTheirStatsAndListsTheirLevels()
    {
        OpenDownloadedProfile("Neon Run");
        Run("call ProfileCreatorButton Press", "frames 2");
        Assert.Equal("alice", TextOf("MiniProfileUsername"));
        Assert.Equal("1200", TextOf("MiniProfileEXP"));
        Assert.Equal("Character2", Find<Image>("MiniProfileCharacter").overrideSprite.name);
        Assert.Equal("Spaceship2", Find<Image>("MiniProfileSpaceship").overrideSprite.name);
        Assert.True(Find<Button>("TwitchButton").interactable);
        Assert.False(Find<Button>("InstagramButton").interactable);
        Run("call UserLevelsButton Press", "frames 2");
        // Only alice's two levels are listed, with the higher ID first.
        Assert.Equal(new[] { "Spike Garden", "Neon Run" }, Rows("UserLevelsGrid").Select(Title));
        Assert.Equal("1 / 1", TextOf("UserLevelsPage"));

        Transform spike = Rows("UserLevelsGrid")[0];
        Press(spike, "ActionButton");
        Press(spike, "ActionButton");
        Run("frames 2");
        Assert.Equal("Spike Garden", TextOf("ProfileLevelName"));
        // Opening a profile from a player's level list sets this flag and loads the level into the
        // other-downloaded slot, not the main one.
        Assert.True(ManagerBehaviour<GameManager>.Instance.GetProfileFromUserLevelsFlag());
        Assert.Equal("Spike Garden", ManagerBehaviour<LevelManager>.Instance.GetActiveOtherDownloadedLevelData().GetName());
        Run("call LoveButton Press", "frames 2");
        // The love updates the level list's row at once, without a refresh.
        Assert.Equal("26", spike.Find("LevelLoves").GetComponent<Text>().text);
    }

    [Fact]
    public void APlayersLevelListPagesByTheMiniProfilesPageSize()
    {
        OpenDownloadedProfile("Neon Run");
        Run("call ProfileCreatorButton Press", "frames 2");
        // Set before the level list is built, which shows that the page size is read when the list
        // is filled; two levels at one per page give two pages.
        Find<MiniProfile>("MiniProfile").numResultsPerPage = 1;
        Run("call UserLevelsButton Press", "frames 2");
        Assert.Equal(new[] { "Spike Garden" }, Rows("UserLevelsGrid").Select(Title));
        Assert.Equal("1 / 2", TextOf("UserLevelsPage"));
        Run("call UserLevelsNextPage Press", "frames 1");
        Assert.Equal(new[] { "Neon Run" }, Rows("UserLevelsGrid").Select(Title));
        Assert.Equal("2 / 2", TextOf("UserLevelsPage"));
    }

    [Fact]
    public void AfterARefreshTheRowOpensItsProfileWithTheServersNewDifficulty()
    {
        Transform row = OpenDownloadedProfile("Neon Run");
        // The server is stopped while its file is edited and then restarted, so it serves Neon Run
        // with rating 3.
        server.Dispose();
        JsonNode data = JsonNode.Parse(File.ReadAllText(serverFile));
        data["Levels"].AsArray().First(l => (int)l["ID"] == 1)["Rating"] = 3;
        File.WriteAllText(serverFile, data.ToJsonString());
        StartServer(serverFile);
        Run("call RefreshButton Press", "frames 2");
        // The test expects rating 3 to show as the very hard face after the refresh.
        Assert.Equal("VeryHardFace", row.Find("LevelDifficulty").GetComponent<Image>().overrideSprite.name);

        Run("call ProfileBackButton Press");
        // Reopening the profile from the row shows that the refresh also updated the stored level
        // data, not just the row's icon.
        Press(row, "ActionButton");
        Run("frames 2");
        Assert.NotNull(GameObject.Find("VeryHardIcon"));
        Assert.Equal(3, ManagerBehaviour<LevelManager>.Instance.GetActiveDownloadedLevelData().GetRating());
    }

    [Fact]
    public void ComingBackFromPlayingReopensTheProfileAndBackButtonsLeadToTheHub()
    {
        OpenDownloadedProfile("Neon Run");
        Run("call PlayButton Press", "frames 1");
        // What the results screen's "back to profile" does (DownloadedLevelCompleteScript.BackToProfileButton).
        ManagerBehaviour<GameManager>.Instance.SetLevelProfileReturnFlag(true);
        Run("scene 1", "frames 2");
        Assert.NotNull(GameObject.Find("searchcanvas(Clone)"));
        Assert.Equal("Neon Run", TextOf("ProfileLevelName"));
        // Reopening the profile consumes the return flag, so a later visit to scene 1 doesn't
        // reopen it again.
        Assert.False(ManagerBehaviour<GameManager>.Instance.GetLevelProfileReturnFlag());

        // Back from the restored profile goes to the results list, and two more backs close the
        // search canvas and return to the hub.
        Run("call ProfileBackButton Press");
        Assert.Equal("Neon Run", Title(Rows("ResultsList").Single()));
        Run("call ResultsBackButton Press", "call MenuBackButton Press", "frames 1");
        Assert.Null(GameObject.Find("searchcanvas(Clone)"));
        Assert.NotNull(GameObject.Find("leveleditormainmenu(Clone)"));
    }
    /// <summary>
    /// Playing a level opened from a player's level list and returning should bring back both that
    /// profile and the list underneath it.
    /// </summary>
    [Fact]
    public void ComingBackFromAPlayersLevelReopensItOverTheirLevelList()
    {
        OpenDownloadedProfile("Neon Run");
        Run("call ProfileCreatorButton Press", "frames 2", "call UserLevelsButton Press", "frames 2");
        Transform spike = Rows("UserLevelsGrid")[0];
        Press(spike, "ActionButton");
        Press(spike, "ActionButton");
        Run("frames 2", "call PlayButton Press", "frames 1");
        ManagerBehaviour<GameManager>.Instance.SetLevelProfileReturnFlag(true);
        Run("scene 1", "frames 2");
        Assert.Equal("Spike Garden", TextOf("ProfileLevelName"));
        // This flag records that the level played came from another player's list, not from the
        // search results.
        Assert.True(ManagerBehaviour<LevelManager>.Instance.GetPlayingOtherUserLevelFlag());

        // Back from the profile closes it and leaves the player's level list showing with both of
        // their levels.
        Run("call ProfileBackButton Press");
        Assert.Equal(new[] { "Spike Garden", "Neon Run" }, Rows("UserLevelsGrid").Select(Title));
        Assert.Null(GameObject.Find("LevelProfile"));
    }
}
