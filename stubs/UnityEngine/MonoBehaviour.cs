// Engine stand-in: MonoBehaviour, coroutines and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_awoken;
		[NonSerialized] internal bool m_on;		// OnEnable sent and OnDisable not yet
		[NonSerialized] internal bool m_started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Start(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.Invoke(this, methodName, value != null, value) as IEnumerator;
			return routine == null ? null : Start(routine, methodName);
		}
		Coroutine Start(IEnumerator routine, string methodName)
		{
			if (m_destroyed || !m_gameObject.IsLive || !m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			Engine.s_coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(c => c == routine); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(c => c.m_owner == this && c.m_routine == routine); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(c => c.m_owner == this && c.m_name == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(c => c.m_owner == this); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.s_invokes.Add(new Engine.Invocation { m_owner = this, m_name = methodName, m_at = Time.s_time + time, m_repeat = repeatRate });
		}
		public void CancelInvoke() { Engine.s_invokes.RemoveAll(i => i.m_owner == this); }
		public void CancelInvoke(string methodName) { Engine.s_invokes.RemoveAll(i => i.m_owner == this && i.m_name == methodName); }
		public bool IsInvoking(string methodName) { return Engine.s_invokes.Exists(i => i.m_owner == this && i.m_name == methodName); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal readonly string m_name;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		object m_wait;
		int m_frame;
		double m_until;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			m_owner = owner;
			m_routine = routine;
			m_name = name;
			m_stack.Push(routine);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (m_wait is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame || Time.frameCount <= m_frame)
				return false;
			if (m_wait is WaitForSeconds)
				return Time.s_time + 1e-6 >= m_until;
			if (m_wait is Coroutine c)
				return c.m_done;
			if (m_wait is WWW w)
				return w.isDone;
			return true;
		}

		internal void Step()
		{
			while (m_stack.Count > 0 && !m_done)
			{
				IEnumerator e = m_stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					break;
				}
				if (m_done)
					return;
				if (!more)
				{
					m_stack.Pop();
					continue;
				}
				if (e.Current is IEnumerator inner)
				{
					m_stack.Push(inner);
					continue;
				}
				m_wait = e.Current;
				m_frame = Time.frameCount;
				if (m_wait is WaitForSeconds ws)
					m_until = Time.s_time + ws.m_seconds;
				return;
			}
			Stop();
			// As in Unity, a coroutine waiting on this one goes on at once.
			foreach (Coroutine waiting in Engine.s_coroutines.FindAll(c => c.m_wait == this))
				waiting.Step();
		}

		internal void Stop()
		{
			m_done = true;
			Engine.s_coroutines.Remove(this);
		}
	}
}
