using UnityEngine;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// The store's special offer page; it enters and leaves like the other store pages.
    /// </summary>
    public class TreasurePanel : MonoBehaviour
    {
        private const string EnterAnimName = "StorePageAnimation";
        private const string ExitAnimName = "StorePageBackAnimation";

        public void Show()
        {
            gameObject.SetActive(true);
            Animation anim = GetComponent<Animation>();
            if (anim != null && anim[EnterAnimName] != null)
            {
                anim.Stop();
                anim.Play(EnterAnimName);
            }
        }

        /// <summary>
        /// Plays the exit clip when there is one; without it the page goes at once.
        /// </summary>
        public void HideWithAnimation()
        {
            Animation anim = GetComponent<Animation>();
            if (anim != null && anim[ExitAnimName] != null)
            {
                anim.Stop();
                anim.Play(ExitAnimName);
            }
            else
            {
                HideImmediately();
            }
        }

        public void HideImmediately()
        {
            Animation anim = GetComponent<Animation>();
            if (anim != null)
            {
                anim.Stop();
            }
            gameObject.SetActive(false);
        }
    }
}
