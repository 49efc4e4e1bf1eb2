using UnityEngine;

/// <summary>
/// Marks built-in level 3 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level3Script : MonoBehaviour
{
	public static bool Level3Bool = false;
}
