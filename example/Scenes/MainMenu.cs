// Scene 1 "MainMenu": the managers that last the whole game (GameManager with the bundled music, and
// DialogManager), and ShowChartboostAd, which opens the canvas chosen by GameManager's return flags.
// The canvases it opens come from Resources: plain canvases until their scripts build.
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
        foreach (string canvas in new[] { "mainlandscapecanvas", "featuredcanvas", "searchcanvas", "recentlydownloadedcanvas", "leveleditormainmenu" })
        {
            string name = canvas;
            Engine.RegisterPrefab(name, () =>
            {
                GameObject menu = Obj(name, null, typeof(Canvas));
                Label("Title", menu.transform, name);
                return menu;
            });
        }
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
