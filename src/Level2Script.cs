using UnityEngine;

/// <summary>
/// Marks built-in level 2 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level2Script : MonoBehaviour
{
	public static bool Level2Bool { get { return TriesCounter.level == 2; } set { TriesCounter.level = value ? 2 : 0; TriesCounter.countLoads = 0; } }
}
