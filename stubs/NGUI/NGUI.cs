// Stand-in for NGUI, the UI library of the game: widgets, sprites, labels, panels, anchors, atlases,
// inputs, sliders and the event camera that sends OnPress/OnClick/OnDrag to the touched object.
using System;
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
        BottomRight
    }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public void MakePixelPerfect()
    {
    }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UIPanel : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
}

public class UIAtlas : UnityEngine.Object
{
    public Material spriteMaterial = new Material();
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    private string m_text = string.Empty;

    /// <summary>The field's text, shown on its label as NGUI does.</summary>
    public string text
    {
        get { return m_text; }
        set
        {
            m_text = value;
            if (label != null)
            {
                label.text = value;
            }
        }
    }
}

public class UISlider : MonoBehaviour
{
    private float m_value;

    /// <summary>Raised when the value changes, as NGUI's onChange.</summary>
    public event Action onChange;

    public float value
    {
        get { return m_value; }
        set
        {
            float clamped = Mathf.Max(0f, Mathf.Min(1f, value));
            if (clamped != m_value)
            {
                m_value = clamped;
                if (onChange != null)
                {
                    onChange();
                }
            }
        }
    }
}

public class UICamera : MonoBehaviour
{
    public bool stickyPress;

    private static bool CanReceive(GameObject go)
    {
        Collider collider = go.GetComponent<Collider>();
        return go.activeInHierarchy && collider != null && collider.enabled;
    }

    /// <summary>A finger goes down on the object: OnPress(true), if it can take events.</summary>
    public static bool Press(GameObject go)
    {
        if (!CanReceive(go))
        {
            return false;
        }
        go.SendMessage("OnPress", true);
        return true;
    }

    public static void Drag(GameObject go, Vector2 delta)
    {
        go.SendMessage("OnDrag", delta);
    }

    /// <summary>The finger goes up: OnPress(false), then OnClick when it went up over the object.</summary>
    public static void Release(GameObject go, bool click)
    {
        go.SendMessage("OnPress", false);
        if (click && CanReceive(go))
        {
            go.SendMessage("OnClick", null);
        }
    }
}
