// Stand-in for NGUI's UITexture: a widget showing one texture; it keeps the texture and its gray flag.
using UnityEngine;

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;
    Material mDynamicMat;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    /// <summary>
    /// The material the texture is drawn with, made for this widget (this game's NGUI); none
    /// while there is no texture.
    /// </summary>
    public Material DynamicMat
    {
        get
        {
            if (mDynamicMat == null && mTexture != null)
            {
                mDynamicMat = new Material(Shader.Find("Unlit/Transparent Colored"));
            }
            return mDynamicMat;
        }
    }
}
