/*
 * Asset made from the Create menu that holds background animation names and clips as two separate
 * arrays; callers read either array whole or map between a clip and its position in the clip
 * array.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "BG Animation Organizer", menuName = "BG Animation Organizer")]
public class BGAnimationOrganizer : ScriptableObject
{
    private const string AssetPath = "Assets/Level Editor/Scriptable Objects/BGAnimationOrganizer.asset";
    [Tooltip("Names of background animations")]
    [SerializeField] private string[] names;
    [Tooltip("Background animations to be chosen from, in the order they will be presented")]
    [SerializeField] private AnimationClip[] animations;

    public string[] GetNames()
    {
        return names;
    }

    /// <summary>
    /// Returns the first matching position, or -1 when the clip is absent.
    /// </summary>
    public int GetIndexOfAnimation(AnimationClip clip)
    {
        return animations.ToList().IndexOf(clip);
    }

    public AnimationClip GetAnimation(int index)
    {
        return animations[index];
    }

    public AnimationClip[] GetAnimations()
    {
        return animations;
    }
}
