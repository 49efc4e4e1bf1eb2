using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps what lasts across the game's scenes: the records of downloaded levels (their level data,
/// unlocks, best percentages and loves, saved in PlayerPrefs), the bundled music, and the flags that
/// tell the main menu which canvas to reopen on a return from a played level.
/// </summary>
public class GameManager : ManagerBehaviour<GameManager>
{
	private const string LevelDataKey = "ServerLevelData";
	private const string LevelUnlocksKey = "ServerLevelUnlocks";
	private const string LevelPercentagesKey = "ServerLevelPercentages";
	private const string LevelLovesKey = "ServerLevelLoves";

	/// <summary>
	/// Unlock layout: [0] secret key, [1] demon key, [2] completion, [3] first attempt, [4] practice,
	/// [5] featured flag, [6] rating.
	/// </summary>
	private const int UnlockCount = 7;

	[SerializeField] private MusicOrganizer musicOrganizer;

	// Downloaded-level records, in download order, keyed by server ID
	private List<KeyValuePair<int, string>> downloadedLevelData;
	private List<KeyValuePair<int, int[]>> downloadedLevelUnlocks;
	private List<KeyValuePair<int, int>> downloadedLevelPercentages;
	private List<int> lovedLevels;

	// True while the level editor is entered to make a new level rather than open a saved one
	private bool isCreatingLevel;

	// Return-routing flags read by the main menu and its canvases
	private bool levelProfileReturn;
	private bool profileFromSearchCanvas;
	private bool profileFromFeaturedCanvas;
	private bool profileFromRDCanvas;
	private bool profileFromUserLevels;
	private bool profileFromSearchedUsers;

	/// <summary>
	/// The first manager stays for the whole game; a copy placed in a scene loaded later removes itself.
	/// </summary>
	void Awake()
	{
		if (Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		LoadDownloadRecords();
	}

	/// <summary>
	/// Reads the downloaded-level records that earlier runs saved.
	/// </summary>
	private void LoadDownloadRecords()
	{
		downloadedLevelData = PlayerPrefs.GetString(LevelDataKey).
			DeserializeFromString<List<KeyValuePair<int, string>>>() ?? new List<KeyValuePair<int, string>>();
		downloadedLevelUnlocks = PlayerPrefs.GetString(LevelUnlocksKey).
			DeserializeFromString<List<KeyValuePair<int, int[]>>>() ?? new List<KeyValuePair<int, int[]>>();
		downloadedLevelPercentages = PlayerPrefs.GetString(LevelPercentagesKey).
			DeserializeFromString<List<KeyValuePair<int, int>>>() ?? new List<KeyValuePair<int, int>>();
		lovedLevels = PlayerPrefs.GetString(LevelLovesKey).
			DeserializeFromString<List<int>>() ?? new List<int>();
	}

	private void SaveDownloadRecords()
	{
		PlayerPrefs.SetString(LevelDataKey, ConversionUtility.SerializeToString(downloadedLevelData));
		PlayerPrefs.SetString(LevelUnlocksKey, ConversionUtility.SerializeToString(downloadedLevelUnlocks));
		PlayerPrefs.SetString(LevelPercentagesKey, ConversionUtility.SerializeToString(downloadedLevelPercentages));
	}

	private static int IndexOf<V>(List<KeyValuePair<int, V>> records, int ID)
	{
		return records.FindIndex(record => record.Key == ID);
	}

	/// <summary>
	/// Replaces the record of this ID, or adds it at the end when there is none.
	/// </summary>
	private static void Store<V>(List<KeyValuePair<int, V>> records, int ID, V value)
	{
		int index = IndexOf(records, ID);
		if (index >= 0)
		{
			records[index] = new KeyValuePair<int, V>(ID, value);
		}
		else
		{
			records.Add(new KeyValuePair<int, V>(ID, value));
		}
	}

	//Downloaded levels
	public bool HasDownloadedLevel(int ID)
	{
		return IndexOf(downloadedLevelData, ID) >= 0;
	}

	/// <summary>
	/// Records a freshly downloaded level: its data, empty unlocks and a 0% best, kept ones left as they
	/// are, and saves all three records.
	/// </summary>
	public void AddLevelToDownloadLists(int ID, string levelData)
	{
		Store(downloadedLevelData, ID, levelData);
		if (IndexOf(downloadedLevelUnlocks, ID) < 0)
		{
			downloadedLevelUnlocks.Add(new KeyValuePair<int, int[]>(ID, new int[UnlockCount]));
		}
		if (IndexOf(downloadedLevelPercentages, ID) < 0)
		{
			downloadedLevelPercentages.Add(new KeyValuePair<int, int>(ID, 0));
		}
		SaveDownloadRecords();
	}

	/// <summary>
	/// The serialized LevelData of a downloaded level, or null when it is not downloaded.
	/// </summary>
	public string GetDownloadedLevelDatum(int ID)
	{
		int index = IndexOf(downloadedLevelData, ID);
		return index >= 0 ? downloadedLevelData[index].Value : null;
	}

	/// <summary>
	/// Kept in memory only: the callers save the list to PlayerPrefs themselves.
	/// </summary>
	public void SetDownloadedLevelDatum(string levelData, int ID)
	{
		Store(downloadedLevelData, ID, levelData);
	}

	public List<KeyValuePair<int, string>> GetDownloadedLevelData()
	{
		return downloadedLevelData;
	}

	//Unlocks
	/// <summary>
	/// The stored unlocks of a level, or new all-zero unlocks when it has none.
	/// </summary>
	public int[] GetDownloadedLevelUnlock(int ID)
	{
		int index = IndexOf(downloadedLevelUnlocks, ID);
		return index >= 0 ? downloadedLevelUnlocks[index].Value : new int[UnlockCount];
	}

	public void SetDownloadedLevelUnlock(int[] unlocks, int ID)
	{
		Store(downloadedLevelUnlocks, ID, unlocks);
	}

	public List<KeyValuePair<int, int[]>> GetDownloadedLevelUnlocks()
	{
		return downloadedLevelUnlocks;
	}

	//Percentages
	public int GetDownloadedLevelPercentage(int ID)
	{
		int index = IndexOf(downloadedLevelPercentages, ID);
		return index >= 0 ? downloadedLevelPercentages[index].Value : 0;
	}

	public void SetDownloadedLevelPercentage(int percentage, int ID)
	{
		Store(downloadedLevelPercentages, ID, percentage);
	}

	public List<KeyValuePair<int, int>> GetDownloadedLevelPercentages()
	{
		return downloadedLevelPercentages;
	}

	//Loves
	public bool LovesThisLevel(int ID)
	{
		return lovedLevels.Contains(ID);
	}

	public void AddLevelLove(int ID)
	{
		if (!lovedLevels.Contains(ID))
		{
			lovedLevels.Add(ID);
			PlayerPrefs.SetString(LevelLovesKey, ConversionUtility.SerializeToString(lovedLevels));
		}
	}

	public void RemoveLevelLove(int ID)
	{
		if (lovedLevels.Remove(ID))
		{
			PlayerPrefs.SetString(LevelLovesKey, ConversionUtility.SerializeToString(lovedLevels));
		}
	}

	public MusicOrganizer GetMusicOrganizer()
	{
		return musicOrganizer;
	}

	public bool GetLevelCreationFlag()
	{
		return isCreatingLevel;
	}

	//Return-routing flags
	public bool GetLevelProfileReturnFlag()
	{
		return levelProfileReturn;
	}

	public void SetLevelProfileReturnFlag(bool flag)
	{
		levelProfileReturn = flag;
	}

	public bool GetProfileFromSearchCanvasFlag()
	{
		return profileFromSearchCanvas;
	}

	public void SetProfileFromSearchCanvasFlag(bool flag)
	{
		profileFromSearchCanvas = flag;
	}

	public bool GetProfileFromFeaturedCanvasFlag()
	{
		return profileFromFeaturedCanvas;
	}

	public void SetProfileFromFeaturedCanvasFlag(bool flag)
	{
		profileFromFeaturedCanvas = flag;
	}

	public bool GetProfileFromRDCanvasFlag()
	{
		return profileFromRDCanvas;
	}

	public void SetProfileFromRDCanvasFlag(bool flag)
	{
		profileFromRDCanvas = flag;
	}

	public bool GetProfileFromUserLevelsFlag()
	{
		return profileFromUserLevels;
	}

	public void SetProfileFromUserLevelsFlag(bool flag)
	{
		profileFromUserLevels = flag;
	}

	public bool GetProfileFromSearchedUsersFlag()
	{
		return profileFromSearchedUsers;
	}

	public void SetProfileFromSearchedUsersFlag(bool flag)
	{
		profileFromSearchedUsers = flag;
	}
}
