using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves its object by an amount and stops it on solid ground: any other enabled, non-trigger
/// Collider or Collider2D below it. The object's own BoxCollider gives its size. grounded tells
/// whether the last move ended standing on something.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class RunPhysics : MonoBehaviour
{
	public bool grounded;

	// Gap under the feet still counted as standing, so resting on the ground stays grounded.
	private float skin = 0.01f;

	private BoxCollider box;

	private void Awake()
	{
		box = GetComponent<BoxCollider>();
	}

	/// <summary>
	/// A fall is cut short at the top of the highest solid under the box (grounded is then true); a
	/// sideways move in direction moveDirX (1 right, -1 left) is cut short at a solid's side.
	/// </summary>
	public void Move(Vector2 moveAmount, float moveDirX)
	{
		float deltaX = moveAmount.x;
		float deltaY = moveAmount.y;
		Bounds me = box.bounds;
		grounded = false;
		List<Bounds> solids = new List<Bounds>();
		foreach (Collider solid in FindObjectsOfType<Collider>())
		{
			if (solid.gameObject != gameObject && !solid.isTrigger && solid.enabled)
			{
				solids.Add(solid.bounds);
			}
		}
		foreach (Collider2D solid in FindObjectsOfType<Collider2D>())
		{
			if (solid.gameObject != gameObject && !solid.isTrigger && solid.enabled)
			{
				solids.Add(solid.bounds);
			}
		}
		foreach (Bounds b in solids)
		{
			bool acrossX = me.max.x > b.min.x && me.min.x < b.max.x;
			bool acrossY = me.max.y > b.min.y && me.min.y < b.max.y;
			if (deltaY <= 0f && acrossX && b.max.y <= me.min.y + skin && b.max.y >= me.min.y + deltaY - skin)
			{
				deltaY = b.max.y - me.min.y;
				grounded = true;
			}
			if (moveDirX > 0f && deltaX > 0f && acrossY && b.min.x >= me.max.x && b.min.x < me.max.x + deltaX)
			{
				deltaX = b.min.x - me.max.x;
			}
			if (moveDirX < 0f && deltaX < 0f && acrossY && b.max.x <= me.min.x && b.max.x > me.min.x + deltaX)
			{
				deltaX = b.max.x - me.min.x;
			}
		}
		transform.position += new Vector3(deltaX, deltaY, 0f);
	}
}
