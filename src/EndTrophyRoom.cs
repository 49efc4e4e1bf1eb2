using UnityEngine;

/// <summary>
/// Sits in the trophy room and marks it as open, so that Escape there goes back to the main menu
/// instead of opening the pause menu; EndLevelScript clears the flag on the way out.
/// </summary>
public class EndTrophyRoom : MonoBehaviour
{
	public static bool trophyBool = false;

	private void Awake()
	{
		trophyBool = true;
	}
}
