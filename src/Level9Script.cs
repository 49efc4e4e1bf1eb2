using UnityEngine;

/// <summary>
/// Marks built-in level 9 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level9Script : MonoBehaviour
{
	public static bool Level9Bool { get { return TriesCounter.level == 9; } set { TriesCounter.level = value ? 9 : 0; TriesCounter.countLoads = 0; } }
}
