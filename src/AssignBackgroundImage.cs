using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The white background patterns a level can use, on the background pattern image; a level's white
/// background ID picks the one shown.
/// </summary>
[RequireComponent(typeof(Image))]
public class AssignBackgroundImage : MonoBehaviour
{
	[Tooltip("Background patterns, in the order of the white background IDs")]
	[SerializeField] private Sprite[] backgroundDesigns;

	public void SetBackgroundByID(int id)
	{
		GetComponent<Image>().sprite = backgroundDesigns[id];
	}
}
