/*
 * Drives the built-in levels through host command lines and checks what each run leaves behind:
 * the active scene, the game's static flags, PlayerPrefs, and the objects and text in the scene.
 * Each test starts from the state GameTest's constructor builds, with two prefs added here, and
 * steps the game a counted number of frames between checks. Player looks the player up again on
 * every read, so it stays valid across the scene reloads that a death or a level change causes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BuiltInLevelTests : GameTest
{
    public BuiltInLevelTests()
    {
        // The base constructor runs first and reloads an empty prefs file, so these values land in
        // that fresh file and every test here starts with both settings at 1.
        PlayerPrefs.SetInt("showprogressbar", 1);
        PlayerPrefs.SetInt("orientation", 1);
    }

    public override void Dispose()
    {
        // EscapeOpensOnePauseMenu leaves the listener paused; it is set back before the base class
        // asserts there were no engine errors and deletes the data folder.
        AudioListener.pause = false;
        base.Dispose();
    }

    static Transform Player { get { return Commands.Find("Player").transform; } }

    [Fact]
    public void LevelFromTheLoaderRunsWithItsProgressBar()
    {
        Run("scene MultiplayerWaitingRoom", "frames 1", "call Level2Button Press", "frames 1");
        // The loader's second button must leave build index 4 active with both statics set before
        // any level frames are checked.
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Level2Script.Level2Bool);
        Assert.True(TimerScript.setTimer);
        Run("frames 180");
        // After 180 frames of play the bar's range is 0 to 100, and both the label and the slider
        // value show progress past the start.
        Assert.Equal(100f, Find<Slider>("ProgressBar").maxValue);
        Assert.Equal("3%", Find<Text>("ProgressText").text);
        Assert.True(Find<Slider>("ProgressBar").value > 0f);
    }

    [Fact]
    public void ProgressBarFollowsTheSavedSetting()
    {
        // With the pref at 0 the bar is absent after the load; setting it to 1 and calling
        // ButtonProgress must bring the bar back.
        Run("pref showprogressbar 0", "scene Level1", "frames 1");
        Assert.Null(GameObject.Find("ProgressBar"));
        Run("pref showprogressbar 1", "call Progress ButtonProgress");
        Assert.NotNull(GameObject.Find("ProgressBar"));
    }

    [Fact]
    public void BoardJumpNeedsTheGround()
    {
        // Five frames let the player settle before the tap; ten frames after it, the player must
        // be higher than 1 unit.
        Run("scene Level1", "frames 5", "call Player PointerDown", "frames 10");
        float height = Player.position.y;
        Assert.True(height > 1f, "jumped to " + height);
        // A tap while still in the air must not add a jump, so the vertical speed stays under 8,
        // where the jetpack test expects over 9 for the same tap.
        Run("call Player PointerDown", "frames 1");
        Assert.True(Find<TSPlayer>("Player").amountToMove.y < 8f, "no second jump in the air");
        Run("frames 60");
        // Precision 3 compares to three decimal places, so a landing height of 0.0004 still counts
        // as 0.
        Assert.Equal(0f, Player.position.y, 3);
    }

    [Fact]
    public void JetpackFlapsOnEachTapInTheAir()
    {
        Run("scene Level1", "frames 1");
        // The player is placed at x 59, and after 20 frames a Jetpack object must exist.
        Player.position = new Vector3(59f, 0f, 0f);
        Run("frames 20");
        Assert.True(GameObject.Find("Jetpack") != null, "in jetpack mode");
        Run("call Player PointerDown", "frames 10");
        Assert.True(Player.position.y > 1f, "flapped to " + Player.position.y);
        Run("call Player PointerDown", "frames 1");
        Assert.True(Find<TSPlayer>("Player").amountToMove.y > 9f, "a second flap in the air");
    }

    [Fact]
    public void SpikeKillsAndReloadsTheLevelAsANewAttempt()
    {
        // A saved CurrentDeathSound of 17 is set before the run; after the death randomInt must
        // still lie between 0 and 16 inclusive.
        PlayerPrefs.SetInt("CurrentDeathSound", 17);
        // No frames pass between the scene load and the button press; after 420 frames of play the
        // player must be dead.
        Run("scene MultiplayerWaitingRoom", "call Level1Button Press", "frames 420");
        Assert.True(DashPlayer.isDead);
        Assert.True(Find<AudioSource>("Audio").isPlaying);
        Assert.False(Find<AudioSource>("Music").isPlaying);
        Assert.InRange(DashPlayer.randomInt, 0, 16);
        Run("frames 90");
        Assert.False(DashPlayer.isDead);
        Assert.Equal(1f, Time.timeScale);
        // The base constructor starts countLoads at 0, so it must reach 2 here, while
        // Level1Attempt must read 1.
        Assert.Equal(2, TriesCounter.countLoads);
        Assert.True(Player.position.x < 5f, "back at the start");
        Assert.Equal(1, PlayerPrefs.GetInt("Level1Attempt"));
    }

    [Fact]
    public void PracticeRunIgnoresSpikesAndKeys()
    {
        // The base constructor clears inPractice, so it is set after that and before the scene
        // loads.
        DashPlayer.inPractice = true;
        Run("scene Level1", "frames 1");
        Assert.NotNull(GameObject.Find("PracticeLabel"));
        Run("frames 480");
        Assert.False(DashPlayer.secretKeyBool);
        Assert.True(Player.position.x > 26f);
    }

    [Fact]
    public void PickUpsSetTheKeyFlagsAndUseThePowerUpOnce()
    {
        Run("scene Level1", "frames 100", "call Player PointerDown", "frames 100");
        Assert.True(DashPlayer.secretDemonKeyBool);
        Assert.Null(GameObject.Find("DemonKeySprite"));
        Assert.True(DashPlayer.secretKeyBool);
        Assert.Null(GameObject.Find("KeySprite"));
        // The power-up keeps its tag for the first 100 frames after the tap and is untagged 100
        // frames later; a ResetTag call puts the tag back.
        Assert.Equal("PowerUp", Commands.Find("PowerUp").tag);
        Run("frames 100");
        Assert.Equal("Untagged", Commands.Find("PowerUp").tag);
        Run("call PowerUp ResetTag");
        Assert.Equal("PowerUp", Commands.Find("PowerUp").tag);
    }

    [Fact]
    public void EscapeOpensOnePauseMenu()
    {
        Run("scene Level1", "frames 5", "key Escape", "frames 1");
        Assert.NotNull(GameObject.Find("DashPause(Clone)"));
        // The pause stops time and pauses the listener; a second Escape must not add another
        // pause, so exactly one canvas whose name contains Pause may exist.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        Run("key Escape", "frames 1");
        Assert.Single(Object.FindObjectsOfType<Canvas>(), c => c.name.Contains("Pause"));
    }

    [Fact]
    public void WaveLevelsPauseWithTheWaveMenu()
    {
        // The base constructor does not touch this static, so it is set before the scene loads.
        Level8Script.Level8Bool = true;
        Run("scene Level8", "frames 1", "call PauseButton Press", "frames 1");
        Assert.NotNull(GameObject.Find("WavePause(Clone)"));
    }

    [Fact]
    public void EscapeInTheTrophyRoomGoesBackToTheMenu()
    {
        Run("scene TrophyRoom", "frames 1", "key Escape", "frames 1");
        // Escape in the trophy room must return to build index 1 and clear trophyBool.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.False(EndTrophyRoom.trophyBool);
    }

    [Fact]
    public void ReachingTheGoalShowsTheEndScreen()
    {
        PlayerPrefs.SetInt("HopHighscore", 12);
        Run("scene MultiplayerWaitingRoom", "call Level1Button Press", "frames 1");
        // The player is placed 2 units short of the goal, so the finish comes within the next 60
        // frames.
        Player.position = new Vector3(Commands.Find("Goal").transform.position.x - 2f, 0f, 0f);
        Run("frames 60");
        Assert.Equal(1, PlayerPrefs.GetInt("Level1Complete"));
        Assert.False(Find<AudioSource>("Music").isPlaying);
        Assert.Null(GameObject.Find("PauseButton"));
        Assert.Equal("Stereo", Find<Text>("SongCredit").text.Substring(0, 6));
        Assert.Equal("It only took: \n1 attempt(s)!", Find<Text>("Tries").text);
        float stoppedAt = Player.position.x;
        // The wait for Unlocks is bounded at 200 single frames; one more frame follows before the
        // medal animations are checked.
        for (int i = 0; i < 200 && GameObject.Find("Unlocks") == null; i++) Run("frames 1");
        Run("frames 1");
        Assert.True(Find<Animation>("Silver").isPlaying);
        Assert.False(Find<Animation>("Gold").isPlaying);
        Assert.Null(GameObject.Find("Buttons"));
        Run("frames 180");
        // The player's x must not move in the 180 frames after the end screen, and the credit must
        // have grown from its opening word to the full line.
        Assert.Equal(stoppedAt, Player.position.x);
        Assert.Equal("Stereo Madness 2 by ForeverBound", Find<Text>("SongCredit").text);
        Assert.False(Find<ParticleSystem>("Fireworks").isPlaying);
        Run("call WaitingRoomButton Press", "frames 1");
        Assert.Equal("MultiplayerWaitingRoom", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LevelAfterAnotherStartsAsItsOwnFirstTry()
    {
        Run("scene MultiplayerWaitingRoom", "call Level2Button Press", "frames 1");
        Player.position = new Vector3(Commands.Find("Goal").transform.position.x - 2f, 0f, 0f);
        Run("frames 600");
        Assert.Equal(0f, TSPlayer.currentSpeed);
        // Going back and starting Level1 in one batch must give Level1's own 87-unit progress
        // range and, after its finish, its own credit, difficulty sprite and a count of one
        // attempt, with nothing carried over from Level2.
        Run("call WaitingRoomButton Press", "call Level1Button Press", "frames 1");
        Assert.Equal(87f, Find<Slider>("ProgressBar").maxValue);
        Player.position = new Vector3(Commands.Find("Goal").transform.position.x - 2f, 0f, 0f);
        Run("frames 300");
        Assert.Equal("Stereo Madness 2 by ForeverBound", Find<Text>("SongCredit").text);
        Assert.Equal("Difficulty01", Find<Image>("Difficulty").sprite.name);
        Assert.Equal("It only took: \n1 attempt(s)!", Find<Text>("Tries").text);
        Assert.Equal(1, PlayerPrefs.GetInt("Level1Attempt"));
    }
}
