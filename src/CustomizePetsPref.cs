using UnityEngine;

/// <summary>
/// The pet sprites a player can choose, on the image that shows the choice; an account's petChoice
/// picks one.
/// </summary>
public class CustomizePetsPref : MonoBehaviour
{
	[Tooltip("Pet sprites, in the order of the choice numbers")]
	[SerializeField] private Sprite[] pets;

	public Sprite GetPet(int choice)
	{
		return pets[choice];
	}
}
