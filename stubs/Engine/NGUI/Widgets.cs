// Stand-in for NGUI: the widgets and panels. Nothing is drawn; each keeps the values the scripts set and read.
using UnityEngine;

/// <summary>Anything with an alpha: a widget or a panel.</summary>
public abstract partial class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>Redraws the rectangle; here there is nothing to draw.</summary>
    public void Update() { }
}

public partial class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public partial class UILabel : UIWidget
{
    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

public partial class UISprite : UIWidget
{
    public string spriteName;
    public UIAtlas atlas;
    public float fillAmount = 1f;
}

public partial class UITexture : UIWidget
{
    public Texture mainTexture;

    /// <summary>Sizes the widget to its texture.</summary>
    public void MakePixelPerfect()
    {
        if (mainTexture == null) return;
        width = mainTexture.width;
        height = mainTexture.height;
    }
}

public partial class UIAtlas : MonoBehaviour { }

public partial class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    float mAlpha = 1f;
    Vector2 mClipOffset;
    public int depth;
    /// <summary>The clipping rectangle: centre x, y and size z, w.</summary>
    public Vector4 baseClipRegion = new Vector4(0f, 0f, Screen.width, Screen.height);
    /// <summary>Called when the clip offset moves, as it does when the panel scrolls.</summary>
    public OnClippingMoved onClipMove;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset == value) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    public float width { get { return baseClipRegion.z; } }
    public float height { get { return baseClipRegion.w; } }
}

public partial class UIRoot : MonoBehaviour
{
    public int manualWidth;
}

/// <summary>Keeps an object at a side of the screen; the screen does not change here, so it does nothing.</summary>
public partial class UIAnchor : MonoBehaviour { }
