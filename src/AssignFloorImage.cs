using UnityEngine;

/// <summary>
/// The floor designs a level can use, on the floor object; a level's ground ID picks one.
/// </summary>
public class AssignFloorImage : MonoBehaviour
{
	[Tooltip("Floor sprites, in the order of the ground IDs")]
	[SerializeField] private Sprite[] floorDesigns;

	public Sprite GetFloorDesign(int id)
	{
		return floorDesigns[id];
	}
}
