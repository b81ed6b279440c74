// Replaces the HOTween library (Holoville.HOTween): tweens of a named property or field of any object, and sequences of them, ticked each frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween
{
	/// <summary>
	/// Only three ease types here; HOTween's EaseType has many more, such as the Sine, Expo and
	/// Elastic families.
	/// </summary>
	public enum EaseType { Linear, EaseOutQuad, EaseInOutCubic }

	public static class HOTween
	{
		/// <summary>A tween of parms' properties of target to their end values; it plays at once.</summary>
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener tween = new Tweener(target, duration, parms);
			tween.Play();
			return tween;
		}
	}

	/// <summary>
	/// Only Prop, Ease and AutoKill are here; HOTween's TweenParms also sets delays, loops and
	/// callbacks such as OnComplete.
	/// </summary>
	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> m_props = new List<KeyValuePair<string, object>>();
		internal EaseType m_ease = EaseType.EaseOutQuad;
		internal bool m_autoKill = true;

		public TweenParms Prop(string propName, object endValue)
		{
			m_props.Add(new KeyValuePair<string, object>(propName, endValue));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			m_ease = easeType;
			return this;
		}

		/// <summary>Whether the tween is dropped once complete (else it may be restarted).</summary>
		public TweenParms AutoKill(bool active)
		{
			m_autoKill = active;
			return this;
		}
	}

	public class SequenceParms
	{
		internal bool m_autoKill = true;

		public SequenceParms AutoKill(bool active)
		{
			m_autoKill = active;
			return this;
		}
	}

	public abstract class ABSTweenComponent : ITicked
	{
		protected float m_time;
		protected bool m_autoKill;
		private bool m_playing;
		private bool m_killed;

		public float duration { get; protected set; }

		public void Play()
		{
			if (!m_killed)
			{
				m_playing = true;
				TweenRunner.Add(this);
			}
		}

		public void Restart()
		{
			Rewind();
			Play();
		}

		public void Kill()
		{
			m_killed = true;
			Pause();
		}

		internal void Pause()
		{
			m_playing = false;
			TweenRunner.Remove(this);
		}

		internal virtual void Rewind()
		{
			m_time = 0f;
		}

		/// <summary>Applies the state at time seconds from the start.</summary>
		internal abstract void GoTo(float time);

		bool ITicked.Tick(float dt)
		{
			if (!m_playing)
			{
				return false;
			}
			m_time = Mathf.Min(m_time + dt, duration);
			GoTo(m_time);
			if (m_playing && m_time >= duration)
			{
				m_playing = false;
				m_killed = m_autoKill;
			}
			return m_playing;
		}
	}

	public class Tweener : ABSTweenComponent
	{
		private readonly object m_target;
		private readonly EaseType m_ease;
		private readonly List<Func<object>> m_getters = new List<Func<object>>();
		private readonly List<Action<object>> m_setters = new List<Action<object>>();
		private readonly List<object> m_ends = new List<object>();
		private object[] m_starts;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			m_target = target;
			this.duration = duration;
			m_ease = parms.m_ease;
			m_autoKill = parms.m_autoKill;
			foreach (KeyValuePair<string, object> prop in parms.m_props)
			{
				PropertyInfo p = target.GetType().GetProperty(prop.Key);
				FieldInfo f = p == null ? target.GetType().GetField(prop.Key) : null;
				if (p == null && f == null)
				{
					throw new ArgumentException("HOTween: " + target.GetType().Name + " has no " + prop.Key);
				}
				m_getters.Add(() => p != null ? p.GetValue(target) : f.GetValue(target));
				m_setters.Add(v => { if (p != null) p.SetValue(target, v); else f.SetValue(target, v); });
				m_ends.Add(prop.Value);
			}
		}

		internal override void Rewind()
		{
			base.Rewind();
			// This stub's Rewind resets only the time and drops the start values. They are read
			// again from the target at the next step, so the target is not set back. HOTween's
			// Rewind returns it to its start values.
			m_starts = null;
		}

		internal override void GoTo(float time)
		{
			UnityEngine.Object unityTarget = m_target as UnityEngine.Object;
			if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
			{
				Kill();
				return;
			}
			if (m_starts == null)
			{
				m_starts = m_getters.ConvertAll(get => get()).ToArray();
			}
			float r = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
			float f = r >= 1f ? 1f : m_ease == EaseType.Linear ? r : m_ease == EaseType.EaseOutQuad ? r * (2f - r)
				: r < 0.5f ? 4f * r * r * r : 1f - Mathf.Pow(2f - 2f * r, 3f) / 2f;
			for (int i = 0; i < m_ends.Count; i++)
			{
				m_setters[i](Lerp(m_starts[i], m_ends[i], f));
			}
		}

		/// <summary>The value f of the way from a to b; b itself at the end.</summary>
		private static object Lerp(object a, object b, float f)
		{
			// Only float and Vector3 values tween in this stub, and any other type throws; HOTween
			// also tweens types such as Color, Vector2 and int.
			if (a is float)
			{
				float from = (float)a, to = Convert.ToSingle(b);
				return f >= 1f ? to : from + (to - from) * f;
			}
			if (a is Vector3)
			{
				return f >= 1f ? b : (Vector3)a + ((Vector3)b - (Vector3)a) * f;
			}
			throw new NotSupportedException("HOTween: cannot tween a " + a.GetType().Name);
		}
	}

	public class Sequence : ABSTweenComponent
	{
		private class Item
		{
			public float at;
			public ABSTweenComponent tween;
			public TweenDelegate.TweenCallback callback;
			public bool done;
		}

		private readonly List<Item> m_items = new List<Item>();

		public Sequence(SequenceParms parms)
		{
			m_autoKill = parms.m_autoKill;
		}

		/// <summary>Runs tween from time seconds into the sequence; gives the sequence's new duration.</summary>
		public float Insert(float time, ABSTweenComponent tween)
		{
			tween.Pause();
			m_items.Add(new Item { at = time, tween = tween });
			duration = Mathf.Max(duration, time + tween.duration);
			return duration;
		}

		public float Append(ABSTweenComponent tween)
		{
			return Insert(duration, tween);
		}

		public void AppendCallback(TweenDelegate.TweenCallback callback)
		{
			m_items.Add(new Item { at = duration, callback = callback });
		}

		internal override void Rewind()
		{
			base.Rewind();
			foreach (Item item in m_items)
			{
				item.done = false;
				if (item.tween != null)
				{
					item.tween.Rewind();
				}
			}
		}

		internal override void GoTo(float time)
		{
			foreach (Item item in m_items.ToArray())
			{
				if (item.done || time < item.at)
				{
					continue;
				}
				if (item.tween != null)
				{
					item.tween.GoTo(time - item.at);
					item.done = time - item.at >= item.tween.duration;
				}
				else
				{
					item.done = true;
					item.callback();
				}
			}
		}
	}
}
