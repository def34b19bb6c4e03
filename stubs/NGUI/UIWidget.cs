// Stand-in for NGUI's UIRect, UIWidget, UILabel, UISprite and UITexture: nothing is drawn; each widget keeps the
// state the scripts set (colour, alpha, depth, size, text, font size, sprite name, texture) for the host to read.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public Transform cachedTransform { get { return transform; } }

    public abstract float alpha { get; set; }

    /// <summary>NGUI re-finds the widget's panel here; nothing is cached in the stand-in.</summary>
    public virtual void ParentHasChanged() { }
}

public class UIWidget : UIRect
{
    [SerializeField] Color mColor = Color.white;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    [SerializeField] int mDepth;

    public Color color { get { return mColor; } set { mColor = value; } }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor = new Color(mColor.r, mColor.g, mColor.b, value); }
    }

    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
}

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}
