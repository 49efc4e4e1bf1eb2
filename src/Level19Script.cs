using UnityEngine;

/// <summary>
/// Marks built-in level 19 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level19Script : MonoBehaviour
{
	public static bool Level19Bool { get { return TriesCounter.level == 19; } set { TriesCounter.level = value ? 19 : 0; TriesCounter.countLoads = 0; } }
}
