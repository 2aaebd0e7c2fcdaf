/*
 * Call SetParent before assigning ChildrenAlpha; each assignment searches the parent's hierarchy
 * again, so widgets added since are reached too, and with no parent the value is dropped.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Sets one alpha on every widget below a parent, hidden ones included.
    /// </summary>
    public class SetChildrenAlpha
    {
        private Transform mParent;

        public void SetParent(Transform parent)
        {
            mParent = parent;
        }

        public float ChildrenAlpha
        {
            set
            {
                if (mParent == null)
                {
                    return;
                }
                // The true argument includes inactive objects, and the parent's own widget is
                // included as well.
                UIWidget[] widgets = mParent.GetComponentsInChildren<UIWidget>(true);
                for (int i = 0; i < widgets.Length; i++)
                {
                    widgets[i].alpha = value;
                }
            }
        }
    }
}
