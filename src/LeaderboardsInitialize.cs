using UnityEngine;
#if UNITY_ANDROID
using GooglePlayGames;
#endif


 public class LeaderboardsInitialize : MonoBehaviour
 {
     private string leaderboardID = "dashysquarecharactersunlocked";
 private string level7leaderboards = "level7problematic";
 private string level8leaderboards = "level8doublejump";
 private string level9leaderboards = "level9windows";
 private string level10leaderboards = "level10ninecircles";
 private string level15leaderboards = "level15ludicrousspeed";
 private string level18leaderboards = "level18jawbreaker";
 

     // Use this for initialization
     void Start()
     {
#if UNITY_ANDROID
         PlayGamesPlatform.DebugLogEnabled = true;
         // Activate the Google Play Games platform
         PlayGamesPlatform.Activate();
         Social.localUser.Authenticate(ProcessAuthentication);
#endif

     }
     void ProcessAuthentication(bool success)
     {
         if (success)
         {
             Social.CreateLeaderboard();
             Social.CreateLeaderboard().id = leaderboardID;
 			Social.CreateLeaderboard();
 			Social.CreateLeaderboard().id = level7leaderboards;
 			Social.CreateLeaderboard();
 			Social.CreateLeaderboard().id = level8leaderboards;
 			Social.CreateLeaderboard();
 			Social.CreateLeaderboard().id = level9leaderboards;
 			Social.CreateLeaderboard();
 			Social.CreateLeaderboard().id = level10leaderboards;
 			Social.CreateLeaderboard();
 			Social.CreateLeaderboard().id = level15leaderboards;
 			Social.CreateLeaderboard();
 			Social.CreateLeaderboard().id = level18leaderboards;
         }
     }
 }
