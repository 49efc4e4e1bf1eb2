using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The edit panel of the editor, on the "UI Controller": its buttons, the free-scale slider, the
/// colour picker and the group chips. When a level is created it hands these and the editor mode UI
/// to the level's controller, so it must come before UIEditorMode on the object (its handler has to
/// run before UIEditorMode switches the level to Build mode).
/// </summary>
public class UIObstacleEditor : MonoBehaviour
{
	[SerializeField] private Button copyButton, pasteButton, undoButton, redoButton, deleteButton, snapButton, freeScaleButton, colorModButton, editTriggerButton, setGroupButton;
	[SerializeField] private Button rotateLeftButton, rotateRightButton;
	[Tooltip("Tint of a tool button that is switched on")]
	[SerializeField] private Color selectedColor;
	[Tooltip("Sets the scale of the one selected obstacle")]
	[SerializeField] private Slider freeScaleSlider;
	[Tooltip("Shows the free scale")]
	[SerializeField] private Text scaleReporter;
	[Tooltip("Shows the obstacle count against the limit")]
	[SerializeField] private Text obstacleCounter;
	[SerializeField] private GameObject colorPicker;
	[Tooltip("Buttons hidden while the colour picker is open")]
	[SerializeField] private List<GameObject> poolContent;
	[Tooltip("Follows the pointer while obstacles are placed")]
	[SerializeField] private GameObject mouseTracker;
	[Tooltip("Parent of the selected obstacle's group chips")]
	[SerializeField] private GameObject groupNumberDisplay;
	[SerializeField] private GameObject groupButtonPrefab;

	private LevelController levelController;

	private void Awake()
	{
		LevelManager.OnLevelCreated += SetLevelController;
	}

	private void OnDestroy()
	{
		LevelManager.OnLevelCreated -= SetLevelController;
	}

	private void SetLevelController()
	{
		levelController = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel().GetLevelController();
		levelController.SetEditorModeUI(GetComponent<UIEditorMode>());
		levelController.SetExtraEditingUI(copyButton, pasteButton, undoButton, redoButton, deleteButton, snapButton, freeScaleButton, colorModButton,
										  editTriggerButton, setGroupButton, selectedColor, freeScaleSlider, scaleReporter, rotateLeftButton, rotateRightButton,
										  obstacleCounter, colorPicker, poolContent, mouseTracker);
	}

	/// <summary>
	/// Turns the selection 90 degrees anticlockwise.
	/// </summary>
	public void RotateLeft()
	{
		levelController.Rotate(false, false, 90);
	}

	/// <summary>
	/// Turns the selection 90 degrees clockwise.
	/// </summary>
	public void RotateRight()
	{
		levelController.Rotate(false, false, -90);
	}

	public void Copy()
	{
		levelController.SetCopyableObstacles();
	}

	public void Paste()
	{
		levelController.PasteObstacle();
	}

	public void ToggleSnapToCell()
	{
		levelController.ToggleSnapToCell();
	}

	public void ToggleFreeScale()
	{
		levelController.ToggleFreeScale();
	}

	/// <summary>
	/// The free-scale slider's change: scales the one selected obstacle.
	/// </summary>
	public void Scale()
	{
		levelController.Scale();
	}

	public void ToggleColorModification()
	{
		levelController.ToggleColorModification();
	}

	/// <summary>
	/// The colour picker's change: recolours the colourable obstacles of the selection.
	/// </summary>
	public void ChangeColor(Color color)
	{
		levelController.ChangeColor(false, false, color);
	}

	/// <summary>
	/// Shows the selection's groups as chips.
	/// </summary>
	public void ShowGroups()
	{
		while (groupNumberDisplay.transform.childCount > 0)
		{
			GameObject chip = groupNumberDisplay.transform.GetChild(0).gameObject;
			chip.transform.SetParent(null);
			Destroy(chip);
		}
		levelController.DisplayGroupNumbers(groupNumberDisplay, groupButtonPrefab, this);
	}

	public void AddGroup(int group)
	{
		levelController.AddGroup(group, groupNumberDisplay, groupButtonPrefab, this);
	}

	public void RemoveGroup(int group)
	{
		levelController.RemoveGroup(group, groupNumberDisplay, groupButtonPrefab, this);
	}
}
