// Stand-in for the NGUI page-control add-on that UIPageControlSync belongs to: UIPageControl, the page-dot widget
// (it keeps the page count, the current page and the dot spacing), and NGUIToolsExt, which finds the page in view.
using UnityEngine;

public class UIPageControl : MonoBehaviour
{
    public int steps;
    public int value;
    public float offset;
}

public static class NGUIToolsExt
{
    /// <summary>Index of the active child of parent nearest the centre of the scroll view's clip region (0 if none).</summary>
    public static int CalculateScrollViewCurrentIndex(UIScrollView sv, Transform parent)
    {
        Vector3 center = sv.transform.TransformPoint(ClipCenter(sv.panel));
        int best = 0;
        float bestDistance = float.MaxValue;
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            Vector3 d = child.position - center;
            float distance = d.x * d.x + d.y * d.y;
            if (distance < bestDistance) { bestDistance = distance; best = i; }
        }
        return best;
    }

    /// <summary>Centre of the panel's clip region in the panel's space (its origin for no panel).</summary>
    internal static Vector3 ClipCenter(UIPanel panel)
    {
        if (panel == null) return Vector3.zero;
        Vector4 clip = panel.clipRange;
        return new Vector3(clip.x, clip.y, 0f);
    }
}
