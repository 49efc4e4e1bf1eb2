using UnityEngine;

/// <summary>
/// Marks built-in level 4 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level4Script : MonoBehaviour
{
	public static bool Level4Bool { get { return TriesCounter.level == 4; } set { TriesCounter.level = value ? 4 : 0; TriesCounter.countLoads = 0; } }
}
