using UnityEngine;

/// <summary>
/// The flying car sprites a player can choose, on the image that shows the choice; an account's carChoice
/// picks one.
/// </summary>
public class CustomizeCharacterFlyingCarPref : MonoBehaviour
{
	[Tooltip("Flying car sprites, in the order of the choice numbers")]
	[SerializeField] private Sprite[] cars;

	public Sprite GetCar(int choice)
	{
		return cars[choice];
	}
}
