using System;
using UnityEngine;

/// <summary>
/// One look for the level's spike rows: the top and the bottom row prefabs that are used together.
/// </summary>
[Serializable]
public class SpikeRowDesignPairs
{
	[Tooltip("Name of the design")]
	[SerializeField] private string designName;
	[Tooltip("Spike row placed along the top of the level")]
	[SerializeField] private GameObject topSpikeRowDesign;
	[Tooltip("Spike row placed along the bottom of the level")]
	[SerializeField] private GameObject bottomSpikeRowDesign;

	public SpikeRowDesignPairs(string designName, GameObject topSpikeRowDesign, GameObject bottomSpikeRowDesign)
	{
		this.designName = designName;
		this.topSpikeRowDesign = topSpikeRowDesign;
		this.bottomSpikeRowDesign = bottomSpikeRowDesign;
	}

	public string GetName()
	{
		return designName;
	}

	public GameObject GetTopSpikeRowDesign()
	{
		return topSpikeRowDesign;
	}

	public GameObject GetBottomSpikeRowDesign()
	{
		return bottomSpikeRowDesign;
	}
}
