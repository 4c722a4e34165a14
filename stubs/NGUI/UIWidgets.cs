// Stand-in for NGUI's widgets, panel, font and scroll parts (headless, state only, see README).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    // One side of the widget kept at a fixed offset from a target transform.
    public class AnchorPoint
    {
        public Transform target;
        public float absolute;

        public void SetHorizontal(Transform parent, float localPos)
        {
            target = parent;
            absolute = localPos;
        }

        public void SetVertical(Transform parent, float localPos)
        {
            target = parent;
            absolute = localPos;
        }
    }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int width = 100;
    public int height = 100;
    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();

    public virtual Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }

    // Anchors the widget to the target where it is now.
    public void SetAnchor(Transform t)
    {
        Vector3 offset = transform.localPosition - GetTargetPos(t);
        // Only the left and bottom anchors are set here, while NGUI's SetAnchor anchors all four
        // sides to the target.
        leftAnchor.SetHorizontal(t, offset.x);
        bottomAnchor.SetVertical(t, offset.y);
    }

    Vector3 GetTargetPos(Transform t)
    {
        return transform.parent != null ? transform.parent.InverseTransformPoint(t.position) : t.position;
    }

    protected void Update()
    {
        if (leftAnchor.target == null && bottomAnchor.target == null)
        {
            return;
        }

        Vector3 pos = transform.localPosition;
        if (leftAnchor.target != null)
        {
            pos.x = GetTargetPos(leftAnchor.target).x + leftAnchor.absolute;
        }
        if (bottomAnchor.target != null)
        {
            pos.y = GetTargetPos(bottomAnchor.target).y + bottomAnchor.absolute;
        }
        transform.localPosition = pos;
    }
}

public class UILabel : UIWidget
{
    public int fontSize = 16;
    [SerializeField] string mText = string.Empty;  // serialized as in NGUI: a prefab's text comes with its clones
    UIFont mFont;

    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }

    public UIFont bitmapFont
    {
        get { return mFont; }
        set { mFont = value; }
    }

    // Printed size: half a font size per character of the longest line, one font size per line.
    public override Vector2 localSize
    {
        get
        {
            string[] lines = mText.Replace("\r", string.Empty).Split('\n');
            int longest = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                longest = Mathf.Max(longest, lines[i].Length);
            }
            return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize);
        }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

public class UIFont : MonoBehaviour
{
}

public class UIProgressBar : MonoBehaviour
{
    float mValue;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

public class UIScrollBar : UIProgressBar
{
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
