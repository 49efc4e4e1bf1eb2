using UnityEngine;

/// <summary>
/// Marks built-in level 6 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level6Script : MonoBehaviour
{
	public static bool Level6Bool { get { return TriesCounter.level == 6; } set { TriesCounter.level = value ? 6 : 0; TriesCounter.countLoads = 0; } }
}
