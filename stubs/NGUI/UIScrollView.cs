// Replaces NGUI's UIScrollView, UIDragScrollView and SpringPanel: the view moves its own transform over its content.
using System;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	private Vector3 m_origin;
	private bool m_pressed;
	private bool m_dragStarted;

	public bool isDragging
	{
		get { return m_pressed && m_dragStarted; }
	}

	void Awake()
	{
		m_origin = transform.localPosition;
	}

	/// <summary>Back to the start of the content (its top-left).</summary>
	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
	}

	/// <summary>Scrolls to a fraction (0..1) of the content's overflow past the panel, each way.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		float minX = 0f, maxX = 0f, minY = 0f, maxY = 0f;
		bool any = false;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			Vector3[] c = w.worldCorners;
			minX = any ? Mathf.Min(minX, c[0].x) : c[0].x;
			minY = any ? Mathf.Min(minY, c[0].y) : c[0].y;
			maxX = any ? Mathf.Max(maxX, c[2].x) : c[2].x;
			maxY = any ? Mathf.Max(maxY, c[2].y) : c[2].y;
			any = true;
		}
		UIPanel panel = GetComponent<UIPanel>();
		float overX = panel != null ? Mathf.Max(0f, maxX - minX - panel.width) : 0f;
		float overY = panel != null ? Mathf.Max(0f, maxY - minY - panel.height) : 0f;
		transform.localPosition = m_origin + new Vector3(-x * overX, y * overY, 0f);
	}

	/// <summary>A touch went down on (true) or up from (false) the content.</summary>
	public void Press(bool pressed)
	{
		m_pressed = pressed;
		m_dragStarted = false;
	}

	/// <summary>A pressed touch moved by delta: the content follows it.</summary>
	public void Drag(Vector2 delta)
	{
		if (m_pressed)
		{
			m_dragStarted = true;
			transform.localPosition += new Vector3(delta.x, delta.y, 0f);
		}
	}
}

/// <summary>Hands the touches on its object (OnPress, OnDrag) to the scroll view above it.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void OnPress(bool pressed)
	{
		if (Find() != null)
		{
			scrollView.Press(pressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (Find() != null)
		{
			scrollView.Drag(delta);
		}
	}

	private UIScrollView Find()
	{
		if (scrollView == null)
		{
			scrollView = GetComponentInParent<UIScrollView>();
		}
		return scrollView;
	}
}

/// <summary>Springs its object's local position to a target over the frames, then calls onFinished.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;
	public Action onFinished;

	/// <summary>Starts (or retargets) the spring on go; as NGUI does, it clears onFinished.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPanel>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = before + (target - before) * (1f - Mathf.Exp(-strength * Time.deltaTime));
		if ((target - after).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
		if (!enabled && onFinished != null)
		{
			onFinished();
		}
	}
}
