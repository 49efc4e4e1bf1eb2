/*
 * Asset made from the Create menu that lists particle color names, preview sprites and the colors
 * themselves in three arrays, readable whole or, for colors, by index.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Particle Color Organizer", menuName = "Particle Color Organizer")]
public class ParticleColorOrganizer : ScriptableObject
{
    private const string AssetPath = "Assets/Level Editor/Scriptable Objects/ParticleColorOrganizer.asset";
    [Tooltip("Names of camera animations")]
    [SerializeField] private string[] names;
    [Tooltip("Previews of particle colors")]
    [SerializeField] private Sprite[] colorPreviews;
    [Tooltip("Particle colors to be chosen from, in the order they will be presented")]
    [SerializeField] private Color[] colors;

    public string[] GetNames()
    {
        return names;
    }

    public Sprite[] GetColorPreviews()
    {
        return colorPreviews;
    }

    /// <summary>
    /// Throws when index is outside the colors array; no link between the three arrays is checked.
    /// </summary>
    public Color GetColor(int index)
    {
        return colors[index];
    }

    public Color[] GetColors()
    {
        return colors;
    }
}
