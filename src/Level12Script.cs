using UnityEngine;

/// <summary>
/// Marks built-in level 12 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level12Script : MonoBehaviour
{
	public static bool Level12Bool = false;
}
