using UnityEngine;

using UnityEngine.UI;

public class TranslateBackgroundColor : MonoBehaviour
{
	//this script attaches to a text object.
	public Text txt;

	/// <summary>
	/// Start sets nothing, so the label keeps the text given in the scene.
	/// </summary>
	private void Start()
	{
	}
}
