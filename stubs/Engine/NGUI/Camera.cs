// Stand-in for NGUI: UICamera, which hands taps to objects as messages, and the NGUITools helpers the scripts call.
using UnityEngine;

/// <summary>
/// The camera that turns touches into OnPress/OnClick messages. Here the player front does the touching:
/// it calls Notify for the object it taps.
/// </summary>
public partial class UICamera : MonoBehaviour
{
    public enum EventType { World_3D, UI_3D, World_2D, UI_2D }

    public EventType eventType = EventType.UI_3D;

    /// <summary>Whether more than one finger may touch at once; the player front taps with one.</summary>
    public static bool allowMultiTouch = true;

    /// <summary>Sends funcName, with obj, to go if it is active.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

public static partial class NGUITools
{
    /// <summary>The type's name without a "UI" prefix: "Sprite" for a UISprite.</summary>
    public static string GetTypeName(Object obj)
    {
        if (obj == null) return "Null";
        string name = obj.GetType().Name;
        return name.StartsWith("UI") ? name.Substring(2) : name;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T c = Existing<T>(t.gameObject);
            if (c != null) return c;
        }
        return null;
    }

    /// <summary>The component of type T on go, if it has one; unlike GetComponent it adds none to a placeholder.</summary>
    internal static T Existing<T>(GameObject go) where T : Component
    {
        T[] all = go.GetComponents<T>();
        return all.Length > 0 ? all[0] : null;
    }
}
