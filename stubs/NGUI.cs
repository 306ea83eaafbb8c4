// Stand-in for the NGUI user interface library: widgets, panels, anchors, buttons with their
// click delegates, NGUITools.AddChild, and UICamera, through which a touch reaches a script as NGUI
// sends it (Notify with OnPress, OnDrag and OnClick, the finger's point in lastEventPosition).
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public Pivot pivot = Pivot.Center;
    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    // There is no art to take a size from.
    public void MakePixelPerfect()
    {
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    public int depth;
}

/// <summary>
/// Only holds values: NGUI's UIAnchor moves its object to a screen side plus pixelOffset, but
/// nothing here moves, so an offset shows only in the printed tree.
/// </summary>
public class UIAnchor : MonoBehaviour
{
    public Vector2 pixelOffset;
    public Camera uiCamera;
}

public class EventDelegate
{
    MonoBehaviour mTarget;
    string mMethodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public void Execute()
    {
        if (mTarget)
            mTarget.Send(mMethodName, null);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
            d.Execute();
    }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// Fires onClick even when disabled, unlike NGUI's button, which fires only while enabled.
    /// </summary>
    void OnClick()
    {
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UICamera : MonoBehaviour
{
    public static Vector2 lastEventPosition;
    public bool allowMultiTouch = true;

    public static Camera mainCamera
    {
        get
        {
            UICamera cam = Object.FindObjectOfType<UICamera>();
            return cam == null ? null : cam.GetComponent<Camera>();
        }
    }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go && go.activeInHierarchy)
            go.SendMessage(funcName, obj);
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = GameObject.Clone(prefab, parent.transform);
        go.layer = parent.layer;
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.parent = parent.transform;
        go.layer = parent.layer;
        return go.AddComponent<T>();
    }

    public static void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }
}
