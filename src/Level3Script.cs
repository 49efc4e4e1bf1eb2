using UnityEngine;

/// <summary>
/// Marks built-in level 3 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level3Script : MonoBehaviour
{
	public static bool Level3Bool { get { return TriesCounter.level == 3; } set { TriesCounter.level = value ? 3 : 0; TriesCounter.countLoads = 0; } }
}
