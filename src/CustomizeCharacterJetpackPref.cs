using UnityEngine;

/// <summary>
/// The jetpack sprites a player can choose, on the image that shows the choice; an account's jetpackChoice
/// picks one.
/// </summary>
public class CustomizeCharacterJetpackPref : MonoBehaviour
{
	[Tooltip("Jetpack sprites, in the order of the choice numbers")]
	[SerializeField] private Sprite[] jetpacks;

	public Sprite GetJetpack(int choice)
	{
		return jetpacks[choice];
	}
}
