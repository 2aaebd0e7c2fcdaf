using UnityEngine;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// One alpha for a whole button: setting it sets every widget below this object.
    /// </summary>
    public class UIAlpha : MonoBehaviour
    {
        private float mAlpha = 1f;

        public float alpha
        {
            get { return mAlpha; }
            set
            {
                mAlpha = value;
                SetChildrenAlpha setAlpha = new SetChildrenAlpha();
                setAlpha.SetParent(transform);
                setAlpha.ChildrenAlpha = value;
            }
        }
    }
}
