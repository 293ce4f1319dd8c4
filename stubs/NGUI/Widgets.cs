/*
 * Stands in for NGUI's widgets (not served by any registry): a label's text and colour, a
 * sprite's name and alpha, a slider's value, and TweenScale, which eases an object's scale to a
 * target over a duration. Nothing is drawn.
 */
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = new Color(1f, 1f, 1f, 1f);
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public float alpha = 1f;
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class TweenScale : MonoBehaviour
{
	private Vector3 from;
	private Vector3 to;
	private float duration;
	private float startTime;

	/// <summary>
	/// Starts easing the object's scale from where it is now to the given scale.
	/// </summary>
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = go.GetComponent<TweenScale>();
		if (tween == null)
		{
			tween = go.AddComponent<TweenScale>();
		}
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.duration = duration;
		tween.startTime = Time.time;
		tween.enabled = true;
		return tween;
	}

	private void Update()
	{
		float done = duration <= 0f ? 1f : Mathf.Min(1f, (Time.time - startTime) / duration);
		transform.localScale = from + (to - from) * done;
		if (done >= 1f)
		{
			enabled = false;
		}
	}
}

public static class NGUITools
{
	/// <summary>
	/// Both ends included.
	/// </summary>
	public static int RandomRange(int min, int max)
	{
		return Random.Range(min, max + 1);
	}
}
