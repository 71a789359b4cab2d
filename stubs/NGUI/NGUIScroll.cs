// Stand-in for the NGUI plug-in: scrolling and layout (UIDraggablePanel, SpringPanel, UIScrollBar, UIGrid).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public float scrollValue;
    public float barSize = 1f;
}

// Moves its object toward 'target' each Update, shifting the panel's clip range the other way so the view
// stays put; disables itself on arrival.
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.deltaTime);
        if ((target - after).magnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 d = after - before;
            Vector4 cr = panel.mClipRange;
            panel.mClipRange = new Vector4(cr.x - d.x, cr.y - d.y, cr.z, cr.w);
        }
        UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
        if (drag != null)
        {
            drag.UpdateScrollbars();
        }
    }
}

// Scrolls the widgets under a clipped UIPanel by moving the panel's transform and counter-moving its clip range;
// 'scale' selects the axes it moves along (vertical by default).
public class UIDraggablePanel : MonoBehaviour
{
    public Vector3 scale = new Vector3(0f, 1f, 0f);
    public bool restrictWithinPanel = true;
    public UIScrollBar verticalScrollBar;

    UIPanel mPanel;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    // Bounds of the content in the panel's local space.
    public Bounds bounds
    {
        get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
    }

    public float height
    {
        get { return bounds.size.y; }
    }

    // Lets the content settle for a frame, then measures it and refreshes the scroll bar.
    public IEnumerator InitBounds()
    {
        yield return null;
        UpdateScrollbars();
    }

    public void MoveRelative(Vector3 offset)
    {
        transform.localPosition = transform.localPosition + offset;
        Vector4 cr = panel.mClipRange;
        panel.mClipRange = new Vector4(cr.x - offset.x, cr.y - offset.y, cr.z, cr.w);
        UpdateScrollbars();
    }

    // Brings the content back inside the clip area, at once or with a SpringPanel; false when it already is.
    public bool RestrictWithinBounds(bool instant)
    {
        if (panel == null)
        {
            return false;
        }
        Bounds b = bounds;
        Vector3 offset = panel.CalculateConstrainOffset(b.min, b.max);
        offset = new Vector3(scale.x != 0f ? offset.x : 0f, scale.y != 0f ? offset.y : 0f, 0f);
        if (offset.magnitude <= 0.001f)
        {
            return false;
        }
        if (instant)
        {
            MoveRelative(offset);
            SpringPanel sp = GetComponent<SpringPanel>();
            if (sp != null)
            {
                sp.enabled = false;
            }
        }
        else
        {
            SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
        }
        return true;
    }

    // Closes a gap left at the end of the list (e.g. after items were removed) by restricting at once.
    public void FillGap()
    {
        RestrictWithinBounds(true);
    }

    // Puts the content's top-left corner at the clip area's top-left corner.
    public void ResetPosition()
    {
        if (panel == null || !panel.hasClipRange)
        {
            return;
        }
        Bounds b = bounds;
        Vector4 cr = panel.mClipRange;
        Vector3 offset = new Vector3(scale.x != 0f ? (cr.x - cr.z * 0.5f) - b.min.x : 0f, scale.y != 0f ? (cr.y + cr.w * 0.5f) - b.max.y : 0f, 0f);
        MoveRelative(offset);
    }

    // Drag hooks: a press ending restricts the content (with a spring), a drag moves it by 'delta' units along 'scale'.
    public void Press(bool pressed)
    {
        if (!pressed && enabled && restrictWithinPanel)
        {
            RestrictWithinBounds(false);
        }
    }

    public void Drag(Vector2 delta)
    {
        if (enabled)
        {
            MoveRelative(new Vector3(delta.x * scale.x, delta.y * scale.y, 0f));
        }
    }

    public void UpdateScrollbars()
    {
        if (verticalScrollBar == null || panel == null || !panel.hasClipRange)
        {
            return;
        }
        Bounds b = bounds;
        Vector4 cr = panel.mClipRange;
        float content = b.size.y;
        float view = cr.w;
        if (content <= view || content <= 0f)
        {
            verticalScrollBar.barSize = 1f;
            verticalScrollBar.scrollValue = 0f;
            return;
        }
        verticalScrollBar.barSize = view / content;
        verticalScrollBar.scrollValue = Mathf.Clamp01((b.max.y - (cr.y + view * 0.5f)) / (content - view));
    }
}

// Lays out the active children in cells, row by row (Horizontal) or column by column (Vertical),
// starting a new line after maxPerLine cells (0 = a single line).
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;
    public bool sorted;
    public bool hideInactive = true;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t != null && (!hideInactive || t.gameObject.active))
            {
                list.Add(t);
            }
        }
        if (sorted)
        {
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        int x = 0;
        int y = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = (arrangement == Arrangement.Horizontal)
                ? new Vector3(cellWidth * x, 0f - cellHeight * y, z)
                : new Vector3(cellWidth * y, 0f - cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
