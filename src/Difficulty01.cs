/*
 * Shows sprite01 when level 1 or level 2 is flagged, then sprite02 when level 2 is flagged, so
 * level 2 ends on sprite02 and any other level keeps the image's current sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Difficulty01 : MonoBehaviour
{
	public Image imageRenderer;
	public Sprite sprite01;
	public Sprite sprite02;
	public Sprite sprite03;
	public Sprite sprite04;
	public Sprite sprite05;

	// Use this for initialization
	void Start()
	{
		if (Level1Script.Level1Bool | Level2Script.Level2Bool)
		{
			imageRenderer.sprite = sprite01;

		}
		if (Level2Script.Level2Bool)
		{
			imageRenderer.sprite = sprite02;

		}

	}
}
