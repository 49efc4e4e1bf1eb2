using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the frame of a multi-selection. It sits on the scene object "BoxDesigner". The container
/// is centred on the selected obstacles and its collider covers them. Child 0 is the frame. The box
/// may move only while the whole selection stays inside the grid bounds.
/// </summary>
public class SelectionBoxDesigner : MonoBehaviour
{
	[Tooltip("Frame drawn around a selection")]
	[SerializeField] private GameObject framePrefab;

	private GameObject currentFrame;

	public void CreateSelectionBox(List<Obstacle> obstacles, GameObject container, float left, float right, float bottom, float top)
	{
		// The union of the obstacles' placement boxes
		bool any = false;
		Vector2 min = Vector2.zero, max = Vector2.zero;
		foreach (Obstacle obstacle in obstacles)
		{
			if (obstacle == null)
			{
				continue;
			}
			Vector2 center = (Vector2)obstacle.transform.position + obstacle.GetOffset();
			Vector2 half = obstacle.GetSize() * 0.5f;
			Vector2 low = center - half, high = center + half;
			min = any ? new Vector2(Mathf.Min(min.x, low.x), Mathf.Min(min.y, low.y)) : low;
			max = any ? new Vector2(Mathf.Max(max.x, high.x), Mathf.Max(max.y, high.y)) : high;
			any = true;
		}

		Vector2 size = max - min;
		Vector2 middle = (min + max) * 0.5f;
		container.transform.position = new Vector3(middle.x, middle.y, 0f);

		BoxCollider2D collider = container.GetComponent<BoxCollider2D>();
		float scale = container.transform.localScale.x != 0f ? container.transform.localScale.x : 1f;
		collider.size = size / scale;

		// child 0: the frame
		currentFrame = framePrefab != null ? Instantiate(framePrefab) : new GameObject("SelectionFrame");
		currentFrame.transform.SetParent(container.transform);
		currentFrame.transform.localPosition = Vector3.zero;
		currentFrame.transform.localScale = new Vector3(size.x / scale, size.y / scale, 1f);
		currentFrame.SetActive(true);

		// The box's centre may go only where the whole selection stays within the bounds.
		SelectionBox selectionBox = container.GetComponent<SelectionBox>();
		selectionBox.SetFreeMoveBoundaries(left + size.x * 0.5f, Mathf.Max(left + size.x * 0.5f, right - size.x * 0.5f),
										   bottom + size.y * 0.5f, Mathf.Max(bottom + size.y * 0.5f, top - size.y * 0.5f));
	}

	public void HideSelectionBox()
	{
		if (currentFrame != null)
		{
			currentFrame.SetActive(false);
			currentFrame = null;
		}
	}
}
