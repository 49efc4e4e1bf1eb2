using UnityEngine;

/// <summary>
/// Marks built-in level 18 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level18Script : MonoBehaviour
{
	public static bool Level18Bool { get { return TriesCounter.level == 18; } set { TriesCounter.level = value ? 18 : 0; TriesCounter.countLoads = 0; } }
}
