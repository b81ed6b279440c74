// Tests of the engine stand-in behaviours the game's jobs rest on.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EngineTests
{
	public interface IProbe { }

	public class Probe : MonoBehaviour, IProbe
	{
		public static List<string> s_log = new List<string>();
		public Probe other;
		public GameObject outside;
		public List<Transform> parts = new List<Transform>();
		[SerializeField] int m_kept;
		int m_dropped;
		public int Kept { get { return m_kept; } set { m_kept = value; } }
		public int Dropped { get { return m_dropped; } set { m_dropped = value; } }

		void Awake() { s_log.Add("Awake " + name); }
		void OnEnable() { s_log.Add("OnEnable " + name); }
		void Start() { s_log.Add("Start " + name); }
		void Update() { s_log.Add("Update " + name); }
		void LateUpdate() { s_log.Add("LateUpdate " + name); }
		void OnDisable() { s_log.Add("OnDisable " + name); }
		void OnDestroy() { s_log.Add("OnDestroy " + name); }
	}

	public class SubProbe : Probe { }

	public class Waiter : MonoBehaviour
	{
		public List<string> log = new List<string>();

		public IEnumerator Run()
		{
			yield return null;
			log.Add("frame " + Time.frameCount);
			yield return new WaitForSeconds(0.5f);
			log.Add("waited " + Time.frameCount);
			yield return StartCoroutine(Inner());
			log.Add("after inner " + Time.frameCount);
		}

		IEnumerator Inner()
		{
			yield return new WaitForSeconds(0.2f);
			log.Add("inner " + Time.frameCount);
		}
	}

	public EngineTests()
	{
		Host.Reset();
		Probe.s_log.Clear();
	}

	[Fact]
	public void InstantiatePointsReferencesInsideTheTreeAtTheClones()
	{
		GameObject outside = new GameObject("outside");
		GameObject prefab = Host.CreatePrefab("root");
		GameObject child = new GameObject("child");
		child.transform.parent = prefab.transform;
		Probe rootProbe = prefab.AddComponent<Probe>();
		Probe childProbe = child.AddComponent<Probe>();
		rootProbe.other = childProbe;
		rootProbe.outside = outside;
		rootProbe.parts.Add(child.transform);
		rootProbe.Kept = 7;
		rootProbe.Dropped = 9;
		Assert.Empty(Probe.s_log);

		GameObject copy = Object.Instantiate(prefab);
		Probe copyProbe = copy.GetComponent<Probe>();
		Transform copyChild = copy.transform.Find("child");
		Assert.Same(copyChild.GetComponent<Probe>(), copyProbe.other);
		Assert.Same(copyChild, copyProbe.parts[0]);
		Assert.NotSame(rootProbe.parts, copyProbe.parts);
		Assert.Same(outside, copyProbe.outside);
		Assert.Equal(7, copyProbe.Kept);
		Assert.Equal(0, copyProbe.Dropped);
		Assert.Equal(new[] { "Awake root(Clone)", "OnEnable root(Clone)", "Awake child", "OnEnable child" }, Probe.s_log);
	}

	[Fact]
	public void MessagesArriveInUnityOrder()
	{
		GameObject go = new GameObject("a");
		go.AddComponent<Probe>();
		Host.RunFrames(2);
		go.SetActive(false);
		go.SetActive(true);
		Object.DestroyImmediate(go);
		Assert.Equal(new[] { "Awake a", "OnEnable a", "Start a", "Update a", "LateUpdate a", "Update a", "LateUpdate a",
			"OnDisable a", "OnEnable a", "OnDisable a", "OnDestroy a" }, Probe.s_log);
	}

	[Fact]
	public void DestroyedObjectEqualsNullAfterTheFrame()
	{
		GameObject go = new GameObject("a");
		Probe probe = go.AddComponent<Probe>();
		Object.Destroy(go);
		Assert.True(go != null);
		Host.RunFrame();
		Assert.True(go == null);
		Assert.True(probe == null);
		Assert.False(probe);
		Assert.Contains("OnDestroy a", Probe.s_log);
	}

	[Fact]
	public void CoroutinesWaitOnGameTimeAndNestedCoroutines()
	{
		Host.FrameStep = 0.1f;
		Waiter w = new GameObject("w").AddComponent<Waiter>();
		w.StartCoroutine(w.Run());
		Host.RunFrames(10);
		Assert.Equal(new[] { "frame 1", "waited 6", "inner 8", "after inner 8" }, w.log);
	}

	[Fact]
	public void GetComponentFindsSubclassesAndInterfaces()
	{
		GameObject go = new GameObject("a");
		SubProbe sub = go.AddComponent<SubProbe>();
		Assert.Same(sub, go.GetComponent<Probe>());
		Assert.Same(sub, go.GetComponent<IProbe>());
		Assert.Same(sub, go.GetInterface<IProbe>());
		Assert.Null(go.GetComponent<Waiter>());
	}
}
