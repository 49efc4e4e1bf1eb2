using UnityEngine;

/// <summary>
/// True while a multiplayer match is played; the single-player pause menu and song credits are then
/// left out.
/// </summary>
public class Multiplayer : MonoBehaviour
{
	public static bool isMultiplayer = false;
}
