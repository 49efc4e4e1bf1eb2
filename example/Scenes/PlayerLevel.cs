// Scene "PlayerLevel" (build index 23): a downloaded level, as LevelProfile.PlayDownloadedLevel opens it.
// DownloadedLevel builds the level from LevelManager's active level data (spike rows, vehicle, floor,
// background pattern, obstacles and music lines, with the editor's obstacle prefabs and effect databases)
// and plays it: the song, each music line's effects on the background, spike rows, camera and particles,
// the progress bar, and after the last line the end of the level ahead of the runner. The runner reaching
// it plays the end (PlayEndLevelAnim): 3 s later the results (DownloadedLevelCompleteScript), 6 s later
// its buttons. Also the share rewards' popups "Unlocks/Unlock74" and "Unlocks/Unlock28".
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameHost
{
    /// <summary>A button of a prefab: calls a method of a component in the same prefab, so that each copy calls its own copy.</summary>
    public class PrefabButton : MonoBehaviour
    {
        public MonoBehaviour target;
        public string method;

        public void Call() { Engine.Invoke(target, method); }
    }

    static void RegisterPlayerLevel()
    {
        Engine.RegisterScene("PlayerLevel", 23, BuildPlayerLevel);
        Engine.RegisterPrefab("Unlocks/Unlock74", () => UnlockPopup("Unlock74", "2 new characters unlocked!"));
        Engine.RegisterPrefab("Unlocks/Unlock28", () => UnlockPopup("Unlock28", "New character unlocked!"));
    }

    static GameObject UnlockPopup(string name, string text)
    {
        GameObject popup = Obj(name);
        Label("UnlockText", popup.transform, text);
        return popup;
    }

    static void BuildPlayerLevel()
    {
        Obj("TriesCounter", null, typeof(TriesCounter), typeof(TimerScript));

        // the song, with the practice song beside it
        GameObject music = Obj("LevelMusic", null, typeof(AudioSource));
        music.GetComponent<AudioSource>().playOnAwake = false;
        Set(music.AddComponent<PracticeMusic>(), "practiceMusic", Clip("PracticeSong", 60f));

        // the runner, standing on the ground that the level's obstacles stand on: a 3D box for the end of the level and
        // its physics, a 2D box for the keys, lines and hazards
        GameObject player = Obj("Player", null, typeof(SpriteRenderer));
        player.GetComponent<SpriteRenderer>().sprite = Art("Character0");
        player.transform.position = new Vector3(0f, 0.5f, 0f);
        Box(player, Vector3.one, false, "Player");
        Box2D(player, false);
        player.AddComponent<RunPhysics>();
        DashPlayer runner = player.AddComponent<DashPlayer>();
        Set(runner, "runFromStart", true);
        Set(runner, "audioDash", Sounds("Sounds", null));
        Ground();

        // what follows the runner: the camera, the spike rows, the floor, the spawn point ahead and the particles
        GameObject hub = Obj("MainParent");
        SmoothFollow2D follow = hub.AddComponent<SmoothFollow2D>();
        Set(follow, "target", player.transform);
        Set(follow, "smoothTime", 0f);
        Set(follow, "offset", new Vector2(0f, -1f));
        Camera camera = MainCamera();
        camera.transform.SetParent(hub.transform, false);
        camera.transform.localPosition = new Vector3(5f, 0f, -10f);
        Animation cameraAnimation = Anim(camera.gameObject);
        GameObject topSpikes = Place(SpikeRow("ClassicTopSpikes"), hub.transform, new Vector3(0f, 5f, 0f));
        GameObject bottomSpikes = Place(SpikeRow("ClassicBottomSpikes"), hub.transform, new Vector3(0f, -4f, 0f));
        GameObject floor = Obj("Floor", hub.transform, typeof(SpriteRenderer));
        floor.transform.localPosition = new Vector3(0f, -0.5f, 0f);
        Set(floor.AddComponent<AssignFloorImage>(), "floorDesigns", new[] { Art("GrassGround"), Art("StoneGround"), Art("IceGround") });
        GameObject spawnPoint = Obj("ObstacleSpawnPoint", hub.transform);
        spawnPoint.transform.localPosition = new Vector3(10f, 0f, 0f);
        BoxCollider2D fadeIn = Obj("FadeInArea", hub.transform, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        fadeIn.isTrigger = true;
        fadeIn.size = new Vector2(1f, 20f);
        fadeIn.transform.localPosition = new Vector3(9f, 0f, 0f);
        Obj("MainParticlesPrefab3", hub.transform, typeof(ParticleSystem));

        // the backdrop: the line backgrounds and the white pattern over them
        Transform backdrop = Add<Canvas>("Backdrop").transform;
        Image background = Add<Image>("Background", backdrop);
        background.sprite = Art("BlueBackground");
        Image pattern = Add<Image>("BackgroundPattern", backdrop);
        Set(pattern.gameObject.AddComponent<AssignBackgroundImage>(), "backgroundDesigns", new[] { Art("PatternDots"), Art("PatternStripes"), Art("PatternWaves") });

        // the HUD: attempts and progress
        Transform hud = Add<Canvas>("LevelCanvas").transform;
        GameObject attempts = Obj("AttemptsCanvas", hud);
        Label("AttemptsText", attempts.transform, "Attempt");
        GameObject barCanvas = Obj("ProgressBarCanvas", hud);
        DownloadedLevelProgressBarScript bar = barCanvas.AddComponent<DownloadedLevelProgressBarScript>();
        bar.thisObject = Obj("ProgressBar", barCanvas.transform);
        bar.slider = bar.thisObject.AddComponent<Slider>();
        bar.txt = Label("ProgressText", bar.thisObject.transform, "0%");

        // the level and the editor's databases it is built from
        GameObject levelObject = Obj("DownloadedLevel", null, typeof(ScriptableObjectController));
        ScriptableObjectController databases = levelObject.GetComponent<ScriptableObjectController>();
        ObstacleCategorizer categorizer = ScriptableObject.CreateInstance<ObstacleCategorizer>();
        BuildObstaclePrefabs(categorizer);
        SpikesColorOrganizer spikes = ScriptableObject.CreateInstance<SpikesColorOrganizer>();
        Set(spikes, "designs", new[]
        {
            new SpikeRowDesignPairs("Classic", SpikeRow("ClassicTopSpikes"), SpikeRow("ClassicBottomSpikes")),
            new SpikeRowDesignPairs("Neon", SpikeRow("NeonTopSpikes"), SpikeRow("NeonBottomSpikes")),
        });
        Set(databases, "obstacleCategorizer", categorizer);
        Set(databases, "spikesColorOrganizer", spikes);
        EditorEffectDatabases(databases);

        DownloadedLevel level = levelObject.AddComponent<DownloadedLevel>();
        Set(level, "audioSource", music.GetComponent<AudioSource>());
        Set(level, "player", runner);
        Set(level, "obstacleSpawnPoint", spawnPoint);
        Set(level, "musicLinePrefab", MusicLinePrefab());
        Set(level, "obstacleCategorizer", categorizer);
        Set(level, "pet", Obj("Pet", player.transform));
        Set(level, "attemptsCanvas", attempts);
        Set(level, "mainParent", hub);
        Set(level, "progressBarCanvas", barCanvas);
        Set(level, "backgroundGradient", background);
        Set(level, "topSpikes", topSpikes.GetComponent<Animation>());
        Set(level, "bottomSpikes", bottomSpikes.GetComponent<Animation>());
        Set(level, "backgroundPattern", pattern);
        Set(level, "backgroundAnimation", Anim(background.gameObject));
        Set(level, "patternAnimation", Anim(pattern.gameObject));
        Set(level, "cameraAnimation", cameraAnimation);
        Set(level, "initialPlayerPos", player.transform.position);
        Set(level, "initialMainParentPos", hub.transform.position);
        Set(level, "topSpikeContainer", topSpikes);
        Set(level, "bottomSpikeContainer", bottomSpikes);
        Set(level, "floor", floor.GetComponent<SpriteRenderer>());
        Set(level, "endLevelPrefab", Engine.BuildPrefab(LevelEnd));
        Set(level, "downloadedLevelProgressBar", bar);
        Set(level, "cameraFixAnimation", new AnimationClip("CameraFix", 0.5f));
        Set(level, "topSpikeRowLeaveAnim", new AnimationClip("TopSpikeRowLeave", 0.5f));
        Set(level, "bottomSpikeRowLeaveAnim", new AnimationClip("BottomSpikeRowLeave", 0.5f));
        Set(level, "backgroundFadeInAnim", new AnimationClip("BackgroundFadeIn", 0.5f));
        Set(level, "fadeInCollider", fadeIn);
    }

    static Button PrefabCallButton(string name, Transform parent, MonoBehaviour target, string method)
    {
        Button button = Button(name, parent, null);
        PrefabButton call = button.gameObject.AddComponent<PrefabButton>();
        call.target = target;
        call.method = method;
        button.onClick.AddListener(call.Call);
        return button;
    }

    static Image Badge(string name, Transform parent, string locked, out Animation animation, params string[] clips)
    {
        Image badge = Add<Image>(name, parent);
        badge.sprite = Art(locked);
        animation = Anim(badge.gameObject, clips);
        return badge;
    }

    /// <summary>
    /// The end of a downloaded level: a goal the runner passes through (PlayEndLevelAnim), and its screen, with the
    /// results (DownloadedLevelCompleteScript and its badges) and the buttons.
    /// </summary>
    static GameObject LevelEnd()
    {
        GameObject end = Obj("LevelEnd", null, typeof(SpriteRenderer));
        end.GetComponent<SpriteRenderer>().sprite = Art("Goal");
        Box(end, new Vector3(1f, 30f, 10f), true);
        PlayEndLevelAnim finish = end.AddComponent<PlayEndLevelAnim>();
        finish.anim = Anim(Obj("GoalFlag", end.transform));
        finish.particle = end.AddComponent<ParticleSystem>();
        finish.coins = Hidden("Coins", end.transform);
        finish.removePause = Obj("PauseButton", end.transform);

        GameObject screen = Obj("LevelEndCanvas", end.transform, typeof(Canvas));
        finish.coinsCanvas = screen;
        finish.anim2 = Anim(screen);
        screen.SetActive(false);

        GameObject results = Obj("Results", screen.transform);
        Transform r = results.transform;
        DownloadedLevelCompleteScript complete = results.AddComponent<DownloadedLevelCompleteScript>();
        finish.unlocksGameObject = results;
        complete.LevelComplete = Hidden("LevelComplete", r);
        Label("LevelCompleteTitle", complete.LevelComplete.transform, "Level Complete!");
        complete.PracticeComplete = Hidden("PracticeComplete", r);
        Label("PracticeCompleteTitle", complete.PracticeComplete.transform, "Practice Complete!");
        complete.text1 = Label("CongratsText", r);
        complete.text1.gameObject.AddComponent<EndlessCongratsText>().txt = complete.text1;
        complete.text2 = Label("TriesText", r);
        complete.text2.gameObject.AddComponent<TriesEnd>();
        complete.text3 = Label("CreatorText", r);
        complete.LevelCompleteImage = Badge("CompletionBadge", r, "LockedTrophy", out complete.LevelCompleteAnim);
        complete.LevelAttemptImage = Badge("FirstAttemptBadge", r, "LockedTrophy", out complete.LevelAttemptAnim);
        complete.LevelPracticeImage = Badge("PracticeBadge", r, "LockedTrophy", out complete.LevelPracticeAnim);
        complete.LevelSecretImage = Badge("SecretKeyBadge", r, "LockedKey", out complete.LevelSecretAnim, "landscapeKey");
        complete.LevelDemonSecretImage = Badge("DemonKeyBadge", r, "LockedKey", out complete.LevelDemonSecretAnim, "landscapeKey2");
        complete.LevelCompleteSprite01 = Art("Trophy1");
        complete.LevelCompleteSprite02 = Art("Trophy2");
        complete.LevelCompleteSprite03 = Art("Trophy3");
        complete.LevelCompleteSprite04 = Art("Trophy4");
        complete.LevelCompleteSprite05 = Art("Trophy5");
        complete.LevelSecretSprite = Art("UnlockedSecretKey");
        complete.LevelDemonSecretSprite = Art("UnlockedDemonKey");
        complete.LB = Hidden("LB", r);
        complete.RB = Hidden("RB", r);
        complete.X = Hidden("X", r);
        complete.Y = Hidden("Y", r);
        complete.everyplayGameObject = Hidden("Everyplay", r);
        complete.LEVELCOMPLETEgameObject = screen;
        complete.AUDIOgameObject = Sounds("EndSounds", r).gameObject;
        results.SetActive(false);

        GameObject buttons = Obj("ResultButtons", screen.transform);
        Transform b = buttons.transform;
        PrefabCallButton("MenuButton", b, complete, "MenuButton");
        PrefabCallButton("BackToProfileButton", b, complete, "BackToProfileButton");
        PrefabCallButton("RestartButton", b, complete, "RestartButton");
        PrefabCallButton("FacebookButton", b, complete, "FacebookButton");
        PrefabCallButton("TwitterButton", b, complete, "ShareTwitter");
        complete.EveryplayButton = PrefabCallButton("EveryplayButton", b, complete, "ShareEveryplay").gameObject;
        finish.buttonsGameObject = buttons;
        buttons.SetActive(false);
        return end;
    }
}
