using UnityEngine;

/// <summary>
/// Marks built-in level 7 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level7Script : MonoBehaviour
{
	public static bool Level7Bool { get { return TriesCounter.level == 7; } set { TriesCounter.level = value ? 7 : 0; TriesCounter.countLoads = 0; } }
}
