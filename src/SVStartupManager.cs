using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the startup initializers as coroutines, one at a time, each after the initializers of the
/// types it depends on. A type that registered none counts as ready.
/// </summary>
public static class SVStartupManager
{
	private class Initializer
	{
		public Func<IEnumerator> Run;
		public Type[] DependsOn;
	}

	private static List<Initializer> m_pending = new List<Initializer>();

	public static void AddInitializer(Func<IEnumerator> initializer, params Type[] dependsOn)
	{
		m_pending.Add(new Initializer { Run = initializer, DependsOn = dependsOn });
	}

	/// <summary>
	/// Runs every initializer added so far or while running; with a dependency cycle the
	/// earliest added goes first.
	/// </summary>
	public static IEnumerator RunInitializers(MonoBehaviour host)
	{
		while (m_pending.Count > 0)
		{
			Initializer next = m_pending.Find(IsReady) ?? m_pending[0];
			m_pending.Remove(next);
			yield return host.StartCoroutine(next.Run());
		}
	}

	private static bool IsReady(Initializer initializer)
	{
		return Array.TrueForAll(initializer.DependsOn, type => !m_pending.Exists(other => type.IsAssignableFrom(other.Run.Method.DeclaringType)));
	}
}
