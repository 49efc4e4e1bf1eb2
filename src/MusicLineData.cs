/*
 * Describes one music-line section of a level: its spawn point, background and animation IDs,
 * trail colour, slow-motion flag, spawn time and duration. The Vector3 and Color passed in are
 * flattened to float arrays. The getters rebuild new Unity values from those arrays on every call,
 * so changing a returned value never alters the stored data.
 */
using UnityEngine;

[System.Serializable]
public class MusicLineData
{
    //Spawn Position
    private float[] position;

    //Main Background ID
    private int levelID;
    private int backgroundID;

    //Animation IDs
    private int bgAnimationID;
    private int whiteBGAnimationID;
    private int cameraAnimationID;
    private int topSpikeAnimationID;
    private int bottomSpikeAnimationID;

    //Color for player's trail
    private float[] particleColor;

    //Flags
    private bool playerStartFlag;
    private bool slowMoFlag;

    //Duration
    private float timeSpawned;
    private float duration;

    //Constructor
    public MusicLineData(   Vector3 coordinates, 
                            int ID, 
                            int bg, 
                            int bgAnim, 
                            int whiteBGAnim,
                            int cameraAnim,
                            int topSpikeAnim,
                            int bottomSpikeAnim,
                            Color color, 
                            bool isSlowMoSection,
                            float spawnTime,
                            float duration)
    {
        // Stored in x, y, z order, which GetPosition reads back by index.
        position = new float[3] { coordinates.x, coordinates.y, coordinates.z };

        // levelID comes from the ID parameter and is separate from the background and animation
        // IDs below.
        levelID = ID;
        backgroundID = bg;
        bgAnimationID = bgAnim;
        whiteBGAnimationID = whiteBGAnim;
        cameraAnimationID = cameraAnim;
        topSpikeAnimationID = topSpikeAnim;
        bottomSpikeAnimationID = bottomSpikeAnim;
        // Stored in r, g, b, a order, and GetParticleColor rebuilds the Color from the same
        // indices.
        particleColor = new float[4] { color.r, color.g, color.b, color.a };

        slowMoFlag = isSlowMoSection;

        // Both times are kept exactly as passed. Nothing here checks that they are non-negative or
        // in order.
        timeSpawned = spawnTime;
        this.duration = duration;
    }

    //Public accessor methods
    public Vector3 GetPosition()
    {
        return new Vector3(position[0], position[1], position[2]);
    }

    public int GetLevelID()
    {
        return levelID;
    }

    public int GetBackgroundID()
    {
        return backgroundID;
    }

    public int GetBackgroundAnimationID()
    {
        return bgAnimationID;
    }

    public int GetWhiteBackgroundAnimationID()
    {
        return whiteBGAnimationID;
    }

    public int GetCameraAnimationID()
    {
        return cameraAnimationID;
    }

    public int GetTopSpikeAnimationID()
    {
        return topSpikeAnimationID;
    }

    public int GetBottomSpikeAnimationID()
    {
        return bottomSpikeAnimationID;
    }

    public Color GetParticleColor()
    {
        // Returns a new Color on each call. For example, stored values {1, 0.5, 0, 1} give
        // Color(1, 0.5, 0, 1).
        return new Color(particleColor[0], particleColor[1], particleColor[2], particleColor[3]);
    }

    public bool GetSlowMoFlag()
    {
        return slowMoFlag;
    }

    public float GetTimeSpawned()
    {
        return timeSpawned;
    }

    public float GetDuration()
    {
        return duration;
    }
}
