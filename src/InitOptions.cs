/*
 * Prepares saved player preferences and display settings in Awake, which Unity runs before any
 * Start method. It resets some per-session keys, writes first-run defaults guarded by one-time
 * flag keys, and raises the unlocked-character count once per flag. It then picks the screen
 * orientation from the saved setting and copies saved cosmetic choices into static skinNumber
 * fields that the customize classes read.
 */
using UnityEngine;

public class InitOptions : MonoBehaviour {

	void Awake () {
		PlayerPrefs.Save ();

		if (PlayerPrefs.GetInt ("AR") > 0) {
			PlayerPrefs.SetInt ("AR", 0);
		}
		
		// Reset on every launch, unlike the keys below that are written only once.
		PlayerPrefs.SetInt("AccountState", 0);

		// A language choice that is already saved is kept; only a missing key gets the default.
		if (! PlayerPrefs.HasKey("English")){
			PlayerPrefs.SetInt ("English", 0);
		}

		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 1;
				
		// GetInt returns 0 for a missing key, so this block runs only on a fresh install.
		if (PlayerPrefs.GetInt ("FirstTimer2") == 0) {
			PlayerPrefs.SetInt("AccountState", 0);
			PlayerPrefs.SetInt ("CurrentPracticeSong", 1);
			PlayerPrefs.SetInt("CurrentSceneAnim", 3);
			PlayerPrefs.SetInt("CurrentVictorySong", 0);
			PlayerPrefs.SetInt("showprogressbar", 1);
			PlayerPrefs.SetInt("CurrentPowerUpColor", 21);
			PlayerPrefs.SetInt("CurrentTrailColor", 21);
			PlayerPrefs.SetInt("CurrentMenuSong", 1);
			PlayerPrefs.SetInt("CurrentFloorImage", 3);
			PlayerPrefs.SetInt("CurrentBackgroundColor", 0);
			PlayerPrefs.SetInt("FirstTimer2", 1); 
		}
			
		if (PlayerPrefs.GetInt ("FirstTimer") == 0) { 
			PlayerPrefs.SetInt("orientation", 1);
			PlayerPrefs.SetInt("CurrentBatterySpeed", 2);
			PlayerPrefs.SetInt("FirstTimer", 1);
		}

		// A fresh install starts at 24 and marks both update flags, so the +14 and +6 below are
		// skipped; Unlock26 then adds 1, giving 25.
		if (PlayerPrefs.GetInt ("CharactersUnlocked") == 0) {
			PlayerPrefs.SetInt("CharactersUnlocked", 24);
			PlayerPrefs.SetInt("NewUpdateStuff", 1);
			PlayerPrefs.SetInt("NewUpdateStuff2", 1);
		}
		if (PlayerPrefs.GetInt ("NewUpdateStuff") == 0) {
			PlayerPrefs.SetInt("CharactersUnlocked", PlayerPrefs.GetInt("CharactersUnlocked") + 14);
			PlayerPrefs.SetInt("NewUpdateStuff", 1);
		}
		if (PlayerPrefs.GetInt ("NewUpdateStuff2") == 0) {
			PlayerPrefs.SetInt("CharactersUnlocked", PlayerPrefs.GetInt("CharactersUnlocked") + 6);
			PlayerPrefs.SetInt("NewUpdateStuff2", 1);
		}
		if (PlayerPrefs.GetInt("Unlock26") == 0) {
			PlayerPrefs.SetInt("Unlock26", 1);
			PlayerPrefs.SetInt("CharactersUnlocked", PlayerPrefs.GetInt("CharactersUnlocked") + 1);
		}

		PlayerPrefs.SetInt("NewUpdateStuff3", 1);
		
		PlayerPrefs.SetInt ("CanMergeLevelData", 1);
		if (PlayerPrefs.GetInt ("NewUpdateStuff3") == 0) {
			PlayerPrefs.DeleteKey("ServerLevelData");
			PlayerPrefs.SetInt ("CanMergeLevelData", 0);
			PlayerPrefs.SetInt("NewUpdateStuff3", 1);
		}

		// A saved 0 shows portrait this launch but is rewritten to 1 below, so later launches use
		// landscape.
		if (PlayerPrefs.GetInt ("orientation") == 0) {
			Screen.orientation = ScreenOrientation.Portrait;
		}else {
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}

		if (PlayerPrefs.GetInt ("orientation") == 0) {
			PlayerPrefs.SetInt("orientation", 1);
		}
		

		// Keys that were never saved read as 0.
		CustomizeButtonsFlags.skinNumber = PlayerPrefs.GetInt ("CurrentFlag");
		CustomizeButtonsPets.skinNumber = PlayerPrefs.GetInt ("CurrentPet");
		CustomizeButtons.skinNumber = PlayerPrefs.GetInt ("CurrentCharacter");
		CustomizeButtonsJetpack.skinNumber = PlayerPrefs.GetInt ("CurrentJetpack");
		CustomizeButtonsBoard.skinNumber = PlayerPrefs.GetInt ("CurrentBoard");
		CustomizeOutlineColor.skinNumber = PlayerPrefs.GetInt ("CurrentOutlineColor");
	}
}
