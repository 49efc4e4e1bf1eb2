/*
 * Asset made from the Create menu that hands out the edit mode options and their icon sprites as
 * two arrays, returned as stored, with no length check between them.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Edit Option Organizer", menuName = "Edit Option Organizer")]
public class EditOptionOrganizer : ScriptableObject
{
    private const string AssetPath = "Assets/Level Editor/Scriptable Objects/EditOptionOrganizer.asset";
    [Tooltip("List of obstacle categories")]
    [SerializeField] private EditModeOption[] editOptions;
    [Tooltip("List of obstacle categories")]
    [SerializeField] private Sprite[] editOptionIcons;

    public EditModeOption[] GetEditOptions()
    {
        return editOptions;
    }

    public Sprite[] GetEditOptionIcons()
    {
        return editOptionIcons;
    }
}
