/*
 * Records one obstacle placed in a level: its position, rotation, uniform scale and colour, its
 * category, prefab and editor IDs, its group list, optional trigger settings and teleporter link.
 * Unity transform and colour values are stored as float arrays and rebuilt on each read. The
 * getters for rotation and groups return fallbacks when those fields are null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObstacleData
{
    //Obstacle ID
    private int categoryID;

    //Saved Prefab
    private int prefabID;

    //Editor ID
    private int levelID;

    //Groups attached to each object
    private List<int> groups;

    //Trigger Data
    private TriggerData triggerData;

    //Teleporter Information
    private int otherTeleporterID = -1;
    private bool entranceFlag;
    private bool aboveFlag;

    //Local Position of the object
    private float[] position;

    //Scale, not using vector3 cause vector3 doesn't serialize.
    private float scale;

    //Color
    private float[] color;

    //Rotation
    private float[] rotation;

    //Constructor
    public ObstacleData(Vector3 coordinates, 
                        float scale, 
                        Quaternion orientation, 
                        Color color, 
                        int category, 
                        int prefab, 
                        int ID,
                        List<int> groups,
                        TriggerData triggerData,
                        int teleporterID,
                        bool isEntrance,
                        bool isAbove)
    {
        position = new float[3] { coordinates.x, coordinates.y, coordinates.z };
        // Stored in x, y, z, w order, the same order GetRotation passes back to the Quaternion
        // constructor.
        rotation = new float[4] { orientation.x, orientation.y, orientation.z, orientation.w };
        this.scale = scale;
        this.color = new float[4] { color.r, color.g, color.b, color.a };

        categoryID = category;
        prefabID = prefab;
        levelID = ID;
        // The group list and trigger data are stored as passed, without copying or null checks.
        this.groups = groups;
        this.triggerData = triggerData;

        otherTeleporterID = teleporterID;
        entranceFlag = isEntrance;
        aboveFlag = isAbove;
    }

    //Public Accessor Methods

    public Vector3 GetPosition()
    {
        return new Vector3(position[0], position[1], position[2]);
    }

    public Vector3 GetScale()
    {
        // One stored value gives a uniform scale, so 2 becomes (2, 2, 2).
        return new Vector3(scale, scale, scale);
    }

    public Quaternion GetRotation()
    {
        if (rotation != null)
        {
            return new Quaternion(rotation[0], rotation[1], rotation[2], rotation[3]);
        }
        else
        {
            // default(Quaternion) has all four components set to zero.
            return default(Quaternion);
        }
    }

    public Color GetColor()
    {
        return new Color(color[0], color[1], color[2], color[3]);
    }

    public int GetCategoryID()
    {
        return categoryID;
    }

    public int GetPrefabID()
    {
        return prefabID;
    }

    public int GetLevelID()
    {
        return levelID;
    }

    public List<int> GetGroups()
    {
        if (groups != null)
        {
            return groups;
        }
        else
        {
            // Returns a fresh empty list on each call without storing it, so adding groups to it
            // changes nothing here.
            return new List<int>();
        }
    }

    public TriggerData GetTriggerData()
    {
        return triggerData;
    }

    public int GetOtherTeleporterID()
    {
        return otherTeleporterID;
    }

    public bool GetEntranceFlag()
    {
        return entranceFlag;
    }

    public bool GetAboveFlag()
    {
        return aboveFlag;
    }
}
