using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The game's client for its server: sends each request over HTTP to the server's address (the
/// GAME_SERVER_URL setting) and hands the answer, or the failure, to the caller's callback. It also
/// keeps what the online screens need across scene loads: the last search results, the page values,
/// the downloaded song clips and the signed-in account.
/// </summary>
public class ServerManager : ManagerBehaviour<ServerManager>
{
	/// <summary>A level as the server stores it. LevelData is the serialized LevelData.</summary>
	[Serializable]
	public class ServerLevelData
	{
		public int ID;
		public string Name;
		public string Username;
		public int Length;
		public int Rating;
		public string Description;
		public string LevelData;
		public int Downloads;
		public int Likes;
		public int Version;
		public string SongName;
		public bool CurrentlyFeatured;
		public bool PreviouslyFeatured;
		public bool CurrentlyInSpotlight;
		public bool PreviouslyInSpotlight;
	}

	/// <summary>Where a network song is fetched: the bundle's address and the clip's name in it.</summary>
	[Serializable]
	public class NetworkSongData
	{
		public string AssetBundleURL = "";
		public string AssetName = "";
		public string URL = "";
	}

	[Serializable]
	class LevelList
	{
		public ServerLevelData[] levels;
	}

	[Serializable]
	class UserList
	{
		public AS_AccountInfo[] users;
	}

	[Serializable]
	class SubmissionAnswer
	{
		public string message;
		public bool found;
		public int id;
	}

	[Serializable]
	class CountAnswer
	{
		public bool success;
		public int count;
	}

	[Serializable]
	class SuccessAnswer
	{
		public bool success;
		public string message;
	}

	const int RequestTimeout = 10;

	Dictionary<int, ServerLevelData> levelSearchResults = new Dictionary<int, ServerLevelData>();
	Dictionary<int, AS_AccountInfo> userSearchResults = new Dictionary<int, AS_AccountInfo>();
	Dictionary<int, ServerLevelData> userLevels = new Dictionary<int, ServerLevelData>();
	Dictionary<string, AudioClip> cachedClips = new Dictionary<string, AudioClip>();
	int[] searchPageValues = new int[] { 1, 1 };
	int[] userPageValues = new int[] { 1, 1 };
	int featuredPageValue;
	AS_AccountInfo accountInfo;

	// StopSearching moves the generation on: a search started before that hands nothing back.
	int searchGeneration;
	List<UnityWebRequest> searchRequests = new List<UnityWebRequest>();

	/// <summary>The server's address: the GAME_SERVER_URL setting, or this machine's port 5080.</summary>
	public static string ServerURL
	{
		get
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			return (string.IsNullOrEmpty(url) ? "http://127.0.0.1:5080" : url).TrimEnd('/');
		}
	}

	#region Level submission
	/// <summary>
	/// Uploads a created level, or updates the one already on the server when serverFlag is set. The
	/// callback gets the server's message, whether the server was reached, whether the level was
	/// stored, and the level's server ID.
	/// </summary>
	public IEnumerator SendLevelDataToDatabase(int serverID, string username, string name, string description, int rating, string levelData, int length, string songName, DateTime date, bool serverFlag, Action<string, bool, bool, int> callback)
	{
		WWWForm form = new WWWForm();
		form.AddField("serverID", serverID);
		form.AddField("username", username);
		form.AddField("name", name);
		form.AddField("description", description);
		form.AddField("rating", rating);
		form.AddField("levelData", levelData);
		form.AddField("length", length);
		form.AddField("songName", songName);
		form.AddField("date", date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
		form.AddField("serverFlag", serverFlag ? 1 : 0);

		using (UnityWebRequest request = Post("/levels/submit", form))
		{
			yield return request.SendWebRequest();

			if (request.result != UnityWebRequest.Result.Success)
			{
				callback(request.error, false, false, 0);
				yield break;
			}
			SubmissionAnswer answer = Parse<SubmissionAnswer>(request);
			if (answer == null)
			{
				callback("The server's answer could not be read", false, false, 0);
				yield break;
			}
			callback(answer.message ?? "", true, answer.found, answer.id);
		}
	}
	#endregion

	#region Level searches
	/// <summary>The level with that ID, if it passes the difficulty and length filters ("i|j|" lists; empty: any).</summary>
	public void SearchForLevel(int ID, string difficulties, string lengths, Action<Dictionary<int, ServerLevelData>> callback)
	{
		StartSearch(RequestLevels(string.Format("/levels/search?id={0}&difficulties={1}&lengths={2}", ID, Escape(difficulties), Escape(lengths)), true, callback));
	}

	/// <summary>Levels whose name contains the term, passing the difficulty and length filters.</summary>
	public void SearchForLevel(string levelName, string difficulties, string lengths, Action<Dictionary<int, ServerLevelData>> callback)
	{
		StartSearch(RequestLevels(string.Format("/levels/search?name={0}&difficulties={1}&lengths={2}", Escape(levelName), Escape(difficulties), Escape(lengths)), true, callback));
	}

	/// <summary>A preset list: 0 newest, 1 most downloaded, 2 most loved, 3 featured at any time.</summary>
	public void QuickSearchLevels(int choice, Action<Dictionary<int, ServerLevelData>> callback)
	{
		StartSearch(RequestLevels("/levels/quick?choice=" + choice, true, callback));
	}

	/// <summary>The levels featured or in the spotlight now.</summary>
	public void GetFeaturedLevels(Action<Dictionary<int, ServerLevelData>> callback)
	{
		StartSearch(RequestLevels("/levels/featured", false, callback));
	}

	/// <summary>The levels uploaded by that account; kept for GetUserLevels().</summary>
	public void GetUserLevels(string username, Action<Dictionary<int, ServerLevelData>> callback)
	{
		StartSearch(RequestLevels("/levels/user?username=" + Escape(username), false, results =>
		{
			if (results != null)
			{
				userLevels = results;
			}
			callback(results);
		}));
	}

	IEnumerator RequestLevels(string path, bool keepAsSearchResults, Action<Dictionary<int, ServerLevelData>> callback)
	{
		return Search<LevelList>(path, answer =>
		{
			Dictionary<int, ServerLevelData> results = null;
			if (answer != null)
			{
				results = new Dictionary<int, ServerLevelData>();
				foreach (ServerLevelData level in answer.levels ?? new ServerLevelData[0])
				{
					results[level.ID] = level;
				}
				if (keepAsSearchResults)
				{
					levelSearchResults = results;
				}
			}
			callback(results);
		});
	}

	/// <summary>Sends a search and hands its parsed answer (null on failure) on, unless StopSearching came first.</summary>
	IEnumerator Search<T>(string path, Action<T> handleAnswer) where T : class
	{
		int generation = searchGeneration;
		UnityWebRequest request = Get(path);
		searchRequests.Add(request);
		yield return request.SendWebRequest();
		searchRequests.Remove(request);
		if (generation != searchGeneration)
		{
			yield break;
		}

		T answer = request.result == UnityWebRequest.Result.Success ? Parse<T>(request) : null;
		request.Dispose();
		handleAnswer(answer);
	}
	#endregion

	#region User searches
	/// <summary>The account with that ID.</summary>
	public void SearchForUser(int ID, Action<Dictionary<int, AS_AccountInfo>> callback)
	{
		StartSearch(RequestUsers("/users/search?id=" + ID, callback));
	}

	/// <summary>Accounts whose name contains the term, an exact match first.</summary>
	public void SearchForUser(string username, Action<Dictionary<int, AS_AccountInfo>> callback)
	{
		StartSearch(RequestUsers("/users/search?name=" + Escape(username), callback));
	}

	IEnumerator RequestUsers(string path, Action<Dictionary<int, AS_AccountInfo>> callback)
	{
		return Search<UserList>(path, answer =>
		{
			Dictionary<int, AS_AccountInfo> results = null;
			if (answer != null)
			{
				results = new Dictionary<int, AS_AccountInfo>();
				foreach (AS_AccountInfo account in answer.users ?? new AS_AccountInfo[0])
				{
					int accountID;
					int.TryParse(AS_MySQLFieldMethods.GetFieldValue(account, "ID"), out accountID);
					results[accountID] = account;
				}
				userSearchResults = results;
			}
			callback(results);
		});
	}
	#endregion

	/// <summary>Drops every search in flight: its request is aborted and its callback never runs.</summary>
	public void StopSearching()
	{
		searchGeneration++;
		foreach (UnityWebRequest request in searchRequests)
		{
			request.Abort();
		}
		searchRequests.Clear();
	}

	void StartSearch(IEnumerator search)
	{
		StartCoroutine(search);
	}

	#region Downloads, loves and songs
	/// <summary>Counts a download of the level on the server. Waits for the answer; false when it failed.</summary>
	public bool DownloadLevel(int ID)
	{
		WWWForm form = new WWWForm();
		form.AddField("id", ID);
		using (UnityWebRequest request = Post("/levels/download", form))
		{
			SendAndWait(request);
			CountAnswer answer = request.result == UnityWebRequest.Result.Success ? Parse<CountAnswer>(request) : null;
			return answer != null && answer.success;
		}
	}

	/// <summary>Adds a love to the level; the callback gets whether it was counted and the new count.</summary>
	public void LoveLevel(int ID, Action<bool, int> callback)
	{
		StartCoroutine(SendLove(ID, callback));
	}

	IEnumerator SendLove(int ID, Action<bool, int> callback)
	{
		WWWForm form = new WWWForm();
		form.AddField("id", ID);
		using (UnityWebRequest request = Post("/levels/love", form))
		{
			yield return request.SendWebRequest();
			CountAnswer answer = request.result == UnityWebRequest.Result.Success ? Parse<CountAnswer>(request) : null;
			if (answer != null && answer.success)
			{
				callback(true, answer.count);
			}
			else
			{
				callback(false, 0);
			}
		}
	}

	/// <summary>Where the server keeps a song of the game's own playlist. Empty addresses when it failed.</summary>
	public NetworkSongData GetArgofoxSongData(int songID)
	{
		return GetSongData(string.Format("/songs/argofox?song={0}", songID));
	}

	/// <summary>Where the server keeps a song of a partner album. Empty addresses when it failed.</summary>
	public NetworkSongData GetTastySongData(int albumID, int songID)
	{
		return GetSongData(string.Format("/songs/tasty?album={0}&song={1}", albumID, songID));
	}

	NetworkSongData GetSongData(string path)
	{
		using (UnityWebRequest request = Get(path))
		{
			SendAndWait(request);
			NetworkSongData data = request.result == UnityWebRequest.Result.Success ? Parse<NetworkSongData>(request) : null;
			return data ?? new NetworkSongData();
		}
	}

	public AudioClip GetCachedClip(string songName)
	{
		AudioClip clip;
		cachedClips.TryGetValue(songName ?? "", out clip);
		return clip;
	}

	public void CacheAudioClip(string songName, AudioClip clip)
	{
		cachedClips[songName ?? ""] = clip;
	}
	#endregion

	#region Sprites
	/// <summary>Sends a drawn sprite as PNG (base64) under the signed-in account's name; the callback gets whether it was stored.</summary>
	public void SubmitSprite(string spriteName, string description, byte[] png, Action<bool> callback)
	{
		StartCoroutine(SendSprite(spriteName, description, png, callback));
	}

	IEnumerator SendSprite(string spriteName, string description, byte[] png, Action<bool> callback)
	{
		WWWForm form = new WWWForm();
		form.AddField("name", spriteName);
		form.AddField("description", description);
		form.AddField("username", GetAccountInfoAtFieldValue("Username"));
		form.AddField("png", Convert.ToBase64String(png ?? new byte[0]));
		using (UnityWebRequest request = Post("/sprites", form))
		{
			yield return request.SendWebRequest();
			SuccessAnswer answer = request.result == UnityWebRequest.Result.Success ? Parse<SuccessAnswer>(request) : null;
			callback(answer != null && answer.success);
		}
	}
	#endregion

	#region State kept across scenes
	public Dictionary<int, ServerLevelData> GetLevelSearchResults()
	{
		return levelSearchResults;
	}

	public Dictionary<int, AS_AccountInfo> GetUserSearchResults()
	{
		return userSearchResults;
	}

	public Dictionary<int, ServerLevelData> GetUserLevels()
	{
		return userLevels;
	}

	public void SetSearchPageValues(int currentPage, int numPages)
	{
		searchPageValues = new int[] { currentPage, numPages };
	}

	public int[] GetSearchPageValues()
	{
		return searchPageValues;
	}

	public void SetFeaturedPageValue(int page)
	{
		featuredPageValue = page;
	}

	public int GetFeaturedPageValue()
	{
		return featuredPageValue;
	}

	public void SetUserPageValues(int currentPage, int numPages)
	{
		userPageValues = new int[] { currentPage, numPages };
	}

	public int[] GetUserPageValues()
	{
		return userPageValues;
	}

	/// <summary>The signed-in account, as the account system's sign-in hands it over.</summary>
	public void SetAccountInfo(AS_AccountInfo account)
	{
		accountInfo = account;
	}

	/// <summary>A field of the signed-in account; null when nobody is signed in.</summary>
	public string GetAccountInfoAtFieldValue(string field)
	{
		return AS_MySQLFieldMethods.GetFieldValue(accountInfo, field);
	}
	#endregion

	#region HTTP
	static UnityWebRequest Get(string path)
	{
		UnityWebRequest request = UnityWebRequest.Get(ServerURL + path);
		request.timeout = RequestTimeout;
		return request;
	}

	static UnityWebRequest Post(string path, WWWForm form)
	{
		UnityWebRequest request = UnityWebRequest.Post(ServerURL + path, form);
		request.timeout = RequestTimeout;
		return request;
	}

	/// <summary>For the callers that need the answer at once: blocks until the request is done (at most the timeout).</summary>
	static void SendAndWait(UnityWebRequest request)
	{
		UnityWebRequestAsyncOperation operation = request.SendWebRequest();
		while (!operation.isDone)
		{
			Thread.Sleep(2);
		}
	}

	/// <summary>The answer's JSON as T; null when it is not valid JSON.</summary>
	static T Parse<T>(UnityWebRequest request) where T : class
	{
		try
		{
			return JsonUtility.FromJson<T>(request.downloadHandler.text);
		}
		catch (ArgumentException)
		{
			return null;
		}
	}

	static string Escape(string text)
	{
		return Uri.EscapeDataString(text ?? "");
	}
	#endregion
}
