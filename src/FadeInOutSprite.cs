using UnityEngine;

/// <summary>
/// The see-through level of an obstacle's sprites. During a verification run the obstacles fade in
/// as the player nears them; flashing triggers switch the alpha directly.
/// </summary>
public class FadeInOutSprite : MonoBehaviour
{
	private bool isFading;
	private float alpha = 1f;

	public bool GetFadingFlag()
	{
		return isFading;
	}

	public void SetFadingFlag(bool value)
	{
		isFading = value;
	}

	public float GetAlpha()
	{
		return alpha;
	}

	/// <summary>
	/// Applies the alpha to every sprite of the obstacle, children included.
	/// </summary>
	public void SetAlpha(float value)
	{
		alpha = Mathf.Clamp(value, 0f, 1f);
		foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>(true))
		{
			Color color = sprite.color;
			color.a = alpha;
			sprite.color = color;
		}
	}
}
