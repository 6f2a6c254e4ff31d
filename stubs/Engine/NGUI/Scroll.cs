// Stand-in for NGUI: scroll views, grids and the springs that move them. Positions are kept in local units; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A panel that scrolls by moving its object and shifting its clip offset the other way, so the clip stays put
/// on screen. Nothing drags here (the player front only taps); momentum set by a script carries it and dies out.
/// </summary>
public partial class UIScrollView : MonoBehaviour
{
    const float MomentumDecay = 9f;

    UIPanel mPanel;
    bool mHasStart;
    Vector3 mStartPosition;
    Vector2 mStartClip;
    bool mPressed;
    public Vector3 currentMomentum = Vector3.zero;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    public bool isDragging { get { return false; } }

    void Start() { RememberStart(); }

    /// <summary>The place the view was first seen at counts as the top of its content.</summary>
    void RememberStart()
    {
        if (mHasStart) return;
        mHasStart = true;
        mStartPosition = transform.localPosition;
        mStartClip = panel != null ? panel.clipOffset : Vector2.zero;
    }

    internal void Move(Vector3 offset)
    {
        RememberStart();
        transform.localPosition += offset;
        if (panel != null) panel.clipOffset -= (Vector2)offset;
    }

    /// <summary>Scrolls back to the top of the content and stops.</summary>
    public void ResetPosition()
    {
        RememberStart();
        currentMomentum = Vector3.zero;
        transform.localPosition = mStartPosition;
        if (panel != null) panel.clipOffset = mStartClip;
    }

    /// <summary>Scrolls to a fraction of the content; the scripts only ask for the top, (0, 0).</summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        ResetPosition();
    }

    public void Press(bool pressed)
    {
        RememberStart();
        mPressed = pressed;
        if (pressed) currentMomentum = Vector3.zero;
    }

    void LateUpdate()
    {
        if (mPressed || currentMomentum == Vector3.zero) return;
        Move(currentMomentum);
        currentMomentum *= Mathf.Exp(-MomentumDecay * Time.unscaledDeltaTime);
        if (currentMomentum.magnitude < 0.0001f) currentMomentum = Vector3.zero;
    }
}

/// <summary>Lays its active children out in cells, row by row (or column by column), maxPerLine to a line.</summary>
public partial class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 100f;
    public float cellHeight = 100f;
    public int maxPerLine;
    /// <summary>Set to lay the children out on the next frame.</summary>
    public bool repositionNow;
    /// <summary>The order of the children; without it they keep their order in the hierarchy.</summary>
    public Comparison<Transform> onCustomSort;

    void Start() { Reposition(); }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) children.Add(child);
        if (onCustomSort != null) children.Sort(onCustomSort);
        for (int i = 0; i < children.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            int column = arrangement == Arrangement.Horizontal ? along : across;
            int row = arrangement == Arrangement.Horizontal ? across : along;
            Vector3 p = children[i].localPosition;
            children[i].localPosition = new Vector3(column * cellWidth, -row * cellHeight, p.z);
        }
    }

    public void AddChild(Transform trans, bool sort)
    {
        trans.parent = transform;
        if (sort) Reposition();
    }

    /// <summary>Takes trans out of the grid and closes the gap.</summary>
    public bool RemoveChild(Transform trans)
    {
        if (trans == null || trans.parent != transform) return false;
        trans.parent = null;
        Reposition();
        return true;
    }
}

/// <summary>Moves a panel to a target position, slowing as it nears it.</summary>
public partial class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    float mStopWithin = -1f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.mStopWithin = -1f;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        if (mStopWithin < 0f) mStopWithin = Mathf.Max(0.5f, (target - before).magnitude * 0.005f);
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime));
        bool done = (target - after).magnitude <= mStopWithin;
        if (done) after = target;
        transform.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset -= (Vector2)(after - before);
        if (!done) return;
        enabled = false;
        mStopWithin = -1f;
    }
}

/// <summary>Springs the scroll view above it so that a child of this object sits in the middle of its panel.</summary>
public partial class UICenterOnChild : MonoBehaviour
{
    const float SpringStrength = 8f;

    /// <summary>Centres on target, or on the child nearest the middle when target is null.</summary>
    public void CenterOn(Transform target)
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel == null) return;
        Transform pt = panel.transform;
        Vector3 middle = new Vector3(panel.baseClipRegion.x + panel.clipOffset.x, panel.baseClipRegion.y + panel.clipOffset.y, 0f);
        if (target == null)
        {
            float best = float.MaxValue;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeInHierarchy) continue;
                float d = (pt.InverseTransformPoint(child.position) - middle).sqrMagnitude;
                if (d < best) { best = d; target = child; }
            }
        }
        if (target == null) return;
        Vector3 offset = pt.InverseTransformPoint(target.position) - middle;
        offset.z = 0f;
        SpringPanel.Begin(panel.gameObject, pt.localPosition - Vector3.Scale(offset, pt.localScale), SpringStrength);
    }
}

/// <summary>Lets a drag on its object scroll the view; nothing drags here.</summary>
public partial class UIDragScrollView : MonoBehaviour { }

/// <summary>Lays its children side by side, itemSize apart, when it starts.</summary>
public partial class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;

    void Start()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            Vector3 p = child.localPosition;
            child.localPosition = new Vector3(i++ * itemSize, p.y, p.z);
        }
    }
}
