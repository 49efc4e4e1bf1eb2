using UnityEngine;
//this script attaches to a text object
using UnityEngine.UI;

public class TranslateColorAnimation : MonoBehaviour
{
	public Text txt;

	/// <summary>
	/// Start sets nothing, so the label keeps the text given in the scene.
	/// </summary>
	private void Start()
	{
	}
}
