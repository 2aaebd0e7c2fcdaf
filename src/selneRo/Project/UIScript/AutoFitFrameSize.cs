using UnityEngine;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Grows or shrinks the frame scale by how much the content changed between Awake and Start.
    /// </summary>
    public class AutoFitFrameSize : MonoBehaviour
    {
        public Transform variableContent;

        public Transform outFrame;

        private Vector2 initContextSize = Vector2.zero;

        private void Awake()
        {
            // The baseline is taken in Awake, because the content width changes in Start.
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
            // "hight" holds the X scale and "width" the Y scale, despite their names. For example,
            // scale X 200 with content growing from 80 to 100 gives 220.
            float hight = outFrame.localScale.x + (b.size.x - initContextSize.x);
            float width= outFrame.localScale.y + (b.size.y - initContextSize.y);

            // Clamped to at least 1 so the frame never collapses or flips.
            hight = Mathf.Max(hight, 1);
            width = Mathf.Max(width, 1);
            outFrame.localScale = new Vector3(hight, width, outFrame.localScale.z);
        }

        public void Fit()
        {
            
        }
    }
}
