using UnityEngine;

/// <summary>
/// Marks built-in level 14 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level14Script : MonoBehaviour
{
	public static bool Level14Bool = false;
}
