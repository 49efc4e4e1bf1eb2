using UnityEngine;

/// <summary>
/// Marks built-in level 15 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level15Script : MonoBehaviour
{
	public static bool Level15Bool { get { return TriesCounter.level == 15; } set { TriesCounter.level = value ? 15 : 0; TriesCounter.countLoads = 0; } }
}
