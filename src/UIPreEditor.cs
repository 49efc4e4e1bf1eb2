/*
 * Runs the pre-editor menus of the level editor. It lists saved levels from PlayerPrefs page by
 * page, starts a new level or opens a saved one through LevelManager, and saves, deletes, verifies
 * and submits the active level through dialogs. Start picks the new-level view or the saved-level
 * view from the GameManager creation flag. ShowViewMenu reads every "LevelData{id}" key for ids 1
 * up to the "LevelsCreated" count into newSavedLevelData, and paging, selection, opening and
 * deletion all work from that cache. Most prompts set a notification and actions on DialogManager
 * and then load the DialogBox scene additively, while submission rewrites the dialog that is
 * already open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIPreEditor : MonoBehaviour
{
	[Tooltip("Menu for level creation option selection")]
	[SerializeField] private GameObject selectionMenu;
	[Tooltip("Menu for level creation option selection")]
	[SerializeField] private GameObject levelMenuBackground;
	[Tooltip("Menu for new level creation")]
	[SerializeField] private GameObject newLevelMenu;
	[Tooltip("Menu to view saved levels")]
	[SerializeField] private GameObject viewLevelsMenu;
	
	[Tooltip("Name of the level")]
	[SerializeField] private InputField nameField;
	[Tooltip("Description of the level")]
	[SerializeField] private InputField descriptionField;
	private UIMusicSelection musicSelection;
	[Tooltip("Prefab of a general base for levels")]
	[SerializeField] private GameObject levelBase;
	/// <summary>
	/// Entries shown per page of the saved-level grid. It is the divisor in every page count and
	/// page offset below, so it must be greater than zero.
	/// </summary>
	[SerializeField] private int numLevelsPerPage = 10;
	
	[Tooltip("Creates a new level")]
	[SerializeField] private Button createButton;
	[Tooltip("Opens a saved level")]
	[SerializeField] private Button openButton;
	[Tooltip("Deletes a saved level")]
	[SerializeField] private Button deleteButton;
	
	[Tooltip("Menu for level creation option selection")]
	[SerializeField] private Button cancelButton;
	[Tooltip("Creates a new level")]
	[SerializeField] private Button detailsButton;
	[Tooltip("Creates a new level")]
	[SerializeField] private Button songButton;

	[Tooltip("Creates a new level")]
	[SerializeField] private GameObject tabsContainer;
	[Tooltip("Creates a new level")]
	[SerializeField] private GameObject detailsSection;
	[Tooltip("Creates a new level")]
	[SerializeField] private GameObject musicSection;
    [Tooltip("Creates a new level")][SerializeField] private Color selectedTabColor;
    [Tooltip("Creates a new level")][SerializeField] private Color unselectedTabColor;
	
	/// <summary>
	/// When true, SaveLevel also writes the active level's local id to "LevelsCreated". Start seeds
	/// it from GameManager, and CreateNewLevel sets it.
	/// </summary>
	private bool isCreatingLevel;
	
	[Tooltip("Creates a new level")]
	[SerializeField] private GameObject mainMenu;
	[Tooltip("Creates a new level")]
	[SerializeField] private GameObject groupMenu;

	/// <summary>
	/// Rating index chosen in the menu, from 0 to 6. ChooseRating stores it, and it is copied onto
	/// the level by CreateNewLevel, SaveLevel and SubmitLevel.
	/// </summary>
	private int rating;
	[Tooltip("Creates a new level")]
	[SerializeField] private GameObject ratingButtonContainer;
	[Tooltip("Creates a new level")]
	[SerializeField] private GameObject musicLineOptions;
	[Tooltip("Creates a new level")]
	[SerializeField] private GameObject saveOptions;

	[SerializeField] private List<Sprite> ratingIcons;
	
	/// <summary>
	/// Saved levels keyed by the numeric suffix of their "LevelData{id}" PlayerPrefs key.
	/// ShowViewMenu fills it, and DeleteLevel removes entries as they are deleted.
	/// </summary>
	private Dictionary<int, LevelData> newSavedLevelData;
	[SerializeField] private GameObject savedLevelPrefab;
	[SerializeField] private Button leftButton;
	[SerializeField] private Button rightButton;
	[SerializeField] private Text viewPageText;
	/// <summary>
	/// Page count shown as "current / total". It is set in ShowViewMenu and can only shrink
	/// afterwards, in DeleteLevel.
	/// </summary>
	private int totalLevelPages;
	/// <summary>
	/// One-based page index; GoToViewPage wraps it around between 1 and totalLevelPages.
	/// </summary>
	private int currentLevelPage;
	/// <summary>
	/// Local id of the highlighted saved level, or -1 when nothing is selected.
	/// </summary>
	private int selectedLevel;
	[SerializeField] private GameObject viewGridLayout;
	
	[SerializeField] private GameObject songLoadingScreen;

	
	/// <summary>
	/// Caches the music selection component on the same object, which CreateNewLevel,
	/// ChooseSavedLevel and the lines prompt rely on, and then opens either the new-level form or
	/// the saved-level list.
	/// </summary>
	private void Start()
	{
		musicSelection = gameObject.GetComponent<UIMusicSelection>();
		isCreatingLevel = ManagerBehaviour<GameManager>.Instance.GetLevelCreationFlag();
		
		mainMenu.gameObject.SetActive(true);
		newSavedLevelData = new Dictionary<int, LevelData>();
		selectedLevel = -1;
		if(isCreatingLevel)
		{
			// Resets the rating to 0 so the trophy images and shine match the stored rating before
			// the form is shown.
			ChooseRating(0);
			ShowNewMenu();
		}
		else
		{
			ShowViewMenu();
		}
	}

	private void OnEnable()
	{
		// The handler is removed in OnDisable so the static event stops calling into this menu
		// once it is gone, and added here again each time the menu is enabled.
		LevelManager.OnVerificationEnd += EvaluateVerificationResult;
	}

	private void OnDisable()
	{
		LevelManager.OnVerificationEnd -= EvaluateVerificationResult;
	}

	public void ShowSelectionSection()
	{
		selectionMenu.SetActive(false);
		levelMenuBackground.SetActive(true);
	}
	
	public void HideSelectionSection()
	{
		levelMenuBackground.SetActive(false);
		selectionMenu.SetActive(true);
	}

	/// <summary>
	/// Used as the third dialog action after a save or a deletion. It hides the menu and re-enables
	/// the buttons that CreateNewLevel disabled.
	/// </summary>
	public void HideSelectionMenu()
	{
		mainMenu.SetActive(false);
		detailsButton.interactable = songButton.interactable = createButton.interactable = true;
	}

	public void ShowNewMenu()
	{
		tabsContainer.SetActive(true);
		HideViewMenu();
		nameField.text = descriptionField.text = string.Empty;
		newLevelMenu.SetActive(true);
	}
	
	public void HideNewMenu()
	{
		newLevelMenu.SetActive(false);
		tabsContainer.SetActive(false);
	}
	
	/// <summary>
	/// Builds the first page of the saved-level list while loading every saved level into the
	/// cache. The loop walks ids 1..LevelsCreated and skips ids whose key was deleted, so gaps in
	/// the ids are allowed.
	/// </summary>
	public void ShowViewMenu()
	{
		HideNewMenu();
		// Remembers the grid's starting height so FillGridLayoutEntries can put the grid back
		// there on every page change.
		scrollRectOriginalY = viewGridLayout.transform.position.y;
		int levelsCreated = PlayerPrefs.GetInt("LevelsCreated");

		currentLevelPage = 1;
		int totalPopulatedEntries = 0;
		for(int id = 1; id <= levelsCreated; id++)
		{
			string levelKey = $"LevelData{id}";
			if(PlayerPrefs.HasKey(levelKey))
			{
				//New format for serialization
				string savedLevelJson = PlayerPrefs.GetString(levelKey);
				LevelData loadedLevelData = savedLevelJson.DeserializeFromString<LevelData>();
				newSavedLevelData.Add(id, loadedLevelData);

				// Every found level goes into the cache, but entries are only created until the
				// first page is full; later pages are built by FillGridLayoutEntries.
				if(totalPopulatedEntries < numLevelsPerPage)
				{
					totalPopulatedEntries++;

					GameObject entry = Instantiate(savedLevelPrefab);
					SavedLevelInfo entryInfo = entry.GetComponent<SavedLevelInfo>();
					
					string inLevelName = loadedLevelData.GetName();
					int inRating = loadedLevelData.GetRating();
					int inLength = loadedLevelData.GetLength();
					string inSongName = loadedLevelData.GetSongName();
					bool inVerification = loadedLevelData.GetServerFlag();
					int inLocalID = loadedLevelData.GetLocalID();
					
					//ID Data
					entryInfo.SetLocalID(inLocalID);
					
					//Name Data
					entryInfo.SetLevelName(inLevelName);
					entryInfo.SetSongName(inSongName);

					//Net Data
					if(inVerification)
						entryInfo.Verfied();
					else
						entryInfo.NotVerified();
					
					//Rating Data
					switch(inRating)
					{
						// Ratings 0 to 5 each have their own look, and any other value, including
						// 6, is shown with the isExtremeGhost look.
						case 0:
							entryInfo.isEasy();
							break;
						case 1:
							entryInfo.isNormal();
							break;
						case 2:
							entryInfo.isHard();
							break;
						case 3:
							entryInfo.isVeryHard();
							break;
						case 4:
							entryInfo.isEasyGhost();
							break;
						case 5:
							entryInfo.isMediumGhost();
							break;
						default:
							entryInfo.isExtremeGhost();
							break;
					}
					//Length Categorization
					switch(inLength)
					{
						// Lengths 0, 1 and 2 map to mini, short and medium, and any other value is
						// shown as long.
						case 0:
							entryInfo.isMini();
							break;
						case 1:
							entryInfo.isShort();
							break;
						case 2:
							entryInfo.isMedium();
							break;
						default:
							entryInfo.isLong();
							break;
					}
					entry.transform.SetParent(viewGridLayout.transform);
					entry.transform.localScale = Vector3.one;
					entryInfo.SetPreEditorUI(this);
				}
			}
		}
		
		//Pagination
		totalLevelPages = levelsCreated / numLevelsPerPage + ((levelsCreated % numLevelsPerPage) == 0 ? 0: 1);
		// Ceiling division, at least 1. For example, LevelsCreated = 23 with 10 per page gives 2 +
		// 1 = 3 pages. If only 15 of those keys still exist, the cache gives 1 + 1 = 2 pages, and
		// the smaller count of 2 is kept.
		totalLevelPages = Mathf.Max(totalLevelPages, 1);
		int actualNewTotalPages = newSavedLevelData.Count / numLevelsPerPage + ((newSavedLevelData.Count % numLevelsPerPage) == 0 ? 0: 1);
		actualNewTotalPages = Mathf.Max(actualNewTotalPages, 1);
		if(actualNewTotalPages < totalLevelPages)
			totalLevelPages = actualNewTotalPages;

		// With a single page there is nothing to flip to, so both arrows are hidden.
		if(totalLevelPages == 1)
		{
			leftButton.gameObject.SetActive(false);
			rightButton.gameObject.SetActive(false);
		}
		viewPageText.gameObject.SetActive(totalLevelPages > 0);
		viewPageText.text = $"{currentLevelPage} / {totalLevelPages}";
		
		viewLevelsMenu.SetActive(true);
	}

	/// <summary>
	/// Called by a list entry when it is tapped. Open is enabled only for ids in the cache, and
	/// Delete is enabled only while the level's server flag is false.
	/// </summary>
	public void SetSelectedLevelChoice(int ID)
	{
		selectedLevel = ID;
		LookForSelectedLevelChoice();
		if(newSavedLevelData.ContainsKey(ID))
		{
			openButton.interactable = true;
			deleteButton.interactable = !(newSavedLevelData[ID].GetServerFlag());
		}
	}

	/// <summary>
	/// Highlights the entry whose local id matches selectedLevel and clears the highlight on every
	/// other entry on the page. Each child of the grid must carry a SavedLevelInfo.
	/// </summary>
	private void LookForSelectedLevelChoice()
	{
		if(selectedLevel != -1)
		{
			for(int i = 0; i < viewGridLayout.transform.childCount; i++)
			{
				if(viewGridLayout.transform.GetChild(i).GetComponent<SavedLevelInfo>().GetLocalID() == selectedLevel)
				{
					viewGridLayout.transform.GetChild(i).GetComponent<SavedLevelInfo>().SelectEntry();
				}
				else
				{
					viewGridLayout.transform.GetChild(i).GetComponent<SavedLevelInfo>().DeselectEntry();
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the grid for the next page (direction &gt; 0) or the previous page (direction &lt;
	/// 0). Moving past the last page wraps to 1, and moving back from page 1 wraps to the last
	/// page.
	/// </summary>
	public void GoToViewPage(int direction)
	{
		//Clean-up
		while(viewGridLayout.transform.childCount > 0)
		{
			Transform child = viewGridLayout.transform.GetChild(0);
			// Destroy only takes effect at the end of the frame, so the child is detached first.
			// Without this, childCount would never drop and the loop would not end.
			child.transform.SetParent(null);
			Destroy(child.gameObject);
		}

		if(direction < 0 && currentLevelPage == 1)
			currentLevelPage = totalLevelPages;
		else if(direction > 0 && currentLevelPage == totalLevelPages)
			currentLevelPage = 1;
		else
			currentLevelPage += direction;
		viewPageText.text = $"{currentLevelPage} / {totalLevelPages}";
		FillGridLayoutEntries();
	}

	private float scrollRectOriginalY;
	/// <summary>
	/// Creates the entries for currentLevelPage from the cache in its enumeration order, then
	/// restores the selection highlight.
	/// </summary>
	private void FillGridLayoutEntries()
	{
		viewGridLayout.transform.position = new Vector3(viewGridLayout.transform.position.x,
														scrollRectOriginalY,
														viewGridLayout.transform.position.z);
		List<KeyValuePair<int, LevelData>> newVersionData = newSavedLevelData.ToList<KeyValuePair<int, LevelData>>();
		int startIndex = (currentLevelPage - 1) * numLevelsPerPage;
		// Takes a full page when enough entries remain, otherwise the remainder. For example, on
		// page 2 with 15 cached levels, startIndex = 10 and populateCount = 5, so the loop reads
		// list indices 10 to 14.
		int populateCount = startIndex + numLevelsPerPage <= newVersionData.Count ?
							numLevelsPerPage :
							newVersionData.Count - startIndex;
		int endIndex = startIndex + populateCount;
		// The index is shifted to 1-based here and shifted back with i - 1 below. Both sides must
		// change together.
		startIndex += 1;
		for(int i = startIndex; i <= endIndex; i++)
		{
			//New version
			LevelData loadedLevelData = newVersionData[i - 1].Value;
			string levelKey = $"LevelData{loadedLevelData.GetLocalID()}";
			// Entries whose key is gone from PlayerPrefs are skipped, so a page can hold fewer
			// entries than populateCount.
			if(PlayerPrefs.HasKey(levelKey))
			{
				GameObject entry = Instantiate(savedLevelPrefab);
				SavedLevelInfo entryInfo = entry.GetComponent<SavedLevelInfo>();
				
				string inLevelName = loadedLevelData.GetName();
				int inRating = loadedLevelData.GetRating();
				int inLength = loadedLevelData.GetLength();
				string inSongName = loadedLevelData.GetSongName();
				bool inVerification = loadedLevelData.GetServerFlag();
				int inLocalID = loadedLevelData.GetLocalID();
				
				//ID Data
				entryInfo.SetLocalID(inLocalID);
				
				//Name Data
				entryInfo.SetLevelName(inLevelName);
				entryInfo.SetSongName(inSongName);

				//Net Data
				if(inVerification)
					entryInfo.Verfied();
				else
					entryInfo.NotVerified();
				
				//Rating Data
				switch(inRating)
				{
					case 0:
						entryInfo.isEasy();
						break;
					case 1:
						entryInfo.isNormal();
						break;
					case 2:
						entryInfo.isHard();
						break;
					case 3:
						entryInfo.isVeryHard();
						break;
					case 4:
						entryInfo.isEasyGhost();
						break;
					case 5:
						entryInfo.isMediumGhost();
						break;
					default:
						entryInfo.isExtremeGhost();
						break;
				}
				//Length Categorization
				switch(inLength)
				{
					case 0:
						entryInfo.isMini();
						break;
					case 1:
						entryInfo.isShort();
						break;
					case 2:
						entryInfo.isMedium();
						break;
					default:
						entryInfo.isLong();
						break;
				}
				entry.transform.SetParent(viewGridLayout.transform);
				entry.transform.localScale = Vector3.one;
				entryInfo.SetPreEditorUI(this);
			}
		}

		LookForSelectedLevelChoice();
	}

	public void HideViewMenu()
	{
		viewLevelsMenu.SetActive(false);
	}

	/// <summary>
	/// Clears the editor-piece flag and turns multi-touch off before the main menu scene is loaded.
	/// </summary>
	public void GoBackToMainMenu()
	{
		DashPlayer.isEditorPiece = false;
		Input.multiTouchEnabled = false;
		SceneManager.LoadScene("NewMainMenu");
	}

	/// <summary>
	/// Starts a blank level whose local id is one past the stored "LevelsCreated" count. For
	/// example, a count of 4 gives id 5 and the default name "Untitled 5". The count itself only
	/// changes when SaveLevel runs.
	/// </summary>
	public void CreateNewLevel()
	{
		detailsButton.interactable =
		songButton.interactable =
		createButton.interactable = false;
		// Also when reached from the saved-level list, so that saving the new level counts it.
		isCreatingLevel = true;

		musicSelection.DisablePlaylistToggles();
		int nextLevelID = PlayerPrefs.HasKey("LevelsCreated") ?
						 PlayerPrefs.GetInt("LevelsCreated") : 0;
		++nextLevelID;
		
		// The controllers are initialised and the new level is registered as active before
		// ProcessLevelCreation runs, and the name, rating and music are applied to the level after
		// it.
		ManagerBehaviour<LevelManager>.Instance.InitializeControllers(mainMenu, groupMenu);

		GameObject newLevel = Instantiate(levelBase);
		CustomLevel newCustomLevel = newLevel.GetComponent<CustomLevel>();
		newCustomLevel.SetLocalID(nextLevelID);
		ManagerBehaviour<LevelManager>.Instance.SetActiveCreatedLevel(newCustomLevel);
		ManagerBehaviour<LevelManager>.Instance.ProcessLevelCreation();
		// An empty name field is filled with the default so the level always gets a non-empty
		// name.
		if(string.IsNullOrEmpty(nameField.text))
			nameField.text = $"Untitled {nextLevelID}";
		newCustomLevel.SetLevelName(nameField.text);
		newCustomLevel.SetLevelDescription(descriptionField.text);
		newCustomLevel.SetRating(rating);
		newCustomLevel.SetSpeedBoosterFixFlag(true);
		musicSelection.ApplyMusicToLevel(false);
	}

	/// <summary>
	/// Opens the cached level for selectedLevel and does nothing when no valid level is selected.
	/// The buttons are disabled first so the level cannot be opened twice.
	/// </summary>
	public void ChooseSavedLevel()
	{
		if(newSavedLevelData.ContainsKey(selectedLevel))
		{
			deleteButton.interactable =
			cancelButton.interactable = 
			openButton.interactable = false;
			
			// Same setup order as CreateNewLevel, but no local id is set here;
			// LevelManager.LoadLevel receives the saved data instead.
			ManagerBehaviour<LevelManager>.Instance.InitializeControllers(mainMenu, groupMenu);
			
			GameObject newLevel = Instantiate(levelBase);
			CustomLevel newCustomLevel = newLevel.GetComponent<CustomLevel>();
			ManagerBehaviour<LevelManager>.Instance.SetActiveCreatedLevel(newCustomLevel);
			ManagerBehaviour<LevelManager>.Instance.ProcessLevelCreation();
			LevelData savedData = newSavedLevelData[selectedLevel];
			ManagerBehaviour<LevelManager>.Instance.LoadLevel(musicSelection, savedData);
		}
	}
	
	public void ToggleCreateButton()
	{
	}
	
	/// <summary>
	/// Tab 0 of tabsContainer belongs to the details section and tab 1 to the music section; the
	/// tab colour follows the visible section.
	/// </summary>
	public void ShowDetailsSection()
	{
		tabsContainer.transform.GetChild(0).GetComponent<Image>().color = selectedTabColor;
		detailsSection.SetActive(true);
	}

	public void HideDetailsSection()
	{
		tabsContainer.transform.GetChild(0).GetComponent<Image>().color = unselectedTabColor;
		detailsSection.SetActive(false);
	}

	public void ShowMusicSection()
	{
		tabsContainer.transform.GetChild(1).GetComponent<Image>().color = selectedTabColor;
		musicSection.SetActive(true);
	}

	public void HideMusicSection()
	{
		tabsContainer.transform.GetChild(1).GetComponent<Image>().color = unselectedTabColor;
		musicSection.SetActive(false);
	}

	public Image trophy1;
	public Image trophy2;
	public Image trophy3;
	public Sprite trophy1sprite;
	public Sprite trophy2sprite;
	public Sprite trophy3sprite;
	public Sprite trophy4sprite;
	public Sprite trophy5sprite;
	public Image shine;

	/// <summary>
	/// Stores the rating and updates the three trophy images and the shine position. Ratings 0 to 3
	/// each use their own sprite on the top row, and 4 to 6 share trophy5sprite on a lower row. Any
	/// other value is stored but leaves the visuals unchanged.
	/// </summary>
	public void ChooseRating(int choice)
	{
		rating = choice;

		if(rating == 0)
		{
			trophy1.sprite = trophy1sprite;
			trophy2.sprite = trophy1sprite;
			trophy3.sprite = trophy1sprite;
			shine.GetComponent<RectTransform>().localPosition = new Vector3(-112.8f, 296.9f, 0);
		}
		else if(rating == 1)
		{
			trophy1.sprite = trophy2sprite;
			trophy2.sprite = trophy2sprite;
			trophy3.sprite = trophy2sprite;
			shine.GetComponent<RectTransform>().localPosition = new Vector3(-37.5f, 296.9f, 0);
		}
		else if(rating == 2)
		{
			trophy1.sprite = trophy3sprite;
			trophy2.sprite = trophy3sprite;
			trophy3.sprite = trophy3sprite;
			shine.GetComponent<RectTransform>().localPosition = new Vector3(37.5f, 296.9f, 0);
		}
		else if(rating == 3)
		{
			trophy1.sprite = trophy4sprite;
			trophy2.sprite = trophy4sprite;
			trophy3.sprite = trophy4sprite;
			shine.GetComponent<RectTransform>().localPosition = new Vector3(112.5f, 296.9f, 0);
		}
		else if(rating == 4)
		{
			trophy1.sprite = trophy5sprite;
			trophy2.sprite = trophy5sprite;
			trophy3.sprite = trophy5sprite;
			shine.GetComponent<RectTransform>().localPosition = new Vector3(-75f, 225f, 0);
		}
		else if(rating == 5)
		{
			trophy1.sprite = trophy5sprite;
			trophy2.sprite = trophy5sprite;
			trophy3.sprite = trophy5sprite;
			shine.GetComponent<RectTransform>().localPosition = new Vector3( 0f, 225f, 0);
		}
		else if(rating == 6)
		{
			trophy1.sprite = trophy5sprite;
			trophy2.sprite = trophy5sprite;
			trophy3.sprite = trophy5sprite;
			shine.GetComponent<RectTransform>().localPosition = new Vector3( 75f, 225f, 0);
		}
	}

	public Sprite createSpriteFade;
	public Sprite createSpriteNormal;
	public Image createImage;

	public Text LEVELtext;

	/// <summary>
	/// Shows the music tab of the new-level menu with the music line options, hides the list and
	/// the action buttons, and brings the menu back over the loading screen.
	/// </summary>
	public void DisplayMusicSelectionMenu()
	{
		viewLevelsMenu.SetActive(false);
		tabsContainer.SetActive(false);
		createButton.gameObject.SetActive(false);
		openButton.gameObject.SetActive(false);
		cancelButton.gameObject.SetActive(false);

		newLevelMenu.SetActive(true);
		HideDetailsSection();
		ShowMusicSection();
		musicLineOptions.SetActive(true);
		saveOptions.SetActive(false);
		gameObject.GetComponent<UIMusicSelection>().OpenMenu();
			
		songLoadingScreen.SetActive(false);
		mainMenu.SetActive(true);
	}
	
	/// <summary>
	/// Fills the details tab from the active level for saving. A level whose server flag is set
	/// keeps its name and rating locked, while its description stays editable.
	/// </summary>
	public void DisplaySaveMenu()
	{
		tabsContainer.SetActive(false);
		createButton.gameObject.SetActive(false);
		openButton.gameObject.SetActive(false);
		cancelButton.gameObject.SetActive(false);
		
		HideMusicSection();
		viewLevelsMenu.SetActive(false);
		newLevelMenu.SetActive(true);
		ShowDetailsSection();
		musicLineOptions.SetActive(false);
		saveOptions.SetActive(true);
			
		CustomLevel activeLevel = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel();
		bool verifiedFlag = activeLevel.GetServerFlag();
		
		nameField.text = activeLevel.GetName();
		nameField.interactable = !verifiedFlag;
		descriptionField.text = activeLevel.GetDescription();
		
		// The container must have at least seven children, one rating button for each rating from
		// 0 to 6.
		for(int i = 0; i < 7; i++)
			ratingButtonContainer.transform.GetChild(i).GetComponent<Button>().interactable = !verifiedFlag;
		ChooseRating(activeLevel.GetRating());
		songLoadingScreen.SetActive(false);
		mainMenu.SetActive(true);
	}

	/// <summary>
	/// An empty name only shows a notice. Otherwise the form values are written onto the active
	/// level before UIEditorMode saves it, and the success dialog hides the menu through
	/// HideSelectionMenu.
	/// </summary>
	public void SaveLevel()
	{
		if(string.IsNullOrEmpty(nameField.text))
		{
			ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.NameRequiredFunc());
			ManagerBehaviour<DialogManager>.Instance.SetDialogActions(null, null, null);
			ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(false);
			SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
		}
		else
		{
			CustomLevel activeLevel = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel();
			activeLevel.SetLevelName(nameField.text);
			activeLevel.SetLevelDescription(descriptionField.text); 
			activeLevel.SetRating(rating);
			
			// Saving a new level raises the count to its id. For example, saving level 5 sets
			// "LevelsCreated" to 5, so the next new level gets id 6 and the list scans ids up to
			// 5.
			if(isCreatingLevel)
			{
				//Set level count
				PlayerPrefs.SetInt("LevelsCreated", activeLevel.GetLocalID());
			}
			
			gameObject.GetComponent<UIEditorMode>().SaveLevel();
			ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.SuccessfulLevelSaveFunc());
			ManagerBehaviour<DialogManager>.Instance.SetDialogActions(null, null, HideSelectionMenu);
			ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(false);
			SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
		}
	}

	public void ExitLevelEditor()
	{
		ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel().InitialEditorExitCheck();
	}
	
	/// <summary>
	/// Checks the conditions for verification in order: an account state of 1, a local-area network
	/// connection, a non-empty name, and at least one music line. Only the last check offers to
	/// start verification.
	/// </summary>
	public void DisplayLevelVerificationPrompt()
	{
		if(PlayerPrefs.GetInt("AccountState") == 1)
		{
			// Only ReachableViaLocalAreaNetwork passes, so a carrier data connection is reported
			// as having no server connection.
			if(Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.NoServerConnectionFunc());
				ManagerBehaviour<DialogManager>.Instance.SetDialogActions(null, null, null);
				ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(false);
				SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
			}
			else if(string.IsNullOrEmpty(nameField.text))
			{
				ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.NameRequiredFunc());
				ManagerBehaviour<DialogManager>.Instance.SetDialogActions(null, null, null);
				ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(false);
				SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
			}
			else if(ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel().TotalMusicLines > 0)
			{
				ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.LevelVerificationFunc());
				ManagerBehaviour<DialogManager>.Instance.SetDialogActions(VerifyLevel, null, null);
				ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(true);
				SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
			}
			else
			{
				// With no music lines, the dialog's first action starts generating music lines
				// instead of verifying.
				ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.LinesRequiredFunc());
				ManagerBehaviour<DialogManager>.Instance.SetDialogActions(musicSelection.StartGeneratingMusicLines, null, null);
				ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(true);
				SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
			}
		}
		else
		{
			ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.AccountRequiredFunc());
			ManagerBehaviour<DialogManager>.Instance.SetDialogActions(null, null, null);
			ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(false);
			SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
		}
	}
	
	/// <summary>
	/// Clears the key flags in playtest mode before the verification run starts, so the key result
	/// reported to EvaluateVerificationResult comes from this run.
	/// </summary>
	private void VerifyLevel()
	{
		GetComponent<UIPlaytestMode>().ClearKeyVerificationFlags();
		ManagerBehaviour<LevelManager>.Instance.ProcessLevelVerificationStart();
	}

	/// <summary>
	/// Handler for LevelManager.OnVerificationEnd. Nothing happens if the goal was not reached;
	/// reaching it without both keys asks for the keys, and reaching it with both keys moves on to
	/// the submit confirmation.
	/// </summary>
	private void EvaluateVerificationResult(bool madeItToGoal, bool bothKeysCollected)
	{
		if(madeItToGoal)
		{
			if(!bothKeysCollected)
				DisplayKeyCollectionPrompt();
			else
				DisplaySubmitConfirmationPrompt();
		}
	}

	public void DisplayKeyCollectionPrompt()
	{
		ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.KeyCollectionRequiredFunc());
		// The dialog's third action restarts verification, so the player goes straight back into
		// another run.
		ManagerBehaviour<DialogManager>.Instance.SetDialogActions(null, null, ManagerBehaviour<LevelManager>.Instance.ProcessLevelVerificationStart);
		ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(false);
		SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
	}
	
	public void DisplaySubmitConfirmationPrompt()
	{
		ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.SubmissionConfirmationFunc());
		// The closing flag is cleared here because SubmitLevel rewrites this same open dialog
		// through UpdateDialogUI instead of loading the scene again. CloseDialogBox sets the flag
		// back.
		ManagerBehaviour<DialogManager>.Instance.SetClosingFlag(false);
		ManagerBehaviour<DialogManager>.Instance.SetDialogActions(SubmitLevel, CloseDialogBox, null);
		ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(true);
		SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
	}

	private void CloseDialogBox()
	{
		ManagerBehaviour<DialogManager>.Instance.SetClosingFlag(true);
		// The scene is unloaded only while it is loaded, so a second call does nothing.
		if(SceneManager.GetSceneByName("DialogBox").isLoaded)
		{
			SceneManager.UnloadScene("DialogBox");
		}
	}
	
	/// <summary>
	/// Runs inside the loaded confirmation dialog and updates it in place. An empty name turns the
	/// dialog into a notice that closes through CloseDialog; otherwise the form values go onto the
	/// level, the choices are hidden and LevelManager submits it.
	/// </summary>
	public void SubmitLevel()
	{
		if(string.IsNullOrEmpty(nameField.text))
		{
			ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.NameRequiredFunc());
			ManagerBehaviour<DialogManager>.Instance.SetDialogActions(null, null, CloseDialog);
			ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(false);
			ManagerBehaviour<DialogManager>.Instance.UpdateDialogUI();
			return;
		}
		
		CustomLevel activeLevel = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel();
		activeLevel.SetLevelName(nameField.text);
		activeLevel.SetLevelDescription(descriptionField.text);
		activeLevel.SetRating(rating);
		ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.LevelSubmissionFunc());
		ManagerBehaviour<DialogManager>.Instance.SetDialogActions(null, null, null);
		ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(false);
		ManagerBehaviour<DialogManager>.Instance.UpdateDialogUI();
		ManagerBehaviour<DialogManager>.Instance.HideChoices();
		ManagerBehaviour<LevelManager>.Instance.SubmitLevel();
	}
	
	/// <summary>
	/// Sets the closing flag and refreshes the open dialog; unlike CloseDialogBox, it does not
	/// unload the scene.
	/// </summary>
	private void CloseDialog()
	{
		ManagerBehaviour<DialogManager>.Instance.SetClosingFlag(true);
		ManagerBehaviour<DialogManager>.Instance.UpdateDialogUI();
	}

	public void ProcessNameEntry(string entry)
	{
		//Strip characters that are not allowed
		if(!Regex.IsMatch(entry, "^[a-zA-Z0-9 ]*$"))
		{
			// Keeps letters, digits and whitespace; for example, "Lvl_2!" becomes "Lvl2". The
			// filter uses char checks, so letters outside ASCII and tabs fail the pattern but are
			// still kept. The field is only rewritten when the pattern fails.
			char[] charEntry = entry.ToCharArray();
			charEntry = Array.FindAll(charEntry,
										 (c) => (char.IsLetterOrDigit(c) ||
													 char.IsWhiteSpace(c)));
			entry = new string(charEntry);
			nameField.text = entry;
		}
	}
	
	public void ProcessDescriptionEntry(string entry)
	{
		//Strip characters that are not allowed
		if(!Regex.IsMatch(entry, "^[a-zA-Z0-9 ?!]*$"))
		{
			// Same filtering as names, but '!' and '?' are also kept; for example, "Go!?#" becomes
			// "Go!?".
			char[] charEntry = entry.ToCharArray();
			charEntry = Array.FindAll(charEntry,
										 (c) => (char.IsLetterOrDigit(c) ||
													 char.IsWhiteSpace(c) ||
													 c == '!' || c == '?'));
			entry = new string(charEntry);
			descriptionField.text = entry;
		}
	}

	public void DisplayDeletionConfirmationPrompt()
	{
		ManagerBehaviour<DialogManager>.Instance.SetNotification(StatusMessages.DeleteLevelConfirmFunc());
		// The first action deletes the level, the second closes the dialog, and the third hides
		// the menu.
		ManagerBehaviour<DialogManager>.Instance.SetDialogActions(DeleteLevel, CloseDialogBox, HideSelectionMenu);
		ManagerBehaviour<DialogManager>.Instance.SetDecisionFlag(true);
		SceneManager.LoadScene("DialogBox", LoadSceneMode.Additive);
	}

	/// <summary>
	/// Deletes the selected level from PlayerPrefs and from the cache, then rebuilds the current
	/// page. "LevelsCreated" is not lowered, so later new levels never reuse the deleted id.
	/// </summary>
	private void DeleteLevel()
	{
		//Turn off the button
		openButton.interactable = deleteButton.interactable = false;
		
		//Update the cached selected level
		int deletedID = selectedLevel;
		// The selection is cleared before the rebuild, so no entry is highlighted afterwards.
		selectedLevel = -1;

		//Delete the saved entry
		string levelKey = $"LevelData{deletedID}";
		PlayerPrefs.DeleteKey(levelKey);

		//Remove the cached level entry
		if(newSavedLevelData.ContainsKey(deletedID))
			newSavedLevelData.Remove(deletedID);

		//Clean-up
		while(viewGridLayout.transform.childCount > 0)
		{
			Transform child = viewGridLayout.transform.GetChild(0);
			child.transform.SetParent(null);
			Destroy(child.gameObject);
		}

		//Reset pages
		int actualNewTotalPages = newSavedLevelData.Count / numLevelsPerPage + ((newSavedLevelData.Count % numLevelsPerPage) == 0 ? 0: 1);
		// The page count can only shrink here. For example, 11 levels on 2 pages drop to 10, which
		// gives 1 page, so a user on page 2 is moved to page 1.
		actualNewTotalPages = Mathf.Max(actualNewTotalPages, 1);
		if(actualNewTotalPages < totalLevelPages)
			totalLevelPages = actualNewTotalPages;
		if(currentLevelPage > totalLevelPages)
			currentLevelPage = totalLevelPages;

		if(totalLevelPages == 1)
		{
			leftButton.gameObject.SetActive(false);
			rightButton.gameObject.SetActive(false);
		}
		viewPageText.text = $"{currentLevelPage} / {totalLevelPages}";
		FillGridLayoutEntries();
	}
}
