using UnityEngine;

/// <summary>
/// Marks built-in level 12 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level12Script : MonoBehaviour
{
	public static bool Level12Bool { get { return TriesCounter.level == 12; } set { TriesCounter.level = value ? 12 : 0; TriesCounter.countLoads = 0; } }
}
