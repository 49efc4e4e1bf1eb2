using UnityEngine;

/// <summary>
/// The flag sprites a player can choose, on the image that shows the choice; an account's flagChoice
/// picks one.
/// </summary>
public class CustomizeFlagsPref : MonoBehaviour
{
	[Tooltip("Flag sprites, in the order of the choice numbers")]
	[SerializeField] private Sprite[] flags;

	public Sprite GetFlag(int choice)
	{
		return flags[choice];
	}
}
