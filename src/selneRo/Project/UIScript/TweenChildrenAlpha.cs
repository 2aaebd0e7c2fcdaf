using UnityEngine;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Tweens the alpha of every widget below its object from one value to another.
    /// </summary>
    public class TweenChildrenAlpha : UITweener
    {
        public float from = 0f;
        public float to = 1f;

        protected override void OnUpdate(float factor, bool isFinished)
        {
            SetChildrenAlpha setAlpha = new SetChildrenAlpha();
            setAlpha.SetParent(transform);
            setAlpha.ChildrenAlpha = Mathf.Lerp(from, to, factor);
        }
    }
}
