/*
 * Holds everything saved for one level: its text and rating, song IDs, obstacle and music-line
 * lists, marker positions, theme IDs, and server and statistics values. The constructor sets every
 * field at once. Afterwards only some fields have setters, while others, such as the local ID,
 * on-server flag and theme IDs, keep their constructor values. Lists and the grid-size array are
 * handed out by reference, so a caller that changes them changes the level. The exception is where
 * a getter substitutes a fresh empty value for a null field.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class LevelData
{
    //Level Information
    private string name;
    private string description;
    private int rating;

    //Song Information
    private int playlistID;
    private int albumID;
    private int songID;
    private string songName;

    //Obstacle List
    private List<ObstacleData> obstacleData;

    //MusicLine Datas
    private List<MusicLineData> musicLineData;
    /// <summary>
    /// Each entry is its own float array, and its length is not checked here. Null is allowed and
    /// is handled by GetMusicLineMarkerPositions.
    /// </summary>
    private List<float[]> musicLineMarkerPositions;

    //Theme Information
    private int topSpikesDesignID;
    private int bottomSpikesDesignID;
    private int vehicleID;
    private int groundID;
    private int whiteBGDesignID;

    //Misc.
    private int length;
    private bool isOnServer;
    private int levelLocalID;
    private int levelServerID;
    /// <summary>
    /// The constructor always overwrites this default with the username it is given, which may be
    /// null.
    /// </summary>
    private string username = string.Empty;
    private int downloads;
    private int loves;
    private int version;

    /// <summary>
    /// Holds width at index 0 and height at index 1. It is allocated here and filled in by the
    /// constructor.
    /// </summary>
    private int[] gridSize = new int[2];
    private bool featured;
    private bool fixedSpeedBoosters;

    //Constructor
    public LevelData(   int localID,
                        int serverID,
                        string name, 
                        string description, 
                        int rating, 
                        int playlist, 
                        int album, 
                        int song, 
                        List<ObstacleData> obData,
                        List<MusicLineData> mlData,
                        List<float[]> mlMarkerPositions,
                        int topSpikesDesign, 
                        int bottomSpikesDesign, 
                        int vehicle, 
                        int ground, 
                        int whiteBG,
                        int length,
                        string songName,
                        string username,
                        int downloads,
                        int loves,
                        int version,
                        int gridWidth,
                        int gridHeight,
                        bool fixedSpeedBoosters,
                        bool isFeatured,
                        bool onServer)
    {
        levelLocalID = localID;
        levelServerID = serverID;

        this.name = name;
        this.description = description;
        this.rating = rating;

        playlistID = playlist;
        albumID = album;
        songID = song;

        // The lists are stored as passed, not copied, so later changes the caller makes to them
        // show up in this level.
        obstacleData = obData;

        musicLineData = mlData;
        musicLineMarkerPositions = mlMarkerPositions;

        topSpikesDesignID = topSpikesDesign;
        bottomSpikesDesignID = bottomSpikesDesign;
        vehicleID = vehicle;
        groundID = ground;
        whiteBGDesignID = whiteBG;

        this.length = length;
        this.songName = songName;
        this.username = username;
        this.downloads = downloads;
        this.loves = loves;
        this.version = version;
        this.fixedSpeedBoosters = fixedSpeedBoosters;

        featured = isFeatured;

        isOnServer = onServer;
        // For example, gridWidth 40 and gridHeight 12 give gridSize {40, 12}.
        gridSize[0] = gridWidth;
        gridSize[1] = gridHeight;
    }

    //Public accessor and modifier methods.
    public string GetName()
    {
        return name;
    }

    public void SetName(string str)
    {
        name = str;
    }

    public string GetDescription()
    {
        return description;
    }

    public void SetDescription(string desc)
    {
        description = desc;
    }

    public int GetRating()
    {
        return rating;
    }

    public void SetRating(int value)
    {
        rating = value;
    }

    public int GetPlaylistID()
    {
        return playlistID;
    }

    public int GetAlbumID()
    {
        return albumID;
    }

    public int GetSongID()
    {
        return songID;
    }

    public List<ObstacleData> GetObstacleData()
    {
        return obstacleData;
    }

    public List<MusicLineData> GetMusicLineData()
    {
        return musicLineData;
    }

    public List<float[]> GetMusicLineMarkerPositions()
    {
        // When the field is null, a new empty list is returned on each call and is not stored, so
        // items added to it are lost. Use SetMusicLineMarkerPositions to keep markers.
        if (musicLineMarkerPositions != null)
        {
            return musicLineMarkerPositions;
        }
        else
        {
            return new List<float[]>();
        }
    }

    public void SetMusicLineMarkerPositions(List<float[]> markerPositions)
    {
        musicLineMarkerPositions = markerPositions;
    }

    public int GetTopSpikesDesignID()
    {
        return topSpikesDesignID;
    }

    public int GetBottomSpikesDesignID()
    {
        return bottomSpikesDesignID;
    }

    public int GetVehicleID()
    {
        return vehicleID;
    }

    public int GetGroundID()
    {
        return groundID;
    }

    public int GetWhiteBackgroundID()
    {
        return whiteBGDesignID;
    }

    public int GetLength()
    {
        return length;
    }

    public void SetLength(int value)
    {
        length = value;
    }

    public string GetSongName()
    {
        return songName;
    }

    public void SetSongName(string name)
    {
        songName = name;
    }

    public bool GetServerFlag()
    {
        return isOnServer;
    }

    /// <summary>
    /// Changes only the server ID. The on-server flag set by the constructor is left as it was.
    /// </summary>
    public void SetServerID(int ID)
    {
        levelServerID = ID;
    }

    public int GetServerID()
    {
        return levelServerID;
    }

    /// <summary>
    /// The local ID has no setter, so it keeps the value given at construction.
    /// </summary>
    public int GetLocalID()
    {
        return levelLocalID;
    }

    public string GetUsername()
    {
        return username;
    }

    public void SetUsername(string name)
    {
        username = name;
    }

    public int GetDownloads()
    {
        return downloads;
    }

    public void SetDownloads(int value)
    {
        downloads = value;
    }

    public int GetLoves()
    {
        return loves;
    }

    public void SetLoves(int value)
    {
        loves = value;
    }

    public int GetVersion()
    {
        return version;
    }

    public void SetVersion(int value)
    {
        version = value;
    }

    public bool GetFeaturedFlag()
    {
        return featured;
    }

    public void SetFeaturedFlag(bool value)
    {
        featured = value;
    }

    public int[] GetGridSize()
    {
        // No setter replaces gridSize and its initializer allocates it, so null means the instance
        // was created without that initializer running. In that case a fresh {0, 0} is returned
        // and is not stored.
        if (gridSize != null)
        {
            return gridSize;
        }
        else
        {
            return new int[2];
        }
    }

    /// <summary>
    /// Set only by the constructor; there is no setter for this flag.
    /// </summary>
    public bool GetSpeedBoosterFixFlag()
    {
        return fixedSpeedBoosters;
    }
}
