using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The UI of the "DialogBox" scene, loaded on top of the current scene. It shows the message that
/// DialogManager holds, with confirm/deny choices for a decision or an acknowledgement button for a
/// notice, runs the chosen action and closes the scene when DialogManager's closing flag is set.
/// </summary>
public class UIDialogBox : MonoBehaviour
{
	[SerializeField] private Text notificationText;
	[SerializeField] private GameObject confirmButton;
	[SerializeField] private GameObject denyButton;
	[SerializeField] private GameObject acknowledgeButton;

	private const string DialogBoxScene = "DialogBox";

	void Start()
	{
		ManagerBehaviour<DialogManager>.Instance.SetDialogBoxUI(this);
		UpdateDialogUI();
	}

	/// <summary>
	/// Shows the current notification. A decision shows confirm and deny (when the choices are to be
	/// shown at once); a notice shows the acknowledgement button.
	/// </summary>
	public void UpdateDialogUI()
	{
		DialogManager dialogManager = ManagerBehaviour<DialogManager>.Instance;
		bool needsDecision = dialogManager.GetDecisionFlag();
		bool showChoices = needsDecision && dialogManager.GetImmediateDisplayFlag();

		notificationText.text = dialogManager.GetNotification();
		confirmButton.SetActive(showChoices);
		denyButton.SetActive(showChoices);
		acknowledgeButton.SetActive(!needsDecision);
	}

	/// <summary>
	/// Leaves only the message, as while a request is on its way.
	/// </summary>
	public void HideChoices()
	{
		confirmButton.SetActive(false);
		denyButton.SetActive(false);
		acknowledgeButton.SetActive(false);
	}

	public void Confirm()
	{
		Choose(0);
	}

	public void Deny()
	{
		Choose(1);
	}

	public void Acknowledge()
	{
		Choose(2);
	}

	/// <summary>
	/// Runs the action at this index of DialogManager's confirm, deny, acknowledge list. The closing
	/// flag is read after the action, which may change it or rewrite the box.
	/// </summary>
	private void Choose(int actionIndex)
	{
		List<Action> actions = ManagerBehaviour<DialogManager>.Instance.GetDialogActions();
		if (actions[actionIndex] != null)
		{
			actions[actionIndex]();
		}

		if (ManagerBehaviour<DialogManager>.Instance.GetClosingFlag() &&
			SceneManager.GetSceneByName(DialogBoxScene).isLoaded)
		{
			SceneManager.UnloadSceneAsync(DialogBoxScene);
		}
	}
}
