using UnityEngine;

/// <summary>
/// Marks built-in level 5 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level5Script : MonoBehaviour
{
	public static bool Level5Bool { get { return TriesCounter.level == 5; } set { TriesCounter.level = value ? 5 : 0; TriesCounter.countLoads = 0; } }
}
