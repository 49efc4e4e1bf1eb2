// Stand-in for the account asset's sign-in screen: signs an account in by name and password against the
// game's server (the address in $GAME_SERVER_URL, default http://127.0.0.1:5080, POST /login) and, on
// success, leaves PlayerPrefs "AccountState" 1 and returns the account, which the caller hands to the game.
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;

public static class AS_Login
{
	const int TimeoutSeconds = 10;

	[Serializable]
	class LoginAnswer
	{
		public bool success;
		public string message;
		public AS_AccountInfo account;
	}

	/// <summary>The server's address: $GAME_SERVER_URL, or http://127.0.0.1:5080 when unset.</summary>
	public static string ServerURL
	{
		get
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			return (string.IsNullOrEmpty(url) ? "http://127.0.0.1:5080" : url).TrimEnd('/');
		}
	}

	/// <summary>
	/// Sends the name and password and waits for the answer. Returns the account on success (and sets "AccountState" 1); otherwise
	/// null with the reason in message, and "AccountState" and the signed-in account stay as they were.
	/// </summary>
	public static AS_AccountInfo TryToLogin(string username, string password, out string message)
	{
		WWWForm form = new WWWForm();
		form.AddField("username", username);
		form.AddField("password", password);
		using (UnityWebRequest request = UnityWebRequest.Post(ServerURL + "/login", form))
		{
			request.timeout = TimeoutSeconds;
			UnityWebRequestAsyncOperation operation = request.SendWebRequest();
			while (!operation.isDone)
			{
				Thread.Sleep(2);
			}
			if (request.result != UnityWebRequest.Result.Success)
			{
				message = "Could not reach the server: " + request.error;
				return null;
			}
			LoginAnswer answer = JsonUtility.FromJson<LoginAnswer>(request.downloadHandler.text);
			if (answer == null || !answer.success || answer.account == null)
			{
				message = answer?.message ?? "The server gave no answer";
				return null;
			}
			PlayerPrefs.SetInt("AccountState", 1);
			PlayerPrefs.Save();
			message = answer.message;
			return answer.account;
		}
	}
}
