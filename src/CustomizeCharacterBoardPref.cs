using UnityEngine;

/// <summary>
/// The board sprites a player can choose, on the image that shows the choice; an account's boardChoice
/// picks one.
/// </summary>
public class CustomizeCharacterBoardPref : MonoBehaviour
{
	[Tooltip("Board sprites, in the order of the choice numbers")]
	[SerializeField] private Sprite[] boards;

	public Sprite GetBoard(int choice)
	{
		return boards[choice];
	}
}
