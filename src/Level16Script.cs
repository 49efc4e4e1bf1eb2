using UnityEngine;

/// <summary>
/// Marks built-in level 16 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level16Script : MonoBehaviour
{
	public static bool Level16Bool { get { return TriesCounter.level == 16; } set { TriesCounter.level = value ? 16 : 0; TriesCounter.countLoads = 0; } }
}
