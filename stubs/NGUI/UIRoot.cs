// Stand-in for NGUI's UIRoot: the top of a UI tree, designed for a fixed height in virtual pixels.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    /// <summary>The height of the screen in the UI's virtual pixels.</summary>
    [SerializeField] int manualHeight = 720;

    /// <summary>Virtual pixels per screen pixel for go's UI tree (1 outside one).</summary>
    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(go);
        if (root == null || Screen.height <= 0)
        {
            return 1f;
        }
        return (float)root.manualHeight / Screen.height;
    }
}
