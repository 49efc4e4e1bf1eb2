/*
 * Loads the first scene, index 0, on new and old saves and checks the prefs it writes, the screen
 * settings, the loading label, the translated labels and the quit prompt's effect on host.Quit.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FirstSceneTests : GameTest
{
    [Fact]
    public void NewInstallGetsItsFirstRunPrefsAndTheLoadingScreen()
    {
        // With the empty prefs from the base constructor, loading scene 0 writes the first-run
        // values asserted below before any frame is run.
        Run("scene 0");
        Assert.Equal(25, PlayerPrefs.GetInt("CharactersUnlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("showprogressbar"));
        Assert.Equal(0, PlayerPrefs.GetInt("English"));
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Run("frames 1");
        Assert.False(string.IsNullOrEmpty(Find<Text>("LoadingTip").text));
        Assert.Equal("Loading", Find<Text>("LoadingText").text);
        // The label gains one dot after 31 more frames and another after 30 more.
        Run("frames 31");
        Assert.Equal("Loading .", Find<Text>("LoadingText").text);
        Run("frames 30");
        Assert.Equal("Loading ..", Find<Text>("LoadingText").text);
    }

    [Fact]
    public void OldSaveIsMigratedOnceAndSkinsAreRead()
    {
        PlayerPrefs.SetInt("CharactersUnlocked", 10);
        PlayerPrefs.SetInt("CurrentCharacter", 7);
        PlayerPrefs.SetInt("orientation", 0);
        PlayerPrefs.SetInt("FirstTimer", 1);
        // An old save with 10 characters unlocked is raised to 31, and loading scene 0 again
        // leaves 31, so the raise is not applied twice; orientation 0 gives portrait and the pref
        // is rewritten as 1.
        Run("scene 0");
        Assert.Equal(31, PlayerPrefs.GetInt("CharactersUnlocked"));
        Assert.Equal(7, CustomizeButtons.skinNumber);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.Equal(1, PlayerPrefs.GetInt("orientation"));
        Run("scene 0");
        Assert.Equal(31, PlayerPrefs.GetInt("CharactersUnlocked"));
    }

    [Fact]
    public void LabelsFollowTheChosenLanguage()
    {
        Run("pref English 2", "scene 0", "frames 1");
        Assert.Equal("Chargement", Find<Text>("LoadingText").text);
        Assert.Equal("Arriere", Find<Text>("Back").text);
        Run("pref English 7", "scene 0", "frames 1");
        Assert.Equal("погрузка", Find<Text>("LoadingText").text);
        // With this language setting, both labels read "-" rather than a translation.
        Assert.Equal("-", Find<Text>("Back").text);
        Assert.Equal("-", Find<Text>("AreYouSure").text);
    }

    [Fact]
    public void MessagesSayInEachLanguageWhatTheOthersSay()
    {
        // Changing the pref alone switches StatusMessages' wording; no scene is loaded.
        Run("pref English 9");
        Assert.Equal("警告：关卡没有保存！要返回吗？", StatusMessages.UnsavedLevelChangesFunc());
        Run("pref English 6");
        Assert.Equal("Enviando los datos del nivel al servidor ...", StatusMessages.LevelSubmissionFunc());
        Run("pref English 7");
        Assert.Equal("Письмо для активации отправлено повторно!", StatusMessages.ActivationEmailResentFunc());
    }

    [Fact]
    public void QuitPromptYesEndsTheGameAndNoClosesIt()
    {
        // The No button removes the prompt and clears inExit without quitting, while Yes sets
        // host.Quit.
        Run("scene 0", "frames 1", "call ExitPrompt NoButton");
        Assert.Null(GameObject.Find("ExitPrompt"));
        Assert.False(ExitGameScript.inExit);
        Assert.False(host.Quit);
        Run("scene 0", "frames 1", "call ExitPrompt YesButton");
        Assert.True(host.Quit);
    }
}
