/*
 * Adds a fade to a tab's selection state: selecting replays a children-alpha tween from its start,
 * and deselecting snaps the tween back to its start and stops it. Awake takes the tween reference
 * from an optional sibling config component.
 */
using UnityEngine;
using selneRo.DataManager.UI;
using selneRo.Project;

namespace selneRo.Project.UIScript
{
    public class ShopTabSelectState : UIItemSelectState
    {
        //正向的动画
        public TweenChildrenAlpha twnAlpha;

        #region SetSelectedDisplay
        protected override void SetSelectedDisplay(bool isSelected)
        {
            base.SetSelectedDisplay(isSelected);

            if (null == twnAlpha)
                return;
            if (isSelected)
            {
                twnAlpha.ResetToBeginning();
                twnAlpha.PlayForward();
            }
            else
            {
                // Sampling at factor 0 puts the children at the tween's start values before
                // disabling, so a half-played fade is not left on screen.
                twnAlpha.Sample(0, true);
                twnAlpha.enabled = false;
            }
        }
        #endregion

        #region MonoBehaviour
        protected override void Awake()
        {
            base.Awake();

            XDataShopTabSelectState mono = this.GetComponent<XDataShopTabSelectState>();
            if (mono != null)
            {
                this.enabled = mono.enabled;
                if(mono.twnAlpha != null)
                {
                    // Uses the TweenChildrenAlpha on the configured object and adds one if it is
                    // missing, so twnAlpha is non-null whenever the config supplies an object.
                    twnAlpha = mono.twnAlpha.gameObject.GetComponent<TweenChildrenAlpha>();
                    if (twnAlpha == null)
                    {
                        twnAlpha = mono.twnAlpha.gameObject.AddComponent<TweenChildrenAlpha>();
                    }
                }
            }
        }
        #endregion
    }
}
