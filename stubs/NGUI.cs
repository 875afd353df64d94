// Stand-in for NGUI, the game's UI library (global namespace): it can't be had here. It holds the
// widgets' members that the game's scripts call, written from those callers; nothing is drawn.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : MonoBehaviour
{
    public UIAtlas atlas;

    public string spriteName = string.Empty;

    // Sizes the widget to its sprite's pixels; with no art loaded there is nothing to measure.
    public void MakePixelPerfect()
    {
    }
}

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public float cellHeight = 200f;

    // Cells on a line before the next line starts; 0 keeps them all on one line.
    public int maxPerLine;

    public bool repositionNow;

    // Lays the active children out in cells of cellWidth by cellHeight, in child order.
    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;
            int column = maxPerLine > 0 ? index % maxPerLine : index;
            int line = maxPerLine > 0 ? index / maxPerLine : 0;
            child.localPosition = new Vector3(column * cellWidth, -line * cellHeight, child.localPosition.z);
            index++;
        }
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    private Vector3 m_StartPosition;

    void Awake()
    {
        m_StartPosition = transform.localPosition;
    }

    // Scrolls back to where the view started.
    public void ResetPosition()
    {
        transform.localPosition = m_StartPosition;
    }
}

public class TweenPosition : MonoBehaviour
{
    public Vector3 from;

    public Vector3 to;

    public float duration = 1f;

    private float m_Elapsed;

    // While enabled, moves the object from "from" toward "to" over the duration, then stops.
    void Update()
    {
        m_Elapsed += Time.deltaTime;
        float f = duration <= 0 ? 1f : System.Math.Min(1f, m_Elapsed / duration);
        transform.localPosition = new Vector3(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f, from.z + (to.z - from.z) * f);
        if (f >= 1f)
        {
            enabled = false;
            m_Elapsed = 0;
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    // Finds the object's listener, or adds one.
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    public static UIEventListener Get(Component component)
    {
        return Get(component.gameObject);
    }

    void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }
}
