using UnityEngine;

/// <summary>
/// The chosen skin's number, set from PlayerPrefs by InitOptions at launch.
/// </summary>
public class CustomizeButtonsPets : MonoBehaviour
{
	public static int skinNumber = 0;
}
