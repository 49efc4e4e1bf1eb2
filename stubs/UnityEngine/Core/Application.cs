// Stand-in for the Unity engine's Application, Screen, QualitySettings and Debug: the data folder from
// $GAME_DATA (default ~/.game-data), Quit ending the host, OpenURL printing the address.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// Settable here and defaulting to a local network, whereas Unity's internetReachability is
        /// read-only and reports the device's actual connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_DATA");
                return string.IsNullOrEmpty(env) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data") : env;
            }
        }
        public static event Action<string> urlOpened;
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); urlOpened?.Invoke(url); }
        public static void Quit() { PlayerPrefs.Save(); Engine.QuitRequested = true; }
    }

    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, Android, IPhonePlayer, WindowsEditor, OSXEditor }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message?.ToString()); }
        /// <summary>
        /// Warnings and errors go to the same Log as plain messages, with no level marked.
        /// </summary>
        public static void LogWarning(object message) { Engine.Log(message?.ToString()); }
        public static void LogError(object message) { Engine.Log(message?.ToString()); }
        public static void LogError(object message, Object context) { LogError(message); }
    }
}
