// Stand-in for NGUI's UICenterOnClick: when its item is clicked, the scroll view above it moves the item to the middle of its area.
using UnityEngine;

public class UICenterOnClick : MonoBehaviour
{
    void OnClick()
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel == null || panel.gameObject == gameObject)
        {
            return;
        }
        UIScrollView scrollView = panel.GetComponent<UIScrollView>();
        Vector4 area = panel.finalClipRegion;
        Vector3 item = panel.transform.InverseTransformPoint(transform.position);
        Vector3 offset = new Vector3(area.x - item.x, area.y - item.y, 0f);
        if (scrollView != null)
        {
            if (scrollView.movement == UIScrollView.Movement.Vertical)
            {
                offset.x = 0f;
            }
            else
            {
                offset.y = 0f;
            }
        }
        panel.transform.localPosition += offset;
        panel.mClipOffset -= new Vector2(offset.x, offset.y);
    }
}
