using UnityEngine;

/// <summary>
/// Inspector values of ActivityItem, copied onto it in ActivityItem.Awake when this component is present.
/// </summary>
public class XDataActivityItem : MonoBehaviour
{
    public UILabel lbTitle;
    public UILabel lbContent;
    public UISprite sprFrame;
    public Transform textRoot;
    public Vector2 LabelEdgeSpaceFromFrame;
    public int FrameEdgeSpace;
}
