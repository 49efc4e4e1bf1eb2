using UnityEngine;

/// <summary>
/// Marks built-in level 13 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level13Script : MonoBehaviour
{
	public static bool Level13Bool = false;
}
