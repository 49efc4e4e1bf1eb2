using UnityEngine;

/// <summary>
/// The spaceship sprites a player can choose, on the image that shows the choice; an account's spaceshipChoice
/// picks one.
/// </summary>
public class CustomizeCharacterSpaceshipPref : MonoBehaviour
{
	[Tooltip("Spaceship sprites, in the order of the choice numbers")]
	[SerializeField] private Sprite[] spaceships;

	public Sprite GetSpaceship(int choice)
	{
		return spaceships[choice];
	}
}
