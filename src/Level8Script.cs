using UnityEngine;

/// <summary>
/// Marks built-in level 8 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level8Script : MonoBehaviour
{
	public static bool Level8Bool { get { return TriesCounter.level == 8; } set { TriesCounter.level = value ? 8 : 0; TriesCounter.countLoads = 0; } }
}
