//This script is attached to a despawner. The object that will despawn things
using UnityEngine;
using EZ_Pooling;

/// <summary>
/// Returns thisTrans to its EZ pool when it touches a Despawn trigger. scoreBool flips once on the
/// first Player contact.
/// </summary>
public class DespawnerScript : MonoBehaviour
{
	//This script will despawn
	public Transform thisTrans;

	private	bool scoreBool;

	private void Awake()
	{
		scoreBool = false;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Despawn")
		{
			EZ_PoolManager.Despawn(thisTrans);
		}
		if (other.tag == "Player" && !scoreBool)
		{
			scoreBool = true;
		}
	}
}
