using UnityEngine;

/// <summary>
/// The character sprites a player can choose, on the image that shows the choice; an account's characterChoice
/// picks one.
/// </summary>
public class CustomizeCharacterPref : MonoBehaviour
{
	[Tooltip("Character sprites, in the order of the choice numbers")]
	[SerializeField] private Sprite[] characters;

	public Sprite GetCharacter(int choice)
	{
		return characters[choice];
	}
}
