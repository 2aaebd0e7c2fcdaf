/*
 * Shows a message in a label inside a scroll view. Single-line text is centred, longer text is
 * left-aligned, and the scroll position resets when vertical scrolling applies.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class StopServicePanel : NGUIBasePanel
    {
        public UILabel lbMsg;
        public UIScrollView scrollView;

        /// <summary>
        /// Base Show runs first, then the text is set, so the line count below reflects the new
        /// message.
        /// </summary>
        public void Show(string msg)
        {
            base.Show();

            if (lbMsg)
            {
                lbMsg.text = msg;
            }

            int lines = UIHelper.Label_TotalLineNum(lbMsg);

            // Example: one line gives Pivot.Center, while three lines give Pivot.Left.
            if (lines <= 1)
            {
                if (lbMsg)
                {
                    lbMsg.pivot = UIWidget.Pivot.Center;
                }
            }
            else
            {
                if (lbMsg)
                {
                    lbMsg.pivot = UIWidget.Pivot.Left;
                }
            }

            // 执行regin()重整滚动位置
            if (scrollView && scrollView.shouldMoveVertically)
            {
                scrollView.ResetPosition();
            }

        }

        /// <summary>
        /// References come from XDataStopServicePanel when it is attached; otherwise the inspector
        /// values stay.
        /// </summary>
        protected override void Awake()
        {
            XDataStopServicePanel xData = GetComponent<XDataStopServicePanel>();
            if (xData != null)
            {
                enabled = xData.enabled;
                lbMsg = xData.lbMsg;
                scrollView = xData.scrollView;
            }

            base.Awake();
        }
    }
}
