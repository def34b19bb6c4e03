// Stand-in for NGUI's UIPanel: keeps alpha, depth and the clip region. The clip offset follows the panel's moves by
// a scroll view or SpringPanel, so the clipped window stays in place while the content scrolls under it.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] Vector4 mClipRegion;
    [SerializeField] internal Vector2 clipOffset;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    /// <summary>Centre (x, y) and size (z, w) of the clipped area in the panel's space, before the clip offset.</summary>
    public Vector4 baseClipRegion { get { return mClipRegion; } set { mClipRegion = value; } }

    /// <summary>The old form: the clip region with the offset applied.</summary>
    public Vector4 clipRange
    {
        get { return new Vector4(mClipRegion.x + clipOffset.x, mClipRegion.y + clipOffset.y, mClipRegion.z, mClipRegion.w); }
        set { mClipRegion = new Vector4(value.x - clipOffset.x, value.y - clipOffset.y, value.z, value.w); }
    }

    /// <summary>The clip height; an unclipped panel covers the screen.</summary>
    public float height { get { return mClipRegion.w > 0f ? mClipRegion.w : Screen.height; } }
}
