// Replaces the SDK's ZTween: eased tweens of a game object (scale, local position, or custom init/update), in groups or sequences, ticked each frame.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

public static class ZTween
{
	public enum Ease { Linear, EaseInQuad, EaseInCubic, EaseOutCubic, EaseOutBack, EaseSingleBounce }

	/// <summary>The value ratio (0..1) of the way from from to to, eased.</summary>
	public delegate float EaseFunction(float from, float to, float ratio);
	/// <summary>Reads the start value when the tween begins.</summary>
	public delegate object InitFunction(GameObject go, object to);
	/// <summary>Writes the value at ratio (0..1).</summary>
	public delegate void UpdateFunction(GameObject go, object from, object to, EaseFunction ease, float ratio);

	public static void Custom(GameObject go, object to, float duration, InitFunction init, UpdateFunction update, Ease ease,
		float delay = 0f, Action<object> onComplete = null, object param = null)
	{
		Group g = new Group();
		g.Custom(go, to, duration, init, update, ease, delay, onComplete, param);
		g.Start();
	}

	public static void ScaleTo(GameObject go, Vector3 to, float duration, Ease ease, float delay = 0f, Action<object> onComplete = null, object param = null)
	{
		Custom(go, to, duration, InitScale, UpdateScale, ease, delay, onComplete, param);
	}

	public static void LocalMoveTo(GameObject go, Vector3 to, float duration, Ease ease, float delay = 0f, Action<object> onComplete = null, object param = null)
	{
		Custom(go, to, duration, InitPosition, UpdatePosition, ease, delay, onComplete, param);
	}

	/// <summary>Tweens that run side by side once started (at once with autoStart).</summary>
	public static Group CreateGroup(bool autoStart)
	{
		Group g = new Group();
		if (autoStart)
		{
			g.Start();
		}
		return g;
	}

	/// <summary>Tweens that run one after another once started.</summary>
	public static Sequence CreateSequence()
	{
		return new Sequence();
	}

	public static EaseFunction GetEase(Ease ease)
	{
		return (from, to, r) => r >= 1f ? to : from + (to - from) * Curve(ease, Mathf.Clamp01(r));
	}

	private static float Curve(Ease ease, float r)
	{
		switch (ease)
		{
			case Ease.EaseInQuad: return r * r;
			case Ease.EaseInCubic: return r * r * r;
			case Ease.EaseOutCubic: return 1f - (1f - r) * (1f - r) * (1f - r);
			case Ease.EaseOutBack: return 1f + 2.70158f * Mathf.Pow(r - 1f, 3f) + 1.70158f * Mathf.Pow(r - 1f, 2f);
			// Falls onto the end by two thirds of the way, bounces back a quarter and settles.
			case Ease.EaseSingleBounce: return r < 2f / 3f ? 2.25f * r * r : 1f - 0.25f * Mathf.Sin((r - 2f / 3f) * 3f * Mathf.PI);
			default: return r;
		}
	}

	private static object InitScale(GameObject go, object to)
	{
		return go.transform.localScale;
	}

	private static void UpdateScale(GameObject go, object from, object to, EaseFunction ease, float r)
	{
		go.transform.localScale = Lerp((Vector3)from, (Vector3)to, ease, r);
	}

	private static object InitPosition(GameObject go, object to)
	{
		return go.transform.localPosition;
	}

	private static void UpdatePosition(GameObject go, object from, object to, EaseFunction ease, float r)
	{
		go.transform.localPosition = Lerp((Vector3)from, (Vector3)to, ease, r);
	}

	private static Vector3 Lerp(Vector3 a, Vector3 b, EaseFunction ease, float r)
	{
		return new Vector3(ease(a.x, b.x, r), ease(a.y, b.y, r), ease(a.z, b.z, r));
	}

	public class Group : ITicked
	{
		private class Item
		{
			public GameObject go;
			public object to, from;
			public float start, duration;
			public InitFunction init;
			public UpdateFunction update;
			public EaseFunction ease;
			public Action<object> onComplete;
			public object param;
			public bool started, done;
		}

		private readonly List<Item> m_items = new List<Item>();
		private float m_time;
		private bool m_running;
		/// <summary>When the last item added ends, from the start.</summary>
		protected float m_end;

		/// <summary>When an item added now starts (after its delay), from the start.</summary>
		protected virtual float StartOf(float delay)
		{
			return delay;
		}

		public void Custom(GameObject go, object to, float duration, InitFunction init, UpdateFunction update, Ease ease,
			float delay = 0f, Action<object> onComplete = null, object param = null)
		{
			float start = StartOf(delay);
			m_end = Mathf.Max(m_end, start + duration);
			m_items.Add(new Item { go = go, to = to, start = start, duration = duration, init = init, update = update,
				ease = GetEase(ease), onComplete = onComplete, param = param });
		}

		public void ScaleTo(GameObject go, Vector3 to, float duration, Ease ease, float delay = 0f, Action<object> onComplete = null, object param = null)
		{
			Custom(go, to, duration, InitScale, UpdateScale, ease, delay, onComplete, param);
		}

		/// <summary>(Re)starts from the beginning; each item reads its start value when it begins.</summary>
		public void Start()
		{
			m_time = 0f;
			foreach (Item item in m_items)
			{
				item.started = item.done = false;
			}
			m_running = true;
			TweenRunner.Add(this);
		}

		public bool IsRunning()
		{
			return m_running;
		}

		/// <summary>Stops where it is, calling nothing back.</summary>
		public void Reset()
		{
			m_running = false;
			TweenRunner.Remove(this);
		}

		bool ITicked.Tick(float dt)
		{
			if (!m_running)
			{
				return false;
			}
			m_time += dt;
			bool allDone = true;
			foreach (Item item in m_items.ToArray())
			{
				if (item.done || !m_running)
				{
					continue;
				}
				if (item.go == null)
				{
					item.done = true;
					continue;
				}
				if (m_time < item.start)
				{
					allDone = false;
					continue;
				}
				if (!item.started)
				{
					item.from = item.init(item.go, item.to);
					item.started = true;
				}
				float r = item.duration > 0f ? Mathf.Clamp01((m_time - item.start) / item.duration) : 1f;
				item.update(item.go, item.from, item.to, item.ease, r);
				if (r < 1f)
				{
					allDone = false;
					continue;
				}
				item.done = true;
				if (item.onComplete != null)
				{
					item.onComplete(item.param);
				}
			}
			if (allDone)
			{
				m_running = false;
			}
			return m_running;
		}
	}

	public class Sequence : Group
	{
		protected override float StartOf(float delay)
		{
			return m_end + delay;
		}
	}
}
