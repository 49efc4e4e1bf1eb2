/*
 * Asset made from the Create menu that keeps bottom spikes animation names plus two clip arrays,
 * one for the editor preview and one for the game. Every lookup takes a flag that picks which
 * array to use, so a position is only valid for the array it came from.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Bottom Spikes Animation Organizer", menuName = "Bottom Spikes Animation Organizer")]
public class BottomSpikesAnimationOrganizer : ScriptableObject
{
    private const string AssetPath = "Assets/Level Editor/Scriptable Objects/BottomSpikesAnimationOrganizer.asset";
    [Tooltip("Names of camera animations")]
    [SerializeField] private string[] names;
    [Tooltip("Bottom spikes animations to be chosen from, in the order they will be presented")]
    [SerializeField] private AnimationClip[] previewAnimations;
    [SerializeField] private AnimationClip[] gameAnimations;

    public string[] GetNames()
    {
        return names;
    }

    /// <summary>
    /// Searches only the array chosen by forPreview, and returns -1 when the clip is not there.
    /// </summary>
    public int GetIndexOfAnimation(AnimationClip clip, bool forPreview)
    {
        return forPreview ? previewAnimations.ToList().IndexOf(clip) : gameAnimations.ToList().IndexOf(clip);
    }

    public AnimationClip GetAnimation(int index, bool forPreview)
    {
        return forPreview ? previewAnimations[index] : gameAnimations[index];
    }

    public AnimationClip[] GetPreviewAnimations()
    {
        return previewAnimations;
    }

    public AnimationClip[] GetGameAnimations()
    {
        return gameAnimations;
    }
}
