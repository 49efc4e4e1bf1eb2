// Scene "Level Editor" (not in the build list): the level menu (saved levels, new level form, song tab, save
// form), the editor UI on "UI Controller", the grid, the camera, "BoxDesigner" and "ScriptableObjects" with
// the editor's databases. The level itself and its obstacles are prefabs that the menu instantiates.
// Scene "NewMainMenu": the plain scene the editor exits to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameHost
{
    /// <summary>The editor's songs: blank clips named like the bundled songs, of these lengths in seconds.</summary>
    static readonly float[] EditorSongSeconds = { 30f, 60f, 95f };

    static void RegisterLevelEditor()
    {
        // Both editor scenes are registered with index -1, apart from the numbered "Loading"
        // scene.
        Engine.RegisterScene("NewMainMenu", -1, () =>
        {
            MainCamera();
            Label("Title", Add<Canvas>("MainMenuCanvas").transform, "Main Menu");
        });
        // The method group is passed in, so the whole editor is built by BuildLevelEditor whenever
        // the engine builds this scene.
        Engine.RegisterScene("Level Editor", -1, BuildLevelEditor);
    }

    /// <summary>
    /// Order matters here: the databases and obstacle prefabs are made before the UI scripts that
    /// take them, and each FillBlanks call comes after its script's fields are set, so only fields
    /// still empty get placeholders.
    /// </summary>
    static void BuildLevelEditor()
    {
        // camera: editor scrolling and zoom, and the playtest follow camera (off)
        Camera camera = MainCamera();
        camera.gameObject.AddComponent<CameraController>();
        // The follow camera is present from the start but disabled, so editor scrolling through
        // CameraController is what moves the view.
        camera.gameObject.AddComponent<SmoothFollow2D>().enabled = false;

        Obj("BoxDesigner", null, typeof(SelectionBoxDesigner));

        // the editor's databases
        ObstacleCategorizer categorizer = ScriptableObject.CreateInstance<ObstacleCategorizer>();
        // The categorizer is filled in place; the returned name-to-prefab map is kept for
        // LevelPrefab, which looks up the two key prefabs in it.
        Dictionary<string, Obstacle> obstacles = BuildObstaclePrefabs(categorizer);
        SpikesColorOrganizer spikes = ScriptableObject.CreateInstance<SpikesColorOrganizer>();
        // Each SpikeRow call builds a new prefab, so the rows in these design pairs are separate
        // objects from the Classic rows made for the playtest scenery.
        Set(spikes, "designs", new[]
        {
            new SpikeRowDesignPairs("Classic", SpikeRow("ClassicTopSpikes"), SpikeRow("ClassicBottomSpikes")),
            new SpikeRowDesignPairs("Neon", SpikeRow("NeonTopSpikes"), SpikeRow("NeonBottomSpikes")),
        });
        // One ScriptableObjects holder carries all the editor databases; the music and obstacle
        // selection scripts are given this same controller.
        ScriptableObjectController databases = Add<ScriptableObjectController>("ScriptableObjects");
        Set(databases, "obstacleCategorizer", categorizer);
        Set(databases, "spikesColorOrganizer", spikes);
        Set(databases, "musicOrganizer", EditorMusic());
        EditorEffectDatabases(databases);

        // the grid the level is built on
        LevelGrid grid = Obj("Grid", null, typeof(BoxCollider2D), typeof(LevelGrid)).GetComponent<LevelGrid>();
        // The GridShape lives on a child named GridLines, and the grid reaches it through its
        // shape field.
        Set(grid, "shape", Add<GridShape>("GridLines", grid.transform));

        // the playtest scenery
        Transform scenery = Obj("Scenery").transform;
        GameObject editorPlayer = Obj("EditorPlayer", scenery, typeof(SpriteRenderer));
        // The editor player is tagged "Player" and starts inactive; the playtest script gets it as
        // its player.
        editorPlayer.tag = "Player";
        editorPlayer.SetActive(false);
        GameObject topSpikes = SpikeRow("ClassicTopSpikes");
        // These are prefab objects; the scenery gets instantiated copies of them through Place.
        GameObject bottomSpikes = SpikeRow("ClassicBottomSpikes");
        Transform canvas = Add<Canvas>("EditorCanvas").transform;
        // beside the editor canvas, not in it: a playtest hides that canvas, and the UI scripts here stay subscribed
        GameObject ui = Obj("UI Controller");
        // UIObstacleEditor first: on level creation it hands the edit panel to the level before UIEditorMode switches to Build mode.
        UIObstacleEditor obstacleEditor = ui.AddComponent<UIObstacleEditor>();
        UIEditorMode editorMode = ui.AddComponent<UIEditorMode>();
        UIPreEditor preEditor = ui.AddComponent<UIPreEditor>();
        UIExtras extras = ui.AddComponent<UIExtras>();
        UIPlaytestMode playtestMode = ui.AddComponent<UIPlaytestMode>();
        UIObstacleSelection obstacleSelection = ui.AddComponent<UIObstacleSelection>();
        UIMusicSelection musicSelection = ui.AddComponent<UIMusicSelection>();
        // This is the only AudioSource on the UI Controller, so the GetComponent call for the
        // music selection's preview source finds it; playOnAwake is off so nothing sounds when the
        // scene starts.
        ui.AddComponent<AudioSource>().playOnAwake = false;

        // ----- the level menu -----
        GameObject mainMenu = Obj("LevelMenu", canvas);
        GameObject groupMenu = Obj("GroupMenu", canvas);
        // The group menu starts hidden.
        groupMenu.SetActive(false);
        GameObject viewMenu = Obj("SavedLevelsMenu", mainMenu.transform);
        GameObject viewGrid = Obj("SavedLevels", viewMenu.transform);
        // The two page buttons pass a direction to GoToViewPage: -1 for the previous page, 1 for
        // the next.
        Button left = Button("PreviousPage", viewMenu.transform, () => preEditor.GoToViewPage(-1));
        Button right = Button("NextPage", viewMenu.transform, () => preEditor.GoToViewPage(1));
        Text pageText = Label("PageText", viewMenu.transform);
        Button("NewLevelButton", viewMenu.transform, preEditor.ShowNewMenu);
        Button open = MenuButton("OpenButton", viewMenu.transform, preEditor.ChooseSavedLevel);
        Button delete = MenuButton("DeleteButton", viewMenu.transform, preEditor.DisplayDeletionConfirmationPrompt);
        Button cancel = MenuButton("CancelButton", viewMenu.transform, preEditor.GoBackToMainMenu);
        // Open and Delete start disabled through one chained assignment.
        open.interactable = delete.interactable = false;

        GameObject tabs = Obj("Tabs", mainMenu.transform);
        // The two tabs swap the sections: each hides the other section before showing its own.
        Button details = MenuButton("DetailsTab", tabs.transform, () => { preEditor.HideMusicSection(); preEditor.ShowDetailsSection(); });
        Button song = MenuButton("SongTab", tabs.transform, () => { preEditor.HideDetailsSection(); preEditor.ShowMusicSection(); });
        GameObject newMenu = Obj("NewLevelMenu", mainMenu.transform);
        GameObject detailsSection = Obj("DetailsSection", newMenu.transform);
        InputField nameField = Add<InputField>("NameField", detailsSection.transform);
        // Both fields report their new text to the pre-editor on every change, not only when
        // editing ends.
        nameField.onValueChanged.AddListener(preEditor.ProcessNameEntry);
        InputField descriptionField = Add<InputField>("DescriptionField", detailsSection.transform);
        descriptionField.onValueChanged.AddListener(preEditor.ProcessDescriptionEntry);
        GameObject ratings = Obj("Ratings", detailsSection.transform);
        for (int i = 0; i < 7; i++)
        {
            // The copy is needed because a for loop's variable is shared by all iterations;
            // without it every lambda would read i after the loop, 7, instead of its own rating
            // from 0 to 6.
            int rating = i;
            MenuButton("Rating" + rating, ratings.transform, () => preEditor.ChooseRating(rating));
        }
        // The three trophy images are kept in order and handed out as trophy1 to trophy3 below.
        Image[] trophies = { Add<Image>("Trophy1", detailsSection.transform), Add<Image>("Trophy2", detailsSection.transform), Add<Image>("Trophy3", detailsSection.transform) };
        Image shine = Obj("Shine", detailsSection.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        GameObject musicSection = Obj("MusicSection", newMenu.transform);
        GameObject songList = Obj("SongList", musicSection.transform);
        Text selectedSong = Label("SelectedSong", musicSection.transform);
        GameObject musicLineOptions = Obj("MusicLineOptions", newMenu.transform);
        Button("GenerateLinesButton", musicLineOptions.transform, musicSelection.StartGeneratingMusicLines);
        // The music-line options, save options and new-level menu are built visible and then
        // hidden, so they start switched off.
        musicLineOptions.SetActive(false);
        GameObject saveOptions = Obj("SaveOptions", newMenu.transform);
        Button("SaveButton", saveOptions.transform, preEditor.SaveLevel);
        Button("SubmitButton", saveOptions.transform, preEditor.DisplayLevelVerificationPrompt);
        Button("CloseButton", saveOptions.transform, preEditor.HideSelectionMenu);
        saveOptions.SetActive(false);
        Button create = MenuButton("CreateButton", newMenu.transform, preEditor.CreateNewLevel);
        newMenu.SetActive(false);
        GameObject loadingScreen = Obj("SongLoadingScreen", mainMenu.transform);
        Label("Text", loadingScreen.transform, "Loading song...");
        loadingScreen.SetActive(false);
        // The Blanks holder is inactive, so every placeholder FillBlanks puts under it neither
        // renders nor gets updates.
        Transform blanks = Blanks(ui.transform);

        // Each Set names a serialized field of UIPreEditor, so the string must match the field's
        // declared name.
        Set(preEditor, "selectionMenu", Obj("SelectionMenu", mainMenu.transform));
        Set(preEditor, "levelMenuBackground", Obj("LevelMenuBackground", mainMenu.transform));
        Set(preEditor, "newLevelMenu", newMenu);
        Set(preEditor, "viewLevelsMenu", viewMenu);
        Set(preEditor, "nameField", nameField);
        Set(preEditor, "descriptionField", descriptionField);
        // The level prefab is built with the obstacle map, so the "NormalKey" and "DemonKey"
        // prefabs must already be in it.
        Set(preEditor, "levelBase", Engine.BuildPrefab(() => LevelPrefab(obstacles)));
        Set(preEditor, "createButton", create);
        Set(preEditor, "openButton", open);
        Set(preEditor, "deleteButton", delete);
        Set(preEditor, "cancelButton", cancel);
        Set(preEditor, "detailsButton", details);
        Set(preEditor, "songButton", song);
        Set(preEditor, "tabsContainer", tabs);
        Set(preEditor, "detailsSection", detailsSection);
        Set(preEditor, "musicSection", musicSection);
        Set(preEditor, "selectedTabColor", Color.white);
        // The selected tab is white and an unselected tab half grey.
        Set(preEditor, "unselectedTabColor", new Color(0.5f, 0.5f, 0.5f));
        Set(preEditor, "mainMenu", mainMenu);
        Set(preEditor, "groupMenu", groupMenu);
        Set(preEditor, "ratingButtonContainer", ratings);
        Set(preEditor, "musicLineOptions", musicLineOptions);
        Set(preEditor, "saveOptions", saveOptions);
        Set(preEditor, "savedLevelPrefab", Engine.BuildPrefab(SavedLevelPrefab));
        Set(preEditor, "leftButton", left);
        Set(preEditor, "rightButton", right);
        Set(preEditor, "viewPageText", pageText);
        Set(preEditor, "viewGridLayout", viewGrid);
        Set(preEditor, "songLoadingScreen", loadingScreen);
        preEditor.trophy1 = trophies[0];
        preEditor.trophy2 = trophies[1];
        preEditor.trophy3 = trophies[2];
        preEditor.shine = shine;
        // Five trophy sprites are loaded against three trophy images; Resources.Load gives null
        // for a name that is not found.
        preEditor.trophy1sprite = Resources.Load<Sprite>("Trophy1");
        preEditor.trophy2sprite = Resources.Load<Sprite>("Trophy2");
        preEditor.trophy3sprite = Resources.Load<Sprite>("Trophy3");
        preEditor.trophy4sprite = Resources.Load<Sprite>("Trophy4");
        preEditor.trophy5sprite = Resources.Load<Sprite>("Trophy5");
        // FillBlanks runs after every assignment above, so it only touches fields still left
        // empty.
        FillBlanks(preEditor, blanks);

        Set(musicSelection, "scriptableObjController", databases);
        Set(musicSelection, "songListContainer", songList);
        // Each song entry is a button with a "Name" label child; the prefab is only built here,
        // and the music selection script gets it.
        Set(musicSelection, "songEntryPrefab", Engine.BuildPrefab(() =>
        {
            Button entry = Button("SongEntry", null, null);
            Label("Name", entry.transform);
            return entry.gameObject;
        }));
        Set(musicSelection, "selectedSongText", selectedSong);
        // The playlist list holds a single toggle for the bundled songs.
        Set(musicSelection, "playlistToggles", new List<Toggle> { Add<Toggle>("BundledSongs", musicSection.transform) });
        Set(musicSelection, "songLoadingScreen", loadingScreen);
        // GetComponent returns the AudioSource added to the UI Controller earlier, with
        // playOnAwake already off.
        Set(musicSelection, "previewSource", ui.GetComponent<AudioSource>());

        // ----- the editor UI -----
        GameObject playtestCanvas = Obj("PlaytestButtons", Add<Canvas>("PlaytestCanvas").transform);
        GameObject playtestPanel = Obj("PlaytestPanel", playtestCanvas.transform);
        MenuButton("PlayButton", playtestPanel.transform, editorMode.StartPlaytesting);
        MenuButton("PauseButton", playtestPanel.transform, editorMode.PausePlaytest);
        MenuButton("StopButton", playtestPanel.transform, () => editorMode.StopPlaytesting(false));
        // The parent of PlaytestButtons is the PlaytestCanvas object, so the verification panel
        // shares that canvas as a sibling of the playtest panel; it starts hidden.
        GameObject verificationCanvas = Obj("VerificationButtons", playtestCanvas.transform.parent);
        GameObject verificationPanel = Obj("VerificationPanel", verificationCanvas.transform);
        // The verification stop button calls StopPlaytesting with the same false argument as the
        // ordinary stop button.
        MenuButton("VerificationStopButton", verificationPanel.transform, () => editorMode.StopPlaytesting(false));
        verificationCanvas.SetActive(false);
        GameObject buildUI = Obj("BuildUI", canvas);
        GameObject editUI = Obj("EditUI", canvas);
        // These option buttons get no click listener at creation.
        foreach (string name in new[] { "Rotate", "Delete", "Scale", "MoveToFront", "MoveToBack", "CopyPaste", "Group", "Ungroup", "Data" })
            MenuButton(name, editUI.transform, null);
        // the edit tools, after the nine option buttons (UIObstacleEditor hands them to the level's controller)
        Set(obstacleEditor, "copyButton", MenuButton("CopyButton", editUI.transform, obstacleEditor.Copy));
        Set(obstacleEditor, "pasteButton", MenuButton("PasteButton", editUI.transform, obstacleEditor.Paste));
        // The field is named deleteButton, but the button is "RemoveButton" and calls the editor
        // mode's Remove, not a method of the obstacle editor.
        Set(obstacleEditor, "deleteButton", MenuButton("RemoveButton", editUI.transform, editorMode.Remove));
        Set(obstacleEditor, "snapButton", MenuButton("SnapButton", editUI.transform, obstacleEditor.ToggleSnapToCell));
        Set(obstacleEditor, "freeScaleButton", MenuButton("FreeScaleButton", editUI.transform, obstacleEditor.ToggleFreeScale));
        Set(obstacleEditor, "colorModButton", MenuButton("ColorButton", editUI.transform, obstacleEditor.ToggleColorModification));
        Set(obstacleEditor, "setGroupButton", MenuButton("SetGroupButton", editUI.transform, obstacleEditor.ShowGroups));
        Set(obstacleEditor, "rotateLeftButton", MenuButton("RotateLeftButton", editUI.transform, obstacleEditor.RotateLeft));
        Set(obstacleEditor, "rotateRightButton", MenuButton("RotateRightButton", editUI.transform, obstacleEditor.RotateRight));
        // "Clear All" calls the editor mode's Restart.
        MenuButton("ClearAllButton", editUI.transform, editorMode.Restart);
        GameObject groupChips = Obj("GroupChips", editUI.transform);
        Set(obstacleEditor, "groupNumberDisplay", groupChips);
        Set(obstacleEditor, "groupButtonPrefab", Engine.BuildPrefab(() =>
        {
            UIGroupButton chip = Obj("GroupChip", null, typeof(RectTransform), typeof(UIGroupButton)).GetComponent<UIGroupButton>();
            Set(chip, "groupText", Label("Number", chip.transform));
            // The remove button calls RemoveGroup on the chip it is built under.
            Button("RemoveGroupButton", chip.transform, chip.RemoveGroup);
            return chip.gameObject;
        }));
        GameObject otherUI = Obj("OtherUI", canvas);
        MenuButton("SaveMenuButton", otherUI.transform, preEditor.DisplaySaveMenu);
        MenuButton("SongMenuButton", otherUI.transform, preEditor.DisplayMusicSelectionMenu);
        MenuButton("ExitButton", otherUI.transform, preEditor.ExitLevelEditor);
        MenuButton("BuildModeButton", otherUI.transform, editorMode.BuildMode);
        MenuButton("EditModeButton", otherUI.transform, editorMode.EditMode);
        // Undo and redo call the editor mode's handlers but are stored on the obstacle editor.
        Set(obstacleEditor, "undoButton", MenuButton("UndoButton", otherUI.transform, editorMode.Undo));
        Set(obstacleEditor, "redoButton", MenuButton("RedoButton", otherUI.transform, editorMode.Redo));
        Slider lineSlider = Add<Slider>("MusicLineSlider", canvas);
        RectTransform slideArea = Obj("SlideArea", lineSlider.transform, typeof(RectTransform)).GetComponent<RectTransform>();
        // Both sliders get a slide area of 1000 by 20 units, each holding its own container of
        // markers.
        slideArea.sizeDelta = new Vector2(1000f, 20f);
        GameObject handle = Obj("Handle", slideArea, typeof(RectTransform), typeof(Image));
        // The handle is the object the music line slider drags; the editor mode also receives it
        // as musicLineHandle.
        lineSlider.handleRect = handle.GetComponent<RectTransform>();
        GameObject timelineMarkers = Obj("TimelineMarkers", slideArea);
        Slider cameraSlider = Add<Slider>("CameraSlider", canvas);
        RectTransform cameraArea = Obj("CameraSlideArea", cameraSlider.transform, typeof(RectTransform)).GetComponent<RectTransform>();
        cameraArea.sizeDelta = new Vector2(1000f, 20f);
        GameObject cameraMarkers = Obj("CameraSliderMarkers", cameraArea);
        // the camera slider moves the view along the level; its slow-scroll buttons nudge it
        UICameraSlider cameraSliderUI = cameraSlider.gameObject.AddComponent<UICameraSlider>();
        Set(cameraSliderUI, "leftSlowScrollButton", MenuButton("ScrollLeftButton", cameraSlider.transform, cameraSliderUI.ScrollLeftSlowly));
        Set(cameraSliderUI, "rightSlowScrollButton", MenuButton("ScrollRightButton", cameraSlider.transform, cameraSliderUI.ScrollRightSlowly));
        Set(cameraSliderUI, "editorModeUI", editorMode);
        cameraSlider.onValueChanged.AddListener(camera.GetComponent<CameraController>().ScrollLevelBySlider);
        // Two listeners run on each camera slider change, in the order added: the camera scrolls
        // the level, then the scroll buttons refresh whether they can be pressed; the second drops
        // the value.
        cameraSlider.onValueChanged.AddListener(value => cameraSliderUI.SetButtonInteractability());
        Image interactionPanel = Add<Image>("InteractionPanel", canvas);
        GameObject editorPool = Obj("EditorPool", canvas);

        Set(editorMode, "mainCanvas", canvas.GetComponent<Canvas>());
        Set(editorMode, "buildUI", buildUI);
        Set(editorMode, "editUI", editUI);
        Set(editorMode, "otherUI", otherUI);
        Set(editorMode, "cameraSlider", cameraSlider);
        Set(editorMode, "playtestButtonPanel", playtestPanel);
        Set(editorMode, "playtestButtonCanvas", playtestCanvas);
        Set(editorMode, "verificiationButtonPanel", verificationPanel);
        Set(editorMode, "verificationButtonCanvas", verificationCanvas);
        Set(editorMode, "musicLineSlider", lineSlider);
        Set(editorMode, "musicLineHandle", handle);
        Set(editorMode, "musicTimelineLineContainer", timelineMarkers);
        Set(editorMode, "cameraSliderLineContainer", cameraMarkers);
        Set(editorMode, "currentSongTime", Label("CurrentSongTime", canvas, "0:00"));
        Set(editorMode, "totalSongTime", Label("TotalSongTime", canvas, "0:00"));
        Set(editorMode, "spikeRowDesignPair", spikes.GetDesign(0));
        Set(editorMode, "editorPool", editorPool);
        Set(editorMode, "interactionPanel", interactionPanel);
        Set(editorMode, "grid", grid.gameObject);
        // The editor mode gets a size step of 0.25.
        Set(editorMode, "sizeAdditive", 0.25f);
        Set(editorMode, "musicLineCounter", Label("MusicLineCounter", canvas));
        editorMode.defaultSizeAnim = Add<Animation>("DefaultSizeAnimation", canvas);
        // the mobile camera-swipe toggle (hidden on desktop): its icon shows the state
        Button swipeToggle = MenuButton("CameraSwipeToggle", otherUI.transform, editorMode.ToggleMobileCameraControlPanel);
        // The net order is Icon as child 0 and the caption after it: the caption is pushed toward
        // index 1 first, then the new Icon, added last, is moved to index 0.
        swipeToggle.transform.GetChild(0).SetSiblingIndex(1);
        Add<Image>("Icon", swipeToggle.transform).transform.SetSiblingIndex(0);
        Set(editorMode, "mobileCameraToggleButton", swipeToggle.gameObject);
        Set(editorMode, "cameraPanelOnIcon", Resources.Load<Sprite>("CameraPanelOn"));
        Set(editorMode, "cameraPanelOffIcon", Resources.Load<Sprite>("CameraPanelOff"));
        // Fields of the editor mode still empty after all this get placeholders from the shared
        // holder.
        FillBlanks(editorMode, blanks);

        Set(obstacleEditor, "obstacleCounter", Label("ObstacleCounter", canvas));
        // This is the value of Unity's Color.yellow, the same colour a saved level row uses when
        // selected.
        Set(obstacleEditor, "selectedColor", new Color(1f, 0.92f, 0.016f));
        GameObject scalePanel = Obj("FreeScalePanel", canvas);
        Slider freeScaleSlider = Add<Slider>("FreeScaleSlider", scalePanel.transform);
        // The free-scale range of 0.5 to 2 matches the minimum and maximum scale given to
        // CustomLevel.
        freeScaleSlider.minValue = 0.5f;
        freeScaleSlider.maxValue = 2f;
        // The listener drops the slider value and calls Scale with no argument.
        freeScaleSlider.onValueChanged.AddListener(value => obstacleEditor.Scale());
        Set(obstacleEditor, "freeScaleSlider", freeScaleSlider);
        Set(obstacleEditor, "scaleReporter", Label("ScaleReporter", scalePanel.transform));
        scalePanel.SetActive(false);
        GameObject picker = Obj("ColorPicker", canvas, typeof(uCPf.ColorPicker));
        // Colour changes from the picker go straight to ChangeColor; the picker starts hidden.
        picker.GetComponent<uCPf.ColorPicker>().onValueChanged.AddListener(obstacleEditor.ChangeColor);
        picker.SetActive(false);
        Set(obstacleEditor, "colorPicker", picker);
        // The mouse tracker is a bare object at the root of the scene.
        Set(obstacleEditor, "mouseTracker", Obj("MouseTracker"));
        FillBlanks(obstacleEditor, blanks);

        GameObject palette = Obj("ObstaclePalette", buildUI.transform);
        Set(obstacleSelection, "scriptableObjController", databases);
        Set(obstacleSelection, "choiceContainer", Obj("Choices", palette.transform));
        // Each palette choice is built from a prefab of a RectTransform, an Image and a Button.
        Set(obstacleSelection, "choiceButtonPrefab", Engine.BuildPrefab(() => Obj("Choice", null, typeof(RectTransform), typeof(Image), typeof(Button))));
        Set(obstacleSelection, "buildPalette", palette);
        Set(obstacleSelection, "editPanel", Obj("EditPanel", editUI.transform));
        Set(obstacleSelection, "defaultScaleText", Label("DefaultScale", buildUI.transform, "x1.00"));
        // a tab a category: the palette shows its choices
        GameObject categoryTabs = Obj("CategoryTabs", buildUI.transform);
        // One tab is built per enum value, in enum order and named after it, such as
        // "PlatformsTab"; each click calls SelectObstacleCategory on that tab's own
        // ObstacleCategoryUI.
        foreach (ObstacleCategoryKey key in Enum.GetValues(typeof(ObstacleCategoryKey)))
        {
            Button tab = MenuButton(key + "Tab", categoryTabs.transform, null);
            ObstacleCategoryUI categoryUI = tab.gameObject.AddComponent<ObstacleCategoryUI>();
            Set(categoryUI, "obstacleCategoryKey", key);
            Set(categoryUI, "obstacleSelectionUI", obstacleSelection);
            tab.onClick.AddListener(categoryUI.SelectObstacleCategory);
        }

        extras.IDmoveButton = MenuButton("IDMoveButton", otherUI.transform, extras.IDMoveToggle);
        // The image fields take the Image that MenuButton put on each button.
        extras.IDvisibleImage = MenuButton("IDVisibleButton", otherUI.transform, extras.IDVisibleToggle).GetComponent<Image>();
        extras.lineAddImage = MenuButton("LineAddButton", otherUI.transform, extras.ToggleMusicLineAdditionMode).GetComponent<Image>();
        extras.lineRemovalImage = MenuButton("LineRemoveButton", otherUI.transform, extras.ToggleMusicLineRemovalMode).GetComponent<Image>();
        MenuButton("ExtraOptionsButton", otherUI.transform, editorMode.OpenExtraEditorOptionsMenu);
        MenuButton("TriggerMenuButton", otherUI.transform, editorMode.EditTrigger);
        FillBlanks(extras, blanks);

        Set(playtestMode, "progressBar", Add<Slider>("ProgressBar", playtestCanvas.transform));
        // The fade-in edge is a child of the camera, so it moves with the view.
        Set(playtestMode, "fadeInCollider", Add<BoxCollider2D>("FadeInEdge", camera.transform));
        Set(playtestMode, "player", editorPlayer);
        Set(playtestMode, "background", Add<SpriteRenderer>("Background", scenery));
        // Place sets world positions after parenting: the top spikes go to y 8, the bottom spikes
        // to y -1.
        Set(playtestMode, "topSpikeContainer", Place(topSpikes, scenery, new Vector3(0f, 8f, 0f)));
        Set(playtestMode, "bottomSpikeContainer", Place(bottomSpikes, scenery, new Vector3(0f, -1f, 0f)));
        PlaytestParts(playtestMode, camera, editorPlayer);
        FillBlanks(playtestMode, blanks);
    }

    /// <summary>A button of the menus and editor panels: drawn by its Image, disabled through its CanvasGroup, captioned by child 0.</summary>
    static Button MenuButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
        // FillBlanks also uses this for empty Button fields, so placeholder buttons get the same
        // Image, CanvasGroup and caption.
        Button button = Button(name, parent, onClick);
        button.gameObject.AddComponent<Image>();
        button.gameObject.AddComponent<CanvasGroup>();
        // The caption's text is the button's own object name.
        Label("Text", button.transform, name);
        return button;
    }

    /// <summary>The ground the runner stands on: its top at y 0, the grid's bottom edge.</summary>
    static void Ground()
    {
        GameObject ground = Obj("Ground");
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        // The 1-unit height centred at y -0.5 spans from -1 to 0.
        Box(ground, new Vector3(100000f, 1f, 1f), false);
    }

    static GameObject Place(GameObject row, Transform parent, Vector3 position)
    {
        // Instantiate adds "(Clone)" to the copy's name, so the original name is written back.
        GameObject placed = UnityEngine.Object.Instantiate(row);
        placed.name = row.name;
        // The parent is set first, then the world position, so the given position holds whatever
        // the parent's transform.
        placed.transform.SetParent(parent);
        placed.transform.position = position;
        return placed;
    }

    static GameObject SpikeRow(string name)
    {
        // Each call builds a new prefab, even for a name built before.
        return Engine.BuildPrefab(() => Obj(name, null, typeof(SpriteRenderer), typeof(Animation)));
    }

    static MusicOrganizer EditorMusic()
    {
        MusicOrganizer organizer = ScriptableObject.CreateInstance<MusicOrganizer>();
        string[] names = new string[EditorSongSeconds.Length];
        AudioClip[] clips = new AudioClip[EditorSongSeconds.Length];
        for (int i = 0; i < clips.Length; i++)
        {
            // Names come from BundledSongs while it has entries; any further clip is named "Song"
            // with its 1-based number, such as "Song 3".
            names[i] = i < BundledSongs.Length ? BundledSongs[i] : "Song " + (i + 1);
            // The length is in samples per channel at 44100 Hz: 95 seconds gives 4,189,500
            // samples, in two channels and not streamed.
            clips[i] = AudioClip.Create(names[i], (int)(EditorSongSeconds[i] * 44100), 2, 44100, false);
        }
        Set(organizer, "clipNames", names);
        Set(organizer, "audioClips", clips);
        return organizer;
    }

    /// <summary>The obstacle prefabs, filed by category in the categorizer as the editor's palette shows them.</summary>
    static Dictionary<string, Obstacle> BuildObstaclePrefabs(ObstacleCategorizer categorizer)
    {
        Dictionary<string, Obstacle> prefabs = new Dictionary<string, Obstacle>();
        // The array is indexed by each category's enum value, so the enum values must run from 0
        // without gaps, and every category needs its own array below, or reading its Length
        // throws.
        string[][] byCategory = new string[Enum.GetValues(typeof(ObstacleCategoryKey)).Length][];
        byCategory[(int)ObstacleCategoryKey.Platforms] = new[] { "Block", "Platform", "Spike" };
        byCategory[(int)ObstacleCategoryKey.Animated] = new[] { "Saw" };
        byCategory[(int)ObstacleCategoryKey.PowerUps] = new[] { "SpeedGate", "Teleporter" };
        byCategory[(int)ObstacleCategoryKey.Vehicles] = new[] { "Board" };
        byCategory[(int)ObstacleCategoryKey.Triggers] = new[] { "MoveTrigger", "RotateTrigger", "FlashTrigger", "AppearTrigger" };
        byCategory[(int)ObstacleCategoryKey.Keys] = new[] { "NormalKey", "DemonKey" };
        ObstacleCategory[] categories = new ObstacleCategory[byCategory.Length];
        for (int c = 0; c < categories.Length; c++)
        {
            ObstacleChoice[] choices = new ObstacleChoice[byCategory[c].Length];
            for (int i = 0; i < choices.Length; i++)
            {
                string name = byCategory[c][i];
                Obstacle prefab = Engine.BuildPrefab(() => ObstaclePrefab(name, (ObstacleCategoryKey)c)).GetComponent<Obstacle>();
                // A name listed twice would overwrite its earlier entry in the map.
                prefabs[name] = prefab;
                choices[i] = new ObstacleChoice();
                Set(choices[i], "obstacle", prefab);
                Set(choices[i], "icon", Resources.Load<Sprite>(name));
                // Only "Block" is marked as decoration.
                Set(choices[i], "isDecoration", name == "Block");
            }
            categories[c] = new ObstacleCategory();
            Set(categories[c], "obstacleChoices", choices);
        }
        Set(categorizer, "obstacleCategories", categories);
        return prefabs;
    }

    static GameObject ObstaclePrefab(string name, ObstacleCategoryKey category)
    {
        GameObject go = Obj(name, null, typeof(SpriteRenderer), typeof(FadeInOutSprite), typeof(Obstacle));
        Obstacle obstacle = go.GetComponent<Obstacle>();
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        // The sprite and the palette icon are both loaded from Resources under the obstacle's
        // name.
        sprite.sprite = Resources.Load<Sprite>(name);
        // the click area (the root, for OnMouseDown), the editor's selection bounds on the Obstacle layer (child 0,
        // a little behind so clicks reach the root) and the play collider (off in the editor)
        BoxCollider2D clickArea = go.AddComponent<BoxCollider2D>();
        clickArea.size = CustomLevel.GridSize;
        clickArea.isTrigger = true;
        GameObject bounds = Obj("Bounds", go.transform, typeof(BoxCollider2D));
        bounds.layer = LayerMask.NameToLayer("Obstacle");
        // The bounds sit 0.1 further along z than the root.
        bounds.transform.localPosition = new Vector3(0f, 0f, 0.1f);
        BoxCollider2D collider = bounds.GetComponent<BoxCollider2D>();
        collider.size = CustomLevel.GridSize;
        collider.isTrigger = true;
        BoxCollider2D body = Obj("Body", go.transform, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        body.size = CustomLevel.GridSize;
        // All three colliders take the grid's cell size; the play collider starts disabled.
        body.enabled = false;
        // hazards: the player dies on touching them
        if (name == "Spike" || name == "Saw")
        {
            body.isTrigger = true;
            // Spike and Saw bodies become triggers tagged "Respawn".
            body.tag = "Respawn";
        }
        Set(obstacle, "spriteRenderer", sprite);
        Set(obstacle, "obstacleCategory", category);
        Set(obstacle, "boxColliders", new List<BoxCollider2D> { body });
        Set(obstacle, "actualBounds", collider);
        Set(obstacle, "singleSelector", Obj("Selector", go.transform));
        // Any name containing "Teleport" gets a Portal child with its entrance and exit sprites.
        if (name.Contains("Teleport"))
        {
            Teleporter portal = Obj("Portal", go.transform, typeof(SpriteRenderer), typeof(Teleporter)).GetComponent<Teleporter>();
            Set(portal, "portalRenderer", portal.GetComponent<SpriteRenderer>());
            Set(portal, "entranceSprite", Resources.Load<Sprite>("TeleporterEntrance"));
            Set(portal, "exitSprite", Resources.Load<Sprite>("TeleporterExit"));
            Set(obstacle, "teleporter", portal);
        }
        if (category == ObstacleCategoryKey.Triggers) TriggerParts(go, obstacle, name);
        bool isKey = category == ObstacleCategoryKey.Keys;
        Set(obstacle, "isPermanent", isKey);
        Set(obstacle, "canRotate", !isKey);
        Set(obstacle, "canBeScaled", !isKey);
        // Only Platforms obstacles can be coloured; keys are permanent and can be neither rotated
        // nor scaled.
        Set(obstacle, "canBeColored", category == ObstacleCategoryKey.Platforms);
        if (isKey)
        {
            // a key's play collider is the trigger the player collects it through; the normal key's shine goes when it is taken
            body.isTrigger = true;
            // The normal key's script is given a separate shine child, while the demon key's
            // script is given the whole obstacle object.
            if (name == "NormalKey") body.gameObject.AddComponent<SecretKeyScript>().spriteGO = Obj("KeyShine", go.transform, typeof(SpriteRenderer));
            else body.gameObject.AddComponent<SecretDemonKeyScript>().spriteGO = go;
        }
        if (name.Contains("Speed"))
        {
            SpeedInfluencer speed = go.AddComponent<SpeedInfluencer>();
            Set(speed, "normalSpeed", 2f);
            Set(speed, "fastSpeed", 2f);
            // Child 0 is the Bounds object, created first, so the "SpeedGate" tag goes on the
            // collider on the Obstacle layer, not on the body.
            go.transform.GetChild(0).tag = "SpeedGate";
        }
        return go;
    }

    /// <summary>The created level: CustomLevel with its controller, song analysis and audio, and the cell marker.</summary>
    static GameObject LevelPrefab(Dictionary<string, Obstacle> obstacles)
    {
        GameObject level = Obj("CustomLevel", null, typeof(LevelPanel), typeof(AudioSource), typeof(RhythmTool), typeof(CustomLevel), typeof(LevelController));
        // playOnAwake is off so the level's AudioSource only plays when it is started.
        level.GetComponent<AudioSource>().playOnAwake = false;
        GameObject cell = Obj("SelectedCell", level.transform, typeof(SpriteRenderer));
        // The selected-cell marker starts hidden.
        cell.SetActive(false);
        Set(level.GetComponent<LevelController>(), "selectedCellIcon", cell);
        LineGenerationPanel(level);
        CustomLevel custom = level.GetComponent<CustomLevel>();
        custom.musicLine = MusicLinePrefab();
        Set(custom, "musicLineMarker", Engine.BuildPrefab(() => Obj("LineMarker", null, typeof(RectTransform), typeof(Image))));
        // Both lookups throw KeyNotFoundException if BuildObstaclePrefabs did not make "NormalKey"
        // and "DemonKey".
        Set(custom, "normalKeyPrefab", obstacles["NormalKey"]);
        Set(custom, "demonKeyPrefab", obstacles["DemonKey"]);
        Set(custom, "numRows", 12);
        Set(custom, "defaultObstacleScale", Vector3.one);
        Set(custom, "minimumScale", 0.5f);
        Set(custom, "maximumScale", 2f);
        Set(custom, "standardLineColor", Color.white);
        // The standard music line colour is white and the player-start line green.
        Set(custom, "playerStartLineColor", new Color(0f, 1f, 0f));
        return level;
    }

    static GameObject MusicLinePrefab()
    {
        return Engine.BuildPrefab(() =>
        {
            GameObject line = Obj("MusicLine", null, typeof(BoxCollider2D), typeof(MusicLine));
            line.GetComponent<BoxCollider2D>().isTrigger = true;
            // The trigger is 0.2 units wide and 12 × 0.76 = 9.12 units tall.
            line.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 12 * 0.76f);
            MusicLine musicLine = line.GetComponent<MusicLine>();
            Set(musicLine, "lineImage", Add<Image>("Line", line.transform));
            Set(musicLine, "idLabel", Label("ID", line.transform));
            GameObject invalid = Obj("InvalidArea", line.transform, typeof(SpriteRenderer));
            // The invalid-area marker starts hidden.
            invalid.SetActive(false);
            Set(musicLine, "invalidRect", invalid);
            return line;
        });
    }

    static GameObject SavedLevelPrefab()
    {
        Button row = Button("SavedLevel", null, null);
        SavedLevelInfo info = row.gameObject.AddComponent<SavedLevelInfo>();
        // Clicking a row calls that row's own SetSelectedLevelChoice.
        row.onClick.AddListener(info.SetSelectedLevelChoice);
        info.selectionButton = row;
        info.buttonBackground = row.gameObject.AddComponent<Image>();
        info.selectionOutline = row.gameObject.AddComponent<Outline>();
        info.levelNameText = Label("Name", row.transform);
        info.musicTxt = Label("Song", row.transform);
        info.VerifiedImage = Add<Image>("Verified", row.transform);
        info.DifficultyFaceImage = Add<Image>("Difficulty", row.transform);
        info.txt = Label("Length", row.transform);
        info.selectedColor = new Color(1f, 0.92f, 0.016f);
        info.unselectedColor = Color.white;
        foreach (string sprite in new[] { "VerifiedYes", "VerifiedNo", "EasyFace", "NormalFace", "HardFace", "VeryHardFace", "EasyGhostFace", "MediumGhostFace", "ExtremeGhostFace" })
            typeof(SavedLevelInfo).GetField(sprite).SetValue(info, Resources.Load<Sprite>(sprite));
        return row.gameObject;
    }

    /// <summary>An inactive holder for the blank placeholders of serialized fields that no job follows.</summary>
    static Transform Blanks(Transform owner)
    {
        GameObject holder = Obj("Blanks", owner);
        // The holder is inactive, so every placeholder under it is inactive too.
        holder.SetActive(false);
        return holder.transform;
    }

    /// <summary>
    /// Gives each serialized field still empty a blank, as a scene whose art is missing would: a new object
    /// (with the engine component the field asks for, a button with its CanvasGroup and caption), a blank
    /// sprite or clip, or an empty list. Fields of game types are left alone.
    /// </summary>
    static void FillBlanks(MonoBehaviour component, Transform holder)
    {
        // The walk climbs from the concrete type up to, but not including, MonoBehaviour; with
        // DeclaredOnly, each class's own fields are read once, at their own level.
        for (Type t = component.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only fields Unity serializes count: public ones or those marked SerializeField.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                object value = f.GetValue(component);
                // Unity objects are tested with their own null check, so a destroyed object counts
                // as empty too; other values only when they are null.
                if (value is UnityEngine.Object o ? o != null : value != null) continue;
                Type type = f.FieldType;
                object blank = null;
                // A GameObject field gets a new object named after the field.
                if (type == typeof(GameObject)) blank = Obj(f.Name, holder);
                else if (type == typeof(Button)) blank = MenuButton(f.Name, holder, null);
                else if (typeof(Component).IsAssignableFrom(type) && type.Namespace != null && type.Namespace.StartsWith("UnityEngine"))
                    blank = Obj(f.Name, holder, type).GetComponent(type);
                else if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(AnimationClip)) blank = Resources.Load(f.Name, type);
                else if (type.IsArray) blank = Array.CreateInstance(type.GetElementType(), 0);
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) blank = Activator.CreateInstance(type);
                // A field stays empty when nothing matched or Resources.Load found nothing under
                // the field's name.
                if (blank != null) f.SetValue(component, blank);
            }
        }
    }
}
