using UnityEngine;

/// <summary>
/// The outline colours a player can choose; an account's outlineColorChoice picks the colour of the
/// outlines drawn around its character, board, jetpack, car and spaceship.
/// </summary>
public class OutlineColorImageNumber : MonoBehaviour
{
	[Tooltip("Outline colours, in the order of the choice numbers")]
	[SerializeField] private Color[] colors;

	public Color GetColor(int choice)
	{
		return colors[choice];
	}
}
