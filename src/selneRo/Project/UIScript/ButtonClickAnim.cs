/*
 * Plays a click pulse over a button. Start adds a prefab child with a sprite, a scale tween and an
 * alpha tween, centers it on the button's BoxCollider, and makes it square. OnClick restarts both
 * tweens. Awake runs before Start and may take sizeExpand from XDataButtonClickAnim, so Start uses
 * that value.
 */
using UnityEngine;
using selneRo.Project.Helper;

namespace selneRo.Project.UIScript
{
    public class ButtonClickAnim : MonoBehaviour
    {
        private GameObject buttonAnim;

        private const float expandRatio = 0.4f;

        public float sizeExpand = 0;

        private TweenScale twnScl;

        private TweenAlpha twnAlph;

        /// <summary>
        /// This is set only when every step of Start succeeds. Otherwise, and before Start,
        /// PlayAnim does nothing.
        /// </summary>
        private bool initSuccess = false;

        public void PlayAnim()
        {
            if (!initSuccess)
            {
                return;
            }

            twnScl.ResetToBeginning();
            twnScl.PlayForward();

            twnAlph.ResetToBeginning();
            twnAlph.PlayForward();
        }

        // Use this for initialization
        private void Start()
        {
            GameObject prefab = xGameUtility.FS.LoadUI(UIDefine.ButtonClickAnimPrefab, typeof(GameObject)) as GameObject;

            if (prefab == null)
            {
                return;
            }
            // If a later check fails, this child stays in place but initSuccess remains false.
            buttonAnim = NGUITools.AddChild(gameObject, prefab);

            UISprite buttonAnimSprite = buttonAnim.GetComponent<UISprite>();

            twnScl = buttonAnim.GetComponent<TweenScale>();
            twnAlph = buttonAnim.GetComponent<TweenAlpha>();

            if (null == buttonAnimSprite || null == twnScl || null == twnAlph)
            {
                return;
            }

            BoxCollider boundingCollider = this.GetComponent<BoxCollider>();

            if (boundingCollider == null)
            {
                return;
            }

            buttonAnim.transform.localPosition = new Vector3(boundingCollider.center.x, boundingCollider.center.y, 0);

            // The side is the larger collider dimension plus sizeExpand, truncated. Example: a
            // collider of 120 by 80 with sizeExpand 10 gives 130.
            int animSpriteSize = (int)(Mathf.Max(boundingCollider.size.x, boundingCollider.size.y) + sizeExpand);

            buttonAnimSprite.height = animSpriteSize;

            buttonAnimSprite.width = animSpriteSize;

            twnScl.from = new Vector3(1.0f, 1.0f, 1.0f);

            // The scale tween grows X and Y from 1 to 1.4 and keeps Z at 1.
            twnScl.to = new Vector3(1.0f + expandRatio, 1.0f + expandRatio, 1.0f);

            initSuccess = true;
        }

        private void OnClick()
        {
            PlayAnim();
        }

        private void Awake()
        {
            XDataButtonClickAnim data = this.GetComponent<XDataButtonClickAnim>();
            if(null != data)
            {
                this.enabled = data.enabled;
                sizeExpand = data.sizeExpand;
            }
        }
    }
}
