using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Trigger Menu", loaded over the editor for the one selected trigger. Its fields and toggles
/// show the trigger's settings and set them as they change: the group it drives, the centre group
/// a rotation turns about, speed, duration, the distances a move covers, the follow flags,
/// clockwise, always active, activation at the start or on the player's touch, the appearance
/// method and the easing. Text that is not a number leaves the setting as it was.
/// </summary>
public class UITriggerMenu : MonoBehaviour
{
	[Tooltip("Shows the kind of trigger")]
	[SerializeField] private Text triggerTypeText;
	[SerializeField] private InputField groupField, centerGroupField, speedField, durationField, xDistanceField, yDistanceField, appearanceField, easingField;
	[SerializeField] private Toggle followXToggle, followYToggle, clockwiseToggle, alwaysActiveToggle, startActivationToggle, enterActivationToggle;

	private Trigger trigger;
	private bool isShowingTrigger;

	private void Start()
	{
		trigger = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel().GetLevelController().GetActiveTrigger();
		if (trigger == null)
		{
			CloseMenu();
			return;
		}

		// filling the controls from the trigger changes nothing
		isShowingTrigger = true;
		triggerTypeText.text = trigger.GetTriggerType().ToString();
		groupField.text = trigger.GetGroupID().ToString();
		centerGroupField.text = trigger.GetCenterGroupID().ToString();
		speedField.text = trigger.GetSpeed().ToString(CultureInfo.InvariantCulture);
		durationField.text = trigger.GetDuration().ToString(CultureInfo.InvariantCulture);
		xDistanceField.text = trigger.GetDistances()[0].ToString(CultureInfo.InvariantCulture);
		yDistanceField.text = trigger.GetDistances()[1].ToString(CultureInfo.InvariantCulture);
		appearanceField.text = trigger.GetAppearanceMethod().ToString();
		easingField.text = trigger.GetEasingChoice().ToString();
		followXToggle.isOn = trigger.GetFollowFlags()[0];
		followYToggle.isOn = trigger.GetFollowFlags()[1];
		clockwiseToggle.isOn = trigger.GetClockwiseFlag();
		alwaysActiveToggle.isOn = trigger.GetAlwaysActiveFlag();
		startActivationToggle.isOn = trigger.GetStartActivationFlag();
		enterActivationToggle.isOn = trigger.GetEnterActivationFlag();
		isShowingTrigger = false;
	}

	public void SetGroup(string text)
	{
		int value;
		if (CanChange() && int.TryParse(text, out value))
		{
			trigger.SetGroupID(value);
		}
	}

	public void SetCenterGroup(string text)
	{
		int value;
		if (CanChange() && int.TryParse(text, out value))
		{
			trigger.SetCenterGroupID(value);
		}
	}

	public void SetSpeed(string text)
	{
		float value;
		if (CanChange() && ParseFloat(text, out value))
		{
			trigger.SetSpeed(value);
		}
	}

	public void SetDuration(string text)
	{
		float value;
		if (CanChange() && ParseFloat(text, out value))
		{
			trigger.SetDuration(value);
		}
	}

	public void SetXDistance(string text)
	{
		float value;
		if (CanChange() && ParseFloat(text, out value))
		{
			trigger.SetDistances(value, trigger.GetDistances()[1]);
		}
	}

	public void SetYDistance(string text)
	{
		float value;
		if (CanChange() && ParseFloat(text, out value))
		{
			trigger.SetDistances(trigger.GetDistances()[0], value);
		}
	}

	public void SetAppearanceMethod(string text)
	{
		int value;
		if (CanChange() && int.TryParse(text, out value))
		{
			trigger.SetAppearanceMethod(value);
		}
	}

	public void SetEasingChoice(string text)
	{
		int value;
		if (CanChange() && int.TryParse(text, out value))
		{
			trigger.SetEasingChoice(value);
		}
	}

	public void SetFollowX(bool value)
	{
		if (CanChange())
		{
			trigger.SetFollowFlags(value, trigger.GetFollowFlags()[1]);
		}
	}

	public void SetFollowY(bool value)
	{
		if (CanChange())
		{
			trigger.SetFollowFlags(trigger.GetFollowFlags()[0], value);
		}
	}

	public void SetClockwise(bool value)
	{
		if (CanChange())
		{
			trigger.SetClockwiseFlag(value);
		}
	}

	public void SetAlwaysActive(bool value)
	{
		if (CanChange())
		{
			trigger.SetAlwaysActiveFlag(value);
		}
	}

	public void SetStartActivation(bool value)
	{
		if (CanChange())
		{
			trigger.SetStartActivationFlag(value);
		}
	}

	public void SetEnterActivation(bool value)
	{
		if (CanChange())
		{
			trigger.SetEnterActivationFlag(value);
		}
	}

	public void CloseMenu()
	{
		SceneManager.UnloadSceneAsync("Trigger Menu");
	}

	private bool CanChange()
	{
		return trigger != null && !isShowingTrigger;
	}

	private static bool ParseFloat(string text, out float value)
	{
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}
}
