using UnityEngine;

/// <summary>
/// The chosen skin's number, set from PlayerPrefs by InitOptions at launch.
/// </summary>
public class CustomizeButtonsJetpack : MonoBehaviour
{
	public static int skinNumber = 0;
}
