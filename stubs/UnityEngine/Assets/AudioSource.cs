// Stand-in for the Unity engine's AudioSource and AudioListener: a play position moving with unscaled frame time times pitch; no sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        AudioClip clipField;
        float volumeField = 1f, pitchField = 1f;
        bool playing;       // the clip is started (maybe paused)
        bool paused;        // Pause() holds the clip and the one-shots
        bool seeked;        // time was set since the last Play, so Play starts there
        double position;    // seconds into the clip at the anchor
        double anchor;      // AudioListener clock when position was taken
        double pausedAt;
        List<double> oneShotEnds = new List<double>();

        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool mute { get; set; }

        /// <summary>A different clip stops the source and rewinds it.</summary>
        public AudioClip clip
        {
            get { return clipField; }
            set
            {
                if (ReferenceEquals(value, clipField)) return;
                clipField = value;
                playing = false;
                position = 0;
                seeked = false;
            }
        }

        public float volume { get { return volumeField; } set { volumeField = Mathf.Clamp(value, 0f, 1f); } }
        public float pitch
        {
            get { return pitchField; }
            set { Sync(); position = Position(); anchor = Clock; pitchField = Mathf.Clamp(value, -3f, 3f); }
        }

        /// <summary>Play position in seconds: moves while playing, holds while paused, 0 after Stop or the clip's end.</summary>
        public float time
        {
            get { Sync(); return (float)Position(); }
            set
            {
                if (clipField == null) return;
                Sync();
                position = Math.Max(0.0, Math.Min((double)value, clipField.length));
                anchor = Clock;
                seeked = true;
            }
        }

        public int timeSamples
        {
            get { return clipField == null ? 0 : (int)(time * clipField.frequency); }
            set { if (clipField != null) time = (float)value / clipField.frequency; }
        }

        /// <summary>True while the clip or a one-shot sounds; false when paused, stopped or at the end of a clip that does not loop.</summary>
        public bool isPlaying
        {
            get
            {
                Sync();
                if (paused) return false;
                if (playing) return true;
                double now = Clock;
                oneShotEnds.RemoveAll(end => end <= now);
                return oneShotEnds.Count > 0;
            }
        }

        /// <summary>Starts the clip from the set time, or from the start if it was already playing.</summary>
        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            Sync();
            bool restart = playing && !seeked;
            Resume();
            if (clipField == null) return;
            if (restart) position = 0;
            seeked = false;
            playing = true;
            anchor = Clock;
        }

        public void Pause()
        {
            Sync();
            if (paused) return;
            position = Position();
            pausedAt = Clock;
            paused = true;
        }

        public void UnPause()
        {
            Sync();
            Resume();
        }

        public void Stop()
        {
            playing = paused = seeked = false;
            position = 0;
            oneShotEnds.Clear();
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        /// <summary>Sounds the clip once beside the source's own clip, at volume times volumeScale.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            double speed = Math.Abs(pitchField);
            if (speed <= 0) return;
            oneShotEnds.Add((paused ? pausedAt : Clock) + clip.length / speed);
        }

        // Engine audio runs on real time: Time.timeScale does not slow it, AudioListener.pause holds it.
        static double Clock { get { return AudioListener.Clock; } }

        void Resume()
        {
            if (!paused) return;
            double held = Clock - pausedAt;
            for (int i = 0; i < oneShotEnds.Count; i++) oneShotEnds[i] += held;
            anchor = Clock;
            paused = false;
        }

        double Position()
        {
            if (!playing || paused) return position;
            double p = position + Math.Max(0.0, Clock - anchor) * pitchField;
            double len = clipField != null ? clipField.length : 0;
            if (loop && len > 0) { p %= len; if (p < 0) p += len; }
            return p;
        }

        /// <summary>Ends the clip once a clip that does not loop has played through, or the source was disabled.</summary>
        void Sync()
        {
            if (!isActiveAndEnabled) { if (playing || paused || oneShotEnds.Count > 0) Stop(); return; }
            if (!playing || paused) return;
            double p = Position();
            if (clipField == null || (!loop && (p >= clipField.length || p < 0))) { playing = false; position = 0; seeked = false; }
        }

        // Sent by the engine loop when the component becomes active and enabled; disabling stops the source.
        void OnEnable() { if (playOnAwake && clipField != null) Play(); }
        void OnDisable() { Stop(); }
    }

    public sealed class AudioListener : Behaviour
    {
        static bool pausedFlag;
        static double pausedAt, pausedTotal;
        static float volumeField = 1f;

        /// <summary>Pauses every audio source: their play positions stand still until it is cleared.</summary>
        public static bool pause
        {
            get { return pausedFlag; }
            set
            {
                if (value == pausedFlag) return;
                double now = Time.unscaledTime;
                if (value) pausedAt = now; else pausedTotal += now - pausedAt;
                pausedFlag = value;
            }
        }

        public static float volume { get { return volumeField; } set { volumeField = Mathf.Clamp(value, 0f, 1f); } }

        /// <summary>Seconds of audio time: the frames' unscaled time less the time spent paused.</summary>
        internal static double Clock { get { return (pausedFlag ? pausedAt : (double)Time.unscaledTime) - pausedTotal; } }
    }
}
