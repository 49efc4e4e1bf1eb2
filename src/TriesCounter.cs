using UnityEngine;

/// <summary>
/// Counts the attempts at a level: each death reloads the level scene, and every load counts one.
/// The end-of-level screens show the count and reset it when the player leaves the level.
/// </summary>
public class TriesCounter : MonoBehaviour
{
	public static int countLoads = 0;

	/// <summary>
	/// The built-in level being played, 0 for none. Each LevelNScript.LevelNBool reads and sets it, so only
	/// that level's flag is set; setting a flag, as the level loaders do, starts the count again.
	/// </summary>
	public static int level = 0;

	private void Awake()
	{
		countLoads++;
	}
}
