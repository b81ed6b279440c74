// Engine stand-in: the frame loop, messages found by name, delayed calls and destruction, Time, and the Host API a program runs frames with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	// What a host program calls in place of Unity's player loop.
	public static class Host
	{
		public static float FrameStep { get; set; } = 1f / 30f;

		public static void RunFrame() { Engine.Frame(); }
		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
				Engine.Frame();
		}
		// Runs frames until done() holds, sleeping ~1 ms between frames so network replies arrive; false on running out of real time.
		public static bool RunUntil(Func<bool> done, float realSeconds = 10f)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!done())
			{
				if (clock.Elapsed.TotalSeconds > realSeconds)
					return false;
				Engine.Frame();
				Thread.Sleep(1);
			}
			return true;
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Engine.s_behaviours.ToArray())
				if (!b.m_destroyed && b.m_gameObject.activeInHierarchy)
					Engine.Call(b, "OnApplicationPause", true, paused);
		}

		// Destroys every object and clears PlayerPrefs, registered resources, coroutines, delayed calls and Time.
		public static void Reset()
		{
			foreach (GameObject go in Engine.s_objects.ToArray())
				if (go.transform.m_parent == null)
					Engine.Kill(go);
			Engine.s_objects.Clear();
			Engine.s_behaviours.Clear();
			Engine.s_coroutines.Clear();
			Engine.s_invokes.Clear();
			Engine.s_doomed.Clear();
			PlayerPrefs.DeleteAll();
			Resources.s_registered.Clear();
			Resources.s_loaded.Clear();
			FrameStep = 1f / 30f;
			Time.Reset();
			Random.InitState(0);
		}

		// A GameObject that is an asset: objects parented under it and components added to them get no messages until it is instantiated.
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_scene = false;
			return go;
		}

		public static void RegisterResource(string path, Object asset) { Resources.s_registered[path] = asset; }
	}

	public static class Time
	{
		internal static double s_time, s_unscaled;
		static readonly Stopwatch s_real = Stopwatch.StartNew();

		public static float time { get { return (float)s_time; } }
		public static float unscaledTime { get { return (float)s_unscaled; } }
		public static float timeSinceLevelLoad { get { return (float)s_time; } }
		public static float deltaTime { get; private set; } = Host.FrameStep;
		public static float unscaledDeltaTime { get; private set; } = Host.FrameStep;
		public static float realtimeSinceStartup { get { return (float)s_real.Elapsed.TotalSeconds; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int captureFramerate { get; set; }

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Host.FrameStep;
			deltaTime = Host.FrameStep * timeScale;
			s_time += deltaTime;
			s_unscaled += unscaledDeltaTime;
		}

		internal static void Reset()
		{
			s_time = s_unscaled = 0;
			frameCount = 0;
			timeScale = 1f;
			deltaTime = unscaledDeltaTime = Host.FrameStep;
		}
	}

	internal static class Engine
	{
		internal sealed class Invocation
		{
			internal MonoBehaviour m_owner;
			internal string m_name;
			internal double m_at;
			internal float m_repeat;
		}

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, double>> s_doomed = new List<KeyValuePair<Object, double>>();
		internal static int s_suspended;	// while a clone is built, nothing gets messages
		static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();

		internal static void Frame()
		{
			Time.Advance();
			MonoBehaviour[] all = s_behaviours.ToArray();
			foreach (MonoBehaviour b in all)
			{
				if (b.m_on && !b.m_started && !b.m_destroyed)
				{
					b.m_started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in all)
				if (b.m_on && b.m_started && !b.m_destroyed)
					Call(b, "Update");
			foreach (Invocation i in s_invokes.ToArray())
			{
				if (i.m_owner.m_destroyed)
					s_invokes.Remove(i);
				else if (Time.s_time + 1e-6 >= i.m_at)
				{
					if (i.m_repeat > 0)
						i.m_at += i.m_repeat;
					else
						s_invokes.Remove(i);
					Call(i.m_owner, i.m_name);
				}
			}
			RunCoroutines(false);
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (b.m_on && b.m_started && !b.m_destroyed)
					Call(b, "LateUpdate");
			RunCoroutines(true);
			foreach (KeyValuePair<Object, double> d in s_doomed.ToArray())
			{
				if (Time.s_time + 1e-6 >= d.Value)
				{
					s_doomed.Remove(d);
					Kill(d.Key);
				}
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (!c.m_done && c.Ready(endOfFrame))
					c.Step();
		}

		internal static void StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_coroutines.FindAll(match))
				c.Stop();
		}

		// The method a message names, of any access level, on the type or its bases; one taking an argument first when one is given.
		static MethodInfo Method(Type type, string name, bool hasArg)
		{
			if (s_methods.TryGetValue((type, name, hasArg), out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name != name || n > 1 || m.ContainsGenericParameters)
						continue;
					if (n == (hasArg ? 1 : 0))
					{
						found = m;
						break;
					}
					found = found ?? m;
				}
			}
			return s_methods[(type, name, hasArg)] = found;
		}

		// Calls a message and hands back what it returned; an exception is logged, as Unity does.
		internal static object Invoke(MonoBehaviour b, string name, bool hasArg, object arg)
		{
			MethodInfo m = Method(b.GetType(), name, hasArg);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException);
				return null;
			}
			catch (ArgumentException ex)
			{
				Debug.LogError("Message " + name + " on " + b.name + ": " + ex.Message);
				return null;
			}
		}

		// Sends a message; one returning IEnumerator (an IEnumerator Start) runs as a coroutine. False when nothing took it.
		internal static bool Call(MonoBehaviour b, string name, bool hasArg = false, object arg = null)
		{
			if (Method(b.GetType(), name, hasArg) == null)
				return false;
			if (Invoke(b, name, hasArg, arg) is IEnumerator routine)
				b.StartCoroutine(routine);
			return true;
		}

		// Brings the behaviours of an object (and its children) in line with its state: Awake once live and active, then OnEnable/OnDisable.
		internal static void Refresh(GameObject go, bool deep)
		{
			if (s_suspended > 0 || go.m_destroyed)
				return;
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour b)
					Refresh(b);
			if (deep)
				foreach (Transform t in go.transform.m_children.ToArray())
					Refresh(t.gameObject, true);
		}

		internal static void Refresh(MonoBehaviour b)
		{
			if (s_suspended > 0 || b.m_destroyed)
				return;
			GameObject go = b.m_gameObject;
			if (!b.m_awoken && go.IsLive && go.activeInHierarchy)
			{
				b.m_awoken = true;
				s_behaviours.Add(b);
				Call(b, "Awake");
			}
			bool active = !b.m_destroyed && go.IsLive && go.activeInHierarchy;
			bool on = active && b.m_awoken && b.enabled;
			if (on != b.m_on)
			{
				b.m_on = on;
				Call(b, on ? "OnEnable" : "OnDisable");
			}
			if (!active)
				StopCoroutines(c => c.m_owner == b);
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj != null)
				s_doomed.Add(new KeyValuePair<Object, double>(obj, Time.s_time + delay));
		}

		// Destroys now: OnDisable, then OnDestroy on every behaviour that woke; the object then equals null.
		internal static void Kill(Object obj)
		{
			if (obj == null)
				return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the Transform component is not allowed.");
				return;
			}
			if (obj is GameObject go)
			{
				List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
				foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
					behaviours.Add(b);
				foreach (MonoBehaviour b in behaviours)
					Disable(b);
				foreach (MonoBehaviour b in behaviours)
					Finish(b);
				foreach (Component c in go.GetComponentsInChildren<Component>(true))
				{
					c.m_destroyed = true;
					c.m_gameObject.m_destroyed = true;
					s_objects.Remove(c.m_gameObject);
				}
				go.transform.SetParentQuietly(null);
				return;
			}
			if (obj is Component comp)
			{
				if (comp is MonoBehaviour b)
				{
					Disable(b);
					Finish(b);
				}
				comp.m_gameObject.m_components.Remove(comp);
			}
			obj.m_destroyed = true;
		}

		static void Disable(MonoBehaviour b)
		{
			if (!b.m_on)
				return;
			b.m_on = false;
			Call(b, "OnDisable");
		}

		static void Finish(MonoBehaviour b)
		{
			StopCoroutines(c => c.m_owner == b);
			s_invokes.RemoveAll(i => i.m_owner == b);
			s_behaviours.Remove(b);
			if (b.m_awoken)
				Call(b, "OnDestroy");
			b.m_destroyed = true;
		}
	}
}
