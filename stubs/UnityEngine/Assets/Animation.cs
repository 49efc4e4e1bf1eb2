// Stand-in for the Unity engine's Animation and Animator: which clip plays and since when, ending after the clip's length in game time.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        Dictionary<string, AnimationClip> states = new Dictionary<string, AnimationClip>();
        AnimationClip defaultClip;
        AnimationClip playingClip;
        string playingName;
        float startedAt;

        /// <summary>The default clip: Play() plays it, and so does enabling the component while playAutomatically is set.</summary>
        public AnimationClip clip { get { return defaultClip; } set { defaultClip = value; } }
        public bool playAutomatically { get; set; } = true;

        /// <summary>Adds a clip that Play(newName) can play.</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) { Debug.LogError("AddClip: the clip is null"); return; }
            states[newName] = clip;
        }

        public bool Play()
        {
            if (defaultClip == null) return false;
            Begin(defaultClip.name, defaultClip);
            return true;
        }

        public bool Play(string animation)
        {
            AnimationClip found;
            if (animation == null || !states.TryGetValue(animation, out found) || found == null)
                found = defaultClip != null && defaultClip.name == animation ? defaultClip : null;
            if (found == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            Begin(animation, found);
            return true;
        }

        void Begin(string stateName, AnimationClip c)
        {
            if (!states.ContainsKey(stateName)) states[stateName] = c;
            playingClip = c;
            playingName = stateName;
            startedAt = Time.time;
        }

        public void Stop() { playingClip = null; playingName = null; }

        public bool isPlaying
        {
            get
            {
                if (playingClip == null) return false;
                float elapsed = Time.time - startedAt;
                if (elapsed < 0f || elapsed < playingClip.length) return true;
                Stop();
                return false;
            }
        }

        public bool IsPlaying(string name) { return isPlaying && playingName == name; }

        // Sent by the engine loop when the component becomes active and enabled.
        void OnEnable()
        {
            if (playAutomatically && defaultClip != null && !isPlaying) Play();
        }
    }

    /// <summary>Only its enabled flag is used: an off Animator leaves the sprite as the scripts set it.</summary>
    public sealed class Animator : Behaviour { }
}
