using UnityEngine;

/// <summary>
/// Speed data of a speed gate, forward boost or board. CustomLevel reads it to re-time music lines:
/// the player covers 5 units a second times this speed. Its first child's tag tells the kind.
/// </summary>
public class SpeedInfluencer : MonoBehaviour
{
	[Tooltip("Speed given at normal speed; a gate's speed")]
	[SerializeField] private float normalSpeed = 1f;
	[Tooltip("Speed given when the player already moves fast")]
	[SerializeField] private float fastSpeed = 1f;

	/// <summary>
	/// atNormalSpeed is true while the player moves at a speed of 2 or less.
	/// </summary>
	public float GetSpeed(bool atNormalSpeed)
	{
		return atNormalSpeed ? normalSpeed : fastSpeed;
	}
}
