/*
 * Bundles an obstacle prefab with one obstacle's transform, level ID, colour, teleporter link and
 * flags, plus optional trigger data and group list. The constructor fills every property, leaving
 * trigger and groups null when they are omitted, and all of them stay settable afterwards.
 */
#pragma warning disable 649
using System.Collections.Generic;
using UnityEngine;

public class ObstacleRecreationData
{
    public ObstacleRecreationData(Obstacle prefab, TransformInfo transformInfo, int ID, 
        Color color, int teleporterID, bool isEntrance, bool isAbove, TriggerData trigger = null, List<int> groups = null)
    {
        originalPrefab = prefab;
        originalTransform = transformInfo;
        originalID = ID;
        originalColor = color;
        originalOtherTeleporterID = teleporterID;
        originalEntranceFlag = isEntrance;
        originalAboveFlag = isAbove;
        originalTriggerData = trigger;
        originalGroups = groups;
    }

    public Obstacle originalPrefab { get; set; }

    public TransformInfo originalTransform { get; set; }

    public int originalID { get; set; }

    public Color originalColor { get; set; }

    public TriggerData originalTriggerData { get; set; }

    public List<int> originalGroups { get; set; }

    public int originalOtherTeleporterID { get; set; }

    public bool originalEntranceFlag { get; set; }

    public bool originalAboveFlag { get; set; }
}
