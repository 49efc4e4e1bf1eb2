using UnityEngine;

/// <summary>
/// The editor camera on the main camera: arrow-key scrolling and zoom, kept inside the created
/// level's bounds. Recalculate works out the range the camera centre may take for a view size;
/// while a playtest follows the player the bounds are not applied.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraController : MonoBehaviour
{
	[Tooltip("World units scrolled per second with an arrow key held")]
	[SerializeField] private float scrollSpeed = 10f;
	[Tooltip("Change of the view's half height per zoom step")]
	[SerializeField] private float zoomStep = 1f;
	[Tooltip("Closest zoom (smallest half height)")]
	[SerializeField] private float minOrthographicSize = 3f;
	[Tooltip("Farthest zoom (largest half height)")]
	[SerializeField] private float maxOrthographicSize = 10f;

	private float minCameraX, maxCameraX, minCameraY, maxCameraY;
	private bool followsPlayer;

	private Camera Cam
	{
		get { return GetComponent<Camera>(); }
	}

	/// <summary>
	/// Works out the camera centre's range for a view of half height orthoSize: the view may not
	/// leave the level's bounds, and a view wider than the level stays at its left or bottom edge.
	/// The camera is then moved back inside.
	/// </summary>
	public void Recalculate(float orthoSize)
	{
		float[] bounds = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel().GetBoundaries();
		float halfHeight = orthoSize;
		float halfWidth = orthoSize * Screen.width / Screen.height;

		minCameraX = bounds[0] + halfWidth;
		maxCameraX = Mathf.Max(minCameraX, bounds[2] - halfWidth);
		minCameraY = bounds[1] + halfHeight;
		maxCameraY = Mathf.Max(minCameraY, bounds[3] - halfHeight);

		SetGridCameraPosition();
	}

	/// <summary>
	/// True while a playtest's follow camera moves the view.
	/// </summary>
	public void SetGridCameraFollow(bool isFollowing)
	{
		followsPlayer = isFollowing;
	}

	/// <summary>
	/// Moves the camera back inside the level's range.
	/// </summary>
	public void SetGridCameraPosition()
	{
		if (followsPlayer)
		{
			return;
		}
		Vector3 position = transform.position;
		position.x = Mathf.Clamp(position.x, minCameraX, maxCameraX);
		position.y = Mathf.Clamp(position.y, minCameraY, maxCameraY);
		transform.position = position;
	}

	/// <summary>
	/// Scrolls by the arrow keys held this frame.
	/// </summary>
	public void ScrollLevelByKeys()
	{
		if (followsPlayer)
		{
			return;
		}
		float x = (Input.GetKey(KeyCode.RightArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.LeftArrow) ? 1f : 0f);
		float y = (Input.GetKey(KeyCode.UpArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.DownArrow) ? 1f : 0f);
		transform.position += new Vector3(x, y, 0f) * scrollSpeed * Time.unscaledDeltaTime;
		SetGridCameraPosition();
	}

	/// <summary>
	/// The camera slider's change: 0 puts the view at the level's left end, 1 at its right end.
	/// </summary>
	public void ScrollLevelBySlider(float value)
	{
		if (followsPlayer)
		{
			return;
		}
		Vector3 position = transform.position;
		position.x = minCameraX + (maxCameraX - minCameraX) * Mathf.Clamp(value, 0f, 1f);
		transform.position = position;
	}

	public void ZoomIn()
	{
		Zoom(-zoomStep);
	}

	public void ZoomOut()
	{
		Zoom(zoomStep);
	}

	private void Zoom(float change)
	{
		Cam.orthographicSize = Mathf.Clamp(Cam.orthographicSize + change, minOrthographicSize, maxOrthographicSize);
		Recalculate(Cam.orthographicSize);
	}
}
