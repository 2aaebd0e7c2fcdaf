/*
 * Base for label animation components. GetAction finds or adds the requested component on a
 * label's GameObject and binds the label to it as ContextLabel; it is the only code here that sets
 * that label.
 */
namespace selneRo.Project.UIScript
{
    using UnityEngine;
    /// <summary>
    /// UILabel 动画 基类
    /// </summary>
    public abstract class UILabelBaseAction : MonoBehaviour
    {

        private UILabel _contextLabel;
        public UILabel ContextLabel
        {
            get
            {
                return _contextLabel;
            }
        }

        void SetContext(UILabel context)
        {
            _contextLabel = context;
        }

        public static T GetAction<T>(UILabel label) where T : UILabelBaseAction
        {
            T a = label.gameObject.GetComponent<T>();
            if (a == null)
            {
                a = label.gameObject.AddComponent<T>();
            }
            if (a != null)
            {
                a.SetContext(label);
            }
            return a;
        }
    }
}
