// Scene 1 "MainMenu": the managers that last the whole game (GameManager with the bundled music, and
// DialogManager), and ShowChartboostAd, which opens the canvas chosen by GameManager's return flags.
// The canvases it opens come from Resources: the main canvas is a plain one with the way to the online menus.
using UnityEngine;
using UnityEngine.UI;

public static partial class GameHost
{
    static readonly string[] BundledSongs = { "Song 1", "Song 2", "Song 3" };

    static void RegisterMainMenu()
    {
        Engine.RegisterScene("MainMenu", 1, () =>
        {
            MainCamera();
            GameObject managers = Obj("Managers", null, typeof(GameManager), typeof(DialogManager));
            Set(managers.GetComponent<GameManager>(), "musicOrganizer", BundledMusic());
            Obj("ShowChartboostAd", null, typeof(ShowChartboostAd));
        });
        // The online menus ("leveleditormainmenu" and the canvases it leads to) are in OnlineLevels.cs.
        Engine.RegisterPrefab("mainlandscapecanvas", () =>
        {
            GameObject menu = Obj("mainlandscapecanvas", null, typeof(Canvas));
            Label("Title", menu.transform, "mainlandscapecanvas");
            SwitchButton("OnlineLevelsButton", menu, "leveleditormainmenu");
            return menu;
        });
    }

    /// <summary>The game's own songs (playlist 0), as blank clips of a minute each.</summary>
    static MusicOrganizer BundledMusic()
    {
        MusicOrganizer organizer = ScriptableObject.CreateInstance<MusicOrganizer>();
        AudioClip[] clips = new AudioClip[BundledSongs.Length];
        for (int i = 0; i < clips.Length; i++) clips[i] = AudioClip.Create(BundledSongs[i], 60 * 44100, 2, 44100, false);
        Set(organizer, "clipNames", (string[])BundledSongs.Clone());
        Set(organizer, "audioClips", clips);
        return organizer;
    }
}
