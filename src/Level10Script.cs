using UnityEngine;

/// <summary>
/// Marks built-in level 10 as the one being played; MultiplayerLevelLoader sets the flag before loading it.
/// </summary>
public class Level10Script : MonoBehaviour
{
	public static bool Level10Bool { get { return TriesCounter.level == 10; } set { TriesCounter.level = value ? 10 : 0; TriesCounter.countLoads = 0; } }
}
