using UnityEngine;

/// <summary>
/// Marks built-in level 11 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level11Script : MonoBehaviour
{
	public static bool Level11Bool { get { return TriesCounter.level == 11; } set { TriesCounter.level = value ? 11 : 0; TriesCounter.countLoads = 0; } }
}
