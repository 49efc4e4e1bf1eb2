using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Extra Options" menu, loaded over the editor: the level's spike design, vehicle, ground and
/// white background design, each stepped through its choices and handed to the editor's
/// UIEditorMode, which keeps them for the level's save. Closing the menu reports the selection to
/// the level manager.
/// </summary>
public class UIExtraOptions : MonoBehaviour
{
	[Tooltip("Names of the vehicles, in the order of their saved IDs")]
	[SerializeField] private string[] vehicleNames;
	[Tooltip("Names of the white background designs, in the order of their saved IDs")]
	[SerializeField] private string[] whiteBackgroundNames;
	[Tooltip("Names of the chosen options")]
	[SerializeField] private Text spikeDesignText, vehicleText, groundText, whiteBackgroundText;

	private UIEditorMode editorMode;
	private ScriptableObjectController organizers;

	private void Start()
	{
		editorMode = ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIEditorMode>();
		organizers = ManagerBehaviour<LevelManager>.Instance.GetScriptableObjectController();
		Refresh();
	}

	public void ChangeSpikeDesign(int step)
	{
		SpikesColorOrganizer spikes = organizers.GetSpikesColorOrganizer();
		int index = Mathf.Max(0, spikes.GetIndexOfDesignPair(editorMode.GetSpikeRowDesignPair()));
		editorMode.SetSpikeRowDesignPair(spikes.GetDesign(Step(index, step, spikes.GetDesigns().Length)));
		Refresh();
	}

	public void ChangeVehicle(int step)
	{
		editorMode.SetVehicleChoice(Step(editorMode.GetVehicleChoice(), step, vehicleNames.Length));
		Refresh();
	}

	public void ChangeGround(int step)
	{
		editorMode.SetGroundChoice(Step(editorMode.GetGroundChoice(), step, organizers.GetGroundOrganizer().GetNames().Length));
		Refresh();
	}

	public void ChangeWhiteBackground(int step)
	{
		editorMode.SetWhiteBackgroundDesignChoice(Step(editorMode.GetWhiteBackgroundDesignChoice(), step, whiteBackgroundNames.Length));
		Refresh();
	}

	/// <summary>
	/// Reports the selection (the playtest scenery takes it) and unloads the menu.
	/// </summary>
	public void CloseMenu()
	{
		ManagerBehaviour<LevelManager>.Instance.ProcessExtraOptionSelection();
		SceneManager.UnloadSceneAsync("Extra Options");
	}

	/// <summary>
	/// Moves a choice by step through count choices, going round at either end.
	/// </summary>
	private static int Step(int index, int step, int count)
	{
		return count > 0 ? ((index + step) % count + count) % count : index;
	}

	private void Refresh()
	{
		SpikeRowDesignPairs design = editorMode.GetSpikeRowDesignPair();
		spikeDesignText.text = design != null ? design.GetName() : string.Empty;
		vehicleText.text = NameAt(vehicleNames, editorMode.GetVehicleChoice());
		groundText.text = NameAt(organizers.GetGroundOrganizer().GetNames(), editorMode.GetGroundChoice());
		whiteBackgroundText.text = NameAt(whiteBackgroundNames, editorMode.GetWhiteBackgroundDesignChoice());
	}

	private static string NameAt(string[] names, int index)
	{
		return index >= 0 && index < names.Length ? names[index] : string.Empty;
	}
}
