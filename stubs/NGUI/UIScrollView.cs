// Stand-in for NGUI's UIScrollView, UICenterOnChild and SpringPanel. The scroll view moves its panel by the drags
// that NGUIHost delivers to its own GameObject (no bounds or momentum) and keeps the clip region in place; a
// centre-on-child springs the panel so that a child stands at the clip centre; SpringPanel eases the panel's local
// position to a target over engine time.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;

    internal UICenterOnChild centerOnChild;
    internal Vector2 dragTotal;

    bool mDragging;
    bool mHasStart;
    Vector3 mStartPosition;
    Vector2 mStartClipOffset;

    internal UIPanel panel { get { return GetComponent<UIPanel>(); } }

    public bool isDragging { get { return mDragging; } }

    void Awake() { RememberStart(); }

    void RememberStart()
    {
        if (mHasStart) return;
        mHasStart = true;
        mStartPosition = transform.localPosition;
        UIPanel p = panel;
        if (p != null) mStartClipOffset = p.clipOffset;
    }

    /// <summary>Back to where the content stood at the start (its first line or page in view).</summary>
    public void ResetPosition()
    {
        RememberStart();
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        transform.localPosition = mStartPosition;
        UIPanel p = panel;
        if (p != null) p.clipOffset = mStartClipOffset;
    }

    /// <summary>Moves the content by that offset in the panel's space, keeping the clip region where it is.</summary>
    internal void MoveRelative(Vector3 offset)
    {
        transform.localPosition = transform.localPosition + offset;
        UIPanel p = panel;
        if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - offset.x, p.clipOffset.y - offset.y);
    }

    void OnDragStart()
    {
        RememberStart();
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        mDragging = true;
        dragTotal = Vector2.zero;
        if (centerOnChild != null) centerOnChild.DragStarted(this);
        if (onDragStarted != null) onDragStarted();
    }

    void OnDrag(Vector2 delta)
    {
        if (!mDragging) return;
        dragTotal = new Vector2(dragTotal.x + delta.x, dragTotal.y + delta.y);
        MoveRelative(new Vector3(delta.x, delta.y, 0f));
    }

    void OnDragEnd()
    {
        if (!mDragging) return;
        mDragging = false;
        if (centerOnChild != null && centerOnChild.enabled) centerOnChild.Recenter();
        if (onDragFinished != null) onDragFinished();
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    /// <summary>Above zero, a drag longer than this turns to the next or previous child.</summary>
    public float nextPageThreshold = 0f;
    public SpringPanel.OnFinished onFinished;
    public OnCenterCallback onCenter;

    GameObject mCenteredObject;
    int mDragStartIndex = -1;

    public GameObject centeredObject { get { return mCenteredObject; } }

    UIScrollView ScrollView()
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
        if (sv != null) sv.centerOnChild = this;
        return sv;
    }

    void OnEnable() { ScrollView(); }

    internal void DragStarted(UIScrollView sv)
    {
        mDragStartIndex = transform.childCount > 0 ? NGUIToolsExt.CalculateScrollViewCurrentIndex(sv, transform) : -1;
    }

    /// <summary>Centres the active child nearest the clip centre (or the next one after a drag past the threshold).</summary>
    public void Recenter()
    {
        UIScrollView sv = ScrollView();
        if (sv == null || transform.childCount == 0) return;
        int index = NGUIToolsExt.CalculateScrollViewCurrentIndex(sv, transform);
        if (nextPageThreshold > 0f && index == mDragStartIndex)
        {
            Vector2 d = sv.dragTotal;
            float along = Mathf.Abs(d.x) > Mathf.Abs(d.y) ? -d.x : d.y;
            if (Mathf.Abs(along) > nextPageThreshold)
                index = NextActive(index, along > 0f ? 1 : -1);
        }
        mDragStartIndex = -1;
        CenterOn(transform.GetChild(index));
    }

    int NextActive(int index, int step)
    {
        for (int i = index + step; i >= 0 && i < transform.childCount; i += step)
            if (transform.GetChild(i).gameObject.activeSelf) return i;
        return index;
    }

    /// <summary>Springs the scroll view's panel so that the target stands at the clip centre.</summary>
    public void CenterOn(Transform target)
    {
        UIScrollView sv = ScrollView();
        if (sv == null || target == null) return;
        Transform panelTrans = sv.transform;
        Vector3 offset = panelTrans.InverseTransformPoint(target.position) - NGUIToolsExt.ClipCenter(sv.panel);
        mCenteredObject = target.gameObject;
        Vector3 pos = panelTrans.localPosition - new Vector3(offset.x, offset.y, 0f);
        SpringPanel.Begin(sv.gameObject, pos, springStrength).onFinished = onFinished;
        if (onCenter != null) onCenter(mCenteredObject);
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    /// <summary>Eases the panel's local position towards the target; the clip region stays in place.</summary>
    void Update()
    {
        Vector3 before = transform.localPosition;
        float t = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
        Vector3 after = before + (target - before) * t;
        Vector3 rest = target - after;
        bool done = rest.x * rest.x + rest.y * rest.y + rest.z * rest.z < 0.01f;
        if (done) after = target;

        UIScrollView sv = GetComponent<UIScrollView>();
        Vector3 offset = after - before;
        if (sv != null) sv.MoveRelative(offset);
        else
        {
            transform.localPosition = after;
            UIPanel p = GetComponent<UIPanel>();
            if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - offset.x, p.clipOffset.y - offset.y);
        }

        if (done)
        {
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
