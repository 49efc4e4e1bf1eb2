using System;
using UnityEngine;

/// <summary>
/// ScriptableObject asset listing the spike row designs a level can use. A level saves the index of
/// its design and gets the design back from it.
/// </summary>
[CreateAssetMenu(fileName = "Spikes Color Organizer", menuName = "Spikes Color Organizer")]
public class SpikesColorOrganizer : ScriptableObject
{
	[Tooltip("Spike row designs, in the order they are saved")]
	[SerializeField] private SpikeRowDesignPairs[] designs;

	public SpikeRowDesignPairs[] GetDesigns()
	{
		return designs;
	}

	/// <summary>
	/// -1 when the design is not in the list.
	/// </summary>
	public int GetIndexOfDesignPair(SpikeRowDesignPairs designPair)
	{
		return Array.IndexOf(designs, designPair);
	}

	public SpikeRowDesignPairs GetDesign(int index)
	{
		return designs[index];
	}
}
