// Scenes "Music Line Effects", "Trigger Menu" and "Extra Options": the menus the level editor loads over
// itself. Also the editor parts these menus and the playtest rest on, which the "Level Editor" builder
// (LevelEditor.cs) calls: the music line effect databases, the line generation panel of the level prefab,
// the trigger prefabs' parts, and the playtest's player, spawn point and goal.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameHost
{
    static void RegisterEditorMenus()
    {
        Engine.RegisterScene("Music Line Effects", -1, BuildMusicLineEffects);
        Engine.RegisterScene("Trigger Menu", -1, BuildTriggerMenu);
        Engine.RegisterScene("Extra Options", -1, BuildExtraOptions);
    }

    /// <summary>A caption, a "&lt;" and a "&gt;" button stepping the choice, and the chosen name.</summary>
    static Text Chooser(string name, Transform parent, Action<int> change, Type translation)
    {
        GameObject row = Obj(name + "Row", parent);
        Text caption = Label(name + "Caption", row.transform, name);
        if (translation != null) Set(caption.gameObject.AddComponent(translation), "txt", caption);
        Button(name + "Previous", row.transform, () => change(-1));
        Button(name + "Next", row.transform, () => change(1));
        return Label(name + "Choice", row.transform);
    }

    /// <summary>
    /// As with Chooser, a given translation type is added to the caption with its txt set to that
    /// caption.
    /// </summary>
    static Toggle ToggleRow(string name, Transform parent, UnityEngine.Events.UnityAction<bool> onChange, Type translation = null)
    {
        Toggle toggle = Add<Toggle>(name, parent);
        Text caption = Label("Caption", toggle.transform, name);
        if (translation != null) Set(caption.gameObject.AddComponent(translation), "txt", caption);
        toggle.onValueChanged.AddListener(onChange);
        return toggle;
    }

    /// <summary>
    /// The menu gets the value when editing ends, not on each keystroke.
    /// </summary>
    static InputField FieldRow(string name, Transform parent, UnityEngine.Events.UnityAction<string> onEnd, Type translation = null)
    {
        InputField field = Add<InputField>(name, parent);
        Text caption = Label("Caption", field.transform, name);
        if (translation != null) Set(caption.gameObject.AddComponent(translation), "txt", caption);
        field.onEndEdit.AddListener(onEnd);
        return field;
    }

    static void BuildMusicLineEffects()
    {
        Transform canvas = Add<Canvas>("EffectsCanvas").transform;
        UIMusicLineEffects menu = Add<UIMusicLineEffects>("MusicLineEffects", canvas);
        Set(menu, "lineLabel", Label("EditedLine", canvas));
        Set(menu, "backgroundText", Chooser("Background", canvas, menu.ChangeBackground, typeof(TranslateBackground)));
        Set(menu, "backgroundPreview", Add<Image>("BackgroundPreview", canvas));
        Set(menu, "backgroundAnimationText", Chooser("BackgroundAnimation", canvas, menu.ChangeBackgroundAnimation, typeof(TranslateBackgroundAnimation)));
        Set(menu, "whiteBackgroundAnimationText", Chooser("WhiteBackgroundAnimation", canvas, menu.ChangeWhiteBackgroundAnimation, typeof(TranslateColorAnimation)));
        Set(menu, "cameraAnimationText", Chooser("CameraAnimation", canvas, menu.ChangeCameraAnimation, typeof(TranslateCameraAnimation)));
        // Top spikes have no translation; bottom spikes do.
        Set(menu, "topSpikesAnimationText", Chooser("TopSpikesAnimation", canvas, menu.ChangeTopSpikesAnimation, null));
        Set(menu, "bottomSpikesAnimationText", Chooser("BottomSpikesAnimation", canvas, menu.ChangeBottomSpikesAnimation, typeof(TranslateBottomSpikesAnimation)));
        Set(menu, "particleColorText", Chooser("ParticleColor", canvas, menu.ChangeParticleColor, typeof(TranslateBackgroundColor)));
        Set(menu, "slowMoToggle", ToggleRow("SlowMoToggle", canvas, menu.SetSlowMo));
        Set(menu, "playerStartToggle", ToggleRow("PlayerStartToggle", canvas, menu.SetPlayerStart));
        Button("CloseEffectsButton", canvas, menu.CloseMenu);
    }

    static void BuildTriggerMenu()
    {
        Transform canvas = Add<Canvas>("TriggerCanvas").transform;
        UITriggerMenu menu = Add<UITriggerMenu>("TriggerMenu", canvas);
        Set(menu, "triggerTypeText", Label("TriggerType", canvas));
        Set(menu, "groupField", FieldRow("GroupField", canvas, menu.SetGroup));
        Set(menu, "centerGroupField", FieldRow("CenterGroupField", canvas, menu.SetCenterGroup, typeof(TranslateCenterGroup)));
        Set(menu, "speedField", FieldRow("SpeedField", canvas, menu.SetSpeed));
        Set(menu, "durationField", FieldRow("DurationField", canvas, menu.SetDuration));
        Set(menu, "xDistanceField", FieldRow("XDistanceField", canvas, menu.SetXDistance));
        Set(menu, "yDistanceField", FieldRow("YDistanceField", canvas, menu.SetYDistance));
        Set(menu, "appearanceField", FieldRow("AppearanceField", canvas, menu.SetAppearanceMethod));
        Set(menu, "easingField", FieldRow("EasingField", canvas, menu.SetEasingChoice));
        Set(menu, "followXToggle", ToggleRow("FollowXToggle", canvas, menu.SetFollowX));
        Set(menu, "followYToggle", ToggleRow("FollowYToggle", canvas, menu.SetFollowY));
        Set(menu, "clockwiseToggle", ToggleRow("ClockwiseToggle", canvas, menu.SetClockwise, typeof(TranslateClockwise)));
        Set(menu, "alwaysActiveToggle", ToggleRow("AlwaysActiveToggle", canvas, menu.SetAlwaysActive, typeof(TranslateAlwaysActive)));
        // These objects are named AutoStartToggle and TouchStartToggle, and name-based commands
        // must use those names, not the field names.
        Set(menu, "startActivationToggle", ToggleRow("AutoStartToggle", canvas, menu.SetStartActivation, typeof(TranslateAutoStart)));
        Set(menu, "enterActivationToggle", ToggleRow("TouchStartToggle", canvas, menu.SetEnterActivation));
        Button("CloseTriggerButton", canvas, menu.CloseMenu);
    }

    static void BuildExtraOptions()
    {
        Transform canvas = Add<Canvas>("ExtraOptionsCanvas").transform;
        UIExtraOptions menu = Add<UIExtraOptions>("ExtraOptions", canvas);
        Set(menu, "vehicleNames", new[] { "Board", "Double Jump Board", "Jetpack", "Teleport Jetpack", "Spaceship", "Flying Car" });
        Set(menu, "whiteBackgroundNames", new[] { "Plain", "Stripes", "Dots" });
        Set(menu, "spikeDesignText", Chooser("SpikeDesign", canvas, menu.ChangeSpikeDesign, null));
        Set(menu, "vehicleText", Chooser("Vehicle", canvas, menu.ChangeVehicle, null));
        Set(menu, "groundText", Chooser("Ground", canvas, menu.ChangeGround, null));
        Set(menu, "whiteBackgroundText", Chooser("WhiteBackground", canvas, menu.ChangeWhiteBackground, null));
        Button("CloseOptionsButton", canvas, menu.CloseMenu);
    }

    // ---------- parts of the "Level Editor" scene ----------

    /// <summary>The databases a music line's effects and the extra options choose from; blank art named after each choice.</summary>
    static void EditorEffectDatabases(ScriptableObjectController databases)
    {
        string[] backgrounds = { "Blue", "Red", "Green", "Purple" };
        BGColorOrganizer bg = ScriptableObject.CreateInstance<BGColorOrganizer>();
        Set(bg, "names", backgrounds);
        // Sprites follow the order of the names: "Blue" pairs with "BlueBackground".
        Set(bg, "backgrounds", Array.ConvertAll(backgrounds, n => Resources.Load<Sprite>(n + "Background")));
        Set(databases, "bgColorOrganizer", bg);
        Set(databases, "bgAnimationOrganizer", Animations<BGAnimationOrganizer>("None", "Pulse", "Scroll"));
        Set(databases, "whiteBGAnimationOrganizer", Animations<BGAnimationOrganizer>("None", "Flash"));
        Set(databases, "cameraAnimationOrganizer", Animations<CameraAnimationOrganizer>("None", "Shake", "Zoom"));
        // Top spikes use the bottom-spikes organizer type too, so both load clips such as
        // "BottomSpikesAnimationWave".
        Set(databases, "topSpikesAnimationOrganizer", Animations<BottomSpikesAnimationOrganizer>("None", "Wave"));
        Set(databases, "bottomSpikesAnimationOrganizer", Animations<BottomSpikesAnimationOrganizer>("None", "Wave"));
        ParticleColorOrganizer particles = ScriptableObject.CreateInstance<ParticleColorOrganizer>();
        Set(particles, "names", new[] { "White", "Yellow", "Cyan" });
        Set(particles, "colors", new[] { Color.white, new Color(1f, 0.92f, 0.016f), new Color(0f, 1f, 1f) });
        Set(particles, "colorPreviews", new Sprite[0]);
        Set(databases, "particleColorOrganizer", particles);
        GroundOrganizer grounds = ScriptableObject.CreateInstance<GroundOrganizer>();
        Set(grounds, "names", new[] { "Grass", "Stone", "Ice" });
        Set(grounds, "grounds", new[] { Resources.Load<Sprite>("GrassGround"), Resources.Load<Sprite>("StoneGround"), Resources.Load<Sprite>("IceGround") });
        Set(databases, "groundOrganizer", grounds);
    }

    /// <summary>An animation organizer whose clips (game and preview alike) are blanks named after the choices.</summary>
    static T Animations<T>(params string[] names) where T : ScriptableObject, new()
    {
        T organizer = ScriptableObject.CreateInstance<T>();
        // The clip name is the type name without "Organizer" plus the choice:
        // CameraAnimationOrganizer with "Shake" loads "CameraAnimationShake".
        AnimationClip[] clips = Array.ConvertAll(names, n => Resources.Load<AnimationClip>(typeof(T).Name.Replace("Organizer", "") + n));
        Set(organizer, "names", names);
        // Only the fields T has get the clips, so organizers with different field names share this
        // helper. Any that exist all get the same array.
        foreach (string field in new[] { "animations", "gameAnimations", "previewAnimations" })
            if (typeof(T).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) != null) Set(organizer, field, clips);
        return organizer;
    }

    /// <summary>
    /// The level prefab's line generation panel: play, pause, stop, save, clear and exit for tapping out lines
    /// along the song, and the tap area that adds a line at the song's current time.
    /// </summary>
    static void LineGenerationPanel(GameObject level)
    {
        // LevelController must already be on the level object before the buttons are wired.
        LevelController controller = level.GetComponent<LevelController>();
        // The canvas is a child of the level, so it goes wherever the level goes.
        Transform panel = Obj("LineGenerationPanel", Add<Canvas>("LineGenerationCanvas", level.transform).transform).transform;
        Button("LinePlayButton", panel, controller.PlayMusic);
        Button("LinePauseButton", panel, controller.PauseMusic);
        Button("LineStopButton", panel, controller.StopMusic);
        Button("LineSaveButton", panel, controller.SaveMusicLines);
        Button("LineClearButton", panel, controller.ClearMusicLines);
        Button("LineExitButton", panel, controller.ExitLineGeneration);
        Button("TapArea", panel, controller.AddMusicLine);
    }

    /// <summary>The parts a trigger prefab's Trigger shows: its marker sprite and the group number.</summary>
    static void TriggerParts(GameObject go, Obstacle obstacle, string name)
    {
        Trigger trigger = go.AddComponent<Trigger>();
        // Every "Trigger" in the name is removed, and the rest must match a TriggerType member
        // exactly, case included, or Enum.Parse throws.
        Set(trigger, "type", (Trigger.TriggerType)Enum.Parse(typeof(Trigger.TriggerType), name.Replace("Trigger", "")));
        // The SpriteRenderer must already be on the object.
        Set(trigger, "sprite", go.GetComponent<SpriteRenderer>());
        GameObject letters = Obj("Letter", go.transform);
        Set(trigger, "letterContainer", letters);
        Set(trigger, "letterText", Label("Group", letters.transform));
        Set(obstacle, "trigger", trigger);
    }

    /// <summary>
    /// The playtest's runner (tagged Player, standing on the ground under the grid's bottom row), the spawn point
    /// ahead of it on the camera's right edge, and the goal that appears there after the last line.
    /// </summary>
    static void PlaytestParts(UIPlaytestMode playtestMode, Camera camera, GameObject player)
    {
        // The 2D and 3D boxes are the same 0.6 square.
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        Box(player, new Vector3(0.6f, 0.6f, 1f), false);
        player.AddComponent<RunPhysics>();
        Set(player.AddComponent<DashPlayer>(), "audioDash", Sounds("Sounds", null));
        // y 0.3 is half of 0.6, so the runner's bottom edge sits at y 0.
        player.transform.position = new Vector3(0f, 0.3f, 0f);
        Ground();
        // A child of the camera, so the spawn point keeps pace with it: 9 to the right and 10
        // along its view.
        GameObject spawnPoint = Obj("ObstacleSpawnPoint", camera.transform);
        spawnPoint.transform.localPosition = new Vector3(9f, 0f, 10f);
        Set(playtestMode, "obstacleSpawnPoint", spawnPoint);
        Set(playtestMode, "endLevelPrefab", Engine.BuildPrefab(() =>
        {
            GameObject goal = Obj("PlaytestGoal", null, typeof(SpriteRenderer), typeof(PlaytestEndLevel));
            BoxCollider2D area = goal.AddComponent<BoxCollider2D>();
            area.isTrigger = true;
            // One wide and 30 tall, so the runner passes through it at any height.
            area.size = new Vector2(1f, 30f);
            return goal;
        }));
    }
}
