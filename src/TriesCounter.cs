using UnityEngine;

/// <summary>
/// Counts the attempts at a level: each death reloads the level scene, and every load counts one.
/// The end-of-level screens show the count and reset it when the player leaves the level.
/// </summary>
public class TriesCounter : MonoBehaviour
{
	public static int countLoads = 0;

	private void Awake()
	{
		countLoads++;
	}
}
