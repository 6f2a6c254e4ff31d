// Stand-in for NGUI: buttons and their messages. A tap reaches them as the OnPress and OnClick messages UICamera.Notify sends.
using System.Collections.Generic;
using UnityEngine;

public partial class UIButton : MonoBehaviour
{
    /// <summary>The button whose onClick is running.</summary>
    public static UIButton current;

    EventDelegate.Owned mOnClick;

    public UIButton() { mOnClick = new EventDelegate.Owned(this); }

    public List<EventDelegate> onClick { get { return EventDelegate.Own(this, ref mOnClick); } }

    /// <summary>The sprite shown when the button is idle; setting it shows it on the button's sprite.</summary>
    public string normalSprite
    {
        set
        {
            UISprite sprite = NGUITools.Existing<UISprite>(gameObject);
            if (sprite != null) sprite.spriteName = value;
        }
    }

    /// <summary>A button takes taps while it is enabled and its collider, if it has one, is on.</summary>
    public bool isEnabled
    {
        get
        {
            Collider c = NGUITools.Existing<Collider>(gameObject);
            return enabled && (c == null || c.enabled);
        }
    }

    void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

/// <summary>A button drawn with its own sprites; turning it off turns off its collider.</summary>
public partial class UIImageButton : MonoBehaviour
{
    public bool isEnabled
    {
        set
        {
            Collider c = NGUITools.Existing<Collider>(gameObject);
            if (c != null) c.enabled = value;
        }
    }
}

/// <summary>Sends functionName to target (its own object when target is null), with the button's object as the argument.</summary>
public partial class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnPress, OnRelease }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick) Send();
    }

    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
