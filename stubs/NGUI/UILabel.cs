// Stand-in for NGUI's UILabel: a text widget; it keeps its text and look so a screen's text can be read back.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Outline,
    }

    [SerializeField] string mText = "";
    [SerializeField] UIFont mFont;
    [SerializeField] int mFontSize = 16;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] Vector2 mEffectDistance = new Vector2(1f, 1f);
    [SerializeField] int mSpacingX = 0;
    [SerializeField] int mLineWidth = 0;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public UIFont bitmapFont
    {
        get { return mFont; }
        set { mFont = value; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }

    public Vector2 effectDistance
    {
        get { return mEffectDistance; }
        set { mEffectDistance = value; }
    }

    public int spacingX
    {
        get { return mSpacingX; }
        set { mSpacingX = value; }
    }

    /// <summary>The width at which the text wraps; 0 for no wrapping.</summary>
    public int lineWidth
    {
        get { return mLineWidth; }
        set { mLineWidth = value; }
    }
}
