using UnityEngine;

/// <summary>
/// Marks built-in level 17 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level17Script : MonoBehaviour
{
	public static bool Level17Bool { get { return TriesCounter.level == 17; } set { TriesCounter.level = value ? 17 : 0; TriesCounter.countLoads = 0; } }
}
