// The built-in levels (build indexes 3 to 21, "Level1" to "Level19": the level number plus two), the
// multiplayer waiting room that starts them, the trophy room, and the pause prefabs they open.
// Every level has the same objects: a runner on a long floor, a secret key, a demon key up in the
// air (reached with a jump), a single-use power-up, mode switches, one spike, the goal at the song's
// length, the HUD and the end-of-level screen.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameHost
{
    /// <summary>Runner speed: TSPlayer moves 0.07 a physics step, 50 steps a second.</summary>
    const float RunSpeed = 3.5f;

    /// <summary>
    /// Levels with no song length in LevelSeconds; they get the LastWave label and have no
    /// waiting-room button.
    /// </summary>
    static readonly int[] WaveLevels = { 7, 8, 9, 10, 15, 18 };

    static void RegisterBuiltInLevels()
    {
        // Level n goes to build index n + 2: Level1 is 3, Level19 is 21.
        for (int n = 1; n <= 19; n++)
        {
            // A copy per pass. Without it every lambda would share n and build level 20.
            int level = n;
            Engine.RegisterScene("Level" + level, level + 2, () => BuildLevel(level));
        }
        Engine.RegisterScene("MultiplayerWaitingRoom", -1, BuildWaitingRoom);
        Engine.RegisterScene("TrophyRoom", -1, () =>
        {
            MainCamera();
            Obj("TrophyRoom", null, typeof(EndTrophyRoom), typeof(EndLevelScript));
            Label("Title", Add<Canvas>("Canvas").transform, "Trophies");
        });
        Engine.RegisterPrefab("DashPause", () => PauseMenu("DashPause"));
        Engine.RegisterPrefab("WavePause", () => PauseMenu("WavePause"));
    }

    static GameObject PauseMenu(string name)
    {
        GameObject menu = Obj(name, null, typeof(Canvas));
        Label("Paused", menu.transform, "Paused");
        return menu;
    }

    static void BuildWaitingRoom()
    {
        MainCamera();
        Obj("Loader", null, typeof(MultiplayerLevelLoader), typeof(LeaderboardsInitialize));
        Transform canvas = Add<Canvas>("Canvas").transform;
        Label("Title", canvas, "Waiting for players");
        // Range(0, 13) excludes 13, so it gives 0 to 12: thirteen values, one for each level in
        // the list below.
        Button("RandomLevelButton", canvas, () => MultiplayerLevelLoader.LoadRandomLevel(UnityEngine.Random.Range(0, 13)));
        // The non-wave levels, each loaded by the static MultiplayerLevelLoader method of the same
        // name.
        foreach (int n in new[] { 1, 2, 3, 4, 5, 6, 11, 12, 13, 14, 16, 17, 19 })
        {
            // Looked up once while the room is built, not on each click.
            MethodInfo load = typeof(MultiplayerLevelLoader).GetMethod("Level" + n);
            Button("Level" + n + "Button", canvas, () => load.Invoke(null, null));
        }
    }

    /// <summary>Song lengths in seconds as ProgressBarScript has them; the wave levels have none there.</summary>
    static float LevelSeconds(int n)
    {
        // 90 seconds for the wave levels and any other number. Level 1 is 87 s, so its goal is at
        // 3.5 × 87 = 304.5.
        switch (n)
        {
            case 1: return 87f; case 2: return 100f; case 3: return 105f; case 4: return 108f; case 5: return 110f;
            case 6: return 118f; case 11: return 109f; case 12: return 100f; case 13: return 93f; case 14: return 87f;
            case 16: return 87f; case 17: return 94f; case 19: return 84f; default: return 90f;
        }
    }

    static Animation Anim(GameObject go, params string[] clips)
    {
        Animation anim = go.AddComponent<Animation>();
        // Nothing plays until a script asks for it. The default clip is named after the object,
        // the others after the given strings.
        anim.playAutomatically = false;
        anim.clip = new AnimationClip(go.name, 0.5f);
        foreach (string clip in clips) anim.AddClip(new AnimationClip(clip, 0.5f), clip);
        return anim;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger, string tag = null)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        // With no tag given, the object keeps the tag it had.
        if (tag != null) go.tag = tag;
        return box;
    }

    static BoxCollider2D Box2D(GameObject go, bool trigger, string tag = null)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = trigger;
        if (tag != null) go.tag = tag;
        return box;
    }

    static GameObject Trigger(string name, float x, float y, string tag, Vector3 size, Transform parent = null)
    {
        GameObject go = Obj(name, parent);
        // Local position, so a parented trigger (the Despawner) moves with its parent.
        go.transform.localPosition = new Vector3(x, y, 0f);
        Box(go, size, true, tag);
        return go;
    }

    /// <summary>The sound effects: a PlayAudioDash with a blank clip for each of its sounds.</summary>
    static PlayAudioDash Sounds(string name, Transform parent)
    {
        PlayAudioDash sounds = Obj(name, parent, typeof(AudioSource)).AddComponent<PlayAudioDash>();
        // Every public AudioClip field gets a blank one-second clip named after the field.
        foreach (FieldInfo f in typeof(PlayAudioDash).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(sounds, Clip(f.Name, 1f));
        return sounds;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // Mono, 44100 samples a second: 87 s makes 3,836,700 samples.
        return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
    }

    static void BuildLevel(int n)
    {
        float seconds = LevelSeconds(n);
        float goalX = RunSpeed * seconds;
        bool wave = Array.IndexOf(WaveLevels, n) >= 0;

        Obj("TriesCounter", null, typeof(TriesCounter), typeof(TimerScript));

        // Music and sound effects.
        GameObject music = Obj("Music", null, typeof(AudioSource));
        AudioSource song = music.GetComponent<AudioSource>();
        song.playOnAwake = false;
        song.clip = Clip("Level" + n + "Song", seconds);
        music.AddComponent<MusicOff>();
        music.AddComponent<FadeSoundBegin>().musicPlayer = song;
        GameObject audio = Sounds("Audio", null).gameObject;

        // The floor, and what lies along the run.
        GameObject floor = Obj("Floor");
        // Centred at half the run and 100 longer than it. For 304.5 it spans -47.75 to 352.25,
        // leaving 50 spare at each end, with its top at y -0.5.
        floor.transform.position = new Vector3(goalX / 2f, -1f, 0f);
        Box(floor, new Vector3(goalX + 100f, 1f, 1f), false);

        GameObject key = Obj("SecretKey");
        key.transform.position = new Vector3(10f, 0f, 0f);
        Box2D(key, true);
        GameObject keySprite = Obj("KeySprite", key.transform);
        keySprite.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("SecretKey");
        key.AddComponent<SecretKeyScript>().spriteGO = keySprite;

        GameObject demonKey = Obj("SecretDemonKey");
        demonKey.transform.position = new Vector3(8f, 2.5f, 0f);
        Box2D(demonKey, true);
        GameObject demonSprite = Obj("DemonKeySprite", demonKey.transform);
        demonSprite.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("SecretDemonKey");
        demonKey.AddComponent<SecretDemonKeyScript>().spriteGO = demonSprite;

        GameObject powerUp = Obj("PowerUp");
        powerUp.transform.position = new Vector3(15f, 0f, 0f);
        UseOncePowerUp once = powerUp.AddComponent<UseOncePowerUp>();
        // The power-up keeps its own collider and the tag to restore.
        once.collider2 = Box2D(powerUp, true, "PowerUp");
        once.originalTag = "PowerUp";

        // The spike is tagged Respawn.
        Trigger("Spike", 25f, -0.25f, "Respawn", new Vector3(0.5f, 0.5f, 1f));
        Trigger("NormalModeSwitch", 40f, 0f, "NormalMode", new Vector3(0.5f, 4f, 1f));
        Trigger("FlappyModeSwitch", 60f, 0f, "FlappyMode", new Vector3(0.5f, 4f, 1f));
        Trigger("BoardModeSwitch", 80f, 0f, "BoardMode", new Vector3(0.5f, 4f, 1f));
        // A cloud every 30 units short of the goal: 30 to 300 for a goal at 304.5.
        for (float x = 30f; x < goalX; x += 30f)
        {
            GameObject cloud = Trigger("Cloud", x, 3f, null, Vector3.one);
            cloud.AddComponent<DespawnerScript>().thisTrans = cloud.transform;
        }

        // The player: 3D box for the level's triggers, 2D box for the pick-ups.
        GameObject player = Obj("Player");
        player.tag = "Player";
        Box(player, Vector3.one, false);
        Box2D(player, false);
        player.AddComponent<RunPhysics>();
        TSPlayer runner = player.AddComponent<TSPlayer>();
        Camera camera = MainCamera();
        // Parented without keeping the world position, so the camera follows the runner 5 ahead
        // and 10 back.
        camera.transform.SetParent(player.transform, false);
        camera.transform.localPosition = new Vector3(5f, 0f, -10f);
        camera.gameObject.AddComponent<CameraColorChange>();
        // Stays 12 behind the player as it runs.
        Trigger("Despawner", -12f, 0f, "Despawn", new Vector3(1f, 10f, 1f), player.transform);
        GameObject jetpack = Obj("Jetpack", player.transform);
        GameObject board = Obj("Board", player.transform);
        // The same AudioSource as FadeSoundBegin and the pause manager use.
        runner.audioSource = song;
        runner.switchPowersAnim = Anim(Obj("Body", player.transform), "Board", "Normal", "Jetpack", "DeathAnim");
        runner.jetpackAnim = Anim(jetpack);
        runner.boardAnim = Anim(board);
        runner.showJetpack = jetpack;
        runner.showBoard = board;
        runner.MUSICgameObject = music;
        runner.AUDIOgameObject = audio;
        runner.deathParticle2 = Add<ParticleSystem>("DeathParticle", player.transform);
        runner.switchModeParticle = Add<ParticleSystem>("SwitchModeParticle", player.transform);
        runner.moveParticle = Add<ParticleSystem>("MoveParticle", player.transform);
        runner.flappyJumpParticle = Add<ParticleSystem>("JumpParticle", player.transform);

        // The HUD: progress, pause.
        GameObject hud = Obj("MainCanvas", null, typeof(Canvas));
        runner.MAINCANVASgameObject = hud;
        // Both fields hold the same HUD canvas.
        runner.removeMainCanvas = hud;
        GameObject background = Obj("Background", hud.transform);
        SlowChangeBackground slow = background.AddComponent<SlowChangeBackground>();
        slow.images = background.AddComponent<Image>();
        slow.images.sprite = Resources.Load<Sprite>("Background01");
        slow.sprite02 = Resources.Load<Sprite>("Background02");
        slow.sprite03 = Resources.Load<Sprite>("Background03");
        slow.sprite04 = Resources.Load<Sprite>("Background04");
        slow.sprite05 = Resources.Load<Sprite>("Background05");
        GameObject progress = Obj("Progress", hud.transform);
        ProgressBarScript bar = progress.AddComponent<ProgressBarScript>();
        bar.thisObject = Obj("ProgressBar", progress.transform);
        bar.slider = bar.thisObject.AddComponent<Slider>();
        bar.txt = Label("ProgressText", bar.thisObject.transform, "0%");
        ProgressBar timeBar = Add<ProgressBar>("TimeBar", hud.transform);
        timeBar.slider = timeBar.gameObject.AddComponent<Slider>();
        // The time bar counts seconds up to the song's length.
        timeBar.slider.maxValue = seconds;
        timeBar.player = player;
        EndLevelScript pause = Add<EndLevelScript>("LevelManager");
        // One pause button, handed to both the pause manager and the end animation.
        GameObject pauseButton = Button("PauseButton", hud.transform, pause.Pause).gameObject;
        pause.audioSource = song;
        pause.removePause = pauseButton;
        Obj("PauseMenu", hud.transform, typeof(RemovePauseScript));
        GameObject practice = Obj("Practice", hud.transform);
        Label("PracticeLabel", practice.transform, "Practice");
        // The practice label starts hidden.
        practice.SetActive(false);
        runner.PRACTICEgameObject = practice;

        // The finish: TSPlayer stops the run, PlayEndLevelAnim plays the end of the level.
        GameObject goal = Trigger("Goal", goalX, 0f, n == 2 ? "EndLevel2" : "EndLevel", new Vector3(1f, 10f, 1f));
        PlayEndLevelAnim end = goal.AddComponent<PlayEndLevelAnim>();
        GameObject complete = Obj("LevelComplete", null, typeof(Canvas));
        Label("CompleteLabel", complete.transform, "Level Complete!");
        // The completion canvas, particles, coins, unlock badges, buttons and end screen all start
        // inactive.
        complete.SetActive(false);
        runner.showLevelComplete = complete;
        GameObject completeParticles = Obj("LevelCompleteParticles", goal.transform, typeof(ParticleSystem));
        completeParticles.SetActive(false);
        runner.levelCompleteParticles = completeParticles;
        end.anim = Anim(Obj("GoalFlag", goal.transform));
        end.particle = goal.AddComponent<ParticleSystem>();
        end.removePause = pauseButton;
        GameObject coins = Obj("Coins", goal.transform);
        GameObject fireworks = Obj("Fireworks", coins.transform, typeof(ParticleSystem), typeof(CFX_Demo_Translate));
        fireworks.AddComponent<CFX_AutoStopLoopedEffect>();
        CFX_Demo_Translate rise = fireworks.GetComponent<CFX_Demo_Translate>();
        rise.direction = Vector3.up;
        rise.speed = 2f;
        coins.SetActive(false);
        end.coins = coins;

        GameObject screen = Obj("EndScreen", null, typeof(Canvas));
        end.coinsCanvas = screen;
        end.anim2 = Anim(screen);
        Text credit = Label("SongCredit", screen.transform);
        credit.gameObject.AddComponent<DisplayLevelEnd>().txt = credit;
        Label("Tries", screen.transform).gameObject.AddComponent<TriesEnd>();
        Text congrats = Label("Congrats", screen.transform);
        congrats.gameObject.AddComponent<EndlessCongratsText>().txt = congrats;
        GameObject difficulty = Obj("Difficulty", screen.transform);
        Difficulty01 icon = difficulty.AddComponent<Difficulty01>();
        icon.imageRenderer = difficulty.AddComponent<Image>();
        icon.imageRenderer.sprite = Resources.Load<Sprite>("DifficultyIcon");
        icon.sprite01 = Resources.Load<Sprite>("Difficulty01");
        icon.sprite02 = Resources.Load<Sprite>("Difficulty02");
        icon.sprite03 = Resources.Load<Sprite>("Difficulty03");
        icon.sprite04 = Resources.Load<Sprite>("Difficulty04");
        icon.sprite05 = Resources.Load<Sprite>("Difficulty05");
        if (wave)
        {
            Text lastWave = Label("LastWave", screen.transform, "Last Wave");
            lastWave.gameObject.AddComponent<LastWaveText>().txt = lastWave;
        }
        GameObject unlocks = Obj("Unlocks", screen.transform);
        newUnlock badges = unlocks.AddComponent<newUnlock>();
        badges.bronze = Anim(Obj("Bronze", unlocks.transform));
        badges.silver = Anim(Obj("Silver", unlocks.transform));
        badges.gold = Anim(Obj("Gold", unlocks.transform));
        badges.platinum = Anim(Obj("Platinum", unlocks.transform));
        badges.diamond = Anim(Obj("Diamond", unlocks.transform));
        badges.master = Anim(Obj("Master", unlocks.transform));
        unlocks.SetActive(false);
        end.unlocksGameObject = unlocks;
        GameObject buttons = Obj("Buttons", screen.transform);
        Button("WaitingRoomButton", buttons.transform, MultiplayerLevelLoader.waitingRoom);
        buttons.SetActive(false);
        end.buttonsGameObject = buttons;
        screen.SetActive(false);
    }
}
