// Stand-in for the RhythmTool asset's analyser and player: it takes a song, counts its analysis frames from
// the clip's samples, reports OnReadyToPlay when the analysis is done, plays the song through the AudioSource
// beside it with currentFrame following the playback time, and reports OnEndOfSong when the song runs out.
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class RhythmTool : MonoBehaviour
{
	/// <summary>Samples per analysis frame.</summary>
	public const int FrameLength = 1024;

	AudioSource audioSource;
	bool analysing;
	bool playing;
	bool paused;

	/// <summary>True once the current song has been analysed and can be played.</summary>
	public bool songLoaded { get; private set; }

	/// <summary>Analysis frames in the song: its samples over FrameLength, rounded up.</summary>
	public int totalFrames { get; private set; }

	/// <summary>The frame the playback is at, from the source's play position.</summary>
	public int currentFrame
	{
		get { return Source.clip == null ? 0 : Source.timeSamples / FrameLength; }
	}

	AudioSource Source
	{
		get
		{
			if (audioSource == null) audioSource = GetComponent<AudioSource>();
			return audioSource;
		}
	}

	/// <summary>Stops what plays and starts analysing the clip; OnReadyToPlay follows on the next frame.</summary>
	public void NewSong(AudioClip clip)
	{
		Stop();
		Source.clip = clip;
		songLoaded = false;
		totalFrames = clip == null ? 0 : (clip.samples + FrameLength - 1) / FrameLength;
		analysing = clip != null;
	}

	/// <summary>Starts the song, or carries on after Pause.</summary>
	public void Play()
	{
		if (!songLoaded) return;
		if (playing) Source.UnPause();
		else Source.Play();
		playing = true;
		paused = false;
	}

	public void Pause()
	{
		if (!playing) return;
		Source.Pause();
		paused = true;
	}

	public void Stop()
	{
		playing = paused = false;
		Source.Stop();
	}

	void Update()
	{
		if (analysing)
		{
			analysing = false;
			songLoaded = true;
			gameObject.SendMessage("OnReadyToPlay", null, SendMessageOptions.DontRequireReceiver);
		}
		else if (playing && !paused && !Source.isPlaying)
		{
			playing = false;
			gameObject.SendMessage("OnEndOfSong", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
