using System;
using UnityEngine;

/// <summary>
/// One selectable entry in a category: the prefab to place plus how its button icon is drawn and
/// positioned.
/// </summary>
[Serializable]
public class ObstacleChoice
{
    [Tooltip("Obstacle's icon for the button")]
    [SerializeField] private Sprite icon;

    [Tooltip("Obstacle prefab associated with the choice")]
    [SerializeField] private Obstacle obstacle;

    [Tooltip("Is the obstacle a decoration that changes colors from the extra options?")]
    [SerializeField] private bool isDecoration;

    [Tooltip("Is the obstacle a decoration that changes colors from the extra options?")]
    [SerializeField] private bool iconHasOutline;

    [Tooltip("Is the obstacle a decoration that changes colors from the extra options?")]
    [SerializeField] private float yPosition;

    /// <summary>
    /// Width by height, 40 by 40 unless set in the inspector.
    /// </summary>
    [Tooltip("Size of the obstacle's icon (width x height)")]
    [SerializeField] private Vector2 size = new Vector2(40, 40);

    //Public Functions-------------------------------------------------------------------------------

    // Get the icon to the obstacle
    public Sprite GetIcon()
    {
        return icon;
    }

    // Get the prefab for the obstacle
    public Obstacle GetObstacle()
    {
        return obstacle;
    }

    // Get the flag for whether the obstacle is a decoration
    public bool GetDecorationFlag()
    {
        return isDecoration;
    }

    // Gets the size of the obstacle
    // NOTE: The size is represented in width x height
    public Vector2 GetSize()
    {
        return size;
    }

    // Gets the flag that indicates if the icon has an outline
    public bool GetOutlineFlag()
    {
        return iconHasOutline;
    }

    // Gets the y-position for the icon
    public float GetYPosition()
    {
        return yPosition;
    }
}
