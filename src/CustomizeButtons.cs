using UnityEngine;

/// <summary>
/// The chosen skin's number, set from PlayerPrefs by InitOptions at launch.
/// </summary>
public class CustomizeButtons : MonoBehaviour
{
	public static int skinNumber = 0;
}
