using UnityEngine;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Base of the components that fit a view to the screen's aspect when it wakes.
    /// </summary>
    public class ScreenAdapter : MonoBehaviour
    {
        protected virtual void Awake()
        {
            AdaptScreenSize();
        }

        protected virtual void AdaptScreenSize()
        {
        }
    }
}
