// The online level menus, opened from Resources into scene 1 ("MainMenu"): "leveleditormainmenu" (the hub
// that leads to the three others), "searchcanvas" (SearchMainMenu: level and user search), "featuredcanvas"
// (FeaturedMainMenu: one LevelProfile a page, the spotlight page first) and "recentlydownloadedcanvas"
// (RecentlyDownloadedMainMenu). Each of the three has its level profile (LevelProfile), which is also the
// profile of a level opened from a player's level list, and a player's mini profile (MiniProfile); the level
// and user result rows are prefabs. Art is blank, named after what it shows ("Character5", "HardFace").
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class GameHost
{
    /// <summary>
    /// The order of these seven names is shared by every per-difficulty list built here: the search
    /// toggles, the search highlights, the profile's icons and DifficultySprites all index by it,
    /// so index 2 is always "Hard" and its sprite "HardFace". Adding or reordering a name shifts
    /// every one of those lists together, and it must be matched in the toggle array of
    /// SearchCanvas.
    /// </summary>
    static readonly string[] DifficultyNames = { "Easy", "Normal", "Hard", "VeryHard", "EasyGhost", "MediumGhost", "ExtremeGhost" };
    /// <summary>
    /// Matched by position with the four length toggles in SearchCanvas, so index 0 is "Mini",
    /// which wires "MiniButton" to MiniSelected.
    /// </summary>
    static readonly string[] LengthNames = { "Mini", "Short", "Norm", "Long" };
    /// <summary>
    /// The number of sprites each cosmetic list loads: Arts(name, 8) loads name0 to name7, so
    /// "Character" gives "Character0" up to "Character7". OutlineColors also lists eight colors.
    /// </summary>
    const int CosmeticChoices = 8;

    /// <summary>
    /// Registers the four online menus under the same strings that the switch buttons pass to
    /// MenuSwitch.open, which it then loads from Resources.
    /// </summary>
    static void RegisterOnlineLevels()
    {
        Engine.RegisterPrefab("leveleditormainmenu", LevelEditorMainMenu);
        Engine.RegisterPrefab("searchcanvas", SearchCanvas);
        Engine.RegisterPrefab("featuredcanvas", FeaturedCanvas);
        Engine.RegisterPrefab("recentlydownloadedcanvas", RecentlyDownloadedCanvas);
    }

    /// <summary>A button's call with an argument as a scene keeps it: a method of a component of the same
    /// prefab, so that each copy of the prefab calls its own copy.</summary>
    public class ButtonCall : MonoBehaviour
    {
        /// <summary>
        /// The component whose method is called. CallButton always sets it to a menu or mini
        /// profile built in the same prefab as the button.
        /// </summary>
        public MonoBehaviour target;
        public string method;
        public int argument;

        /// <summary>
        /// Hands the stored target, method name and argument to Engine.Invoke at click time, so one
        /// method such as GoToResultsPage can serve several buttons that differ only by the
        /// argument.
        /// </summary>
        public void Call() { Engine.Invoke(target, method, argument); }
    }

    /// <summary>The online hub's buttons (the hub's own script is not among the game's sources): close the
    /// canvas they are on and open another from Resources where the menus put theirs.</summary>
    public class MenuSwitch : MonoBehaviour
    {
        /// <summary>
        /// The canvas this button sits on. Because the button is a child of it, destroying it also
        /// removes the button.
        /// </summary>
        public GameObject canvas;
        public string open;

        /// <summary>
        /// Destroy only takes effect at the end of the frame, so the Instantiate call after it
        /// still runs in the same click. Every menu opens at the fixed point (0, 1.1, -3.9) with no
        /// rotation. If no resource has the name in open, Load returns null and Instantiate throws,
        /// after the old canvas has already been scheduled for destruction.
        /// </summary>
        public void Switch()
        {
            Destroy(canvas);
            Instantiate(Resources.Load<GameObject>(open), new Vector3(0f, 1.1f, -3.9f), Quaternion.identity);
        }
    }

    /// <summary>
    /// Builds a button whose click listener is a ButtonCall kept on the button's own object. The
    /// listener is added only after the three fields are set.
    /// </summary>
    static Button CallButton(string name, Transform parent, MonoBehaviour target, string method, int argument)
    {
        Button button = Button(name, parent, null);
        ButtonCall call = button.gameObject.AddComponent<ButtonCall>();
        call.target = target;
        call.method = method;
        call.argument = argument;
        button.onClick.AddListener(call.Call);
        return button;
    }

    /// <summary>
    /// The button's click destroys the canvas and opens the canvas named open. The canvas is passed
    /// as a GameObject rather than as its transform because MenuSwitch needs it to destroy.
    /// </summary>
    public static Button SwitchButton(string name, GameObject canvas, string open)
    {
        Button button = Button(name, canvas.transform, null);
        MenuSwitch menuSwitch = button.gameObject.AddComponent<MenuSwitch>();
        menuSwitch.canvas = canvas;
        menuSwitch.open = open;
        button.onClick.AddListener(menuSwitch.Switch);
        return button;
    }

    /// <summary>
    /// Creates the object and then deactivates it, so it starts hidden along with any children
    /// added to it later, until some script activates it.
    /// </summary>
    static GameObject Hidden(string name, Transform parent)
    {
        GameObject go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Resources.Load gives null for a missing name, so a misspelled art name leaves the field
    /// empty without raising an error.
    /// </summary>
    static Sprite Art(string name) { return Resources.Load<Sprite>(name); }

    /// <summary>
    /// Loads count sprites named name followed by 0, 1, 2 and so on, kept in that order, so array
    /// index n is choice n.
    /// </summary>
    static Sprite[] Arts(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => Art(name + i)).ToArray();
    }

    /// <summary>
    /// Seven sprites, "EasyFace" to "ExtremeGhostFace", in DifficultyNames order.
    /// </summary>
    static List<Sprite> DifficultySprites() { return DifficultyNames.Select(n => Art(n + "Face")).ToList(); }

    /// <summary>An image showing one cosmetic choice, with its list of sprites.</summary>
    static T Choice<T>(string name, Transform parent, string field, string art) where T : MonoBehaviour
    {
        // The T component is added to an object that already has an Image. This is why callers can
        // use GetComponent<Image>() on the returned component to reach the image that shows the
        // choice.
        T pref = Obj(name, parent, typeof(Image)).AddComponent<T>();
        Set(pref, field, Arts(art, CosmeticChoices));
        return pref;
    }

    static void OutlineColors(GameObject go)
    {
        // Eight colors, the same count as CosmeticChoices, in this order: white, black, red,
        // green, blue, yellow, cyan, magenta.
        Set(go.AddComponent<OutlineColorImageNumber>(), "colors", new[]
        {
            new Color(1f, 1f, 1f, 1f), new Color(0f, 0f, 0f, 1f), new Color(1f, 0f, 0f, 1f), new Color(0f, 1f, 0f, 1f),
            new Color(0f, 0f, 1f, 1f), new Color(1f, 1f, 0f, 1f), new Color(0f, 1f, 1f, 1f), new Color(1f, 0f, 1f, 1f),
        });
    }

    // ---------- the hub ----------
    static GameObject LevelEditorMainMenu()
    {
        // The hub's four buttons each destroy the hub and open the named canvas.
        // "mainlandscapecanvas" leads back to the plain canvas registered in MainMenu.cs.
        GameObject menu = Obj("leveleditormainmenu", null, typeof(Canvas));
        Label("Title", menu.transform, "Online Levels");
        SwitchButton("FeaturedButton", menu, "featuredcanvas");
        SwitchButton("SearchButton", menu, "searchcanvas");
        SwitchButton("RecentlyDownloadedButton", menu, "recentlydownloadedcanvas");
        SwitchButton("MainMenuButton", menu, "mainlandscapecanvas");
        return menu;
    }

    // ---------- result rows ----------
    static GameObject LevelResultPrefab()
    {
        // Each call builds a new row prefab. The search and recently downloaded menus pass theirs
        // on to their mini profile, so both lists share one row design.
        return Engine.BuildPrefab(() =>
        {
            GameObject row = Obj("LevelResult");
            Transform t = row.transform;
            SearchResultLevel result = row.AddComponent<SearchResultLevel>();
            Set(result, "titleText", Label("LevelTitle", t));
            // The creator name label is a child of this button, so clicking the name calls
            // OpenMiniProfile on this row's own SearchResultLevel.
            Button creator = Button("CreatorButton", t, result.OpenMiniProfile);
            Set(result, "usernameText", Label("LevelCreator", creator.transform));
            Set(result, "lengthText", Label("LevelLength", t));
            Set(result, "difficultyImage", Add<Image>("LevelDifficulty", t));
            Set(result, "songText", Label("LevelSong", t));
            Set(result, "downloadsText", Label("LevelDownloads", t));
            Set(result, "likesText", Label("LevelLoves", t));
            Set(result, "versionText", Label("LevelVersion", t));
            // The action button's Image is handed to the row as actionButtonIcon, and the row also
            // holds both the download and the open sprites.
            Button action = Button("ActionButton", t, result.DetermineButtonAction);
            Set(result, "actionButtonIcon", action.gameObject.AddComponent<Image>());
            Set(result, "downloadIcon", Art("DownloadIcon"));
            Set(result, "openIcon", Art("OpenIcon"));
            return row;
        });
    }

    static GameObject UserResultPrefab()
    {
        return Engine.BuildPrefab(() =>
        {
            GameObject row = Obj("UserResult");
            Transform t = row.transform;
            // The row gets the same eight outline colors as the mini profile.
            OutlineColors(row);
            SearchResultUser user = row.AddComponent<SearchResultUser>();
            Set(user, "usernameText", Label("UserName", t));
            Set(user, "expText", Label("UserEXP", t));
            Set(user, "secretKeyText", Label("UserSecretKeys", t));
            Set(user, "demonKeyText", Label("UserDemonKeys", t));
            Set(user, "trophiesText", Label("UserTrophies", t));
            Set(user, "featuresText", Label("UserLevelsFeatured", t));
            Set(user, "characterIcon", Add<Image>("UserCharacter", t));
            Set(user, "boardIcon", Add<Image>("UserBoard", t));
            Set(user, "jetpackIcon", Add<Image>("UserJetpack", t));
            // Each outline is the Image of a choice object that also carries the matching sprite
            // list, built from the "...Outline" art, for example "CharacterOutline0" to
            // "CharacterOutline7". The plain icons above have no list of their own.
            Set(user, "characterOutline", Choice<CustomizeCharacterPref>("UserCharacterOutline", t, "characters", "CharacterOutline").GetComponent<Image>());
            Set(user, "boardOutline", Choice<CustomizeCharacterBoardPref>("UserBoardOutline", t, "boards", "BoardOutline").GetComponent<Image>());
            Set(user, "jetpackOutline", Choice<CustomizeCharacterJetpackPref>("UserJetpackOutline", t, "jetpacks", "JetpackOutline").GetComponent<Image>());
            Button("OpenProfileButton", t, user.OpenMiniProfile);
            return row;
        });
    }

    /// <summary>The character, board, jetpack, flag, pet, car and spaceship sprite lists a menu reads the user rows' choices from.</summary>
    static void ChoiceLists(GameObject go)
    {
        // Seven list components, each on the canvas itself and each holding eight sprites. Only
        // the search and recently downloaded canvases get them; the featured canvas has no user
        // rows.
        Set(go.AddComponent<CustomizeCharacterPref>(), "characters", Arts("Character", CosmeticChoices));
        Set(go.AddComponent<CustomizeFlagsPref>(), "flags", Arts("Flag", CosmeticChoices));
        Set(go.AddComponent<CustomizePetsPref>(), "pets", Arts("Pet", CosmeticChoices));
        Set(go.AddComponent<CustomizeCharacterBoardPref>(), "boards", Arts("Board", CosmeticChoices));
        Set(go.AddComponent<CustomizeCharacterJetpackPref>(), "jetpacks", Arts("Jetpack", CosmeticChoices));
        Set(go.AddComponent<CustomizeCharacterFlyingCarPref>(), "cars", Arts("FlyingCar", CosmeticChoices));
        Set(go.AddComponent<CustomizeCharacterSpaceshipPref>(), "spaceships", Arts("Spaceship", CosmeticChoices));
    }

    // ---------- the level profile ----------
    /// <summary>A level profile (hidden until a menu fills it): back, loading spinners, and the content shown once the song is in.</summary>
    static LevelProfile LevelProfileUI(string name, Transform parent, UnityAction back, UnityAction openCreator)
    {
        // Callers pass back and openCreator, so each menu decides what the back button and the
        // creator's name do. The featured pages, for example, use the menu's BackButton.
        GameObject go = Obj(name, parent);
        Transform t = go.transform;
        LevelProfile profile = go.AddComponent<LevelProfile>();
        // The back button is stored as its GameObject, not as the Button.
        Set(profile, "backButton", Button("ProfileBackButton", t, back).gameObject);
        Set(profile, "loadingSpinner", Hidden("LoadingSpinner", t));
        Set(profile, "mainLoadingSpinner", Hidden("MainLoadingSpinner", t));

        // Everything from here until the trophies sits under ProfileContent, which is stored as
        // profileContentContainer, so the profile can show or hide it as one object.
        GameObject content = Obj("ProfileContent", t);
        Transform c = content.transform;
        Set(profile, "profileContentContainer", content);
        Set(profile, "levelNameText", Label("ProfileLevelName", c));
        Button creator = Button("ProfileCreatorButton", c, openCreator);
        Set(profile, "nameButton", creator);
        Set(profile, "levelCreatorText", Label("ProfileCreator", creator.transform));
        Set(profile, "songText", Label("ProfileSong", c));
        Text length = Label("ProfileLength", c);
        // All four translate components point at the same Text, one for each length name.
        length.gameObject.AddComponent<TranslateMini>().txt = length;
        length.gameObject.AddComponent<TranslateShort>().txt = length;
        length.gameObject.AddComponent<TranslateNormal>().txt = length;
        length.gameObject.AddComponent<TranslateLong>().txt = length;
        Set(profile, "lengthText", length);
        Transform difficulty = Obj("ProfileDifficulty", c).transform;
        // One child icon for each difficulty, in DifficultyNames order, each already showing its
        // "Face" sprite. The list holds the GameObjects, so the profile picks which one shows by
        // index.
        Set(profile, "difficultyIcons", DifficultyNames.Select(n =>
        {
            Image icon = Add<Image>(n + "Icon", difficulty);
            icon.sprite = Art(n + "Face");
            return icon.gameObject;
        }).ToList());
        Set(profile, "descriptionText", Label("ProfileDescription", c));
        Set(profile, "expText", Label("ProfileEXP", c));
        Set(profile, "versionText", Label("ProfileVersion", c));
        Set(profile, "idText", Label("ProfileLevelID", c));
        Set(profile, "featuredIcon", Hidden("FeaturedIcon", c));
        // An empty list by default. Only the first featured page replaces it, with its banner.
        Set(profile, "spotlightObjects", new List<GameObject>());

        Slider percentage = Add<Slider>("ProfilePercentage", c);
        // The slider's minimum stays at Slider's default of 0, so it spans 0 to 100.
        percentage.maxValue = 100f;
        Set(profile, "percentageSlider", percentage);
        Set(profile, "percentageText", Label("ProfilePercentageText", c));
        Set(profile, "practiceTrophy", Add<Image>("PracticeTrophy", c));
        Set(profile, "completionTrophy", Add<Image>("CompletionTrophy", c));
        Set(profile, "firstAttemptTrophy", Add<Image>("FirstAttemptTrophy", c));
        Set(profile, "secretKey", Add<Image>("SecretKey", c));
        Set(profile, "demonKey", Add<Image>("DemonKey", c));
        Set(profile, "lockedKey", Art("LockedKey"));
        Set(profile, "lockedTrophy", Art("LockedTrophy"));
        Set(profile, "unlockedSecretKey", Art("UnlockedSecretKey"));
        Set(profile, "unlockedDemonKey", Art("UnlockedDemonKey"));
        // Fills unlockedTrophy1 to unlockedTrophy5 from the sprites "Trophy1" to "Trophy5".
        for (int i = 1; i <= 5; i++) Set(profile, "unlockedTrophy" + i, Art("Trophy" + i));

        Set(profile, "lovesText", Label("ProfileLoves", c));
        Button love = Button("LoveButton", c, profile.LoveLevel);
        Set(profile, "loveButton", love);
        profile.LoveAnim = Anim(love.gameObject);
        Set(profile, "refreshButton", Button("RefreshButton", c, profile.RefreshLevelProfile));
        Button play = Button("PlayButton", c, profile.PlayDownloadedLevel);
        Set(profile, "playButton", play);
        // Six frames for the play button, "playbutton00" to "playbutton05".
        Set(profile, "playLevelAnim", Anim(play.gameObject, "playbutton00", "playbutton01", "playbutton02", "playbutton03", "playbutton04", "playbutton05"));
        // PlaySoundsSlow is given six clips, numbered like the six play-button frames, on an
        // object that also has an AudioSource. That object, not the component, becomes
        // LEVELSgameObject.
        GameObject sounds = Obj("PlaySounds", t, typeof(AudioSource));
        PlaySoundsSlow slow = sounds.AddComponent<PlaySoundsSlow>();
        slow.buttonSound00 = Resources.Load<AudioClip>("PlayButtonSound00");
        slow.buttonSound01 = Resources.Load<AudioClip>("PlayButtonSound01");
        slow.buttonSound02 = Resources.Load<AudioClip>("PlayButtonSound02");
        slow.buttonSound03 = Resources.Load<AudioClip>("PlayButtonSound03");
        slow.buttonSound04 = Resources.Load<AudioClip>("PlayButtonSound04");
        slow.buttonSound05 = Resources.Load<AudioClip>("PlayButtonSound05");
        Set(profile, "LEVELSgameObject", sounds);
        // Five hidden children of the play button, each stored in the profile field of the same
        // name.
        foreach (string pb in new[] { "PB01", "PB011", "PB012", "PB02", "PB021" }) Set(profile, pb, Hidden(pb, play.transform));
        // The profile is hidden last, once all its parts exist. It stays hidden until a menu shows
        // it.
        go.SetActive(false);
        return profile;
    }

    // ---------- a player's mini profile ----------
    /// <summary>The mini profile (hidden until opened): stats, cosmetics, links, and the player's level list,
    /// whose rows open their profile in levelProfile.</summary>
    static MiniProfile MiniProfileUI(Transform parent, GameObject levelRow, GameObject levelProfile, UnityAction close)
    {
        // levelRow is the prefab for the rows of the player's level list. levelProfile is the
        // profile those rows open, and close is what the close button does.
        GameObject go = Obj("MiniProfile", parent);
        Transform t = go.transform;
        OutlineColors(go);
        MiniProfile mini = go.AddComponent<MiniProfile>();

        GameObject contents = Obj("ProfileContents", t);
        Transform c = contents.transform;
        mini.profileContents = contents;
        mini.usernameText = Label("MiniProfileUsername", c);
        mini.idText = Label("MiniProfileID", c);
        mini.expText = Label("MiniProfileEXP", c);
        mini.secretKeysText = Label("MiniProfileSecretKeys", c);
        mini.demonKeysText = Label("MiniProfileDemonKeys", c);
        mini.unlockedCharactersText = Label("MiniProfileCharacters", c);
        mini.levelsFeaturedText = Label("MiniProfileLevelsFeatured", c);
        mini.levelsInSpotlightText = Label("MiniProfileLevelsInSpotlight", c);
        mini.trophiesObtainedText = Label("MiniProfileTrophies", c);
        mini.ghostLevelsCompletedText = Label("MiniProfileGhostLevels", c);
        // Each cosmetic is a choice image with its own eight-sprite list. The outline ones below
        // load the "...Outline" art instead, for example "FlyingCarOutline0" to
        // "FlyingCarOutline7".
        mini.characterPref = Choice<CustomizeCharacterPref>("MiniProfileCharacter", c, "characters", "Character");
        mini.flagPref = Choice<CustomizeFlagsPref>("MiniProfileFlag", c, "flags", "Flag");
        mini.petPref = Choice<CustomizePetsPref>("MiniProfilePet", c, "pets", "Pet");
        mini.boardPref = Choice<CustomizeCharacterBoardPref>("MiniProfileBoard", c, "boards", "Board");
        mini.jetpackPref = Choice<CustomizeCharacterJetpackPref>("MiniProfileJetpack", c, "jetpacks", "Jetpack");
        mini.carPref = Choice<CustomizeCharacterFlyingCarPref>("MiniProfileCar", c, "cars", "FlyingCar");
        mini.spaceshipPref = Choice<CustomizeCharacterSpaceshipPref>("MiniProfileSpaceship", c, "spaceships", "Spaceship");
        mini.characterOutlinePref = Choice<CustomizeCharacterPref>("MiniProfileCharacterOutline", c, "characters", "CharacterOutline");
        mini.boardOutlinePref = Choice<CustomizeCharacterBoardPref>("MiniProfileBoardOutline", c, "boards", "BoardOutline");
        mini.jetpackOutlinePref = Choice<CustomizeCharacterJetpackPref>("MiniProfileJetpackOutline", c, "jetpacks", "JetpackOutline");
        mini.carOutlinePref = Choice<CustomizeCharacterFlyingCarPref>("MiniProfileCarOutline", c, "cars", "FlyingCarOutline");
        mini.spaceshipOutlinePref = Choice<CustomizeCharacterSpaceshipPref>("MiniProfileSpaceshipOutline", c, "spaceships", "SpaceshipOutline");
        mini.twitchButton = Button("TwitchButton", c, mini.GoToTwitchChannel);
        mini.youtubeButton = Button("YoutubeButton", c, mini.GoToYoutubeChannel);
        mini.twitterButton = Button("TwitterButton", c, mini.GoToTwitterPage);
        mini.instagramButton = Button("InstagramButton", c, mini.GoToInstagramPage);
        // This button and CloseProfileButton are not stored on the mini profile; only their click
        // listeners tie them to it.
        Button("UserLevelsButton", c, mini.GetUserLevels);
        Button("CloseProfileButton", c, close);

        // The spinner and the level list are siblings of ProfileContents, not children of it.
        mini.userLevelsSectionSpinner = Hidden("UserLevelsSpinner", t);
        GameObject levels = Obj("UserLevels", t);
        Transform l = levels.transform;
        mini.userLevelsSectionContainer = levels;
        mini.userLevelsSectionGrid = Obj("UserLevelsGrid", l);
        // The two page buttons call the same GoToResultsPage, with -1 for the previous page and 1
        // for the next.
        mini.userLevelsSectionLeftButton = CallButton("UserLevelsPreviousPage", l, mini, "GoToResultsPage", -1).gameObject;
        mini.userLevelsSectionRightButton = CallButton("UserLevelsNextPage", l, mini, "GoToResultsPage", 1).gameObject;
        mini.userLevelsSectionPageText = Label("UserLevelsPage", l);
        Button("UserLevelsBackButton", l, mini.GoBackToUserProfile);
        // The level list starts hidden, as does the whole mini profile at the end.
        levels.SetActive(false);

        mini.levelSearchResultPrefab = levelRow;
        // An array here, while the menus are given the same sprites as a List.
        mini.difficultyIcons = DifficultySprites().ToArray();
        mini.numResultsPerPage = 10;
        mini.userLevelProfile = levelProfile;
        go.SetActive(false);
        return mini;
    }

    // ---------- search ----------
    static GameObject SearchCanvas()
    {
        // The search canvas gets the seven cosmetic lists directly on its root.
        GameObject canvas = Obj("searchcanvas", null, typeof(Canvas));
        Transform t = canvas.transform;
        ChoiceLists(canvas);
        SearchMainMenu menu = canvas.AddComponent<SearchMainMenu>();
        menu.MAINCANVASgameObject = canvas;
        menu.B = Hidden("B", t);
        menu.searchCanvasTitle = Label("SearchTitle", Obj("Header", t).transform, "Search");

        GameObject form = Obj("SearchForm", t);
        Transform f = form.transform;
        menu.searchMenu = form;
        InputField input = Add<InputField>("SearchInput", f);
        // ProcessEntry receives the field's full text after each edit.
        input.onValueChanged.AddListener(menu.ProcessEntry);
        menu.searchInputField = input;
        UnityAction[] difficultyToggles = { menu.EasyFaceSelected, menu.NormalFaceSelected, menu.HardFaceSelected, menu.VeryHardFaceSelected, menu.EasyGhostSelected, menu.MediumGhostSelected, menu.ExtremeGhostSelected };
        // For each difficulty, this builds a button wired to its toggle, and then a hidden
        // highlight that is a child of that button. The list keeps DifficultyNames order; for
        // example, index 3 is the "VeryHardHighlight" under "VeryHardButton", which calls
        // VeryHardFaceSelected.
        Set(menu, "difficultyHighlights", DifficultyNames.Select((n, i) => Hidden(n + "Highlight", Button(n + "Button", f, difficultyToggles[i]).transform)).ToList());
        UnityAction[] lengthToggles = { menu.MiniSelected, menu.ShortSelected, menu.NormSelected, menu.LongSelected };
        Set(menu, "timeHighlights", LengthNames.Select((n, i) => Hidden(n + "Highlight", Button(n + "Button", f, lengthToggles[i]).transform)).ToList());
        Button("AnyDifficultyButton", f, menu.NoDifficultySelected);
        Button("AnyLengthButton", f, menu.NoLengthSelected);
        Button("SearchLevelsButton", f, menu.SearchLevels);
        Button("SearchUsersButton", f, menu.SearchAccounts);
        // The four quick searches share one method and differ only by argument, from 0 to 3.
        CallButton("NewestLevelsButton", f, menu, "QuickSearchLevels", 0);
        CallButton("MostDownloadedButton", f, menu, "QuickSearchLevels", 1);
        CallButton("MostLovedButton", f, menu, "QuickSearchLevels", 2);
        CallButton("EverFeaturedButton", f, menu, "QuickSearchLevels", 3);
        Button("MenuBackButton", f, menu.BackButton);

        GameObject results = Obj("SearchResults", t);
        Transform r = results.transform;
        menu.searchResults = results;
        menu.resultsRect = Obj("ResultsList", r);
        Set(menu, "searchResultsSpinner", Hidden("ResultsSpinner", r));
        menu.leftButton = CallButton("PreviousPageButton", r, menu, "GoToResultsPage", -1).gameObject;
        menu.rightButton = CallButton("NextPageButton", r, menu, "GoToResultsPage", 1).gameObject;
        menu.pageText = Label("PageText", r);
        Set(menu, "searchResultsBackButton", Button("ResultsBackButton", r, menu.BackToSearchMenu).gameObject);
        // The results panel starts hidden, and the search form starts shown.
        results.SetActive(false);

        menu.levelSearchResultPrefab = LevelResultPrefab();
        menu.userSearchResultPrefab = UserResultPrefab();
        menu.numResultsPerPage = 10;
        Set(menu, "difficultyIcons", DifficultySprites());
        // The profile must exist before the mini profile, because MiniProfileUI takes the
        // profile's GameObject so that the player's level rows open in it. The menu's own
        // references are set only after both are built.
        LevelProfile profile = LevelProfileUI("LevelProfile", t, menu.ExitLevelProfile, menu.OpenMiniProfile);
        Set(profile, "searchMenu", menu);
        MiniProfile mini = MiniProfileUI(t, menu.levelSearchResultPrefab, profile.gameObject, menu.CloseMiniProfile);
        Set(mini, "searchMenu", menu);
        menu.levelProfile = profile.gameObject;
        menu.miniProfile = mini.gameObject;
        return canvas;
    }

    // ---------- featured ----------
    static GameObject FeaturedCanvas()
    {
        GameObject canvas = Obj("featuredcanvas", null, typeof(Canvas));
        Transform t = canvas.transform;
        FeaturedMainMenu menu = canvas.AddComponent<FeaturedMainMenu>();
        menu.MAINCANVASgameObject = canvas;
        // These four objects are created hidden under the canvas root.
        menu.A = Hidden("A", t);
        menu.B = Hidden("B", t);
        menu.LeftBumper = Hidden("LeftBumper", t);
        menu.RightBumper = Hidden("RightBumper", t);
        Label("FeaturedTitle", t, "Featured Levels");
        Button("MenuBackButton", t, menu.BackButton);
        menu.checkConnectionText = Hidden("CheckConnection", t);
        GameObject comingSoon = Hidden("ComingSoon", t);
        Label("ComingSoonText", comingSoon.transform, "Coming soon");
        Set(menu, "comingSoonCanvas", comingSoon);
        GameObject arrows = Obj("Arrows", t);
        Set(menu, "arrowContainer", arrows);
        // Each arrow is a button that goes through Anim, and the menu keeps what Anim returns.
        menu.leftButton = Anim(Button("LeftArrow", arrows.transform, menu.LeftButton).gameObject);
        menu.rightButton = Anim(Button("RightArrow", arrows.transform, menu.RightButton).gameObject);

        // the older one-canvas-a-level pages, which LevelsButton switches between
        GameObject image = Obj("FeaturedLevelImage", t, typeof(Image));
        ChangeFeaturedLevelImage levelImage = image.AddComponent<ChangeFeaturedLevelImage>();
        Set(levelImage, "spotlightImage", Art("SpotlightLevel"));
        // Seven level images, "FeaturedLevel1" to "FeaturedLevel7", plus the spotlight image.
        Set(levelImage, "levelImages", Enumerable.Range(1, 7).Select(i => Art("FeaturedLevel" + i)).ToArray());
        menu.LEVELIMAGEgameObject = image;
        menu.LEVELSgameObject = Obj("Levels", t);
        menu.spotlightCanvas = Hidden("SpotlightCanvas", t);
        // Fills level1Canvas to level7Canvas with hidden canvases named "Level1Canvas" to
        // "Level7Canvas".
        for (int i = 1; i <= 7; i++) Set(menu, "level" + i + "Canvas", Hidden("Level" + i + "Canvas", t));

        // one profile a featured level; the first page is the spotlight's
        List<LevelProfile> pages = new List<LevelProfile>();
        // Eight pages, "FeaturedProfile1" to "FeaturedProfile8". Their back button leaves the
        // featured menu through BackButton, while the separate profile below closes with
        // ExitLevelProfile.
        for (int i = 1; i <= 8; i++)
        {
            LevelProfile page = LevelProfileUI("FeaturedProfile" + i, t, menu.BackButton, menu.OpenMiniProfile);
            Set(page, "featuredMenu", menu);
            // Only page 1 gets a banner; the other pages keep the empty list from LevelProfileUI.
            if (i == 1) Set(page, "spotlightObjects", new List<GameObject> { Label("SpotlightBanner", page.transform, "Spotlight").gameObject });
            pages.Add(page);
        }
        Set(menu, "featuredProfiles", pages);

        LevelProfile profile = LevelProfileUI("LevelProfile", t, menu.ExitLevelProfile, menu.OpenMiniProfile);
        Set(profile, "featuredMenu", menu);
        // The featured menu has no level rows of its own, so its mini profile gets a row prefab
        // built just for it.
        MiniProfile mini = MiniProfileUI(t, LevelResultPrefab(), profile.gameObject, menu.CloseMiniProfile);
        Set(mini, "featuredMenu", menu);
        menu.levelProfile = profile.gameObject;
        menu.miniProfile = mini.gameObject;
        return canvas;
    }

    // ---------- recently downloaded ----------
    static GameObject RecentlyDownloadedCanvas()
    {
        GameObject canvas = Obj("recentlydownloadedcanvas", null, typeof(Canvas));
        Transform t = canvas.transform;
        ChoiceLists(canvas);
        RecentlyDownloadedMainMenu menu = canvas.AddComponent<RecentlyDownloadedMainMenu>();
        menu.MAINCANVASgameObject = canvas;
        menu.B = Hidden("B", t);
        menu.canvasTitle = Label("RecentlyDownloadedTitle", t, "Recently Downloaded").gameObject;
        // The back button lives on the level page, alongside the level grid.
        menu.levelPage = Obj("LevelPage", t);
        menu.levelGrid = Obj("LevelGrid", menu.levelPage.transform);
        Button("MenuBackButton", menu.levelPage.transform, menu.BackButton);
        menu.levelSearchResultPrefab = LevelResultPrefab();
        menu.numResultsPerPage = 10;
        Set(menu, "difficultyIcons", DifficultySprites());
        // Here the mini profile gets a link back to the menu, but the level profile does not.
        LevelProfile profile = LevelProfileUI("LevelProfile", t, menu.ExitLevelProfile, menu.OpenMiniProfile);
        MiniProfile mini = MiniProfileUI(t, menu.levelSearchResultPrefab, profile.gameObject, menu.CloseMiniProfile);
        Set(mini, "recentlyDownloadedMenu", menu);
        menu.levelProfile = profile.gameObject;
        menu.miniProfile = mini.gameObject;
        return canvas;
    }
}
