using UnityEngine;

/// <summary>
/// A snapshot of an obstacle's position, scale and rotation, kept for undo, redo, copy and the
/// playtest reset. The two-value form has no rotation.
/// </summary>
public class TransformInfo
{
	public Vector3 Position { get; set; }
	public Vector3 Scale { get; set; }
	public Quaternion Rotation { get; set; }

	public TransformInfo(Vector3 position, Vector3 scale) : this(position, scale, Quaternion.identity)
	{
	}

	public TransformInfo(Vector3 position, Vector3 scale, Quaternion rotation)
	{
		Position = position;
		Scale = scale;
		Rotation = rotation;
	}
}
