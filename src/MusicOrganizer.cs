/*
 * Asset made from the Create menu that returns its song names and audio clips as two arrays,
 * exactly as set in the inspector.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Music Organizer", menuName = "Music Organizer")]
public class MusicOrganizer : ScriptableObject
{
    private const string AssetPath = "Assets/Level Editor/Scriptable Objects/MusicOrganizer.asset";
    [Tooltip("Audio clips to be chosen from, in the order they will be presented")]
    [SerializeField] private string[] clipNames;
    [Tooltip("Audio clips to be chosen from, in the order they will be presented")]
    [SerializeField] private AudioClip[] audioClips;

    public string[] GetClipNames()
    {
        return clipNames;
    }

    public AudioClip[] GetMusic()
    {
        return audioClips;
    }
}
