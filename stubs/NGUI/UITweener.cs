// Replaces NGUI's UITweener, TweenAlpha and TweenColor: a component on the object moves the value over the frames, ending exactly on it.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	private float m_time;

	/// <summary>Applies the value at factor 0..1 of the way.</summary>
	protected abstract void OnUpdate(float factor);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tw = go.GetComponent<T>();
		if (tw == null)
		{
			tw = go.AddComponent<T>();
		}
		tw.duration = duration;
		tw.m_time = 0f;
		tw.enabled = true;
		return tw;
	}

	/// <summary>A tween of no duration lands at once.</summary>
	protected void Play()
	{
		if (duration <= 0f)
		{
			OnUpdate(1f);
			enabled = false;
		}
	}

	void Update()
	{
		m_time += Time.deltaTime;
		float factor = duration > 0f ? Mathf.Clamp01(m_time / duration) : 1f;
		OnUpdate(factor);
		if (factor >= 1f)
		{
			enabled = false;
		}
	}
}

/// <summary>Fades the widget or panel on its object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			UIPanel p = GetComponent<UIPanel>();
			return w != null ? w.alpha : p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			UIPanel p = GetComponent<UIPanel>();
			if (w != null)
			{
				w.alpha = value;
			}
			else if (p != null)
			{
				p.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor)
	{
		value = factor >= 1f ? to : Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tw = Begin<TweenAlpha>(go, duration);
		tw.from = tw.value;
		tw.to = alpha;
		tw.Play();
		return tw;
	}
}

/// <summary>Changes the colour of the widget on its object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
		{
			w.color = factor >= 1f ? to : Color.Lerp(from, to, factor);
		}
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tw = Begin<TweenColor>(go, duration);
		UIWidget w = go.GetComponent<UIWidget>();
		tw.from = w != null ? w.color : color;
		tw.to = color;
		tw.Play();
		return tw;
	}
}
