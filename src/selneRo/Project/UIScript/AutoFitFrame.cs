/*
 * Resizes an NGUI frame widget to wrap its content. Fit measures the bounds of variableContent
 * relative to its parent, or to itself when it has none. It then sets the frame size to those
 * bounds plus the borders. Awake may take all fields from XDataAutoFitFrame.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class AutoFitFrame : MonoBehaviour
    {
        public Transform variableContent;

        public UIWidget outFrame;

        public float border_width;

        public float border_height;

        private void Awake()
        {
            XDataAutoFitFrame data = this.GetComponent<XDataAutoFitFrame>();
            if (null != data)
            {
                this.enabled = data.enabled;
                variableContent = data.variableContent;
                outFrame = data.outFrame;
                border_width = data.border_width;
                border_height = data.border_height;
            }
        }

        public void Fit()
        {
            if (variableContent == null || outFrame == null)
                return;
            var paren = variableContent.parent == null ? variableContent : variableContent.parent;
            //子物体的相对大小
            var b = NGUIMath.CalculateRelativeWidgetBounds(paren, variableContent);
            // Sizes are truncated to int. Example: bounds 120.6 by 40 with borders 20 and 10 give
            // a width of 140 and a height of 50.
            outFrame.width = (int)(b.size.x + border_width);
            outFrame.height = (int)(b.size.y + border_height);
        }
    }
}
