/*
 * Asset made from the Create menu that keeps ground names and ground sprites in two arrays;
 * callers read them or find a sprite's position.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Ground Organizer", menuName = "Ground Organizer")]
public class GroundOrganizer : ScriptableObject
{
    private const string AssetPath = "Assets/Level Editor/Scriptable Objects/Ground Organizer.asset";
    [Tooltip("Names of Grounds")]
    [SerializeField] private string[] names;
    [Tooltip("Grounds to be chosen from, in the order they will be presented")]
    [SerializeField] private Sprite[] grounds;

    public string[] GetNames()
    {
        return names;
    }

    public Sprite[] GetGrounds()
    {
        return grounds;
    }

    /// <summary>
    /// Returns the first matching index, or -1 if the sprite is not listed.
    /// </summary>
    public int GetIndexOfGround(Sprite ground)
    {
        return grounds.ToList().IndexOf(ground);
    }
}
