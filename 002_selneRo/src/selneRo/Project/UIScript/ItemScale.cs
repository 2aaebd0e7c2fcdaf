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
        /// Distance from the centre of the panel the item is drawn in.
        /// </summary>
        public float DistanceToCenter
        {
            get
            {
                UIPanel panel = UIHelper.FindInParents<UIPanel>(transform);
                Vector3 center = panel != null ? panel.transform.position : Vector3.zero;
                return Vector3.Distance(transform.position, center);
            }
        }

        void LateUpdate()
        {
            float t = range > 0f ? Mathf.Clamp(DistanceToCenter / range, 0f, 1f) : 0f;
            transform.localScale = Vector3.one * Mathf.Lerp(maxScale, minScale, t);
        }
    }
}
