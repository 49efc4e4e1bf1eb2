using UnityEngine;

/// <summary>
/// Times a level run in seconds of game time. The level loaders set setTimer when a run starts;
/// leaving the level clears it and sets timer back to 0.
/// </summary>
public class TimerScript : MonoBehaviour
{
	public static bool setTimer = false;

	public static float timer = 0f;

	private void Update()
	{
		if (setTimer)
		{
			timer += Time.deltaTime;
		}
	}
}
