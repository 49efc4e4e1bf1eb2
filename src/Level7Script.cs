using UnityEngine;

/// <summary>
/// Marks built-in level 7 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level7Script : MonoBehaviour
{
	public static bool Level7Bool = false;
}
