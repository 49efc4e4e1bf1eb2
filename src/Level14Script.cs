using UnityEngine;

/// <summary>
/// Marks built-in level 14 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level14Script : MonoBehaviour
{
	public static bool Level14Bool { get { return TriesCounter.level == 14; } set { TriesCounter.level = value ? 14 : 0; TriesCounter.countLoads = 0; } }
}
