using UnityEngine;

/// <summary>
/// The visible lines of the level grid, drawn over the cells from From to To (counted in cells from
/// the grid's corner). Disabling it hides the lines.
/// </summary>
public class GridShape : MonoBehaviour
{
	public Vector3 From { get; set; }
	public Vector3 To { get; set; }
}
