using UnityEngine;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// An item of a carousel: the nearer it is to the centre of its clipping panel, the larger it
    /// is drawn, from minScale at range away up to maxScale at the centre.
    /// </summary>
    public class ItemScale : MonoBehaviour
    {
        public float maxScale = 1f;
        public float minScale = 0.7f;
        public float range = 300f;

        /// <summary>
        /// Distance from the centre of the visible area of the panel the item is drawn in (a drag or UICenterOnClick
        /// moves the panel one way and its clip offset the other).
        /// </summary>
        public float DistanceToCenter
        {
            get
            {
                UIPanel panel = UIHelper.FindInParents<UIPanel>(transform);
                if (panel == null) return Vector3.Distance(transform.position, Vector3.zero);
                Vector3 item = panel.transform.InverseTransformPoint(transform.position);
                Vector4 area = panel.finalClipRegion;
                return Vector3.Distance(item, new Vector3(area.x, area.y, item.z));
            }
        }

        void LateUpdate()
        {
            float t = range > 0f ? Mathf.Clamp(DistanceToCenter / range, 0f, 1f) : 0f;
            transform.localScale = Vector3.one * Mathf.Lerp(maxScale, minScale, t);
        }
    }
}
