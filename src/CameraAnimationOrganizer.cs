/*
 * Asset made from the Create menu that holds camera animation names and separate preview and game
 * clip arrays, selected on each call by a forPreview flag.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Camera Animation Organizer", menuName = "Camera Animation Organizer")]
public class CameraAnimationOrganizer : ScriptableObject
{
    private const string AssetPath = "Assets/Level Editor/Scriptable Objects/CameraAnimationOrganizer.asset";
    [Tooltip("Names of camera animations")]
    [SerializeField] private string[] names;
    [Tooltip("Camera animations to be chosen from, in the order they will be presented")]
    [SerializeField] private AnimationClip[] previewAnimations;
    [SerializeField] private AnimationClip[] gameAnimations;

    public string[] GetNames()
    {
        return names;
    }

    /// <summary>
    /// True searches the preview clips and false the game clips; the result is the first match or
    /// -1.
    /// </summary>
    public int GetIndexOfAnimation(AnimationClip clip, bool forPreview)
    {
        return forPreview? previewAnimations.ToList().IndexOf(clip) : gameAnimations.ToList().IndexOf(clip); 
    }

    /// <summary>
    /// The index must be in range for the chosen array, or the array access throws.
    /// </summary>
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
