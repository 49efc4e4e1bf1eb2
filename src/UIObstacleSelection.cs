using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The obstacle palette of Build mode, on the "UI Controller". A category tab fills the palette with
/// that category's choices from the obstacle categorizer; picking a choice makes it the obstacle the
/// level's controller places.
/// </summary>
public class UIObstacleSelection : MonoBehaviour
{
	[Tooltip("Holds the obstacle categorizer")]
	[SerializeField] private ScriptableObjectController scriptableObjController;
	[Tooltip("Parent of the choice buttons")]
	[SerializeField] private GameObject choiceContainer;
	[Tooltip("A choice: a Button with an Image")]
	[SerializeField] private GameObject choiceButtonPrefab;
	[Tooltip("Palette shown in Build mode")]
	[SerializeField] private GameObject buildPalette;
	[Tooltip("Panel shown in Edit mode")]
	[SerializeField] private GameObject editPanel;
	[Tooltip("Shows the default obstacle size")]
	[SerializeField] private Text defaultScaleText;

	private ObstacleChoice[] currentChoices = new ObstacleChoice[0];
	private readonly List<Image> decorationIcons = new List<Image>();
	private Color decorationColor = Color.white;

	public void DisplayBuildUI()
	{
		buildPalette.SetActive(true);
		editPanel.SetActive(false);
	}

	public void DisplayEditUI()
	{
		buildPalette.SetActive(false);
		editPanel.SetActive(true);
	}

	/// <summary>
	/// Refills the palette with the category's choices.
	/// </summary>
	public void ChangeCategory(ObstacleCategoryKey category)
	{
		while (choiceContainer.transform.childCount > 0)
		{
			Transform child = choiceContainer.transform.GetChild(0);
			child.SetParent(null);
			Destroy(child.gameObject);
		}
		decorationIcons.Clear();

		currentChoices = scriptableObjController.GetObstacleCategorizer().GetObstacleCategories()[(int)category].GetObstacleChoices();
		for (int index = 0; index < currentChoices.Length; index++)
		{
			int choiceIndex = index;
			ObstacleChoice choice = currentChoices[choiceIndex];
			GameObject button = Instantiate(choiceButtonPrefab);
			button.name = choice.GetObstacle().name;
			button.transform.SetParent(choiceContainer.transform);
			button.transform.localScale = Vector3.one;
			Image icon = button.GetComponent<Image>();
			icon.sprite = choice.GetIcon();
			if (choice.GetDecorationFlag())
			{
				icon.color = decorationColor;
				decorationIcons.Add(icon);
			}
			button.GetComponent<Button>().onClick.AddListener(() => SelectObstacle(choiceIndex));
		}
	}

	/// <summary>
	/// Makes the choice at index of the current category the obstacle to place.
	/// </summary>
	public void SelectObstacle(int index)
	{
		ObstacleChoice choice = currentChoices[index];
		LevelController levelController = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel().GetLevelController();
		levelController.SetActiveObstacle(choice.GetObstacle(), choice.GetDecorationFlag());
	}

	/// <summary>
	/// Decoration icons show the colour their obstacles will be placed in.
	/// </summary>
	public void ColorDecorationIcons(Color color)
	{
		decorationColor = color;
		foreach (Image icon in decorationIcons)
		{
			icon.color = color;
		}
	}

	public void UpdateDefaultScaleMessage(float scale)
	{
		defaultScaleText.text = string.Format("x{0:0.00}", scale);
	}
}
