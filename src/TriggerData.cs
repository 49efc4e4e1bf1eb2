/*
 * Holds the settings of one trigger: its type, easing choice, rotation direction, activation
 * flags, speed, duration, target and center group IDs, X and Y distances, and appearance method.
 * One constructor takes every value directly, and the other copies an existing instance through
 * its getters. The X/Y follow flags and distances are stored as separate fields. They are read and
 * copied as two-element arrays, with X at index 0 and Y at index 1.
 */
using System;

[Serializable]
public class TriggerData
{
    private Trigger.TriggerType type;
    private int easingChoice;
    private bool rotatesClockwise;
    private bool alwaysActive;
    private float speed;
    private float duration;
    private bool followsPlayerX;
    private bool followsPlayerY;
    private bool activatesOnStart;
    private bool activatesOnEnter;
    private int groupID;
    private int centerGroupID;
    private float xDistance;
    private float yDistance;
    private int appearanceMethod;

    public TriggerData(Trigger.TriggerType triggerType,
                       int easing,
                       bool clockwise,
                       bool active,
                       float speed,
                       float duration,
                       bool followX,
                       bool followY,
                       bool onStart,
                       bool onEnter,
                       int group,
                       int centerGroup,
                       float x,
                       float y,
                       int method)
    {
        this.type = triggerType;
        this.easingChoice = easing;
        this.rotatesClockwise = clockwise;
        this.alwaysActive = active;
        this.speed = speed;
        this.duration = duration;
        this.followsPlayerX = followX;
        this.followsPlayerY = followY;
        this.activatesOnStart = onStart;
        this.activatesOnEnter = onEnter;
        this.groupID = group;
        this.centerGroupID = centerGroup;
        this.xDistance = x;
        this.yDistance = y;
        this.appearanceMethod = method;
    }

    /// <summary>
    /// Copies each field one by one from the source's getters. A null source throws
    /// NullReferenceException at the first getter call.
    /// </summary>
    public TriggerData(TriggerData data)
    {
        // The follow flags and distances are only available as arrays, so they are fetched once
        // and unpacked by index below.
        bool[] followFlags = data.GetFollowFlags();
        float[] distances = data.GetDistances();

        this.type = data.GetTriggerType();
        this.easingChoice = data.GetEasingChoice();
        this.rotatesClockwise = data.GetClockwiseFlag();
        this.alwaysActive = data.GetAlwaysActiveFlag();
        this.speed = data.GetSpeed();
        this.duration = data.GetDuration();
        this.activatesOnStart = data.GetStartActivationFlag();
        this.activatesOnEnter = data.GetEnterActivationFlag();
        this.groupID = data.GetGroupID();
        this.centerGroupID = data.GetCenterGroupID();
        this.appearanceMethod = data.GetAppearanceMethod();
        this.followsPlayerX = followFlags[0];
        this.followsPlayerY = followFlags[1];
        this.xDistance = distances[0];
        this.yDistance = distances[1];
    }

    public Trigger.TriggerType GetTriggerType()
    {
        return type;
    }

    public int GetEasingChoice()
    {
        return easingChoice;
    }

    public bool GetClockwiseFlag()
    {
        return rotatesClockwise;
    }

    public bool GetAlwaysActiveFlag()
    {
        return alwaysActive;
    }

    public float GetDuration()
    {
        return duration;
    }

    public bool GetStartActivationFlag()
    {
        return activatesOnStart;
    }

    public bool GetEnterActivationFlag()
    {
        return activatesOnEnter;
    }

    public int GetGroupID()
    {
        return groupID;
    }

    public int GetCenterGroupID()
    {
        return centerGroupID;
    }

    public float GetSpeed()
    {
        return speed;
    }

    public float[] GetDistances()
    {
        // Builds a new array on each call, so writing to it leaves the trigger unchanged. For
        // example, xDistance 3 and yDistance -1.5 give {3, -1.5}.
        return new float[2] { xDistance, yDistance };
    }

    public bool[] GetFollowFlags()
    {
        // Built like GetDistances, with the X flag first, and also returns a new array.
        return new bool[2] { followsPlayerX, followsPlayerY };
    }

    public int GetAppearanceMethod()
    {
        return appearanceMethod;
    }
}
