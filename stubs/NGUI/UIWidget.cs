// Stand-in for NGUI's UIWidget: the base of the drawn UI elements, holding their color, size, depth and pivot (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        Left,
        Top,
        Center,
        Bottom,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    /// <summary>Shown grayed out (a flag of this game's NGUI; Gary is the other spelling).</summary>
    public bool mGray = false;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public bool Gary
    {
        get { return mGray; }
        set { mGray = value; }
    }

    /// <summary>
    /// True when the widget is active, not fully faded, and at least partly inside the area its
    /// panel clips to.
    /// </summary>
    public bool isVisible
    {
        get
        {
            if (!NGUITools.GetActive(this) || mColor.a <= 0.001f)
            {
                return false;
            }
            UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
            return panel == null || (panel.alpha > 0.001f && panel.IsVisible(this));
        }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value < 2 ? 2 : value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value < 2 ? 2 : value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    /// <summary>The widget's size in its own units.</summary>
    public Vector2 relativeSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    /// <summary>Asks for the widget to be drawn again; with no renderer there is nothing to redo.</summary>
    public void MarkAsChanged()
    {
    }

    /// <summary>The widget's rectangle in its own space: x, y the lower left corner, z, w the upper right.</summary>
    internal Vector4 localCorners
    {
        get
        {
            float left = -0.5f * mWidth;
            float bottom = -0.5f * mHeight;
            if (mPivot == Pivot.Left) left = 0f;
            else if (mPivot == Pivot.Top) bottom = -mHeight;
            else if (mPivot == Pivot.Bottom) bottom = 0f;
            return new Vector4(left, bottom, left + mWidth, bottom + mHeight);
        }
    }
}
