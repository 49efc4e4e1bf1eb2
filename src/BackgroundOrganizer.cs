/*
 * Asset made from the Create menu that keeps background names and sprites in two arrays, whose
 * lengths the code never compares; callers read them or look up a sprite's position.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Background Organizer", menuName = "Background Organizer")]
public class BackgroundOrganizer : ScriptableObject
{
    private const string AssetPath = "Assets/Level Editor/Scriptable Objects/Background Organizer.asset";
    [Tooltip ("Names of backgrounds")]
    [SerializeField] private string[] names;
    [Tooltip("Background colors to be chosen from, in the order they will be presented")]
    [SerializeField] private Sprite[] backgrounds;

    public string[] GetNames()
    {
        return names;
    }

    public Sprite[] GetBackgrounds()
    {
        return backgrounds;
    }

    /// <summary>
    /// Returns -1 when the sprite is not found.
    /// </summary>
    public int GetIndexOfBackground(Sprite background)
    {
        return backgrounds.ToList().IndexOf(background);
    }
}
