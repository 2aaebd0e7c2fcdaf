/*
 * Adjusts a frame's scale by how much its content changed between Awake and Start. Awake records
 * the content size, and Start adds the size difference to the frame's local X and Y scale.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class AutoFitFrameSize : MonoBehaviour
    {
        public Transform variableContent;

        public Transform outFrame;

        /// <summary>
        /// This stays zero when variableContent is null at Awake, so Start then adds the full
        /// content size.
        /// </summary>
        private Vector2 initContextSize = Vector2.zero;

        private void Awake()
        {
            if (variableContent != null)
            {
                var paren = variableContent.parent == null ? variableContent : variableContent.parent;
                //子物体的相对大小 //variableContent里边的值就不会变了 在Start里 里边的width变了 预制那会导致显示的bug
                var b = NGUIMath.CalculateRelativeWidgetBounds(paren, variableContent);
                initContextSize = new Vector2(b.size.x, b.size.y);
            }
        }

        private void Start()
        {
            if (variableContent == null || outFrame == null)
                return;
            var paren = variableContent.parent == null ? variableContent : variableContent.parent;
            //子物体的相对大小
            var b = NGUIMath.CalculateRelativeWidgetBounds(paren, variableContent);
            // scaleX and scaleY are the frame's new X and Y scales. For example,
            // scale X 200 with content growing from 80 to 100 gives 220.
            float scaleX = outFrame.localScale.x + (b.size.x - initContextSize.x);
            float scaleY= outFrame.localScale.y + (b.size.y - initContextSize.y);

            // Each scale is clamped to at least 1 so the frame cannot collapse or flip. Example:
            // scale 50 with content shrinking from 80 to 10 gives -20, which becomes 1. Z is kept.
            scaleX = Mathf.Max(scaleX, 1);
            scaleY = Mathf.Max(scaleY, 1);
            outFrame.localScale = new Vector3(scaleX, scaleY, outFrame.localScale.z);
        }

        public void Fit()
        {
            
        }
    }
}
