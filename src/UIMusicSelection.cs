using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The song picker of the level menu, on the "UI Controller". It lists the songs bundled with the
/// game (playlist 0, from the music organizer), hands the chosen song and its IDs to the created level,
/// and closes the menu once the level reports the song ready. It must share its object with
/// UIPreEditor.
/// </summary>
public class UIMusicSelection : MonoBehaviour
{
	[Tooltip("Holds the music organizer with the bundled songs")]
	[SerializeField] private ScriptableObjectController scriptableObjController;
	[Tooltip("Parent of the song rows")]
	[SerializeField] private GameObject songListContainer;
	[Tooltip("A song row: a Button with a Text child")]
	[SerializeField] private GameObject songEntryPrefab;
	[Tooltip("Shows the chosen song")]
	[SerializeField] private Text selectedSongText;
	[Tooltip("Playlist choices; locked once a level has its song")]
	[SerializeField] private List<Toggle> playlistToggles;
	[Tooltip("Shown while the level analyses its song")]
	[SerializeField] private GameObject songLoadingScreen;
	[Tooltip("Plays a song preview")]
	[SerializeField] private AudioSource previewSource;

	private int playlistIndex;
	private int selectedSong;
	private bool songAssigned;

	private void Start()
	{
		BuildSongList();
		SelectSong(0);
	}

	/// <summary>
	/// One row per bundled song; a row's button picks its song.
	/// </summary>
	private void BuildSongList()
	{
		string[] names = SongNames();
		for (int index = 0; index < names.Length; index++)
		{
			int songIndex = index;
			GameObject entry = Instantiate(songEntryPrefab);
			entry.name = string.Format("Song{0}", songIndex);
			entry.transform.SetParent(songListContainer.transform);
			entry.transform.localScale = Vector3.one;
			entry.GetComponentInChildren<Text>(true).text = names[songIndex];
			entry.GetComponent<Button>().onClick.AddListener(() => SelectSong(songIndex));
		}
	}

	/// <summary>
	/// Picks a bundled song by its place in the list.
	/// </summary>
	public void SelectSong(int index)
	{
		string[] names = SongNames();
		if (index < 0 || index >= names.Length)
		{
			return;
		}
		playlistIndex = 0;
		selectedSong = index;
		if (selectedSongText != null)
		{
			selectedSongText.text = names[index];
		}
	}

	/// <summary>
	/// Gives the chosen song to the active created level and starts its analysis. With
	/// generateLines the level starts line generation when the song is ready; otherwise it closes
	/// this menu.
	/// </summary>
	public void ApplyMusicToLevel(bool generateLines)
	{
		CustomLevel level = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel();
		AudioClip[] songs = scriptableObjController.GetMusicOrganizer().GetMusic();

		level.SetPlaylistIndex(playlistIndex);
		level.SetAlbumID(0);
		level.SetSongID(selectedSong);
		level.SetSongName(SongNames()[selectedSong]);
		level.SetSongLoadingFlag(generateLines);

		songLoadingScreen.SetActive(true);
		songAssigned = true;
		level.SetMusic(songs[selectedSong]);
	}

	/// <summary>
	/// Picks the song a loaded level was saved with and gives it back to the level. A song that is
	/// not among the bundled ones is left unassigned, and the level is built without it.
	/// </summary>
	public void LoadLevelSong(bool generateLines)
	{
		CustomLevel level = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel();
		int songID = level.GetSongID();
		if (level.GetPlaylistIndex() == 0 && songID >= 0 && songID < SongNames().Length)
		{
			SelectSong(songID);
			ApplyMusicToLevel(generateLines);
		}
		else
		{
			songAssigned = true;
		}
	}

	/// <summary>
	/// True once a song has been handed to the level (or found missing).
	/// </summary>
	public bool GetSongAssignmentFlag()
	{
		return songAssigned;
	}

	/// <summary>
	/// Opens the song section on the level's current song.
	/// </summary>
	public void OpenMenu()
	{
		CustomLevel level = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel();
		if (level != null && level.GetPlaylistIndex() == 0)
		{
			SelectSong(level.GetSongID());
		}
	}

	/// <summary>
	/// Hides the loading screen and the level menu, stopping any preview.
	/// </summary>
	public void CloseMenu()
	{
		if (previewSource != null)
		{
			previewSource.Stop();
		}
		songLoadingScreen.SetActive(false);
		GetComponent<UIPreEditor>().HideSelectionMenu();
	}

	/// <summary>
	/// Closes the menu and gives the chosen song to the level, which then starts line generation.
	/// </summary>
	public void StartGeneratingMusicLines()
	{
		GetComponent<UIPreEditor>().HideSelectionMenu();
		ApplyMusicToLevel(true);
	}

	/// <summary>
	/// Plays the chosen song from its start.
	/// </summary>
	public void PreviewMusic()
	{
		previewSource.clip = scriptableObjController.GetMusicOrganizer().GetMusic()[selectedSong];
		previewSource.Play();
	}

	/// <summary>
	/// A level keeps its playlist once created.
	/// </summary>
	public void DisablePlaylistToggles()
	{
		foreach (Toggle toggle in playlistToggles)
		{
			toggle.interactable = false;
		}
	}

	private string[] SongNames()
	{
		string[] names = scriptableObjController.GetMusicOrganizer().GetClipNames();
		return names ?? new string[0];
	}
}
