// Stand-in for NGUI: progress bars, sliders and text input. A change of value runs onChange with the control as current.
using System.Collections.Generic;
using UnityEngine;

public partial class UIProgressBar : MonoBehaviour
{
    /// <summary>The bar whose onChange is running.</summary>
    public static UIProgressBar current;

    /// <summary>The widget that shows the value: a sprite is filled to it.</summary>
    public UIWidget foregroundWidget;
    float mValue = 1f;
    EventDelegate.Owned mOnChange;

    public UIProgressBar() { mOnChange = new EventDelegate.Owned(this); }

    public List<EventDelegate> onChange { get { return EventDelegate.Own(this, ref mOnChange); } }

    /// <summary>From 0 to 1. A change shows on the foreground and runs onChange while the bar is active.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            UISprite sprite = foregroundWidget as UISprite;
            if (sprite != null) sprite.fillAmount = v;
            if (!gameObject.activeInHierarchy) return;
            UIProgressBar before = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = before; }
        }
    }
}

public partial class UISlider : UIProgressBar
{
    public float sliderValue { get { return value; } set { this.value = value; } }
}

/// <summary>A text field. Its value shows on its label (its own or the first below it).</summary>
public partial class UIInput : MonoBehaviour
{
    public static UIInput current;

    public UILabel label;
    string mValue = "";
    EventDelegate.Owned mOnChange;

    public UIInput() { mOnChange = new EventDelegate.Owned(this); }

    public List<EventDelegate> onChange { get { return EventDelegate.Own(this, ref mOnChange); } }

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (v == mValue) return;
            mValue = v;
            if (label == null) label = GetComponentInChildren<UILabel>();
            if (label != null) label.text = v;
            Run(onChange);
        }
    }

    void Run(List<EventDelegate> list)
    {
        UIInput before = current;
        current = this;
        try { EventDelegate.Execute(list); }
        finally { current = before; }
    }
}
