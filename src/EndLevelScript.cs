/*
 * In single-player only, Escape or, with a joystick connected, the B button either opens a pause
 * menu or, while the trophy-room flag is set, clears that flag and loads scene index 1. Pause
 * stops game time, pauses audio unless the "mute" setting is nonzero, and spawns one of two pause
 * prefabs depending on whether any of six level flags is set.
 */
using UnityEngine;

public class EndLevelScript : MonoBehaviour {

    public AudioSource audioSource;
	/// <summary>
	/// Static and shared. While it is true, further Pause calls do nothing, so some other code has
	/// to clear it before the game can pause again.
	/// </summary>
	public static bool pauseBool;
	public GameObject removePause;
    
	void Awake()
    {
        // In multiplayer the flag keeps whatever value it had before this object loaded.
        if(!Multiplayer.isMultiplayer)
        {
			pauseBool = false;
        }
        
	}

	// Update is called once per frame
	void Update () 
	{
		if(!Multiplayer.isMultiplayer)
        {
			// Both input checks are skipped while DashPlayer.playBool is true.
			if (Input.GetKeyDown("escape") && !DashPlayer.playBool)
			{
				if(!EndTrophyRoom.trophyBool)
				{
					Pause();
				}
				else
				{
					EndTrophyRoom.trophyBool = false;
					// The flag is cleared before the load, so the next press pauses instead of
					// loading again.
					UnityEngine.SceneManagement.SceneManager.LoadScene(1);
				}
			}

			// The B button is read only when at least one joystick name is reported.
			if(Input.GetJoystickNames().Length > 0)
			{
				if (Input.GetButtonDown("BButton") && !DashPlayer.playBool)
				{
					if(!EndTrophyRoom.trophyBool)
					{
						Pause();
					}
					else
					{
						EndTrophyRoom.trophyBool = false;
						UnityEngine.SceneManagement.SceneManager.LoadScene(1);
					}
				}
			}
		}
	}

	public void Pause()
	{
		if(!DashPlayer.isDead)
		{
			// For example, if Level9Bool is true this branch fails, and the branch below spawns
			// WavePause instead.
			if(!pauseBool && !Level7Script.Level7Bool && !Level8Script.Level8Bool && !Level9Script.Level9Bool && !Level10Script.Level10Bool && !Level15Script.Level15Bool && !Level18Script.Level18Bool)
			{
				pauseBool = true;
				Time.timeScale = 0f;
				
				// GetInt returns 0 for a missing key, so audio is paused unless "mute" was saved
				// as nonzero.
				if(PlayerPrefs.GetInt("mute") == 0)
				{
					
					AudioListener.pause = true;
				}

				GameObject prefab;
				prefab = Resources.Load("DashPause") as GameObject;
				Instantiate(prefab, new Vector3 (0, 0, 0), transform.rotation);
			}
			
			else if(!pauseBool)
			{
				if (Level7Script.Level7Bool ||  Level8Script.Level8Bool || Level9Script.Level9Bool || Level10Script.Level10Bool || Level15Script.Level15Bool || Level18Script.Level18Bool)
				{
					pauseBool = true;
					Time.timeScale = 0f;
				
					if(PlayerPrefs.GetInt("mute") == 0)
					{
						
						AudioListener.pause = true;
					}

					GameObject prefab;
					prefab = Resources.Load("WavePause") as GameObject;
					Instantiate(prefab, new Vector3 (0, 0, 0), transform.rotation);
				}
			}
		}
	}
}
