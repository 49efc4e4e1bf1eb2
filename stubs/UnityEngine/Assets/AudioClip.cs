// Stand-in for the Unity engine's AudioClip: float samples (channels interleaved) from AudioClip.Create or a WAV file read through NAudio.
using System;
using System.IO;
using NAudio.Wave;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] data;   // samples * channels values; null while silent
        int dataOwner;  // Instantiate copies the fields, so a copy takes its own array before it writes

        /// <summary>A silent placeholder: 30 seconds at 44100 Hz, stereo.</summary>
        internal AudioClip() : this("", 30 * 44100, 2, 44100) { }

        AudioClip(string name, int lengthSamples, int channels, int frequency)
        {
            this.name = name ?? "";
            samples = lengthSamples;
            this.channels = channels;
            this.frequency = frequency;
            dataOwner = GetInstanceID();
        }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
            if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
            if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
            return new AudioClip(name, lengthSamples, channels, frequency);
        }

        /// <summary>Fills data with interleaved samples from the sample frame offsetSamples on, wrapping round to the start.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            int total = samples * channels;
            if (total == 0) return false;
            int start = (((offsetSamples % samples) + samples) % samples) * channels;
            for (int i = 0; i < data.Length; i++) data[i] = this.data == null ? 0f : this.data[(start + i) % total];
            return true;
        }

        /// <summary>Writes interleaved samples from the sample frame offsetSamples on, wrapping round to the start.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            int total = samples * channels;
            if (total == 0) return false;
            if (dataOwner != GetInstanceID()) { if (this.data != null) this.data = (float[])this.data.Clone(); dataOwner = GetInstanceID(); }
            if (this.data == null) this.data = new float[total];
            int start = (((offsetSamples % samples) + samples) % samples) * channels;
            for (int i = 0; i < data.Length && i < total; i++) this.data[(start + i) % total] = data[i];
            return true;
        }

        /// <summary>Not in the engine's API: reads a WAV file as a clip named after the file.</summary>
        public static AudioClip FromWav(string path)
        {
            return FromWavBytes(File.ReadAllBytes(path), Path.GetFileNameWithoutExtension(path));
        }

        /// <summary>Not in the engine's API: reads the bytes of a WAV file (PCM or float) as a clip.</summary>
        public static AudioClip FromWavBytes(byte[] data, string name)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            using (WaveFileReader reader = new WaveFileReader(new MemoryStream(data)))
            {
                int channels = reader.WaveFormat.Channels;
                ISampleProvider provider = reader.ToSampleProvider();
                float[] buffer = new float[Math.Max(0L, reader.SampleCount) * channels];
                int read = 0;
                while (read < buffer.Length)
                {
                    int n = provider.Read(buffer, read, buffer.Length - read);
                    if (n <= 0) break;
                    read += n;
                }
                AudioClip clip = new AudioClip(name, read / channels, channels, reader.WaveFormat.SampleRate);
                if (read < buffer.Length) Array.Resize(ref buffer, read / channels * channels);
                clip.data = buffer;
                return clip;
            }
        }
    }
}
