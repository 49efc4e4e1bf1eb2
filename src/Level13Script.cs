using UnityEngine;

/// <summary>
/// Marks built-in level 13 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level13Script : MonoBehaviour
{
	public static bool Level13Bool { get { return TriesCounter.level == 13; } set { TriesCounter.level = value ? 13 : 0; TriesCounter.countLoads = 0; } }
}
