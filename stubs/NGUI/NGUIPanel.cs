// Stand-in for the NGUI plug-in: panels and drawing (UIPanel, UIDrawCall, UIRoot, UICamera), BetterList and NGUIMath.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T> : IEnumerable<T>
{
    public T[] buffer = new T[0];
    public int size;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        if (size == buffer.Length)
        {
            System.Array.Resize(ref buffer, System.Math.Max(8, buffer.Length * 2));
        }
        buffer[size++] = item;
    }

    public void Clear()
    {
        size = 0;
    }

    public T[] ToArray()
    {
        T[] a = new T[size];
        System.Array.Copy(buffer, a, size);
        return a;
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; i++)
        {
            yield return buffer[i];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}

// Holds the geometry handed to it; nothing is rendered.
public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        HardClip,
        AlphaClip,
        SoftClip,
    }

    Material mMaterial;
    bool mDepthPass;
    int mVertexCount;

    public Material material
    {
        get { return mMaterial; }
        set { mMaterial = value; }
    }

    public bool depthPass
    {
        get { return mDepthPass; }
        set { mDepthPass = value; }
    }

    public int vertexCount
    {
        get { return mVertexCount; }
    }

    public void Set(BetterList<Vector3> verts, BetterList<Vector3> norms, BetterList<Vector4> tans, BetterList<Vector2> uvs, BetterList<Color> cols)
    {
        mVertexCount = (verts != null) ? verts.size : 0;
    }
}

// clipRange is (centre x, centre y, width, height) in the panel's local space.
public class UIPanel : MonoBehaviour
{
    public Vector4 mClipRange = Vector4.zero;
    public Vector2 clipSoftness = new Vector2(40f, 40f);
    public bool generateNormals;
    public bool widgetsAreStatic;

    UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    bool mDepthPass;
    BetterList<UIDrawCall> mDrawCalls = new BetterList<UIDrawCall>();

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    public Vector4 clipRange
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public bool depthPass
    {
        get { return mDepthPass; }
        set { mDepthPass = value; }
    }

    public BetterList<UIDrawCall> drawCalls
    {
        get { return mDrawCalls; }
    }

    public bool hasClipRange
    {
        get { return mClipRange.z > 0f && mClipRange.w > 0f; }
    }

    // True when the point (in the panel's local space) lies inside the clip rectangle, or when there is none.
    public bool IsVisible(Vector3 localPos)
    {
        if (!hasClipRange)
        {
            return true;
        }
        return Mathf.Abs(localPos.x - mClipRange.x) <= mClipRange.z * 0.5f && Mathf.Abs(localPos.y - mClipRange.y) <= mClipRange.w * 0.5f;
    }

    // Offset that brings content with the given local min/max into the clip area: content larger than the
    // area may leave no gap at either edge, content that fits must lie inside it.
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        if (!hasClipRange)
        {
            return Vector3.zero;
        }
        float hw = mClipRange.z * 0.5f;
        float hh = mClipRange.w * 0.5f;
        return new Vector3(Constrain(min.x, max.x, mClipRange.x - hw, mClipRange.x + hw), Constrain(min.y, max.y, mClipRange.y - hh, mClipRange.y + hh), 0f);
    }

    static float Constrain(float min, float max, float lo, float hi)
    {
        bool larger = max - min > hi - lo;
        if (larger ? min > lo : min < lo)
        {
            return lo - min;
        }
        if (larger ? max < hi : max > hi)
        {
            return hi - max;
        }
        return 0f;
    }
}

// Scales the UI so that the screen height covers 'manualHeight' units (or Screen.height when automatic).
public class UIRoot : MonoBehaviour
{
    public bool automatic = true;
    public int manualHeight = 800;

    public int activeHeight
    {
        get { return automatic ? Screen.height : manualHeight; }
    }

    void Update()
    {
        int h = activeHeight;
        if (h > 0)
        {
            float s = 2f / h;
            transform.localScale = new Vector3(s, s, s);
        }
    }
}

// Delivers input events as messages; the harness reports hits through Notify (e.g. Notify(button, "OnClick", null)).
public class UICamera : MonoBehaviour
{
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null)
        {
            return;
        }
        if (obj == null)
        {
            go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public static class NGUIMath
{
    // Maps a point from 't' local space to the space of 'stop' (world space when stop is null or not an ancestor).
    public static Vector3 ToAncestorSpace(Transform t, Vector3 p, Transform stop)
    {
        for (; t != null && t != stop; t = t.parent)
        {
            Vector3 s = t.localScale;
            p = t.localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + t.localPosition;
        }
        return p;
    }

    static Bounds WidgetBounds(Transform child, Transform space, Vector3 emptyCenter)
    {
        UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
        bool any = false;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        foreach (UIWidget w in widgets)
        {
            if (!w.enabled)
            {
                continue;
            }
            foreach (Vector3 c in w.localCorners)
            {
                Vector3 p = ToAncestorSpace(w.transform, c, space);
                if (!any)
                {
                    min = max = p;
                    any = true;
                }
                else
                {
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
            }
        }
        if (!any)
        {
            return new Bounds(emptyCenter, Vector3.zero);
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }

    // World-space bounds of the enabled widgets under 'trans' (active objects only).
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        return WidgetBounds(trans, null, ToAncestorSpace(trans, Vector3.zero, null));
    }

    // Bounds of the enabled widgets under 'trans', in the local space of 'trans'.
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans);
    }

    // Bounds of the enabled widgets under 'child', in the local space of its ancestor 'root'.
    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        return WidgetBounds(child, root, Vector3.zero);
    }

    // Frame-rate independent approach of 'from' toward 'to'.
    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        float t = 1f - (float)System.Math.Exp(-strength * deltaTime);
        return from + (to - from) * t;
    }
}
