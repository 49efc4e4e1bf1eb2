using UnityEngine;

/// <summary>
/// Follow camera for playtests: while enabled it eases the camera's x and y towards the target,
/// keeping its own z. The editor looks it up on the main camera by name and only switches it on
/// and off.
/// </summary>
public class SmoothFollow2D : MonoBehaviour
{
	[Tooltip("What the camera follows; the object tagged Player when unset")]
	[SerializeField] private Transform target;
	[Tooltip("Seconds the camera takes to close most of the distance")]
	[SerializeField] private float smoothTime = 0.15f;
	[Tooltip("Offset of the camera from the target")]
	[SerializeField] private Vector2 offset;

	private void LateUpdate()
	{
		if (target == null)
		{
			GameObject player = GameObject.FindWithTag("Player");
			if (player == null)
			{
				return;
			}
			target = player.transform;
		}

		Vector3 position = transform.position;
		Vector3 goal = new Vector3(target.position.x + offset.x, target.position.y + offset.y, position.z);
		float step = smoothTime > 0f ? Mathf.Min(1f, Time.deltaTime / smoothTime) : 1f;
		transform.position = position + (goal - position) * step;
	}
}
