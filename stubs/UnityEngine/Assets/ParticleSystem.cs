// Stand-in for the Unity engine's ParticleSystem: whether it plays or is paused, and its start colour; no particles are made.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool playing, paused;

        public Color startColor { get; set; } = Color.white;
        public bool isPlaying { get { return playing && !paused; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem ps in Systems(withChildren)) { ps.playing = true; ps.paused = false; } }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem ps in Systems(withChildren)) { ps.playing = false; ps.paused = false; } }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (ParticleSystem ps in Systems(withChildren)) if (ps.playing) ps.paused = true; }
        /// <summary>Removes the live particles; the stand-in holds none, and whether it plays is unchanged.</summary>
        public void Clear() { }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            if (!withChildren || gameObject == null) return new[] { this };
            return gameObject.GetComponentsInChildren<ParticleSystem>(true);
        }
    }
}
