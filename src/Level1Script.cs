using UnityEngine;

/// <summary>
/// Marks built-in level 1 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level1Script : MonoBehaviour
{
	public static bool Level1Bool { get { return TriesCounter.level == 1; } set { TriesCounter.level = value ? 1 : 0; TriesCounter.countLoads = 0; } }
}
