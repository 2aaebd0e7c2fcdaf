/*
 * Shared UI utilities: detecting a repeated click on the same object, marking NGUI widgets as
 * changed so they redraw, either at once or after a delay, and switching sprites and textures
 * under a root to gray. The instance is created when the class loads and is recreated on access
 * after Dispose clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo;
using System;
using System.Collections;

namespace selneRo.Project.Helper
{
    public class UITools
        : IDisposable
    {
        /// <summary>
        /// The object passed in the last IsClickSameObject call; null after a reset.
        /// </summary>
        private UnityEngine.GameObject mFrontObject;
        private static UITools _instance = new UITools();

        /// <summary>
        /// 多公用方法
        /// </summary>
        static public UITools Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UITools();
                }
                return _instance;
            }
        }

        public void Dispose()
        {
            _instance = null;
        }

        /// <summary>
        /// 是否是点击相同对象
        /// </summary>
        /// <param name="go"></param>
        /// <returns></returns>
        public bool IsClickSameObject(UnityEngine.GameObject go)
        {
            // True only when the same object arrives twice in a row; a first call or a different
            // object is recorded and gives false. Repeated calls with one object keep returning
            // true until ResetClickSameObject.
            bool isSame = false;
            if (mFrontObject == null)
            {
                isSame = false;
                mFrontObject = go;
            }
            else if (mFrontObject == go)
            {
                isSame = true;
            }
            else
            {
                isSame = false;
                mFrontObject = go;
            }
            return isSame;
        }

        /// <summary>
        /// 重置点击相同对象记录
        /// </summary>
        public void ResetClickSameObject()
        {
            mFrontObject = null;
        }

        /// <summary>
        /// 延迟刷新组件
        /// </summary>
        /// <param name="waitTime"></param>
        /// <returns></returns>
        public static IEnumerator DelayFresh(Transform Root, float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            if (Root != null)
            {
                UIWidget[] children = Root.GetComponentsInChildren<UIWidget>();
                for (int i = 0; i < children.Length; i++)
                {
                    children[i].MarkAsChanged();
                }
            }
        }

        /// <summary>
        /// 刷新组件
        /// </summary>
        private void _Fresh(Transform Root)
        {
            // The same marking as DelayFresh, but done at once.
            if (Root != null)
            {
                UIWidget[] children = Root.GetComponentsInChildren<UIWidget>();
                foreach (UIWidget _item in children)
                {
                    _item.MarkAsChanged();
                }
            }
        }

        /// <summary>
        /// 设置所有置灰
        /// </summary>
        /// <param name="root"></param>
        /// <param name="bGray"></param>
        public void SetAllGray(Transform root, bool bGray)
        {
            // Covers sprites and textures; other widget kinds keep their look.
            SetGray<UISprite>(root, bGray);
            SetGray<UITexture>(root, bGray);
        }

        /// <summary>
        /// 设置置灰，不包含子节点
        /// </summary>
        /// <param name="root"></param>
        /// <param name="bGray"></param>
        public void SetGray<T>(Transform root, bool bGray) where T : UIWidget
        {
            if (root == null)
            {
                return;
            }

            // A root without children returns here, so a widget sitting on the root itself is only
            // grayed when the root also has children.
            if (root.childCount <= 0)
            {
                return;
            }

            T[] sprites = root.GetComponentsInChildren<T>();
            int nIndex = 0;
            int iSpriteCount = sprites.Length;
            for (; nIndex < iSpriteCount; nIndex++)
            {
                // Gary is the widget member that switches the gray look on or off.
                sprites[nIndex].Gary = bGray;
            }
        }
    }
}
