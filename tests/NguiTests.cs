using Holoville.HOTween;
using UnityEngine;
using Xunit;

public class NguiTests
{
	public class AwakeProbe : MonoBehaviour
	{
		public GameObject mark;
		public bool awoken;

		void Awake()
		{
			awoken = true;
		}
	}

	public NguiTests()
	{
		Host.Reset();
	}

	[Fact]
	public void GridLaysOutActiveChildrenInCellsSortedByName()
	{
		UIGrid grid = new GameObject("grid").AddComponent<UIGrid>();
		grid.cellWidth = 10f;
		grid.cellHeight = 20f;
		grid.maxPerLine = 2;
		grid.sorting = UIGrid.Sorting.Alphabetic;
		foreach (string name in new[] { "c", "hidden", "a", "b" })
		{
			new GameObject(name).transform.parent = grid.transform;
		}
		grid.transform.GetChild(1).gameObject.SetActive(false);

		grid.Reposition();

		Assert.Equal(new Vector3(0f, 0f, 0f), grid.transform.GetChild(2).localPosition);		// a
		Assert.Equal(new Vector3(10f, 0f, 0f), grid.transform.GetChild(3).localPosition);		// b
		Assert.Equal(new Vector3(0f, -20f, 0f), grid.transform.GetChild(0).localPosition);	// c wraps
	}

	[Fact]
	public void ToggleGroupKeepsOneOn()
	{
		UIToggle[] toggles = new UIToggle[3];
		for (int i = 0; i < toggles.Length; i++)
		{
			toggles[i] = new GameObject("t" + i).AddComponent<UIToggle>();
			toggles[i].group = 1;
		}
		toggles[0].value = true;

		toggles[2].gameObject.SendMessage("OnClick");
		toggles[2].gameObject.SendMessage("OnClick");

		Assert.False(toggles[0].value);
		Assert.False(toggles[1].value);
		Assert.True(toggles[2].value);
	}

	[Fact]
	public void TweensReachTheirEndValueThenCallBack()
	{
		GameObject go = new GameObject("go");
		UISprite sprite = go.AddComponent<UISprite>();
		Vector3 end = new Vector3(1.3f, 0.7f, 2f);
		int zCalls = 0, hCalls = 0;
		ZTween.ScaleTo(go, end, 0.5f, ZTween.Ease.EaseOutBack, 0.1f, p => { zCalls++; Assert.Equal(end, go.transform.localScale); }, null);
		Sequence seq = new Sequence(new SequenceParms());
		seq.Append(HOTween.To(sprite, 0.3f, new TweenParms().Prop("alpha", 0.35f).Ease(EaseType.EaseInOutCubic)));
		seq.AppendCallback(() => { hCalls++; Assert.Equal(0.35f, sprite.alpha); });
		seq.Play();
		UIPanel panel = new GameObject("panel").AddComponent<UIPanel>();
		TweenAlpha.Begin(panel.gameObject, 0.2f, 0.6f);

		Host.RunFrames(5);
		Assert.Equal(0, zCalls + hCalls);
		Assert.NotEqual(end, go.transform.localScale);
		Host.RunFrames(30);

		Assert.Equal(1, zCalls);
		Assert.Equal(1, hCalls);
		Assert.Equal(end, go.transform.localScale);
		Assert.Equal(0.6f, panel.alpha);
	}

	[Fact]
	public void AddChildClonesThePrefabUnderTheParentAndRunsAwake()
	{
		GameObject prefab = Host.CreatePrefab("row");
		AwakeProbe probe = prefab.AddComponent<AwakeProbe>();
		probe.mark = new GameObject("mark");
		probe.mark.transform.parent = prefab.transform;
		GameObject parent = new GameObject("parent");

		AwakeProbe clone = NGUITools.AddChild(parent, prefab).GetComponent<AwakeProbe>();

		Assert.False(probe.awoken);
		Assert.True(clone.awoken);
		Assert.Same(parent.transform, clone.transform.parent);
		Assert.Same(clone.transform, clone.mark.transform.parent);
	}
}
