using System.Collections;
using UnityEngine;

/// <summary>
/// The see-through level of an obstacle's sprites. During a verification run the obstacles fade in
/// as the player nears them; flashing triggers switch the alpha directly.
/// </summary>
public class FadeInOutSprite : MonoBehaviour
{
	[Tooltip("Seconds a fade-in takes")]
	[SerializeField] private float fadeTime = 0.5f;

	private bool isFading;
	private float alpha = 1f;

	public bool GetFadingFlag()
	{
		return isFading;
	}

	public void SetFadingFlag(bool value)
	{
		isFading = value;
		if (!isFading)
		{
			StopCoroutine("FadeIn");
		}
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

	/// <summary>
	/// Starts raising the alpha to 1, only while the fading flag is set.
	/// </summary>
	public void StartFadingIn()
	{
		if (isFading)
		{
			StartCoroutine("FadeIn");
		}
	}

	private IEnumerator FadeIn()
	{
		while (alpha < 1f)
		{
			SetAlpha(alpha + Time.deltaTime / fadeTime);
			yield return null;
		}
	}
}
