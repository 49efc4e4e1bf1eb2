using UnityEngine;

/// <summary>
/// Marks built-in level 20 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level20Script : MonoBehaviour
{
	public static bool Level20Bool { get { return TriesCounter.level == 20; } set { TriesCounter.level = value ? 20 : 0; TriesCounter.countLoads = 0; } }
}
