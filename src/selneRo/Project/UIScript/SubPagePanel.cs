using System;
using System.Collections.Generic;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// A panel with pages switched by tabs. Page values start at 1 (0 is no page) and tab
    /// highlight i stands for page i + 1.
    /// </summary>
    public class SubPagePanel : NGUIBasePanel
    {
        protected List<UIItemHighLight> pageHighLights = new List<UIItemHighLight>();

        private int mCurPageIndex = 0;

        protected int CurPageIndex
        {
            get { return mCurPageIndex; }
        }

        protected void InitHighlights(List<UIItemHighLight> highLights)
        {
            pageHighLights = highLights;
        }

        /// <summary>
        /// Leaves the current page and enters the given one; asking for the current page does
        /// nothing.
        /// </summary>
        protected void ChangeToPage(Enum page)
        {
            int nextPageIndex = Convert.ToInt32(page);
            if (nextPageIndex == mCurPageIndex)
            {
                return;
            }

            int lastPageIndex = mCurPageIndex;
            OnExitPage(lastPageIndex, nextPageIndex);
            mCurPageIndex = nextPageIndex;
            _SetPageHighLight(nextPageIndex);
            OnEnterPage(lastPageIndex, nextPageIndex);
        }

        protected virtual void OnExitPage(int curPageIndex, int nextPageIndex)
        {
        }

        protected virtual void OnEnterPage(int lastPageIndex, int curPageIndex)
        {
            OnEnterPage(curPageIndex);
        }

        protected virtual void OnEnterPage(int pageIndex)
        {
        }

        private void _SetPageHighLight(int pageIndex)
        {
            if (pageHighLights == null)
            {
                return;
            }
            for (int i = 0; i < pageHighLights.Count; i++)
            {
                if (pageHighLights[i] != null)
                {
                    pageHighLights[i].IsSelected = (i == pageIndex - 1);
                }
            }
        }
    }
}
