using UnityEngine;

/// <summary>
/// One end of a teleporter pair, placed as the child of its Obstacle. The entrance sends the player
/// to the other end; the exit only receives. The partner is linked both by reference and by its
/// obstacle ID, which is what a save keeps.
/// </summary>
public class Teleporter : MonoBehaviour
{
	[Tooltip("Look of an entrance")]
	[SerializeField] private Sprite entranceSprite;
	[Tooltip("Look of an exit")]
	[SerializeField] private Sprite exitSprite;
	[Tooltip("Renderer showing the portal")]
	[SerializeField] private SpriteRenderer portalRenderer;

	private bool isEntrance;
	private bool isAboveOtherTeleporter;
	private int otherTeleporterID = -1;
	private Teleporter otherTeleporter;
	private bool hasTeleported;

	public bool GetEntranceFlag()
	{
		return isEntrance;
	}

	public void SetEntranceFlag(bool value)
	{
		isEntrance = value;
	}

	public bool GetAboveOtherTeleporterFlag()
	{
		return isAboveOtherTeleporter;
	}

	public void SetAboveOtherTeleporterFlag(bool value)
	{
		isAboveOtherTeleporter = value;
	}

	/// <summary>
	/// The linked partner's obstacle ID as it is now (a load renumbers the obstacles), or the kept ID
	/// while unlinked.
	/// </summary>
	public int GetOtherTeleporterID()
	{
		return otherTeleporter != null ? otherTeleporter.transform.parent.GetComponent<Obstacle>().GetID() : otherTeleporterID;
	}

	public void SetOtherTeleporterID(int id)
	{
		otherTeleporterID = id;
	}

	public Teleporter GetOtherTeleporter()
	{
		return otherTeleporter;
	}

	public void SetOtherTeleporter(Teleporter teleporter)
	{
		otherTeleporter = teleporter;
	}

	/// <summary>
	/// Shows the entrance or exit look after the flags change.
	/// </summary>
	public void ChangePortal()
	{
		if (portalRenderer != null)
		{
			portalRenderer.sprite = isEntrance ? entranceSprite : exitSprite;
		}
	}

	/// <summary>
	/// Makes the entrance usable again after a playtest.
	/// </summary>
	public void ResetPortal()
	{
		hasTeleported = false;
		ChangePortal();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// An entrance moves the player once per run to its partner.
		if (isEntrance && !hasTeleported && otherTeleporter != null && other.CompareTag("Player"))
		{
			hasTeleported = true;
			Vector3 target = otherTeleporter.transform.position;
			target.z = other.transform.position.z;
			other.transform.position = target;
		}
	}
}
