// Frame driver for the HOTween and ZTween replacements: a hidden behaviour that ticks the running tweens each frame.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	internal interface ITicked
	{
		/// <summary>Advances by dt game seconds; false once finished.</summary>
		bool Tick(float dt);
	}

	internal sealed class TweenRunner : MonoBehaviour
	{
		private static TweenRunner s_instance;
		private readonly List<ITicked> m_running = new List<ITicked>();

		internal static void Add(ITicked tween)
		{
			if (s_instance == null)
			{
				s_instance = new GameObject("TweenRunner").AddComponent<TweenRunner>();
			}
			if (!s_instance.m_running.Contains(tween))
			{
				s_instance.m_running.Add(tween);
			}
		}

		internal static void Remove(ITicked tween)
		{
			if (s_instance != null)
			{
				s_instance.m_running.Remove(tween);
			}
		}

		void Update()
		{
			foreach (ITicked tween in m_running.ToArray())
			{
				if (m_running.Contains(tween) && !tween.Tick(Time.deltaTime))
				{
					m_running.Remove(tween);
				}
			}
		}
	}
}
