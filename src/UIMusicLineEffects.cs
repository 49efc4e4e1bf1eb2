/*
 * Start copies the current line's effect IDs and flags into fields, and the buttons and toggles
 * change only those copies, so the line itself is untouched until CloseMenu. Each Change method
 * moves one ID through its organizer's name list with Step, which also marks the menu as changed,
 * then Refresh redraws every label and the background preview. The particle colour is the one
 * effect the line stores as a colour, so it is held here as an index into the organizer's colour
 * list and turned back into a colour on close. Start must run before any change or close, since it
 * sets the line, level and organizers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Music Line Effects" menu, loaded over the editor for the level's current music line. Each
/// effect (background, background and white background animations, camera animation, top and
/// bottom spike animations, particle colour) is stepped through its organizer's choices; slow
/// motion and the player start are switched on or off. Closing the menu writes the choices into
/// the line and tells the level manager whether anything changed.
/// </summary>
public class UIMusicLineEffects : MonoBehaviour
{
	[Tooltip("Shows which line is being edited")]
	[SerializeField] private Text lineLabel;
	[Tooltip("Names of the chosen effects")]
	[SerializeField] private Text backgroundText, backgroundAnimationText, whiteBackgroundAnimationText, cameraAnimationText,
								  topSpikesAnimationText, bottomSpikesAnimationText, particleColorText;
	[Tooltip("Shows the chosen background")]
	[SerializeField] private Image backgroundPreview;
	[SerializeField] private Toggle slowMoToggle;
	[SerializeField] private Toggle playerStartToggle;

	private CustomLevel level;
	private MusicLine line;
	private ScriptableObjectController organizers;
	/// <summary>
	/// Indices into each organizer's name list.
	/// </summary>
	private int background, backgroundAnimation, whiteBackgroundAnimation, cameraAnimation, topSpikesAnimation, bottomSpikesAnimation, particleColor;
	private bool isSlowMo, isPlayerStart;
	/// <summary>
	/// Set by any Step over a non-empty list or by a user toggle; CloseMenu writes back every value
	/// only when it is true.
	/// </summary>
	private bool hasUnsavedChanges;
	/// <summary>
	/// True only inside Start, where SetSlowMo and SetPlayerStart read it to skip the toggle events
	/// set off by filling in the line's values.
	/// </summary>
	private bool isShowingLine;

	private void Start()
	{
		level = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel();
		organizers = ManagerBehaviour<LevelManager>.Instance.GetScriptableObjectController();
		line = level.GetCurrentMusicLine();

		background = line.GetBackgroundID();
		backgroundAnimation = line.GetBackgroundAnimationID();
		whiteBackgroundAnimation = line.GetWhiteBackgroundAnimationID();
		cameraAnimation = line.GetCameraAnimationID();
		topSpikesAnimation = line.GetTopSpikesAnimationID();
		bottomSpikesAnimation = line.GetBottomSpikesAnimationID();
		// The line's colour is looked up in the colour list; a colour not found gives -1, which is
		// raised to 0, so the first colour is shown and, if other changes are saved, written to
		// the line.
		particleColor = Mathf.Max(0, System.Array.IndexOf(organizers.GetParticleColorOrganizer().GetColors(), line.GetParticleColor()));
		isSlowMo = line.GetSlowMoFlag();
		isPlayerStart = line.GetPlayerStartFlag();

		// setting the toggles to the line's values is not a change
		isShowingLine = true;
		slowMoToggle.isOn = isSlowMo;
		playerStartToggle.isOn = isPlayerStart;
		isShowingLine = false;

		lineLabel.text = line.GetID().ToString();
		Refresh();
	}

	public void ChangeBackground(int step)
	{
		background = Step(background, step, organizers.GetBGColorOrganizer().GetNames().Length);
		Refresh();
	}

	public void ChangeBackgroundAnimation(int step)
	{
		backgroundAnimation = Step(backgroundAnimation, step, organizers.GetBGAnimationOrganizer().GetNames().Length);
		Refresh();
	}

	public void ChangeWhiteBackgroundAnimation(int step)
	{
		whiteBackgroundAnimation = Step(whiteBackgroundAnimation, step, organizers.GetWhiteBGAnimationOrganizer().GetNames().Length);
		Refresh();
	}

	public void ChangeCameraAnimation(int step)
	{
		cameraAnimation = Step(cameraAnimation, step, organizers.GetCameraAnimationOrganizer().GetNames().Length);
		Refresh();
	}

	public void ChangeTopSpikesAnimation(int step)
	{
		topSpikesAnimation = Step(topSpikesAnimation, step, organizers.GetTopSpikesAnimationOrganizer().GetNames().Length);
		Refresh();
	}

	public void ChangeBottomSpikesAnimation(int step)
	{
		bottomSpikesAnimation = Step(bottomSpikesAnimation, step, organizers.GetBottomSpikesAnimationOrganizer().GetNames().Length);
		Refresh();
	}

	public void ChangeParticleColor(int step)
	{
		particleColor = Step(particleColor, step, organizers.GetParticleColorOrganizer().GetNames().Length);
		Refresh();
	}

	/// <summary>
	/// Toggle callback: the value is taken and counted as a change only outside Start's set-up.
	/// </summary>
	public void SetSlowMo(bool value)
	{
		if (!isShowingLine)
		{
			isSlowMo = value;
			hasUnsavedChanges = true;
		}
	}

	public void SetPlayerStart(bool value)
	{
		if (!isShowingLine)
		{
			isPlayerStart = value;
			hasUnsavedChanges = true;
		}
	}

	/// <summary>
	/// Writes the choices into the line, reports the close and unloads the menu.
	/// </summary>
	public void CloseMenu()
	{
		if (hasUnsavedChanges)
		{
			line.SetBackgroundID(background);
			line.SetBackgroundAnimationID(backgroundAnimation);
			line.SetWhiteBackgroundAnimationID(whiteBackgroundAnimation);
			line.SetCameraAnimationID(cameraAnimation);
			line.SetTopSpikesAnimationID(topSpikesAnimation);
			line.SetBottomSpikesAnimationID(bottomSpikesAnimation);
			// With an empty colour list the line keeps its own colour.
			line.SetParticleColor(organizers.GetParticleColorOrganizer().GetColors().Length > 0 ? organizers.GetParticleColorOrganizer().GetColor(particleColor) : line.GetParticleColor());
			line.SetSlowMoFlag(isSlowMo);
			// The player start goes through the level, and only when the toggle differs from the
			// line's flag.
			if (isPlayerStart != line.GetPlayerStartFlag())
			{
				level.SetPlayerStart(isPlayerStart);
			}
		}
		// Called on every close, changed or not, with the change flag.
		ManagerBehaviour<LevelManager>.Instance.ProcessMusicLineEffectsMenuClose(hasUnsavedChanges);
		SceneManager.UnloadSceneAsync("Music Line Effects");
	}

	/// <summary>
	/// Moves a choice by step through count choices, going round at either end.
	/// </summary>
	private int Step(int index, int step, int count)
	{
		// With no choices the index stays as it is and nothing is marked changed.
		if (count > 0)
		{
			// The double modulo keeps the result in range for negative steps: index 0, step -1,
			// count 5 gives -1 % 5 = -1, then (-1 + 5) % 5 = 4, the last choice. A step that lands
			// back on the same index still counts as a change.
			index = ((index + step) % count + count) % count;
			hasUnsavedChanges = true;
		}
		return index;
	}

	private void Refresh()
	{
		backgroundText.text = NameAt(organizers.GetBGColorOrganizer().GetNames(), background);
		backgroundAnimationText.text = NameAt(organizers.GetBGAnimationOrganizer().GetNames(), backgroundAnimation);
		whiteBackgroundAnimationText.text = NameAt(organizers.GetWhiteBGAnimationOrganizer().GetNames(), whiteBackgroundAnimation);
		cameraAnimationText.text = NameAt(organizers.GetCameraAnimationOrganizer().GetNames(), cameraAnimation);
		topSpikesAnimationText.text = NameAt(organizers.GetTopSpikesAnimationOrganizer().GetNames(), topSpikesAnimation);
		bottomSpikesAnimationText.text = NameAt(organizers.GetBottomSpikesAnimationOrganizer().GetNames(), bottomSpikesAnimation);
		particleColorText.text = NameAt(organizers.GetParticleColorOrganizer().GetNames(), particleColor);
		Sprite[] backgrounds = organizers.GetBGColorOrganizer().GetBackgrounds();
		// The sprite list is checked on its own, so a background with a name but no sprite shows
		// no preview.
		backgroundPreview.sprite = background >= 0 && background < backgrounds.Length ? backgrounds[background] : null;
	}

	private static string NameAt(string[] names, int index)
	{
		// A saved ID beyond the organizer's list shows as an empty label.
		return index >= 0 && index < names.Length ? names[index] : string.Empty;
	}
}
