using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Automatically adjust the x-coordinates of child widgets so that they are
/// horizontally centered with respect to the container.
///
/// To set this up: drag this component to a container and then assign
/// some widgets to be centered inside it.
///
/// To use this component's functionality at runtime: if you add/remove/change
/// child widgets, but you not the bounds of the containing widget, then you
/// can call RecenterNow to update the horizontal centering.
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class UICenterWidgetsHorizontally : MonoBehaviour
{
    /// <summary>
    /// Widgets that should be horizontally centered with respect to the
    /// container.
    /// </summary>
    public List<UIWidget> Widgets;

    private UIWidget m_container;

    /// <summary>
    /// Starts true so the first LateUpdate centres the widgets without waiting for a change.
    /// </summary>
    private bool m_recenterNow = true;

    private void Start()
    {
        if (Widgets != null)
        {
            foreach (UIWidget t in Widgets)
            {
                if (t != null)
                {
                    // Only widgets already in the list at Start are subscribed. Widgets added
                    // later need an explicit RecenterNow call.
                    t.onChange += this.RecenterNow;
                }
            }
        }
    }

    private void OnDestroy()
    {
        if (Widgets != null)
        {
            foreach (UIWidget t in Widgets)
            {
                if (t != null)
                {
                    t.onChange -= this.RecenterNow;
                }
            }
        }
    }

    /// <summary>
    /// Mark this object so that the child elements are recentered next time
    /// LateUpdate is called.
    /// </summary>
    public void RecenterNow()
    {
        m_recenterNow = true;
    }

    private void LateUpdate()
    {
        if (m_recenterNow)
        {
            Recenter();
        }
    }

    private void Recenter()
    {
        if (m_container == null)
        {
            m_container = GetComponent<UIWidget>();
        }

        if (Widgets == null || m_container == null)
        {
            return;
        }

        // Cleared only after the guards pass, so a missing list or container leaves the request
        // pending and it retries every LateUpdate.
        m_recenterNow = false;

        Vector3[] cornersContainer = m_container.worldCorners;

        float min = float.MaxValue;
        float max = float.MinValue;
        foreach (UIWidget t in Widgets)
        {
            if (t != null)
            {
                Vector3[] corners = t.worldCorners;
                // worldCorners index 0 is bottom-left and index 2 is top-right, so this tracks the
                // group's leftmost and rightmost edges.
                min = Mathf.Min(min, corners[0].x);
                max = Mathf.Max(max, corners[2].x);
            }
        }

        float diffMin = cornersContainer[0].x - min;
        float diffMax = cornersContainer[2].x - max;

        // For a container spanning -10..10 and widgets spanning 0..6: -10 + 4 = -6, so toMove is
        // -3 and the group becomes -3..3.
        float toMove = 0.5f * (diffMin + diffMax);

        foreach (UIWidget t in Widgets)
        {
            if (t != null)
            {
                // The same offset goes to every widget, so their spacing relative to each other is
                // kept.
                t.transform.Translate(new Vector3(toMove, 0f));
            }
        }
    }
}
