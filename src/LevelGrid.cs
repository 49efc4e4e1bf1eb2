using UnityEngine;

/// <summary>
/// The editor grid. It spans columns x rows cells of cellSpacing world units, to the right of and above
/// its position, with a collider over the whole area for clicks. Positions convert to cells by
/// flooring from the grid's corner, and snapping moves an object to its cell's centre.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class LevelGrid : MonoBehaviour
{
	[Tooltip("World units per cell; 0.76 makes a song second's 5 units about 6.6 cells")]
	[SerializeField] private float cellSpacing = 0.76f;
	[Tooltip("The grid's visible lines")]
	[SerializeField] private GridShape shape;

	private BoxCollider2D gridCollider;

	public BoxCollider2D GetCollider()
	{
		if (gridCollider == null)
		{
			gridCollider = GetComponent<BoxCollider2D>();
		}
		return gridCollider;
	}

	public GridShape GetShape()
	{
		return shape;
	}

	public float GetCellSpacing()
	{
		return cellSpacing;
	}

	/// <summary>
	/// Moves the grid to position and sizes it to width x height cells. min is the bottom-left cell
	/// and max the top-right one.
	/// </summary>
	public void SetUp(Vector3 position, float width, int height, out Point2 min, out Point2 max)
	{
		transform.position = position;

		Vector2 size = new Vector2(width * cellSpacing, height * cellSpacing);
		BoxCollider2D collider = GetCollider();
		collider.size = size;
		collider.offset = size * 0.5f;

		shape.From = Vector3.zero;
		shape.To = new Vector3(width, height, 0f);

		min = Point2.zero;
		max = new Point2((int)System.Math.Ceiling(width) - 1, height - 1);
	}

	/// <summary>
	/// The cell holding the position; positions left of or below the grid give negative cells.
	/// </summary>
	public Point2 ConvertPositionToPoint(Vector3 position)
	{
		return new Point2((int)System.Math.Floor((position.x - transform.position.x) / cellSpacing),
						  (int)System.Math.Floor((position.y - transform.position.y) / cellSpacing));
	}

	/// <summary>
	/// The centre of the cell holding the position.
	/// </summary>
	public Vector2 GetPositionOnGrid(Vector3 position)
	{
		Point2 cell = ConvertPositionToPoint(position);
		return new Vector2(transform.position.x + (cell.x + 0.5f) * cellSpacing,
						   transform.position.y + (cell.y + 0.5f) * cellSpacing);
	}

	/// <summary>
	/// Puts the object at the centre of the cell holding position, keeping its own z.
	/// </summary>
	public void SnapToGrid(Vector3 position, Transform objectTransform)
	{
		Vector2 snapped = GetPositionOnGrid(position);
		objectTransform.position = new Vector3(snapped.x, snapped.y, objectTransform.position.z);
	}

	/// <summary>
	/// A click on a blank cell reaches the created level's controller, which starts a placement or a
	/// selection from it.
	/// </summary>
	private void OnMouseDown()
	{
		CustomLevel level = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel();
		if (level != null)
		{
			level.GetLevelController().ClickOccurred();
		}
	}

	/// <summary>
	/// Shows or hides the grid lines; playtests hide them.
	/// </summary>
	public void ToggleGridAppearance(bool isVisible)
	{
		shape.enabled = isVisible;
	}
}
