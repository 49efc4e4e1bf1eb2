// Stand-in for the Unity engine's Social API: the active social platform, its local user and leaderboards.
// The engine's own platform has no sign-in service behind it here, so Authenticate answers false and
// the user stays signed out. A plugin (Google Play Games) can make itself the active platform.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get { return active ?? (active = new LocalPlatform()); }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static ILeaderboard CreateLeaderboard() { return Active.CreateLeaderboard(); }

        class LocalPlatform : ISocialPlatform
        {
            readonly LocalUser user = new LocalUser();
            public ILocalUser localUser { get { return user; } }
            public ILeaderboard CreateLeaderboard() { return new Leaderboard(); }
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get { return false; } }
            public string userName { get { return ""; } }
            public string id { get { return ""; } }
            public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        ILeaderboard CreateLeaderboard();
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ILeaderboard
    {
        string id { get; set; }
    }

    /// <summary>A leaderboard known by its id; it holds no scores.</summary>
    public class Leaderboard : ILeaderboard
    {
        public string id { get; set; }
    }
}
