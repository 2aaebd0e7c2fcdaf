using UnityEngine;
using UnityEngine.Events;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Watches the ItemScale items below it and tells its listeners when another item comes to
    /// the front (nearest the centre); null when there is none.
    /// </summary>
    public class ScaleItemDepthMgr : MonoBehaviour
    {
        private UnityAction<ItemScale> mMaxItemListeners;
        private ItemScale mMaxItem;

        public void AddMaxItemListener(UnityAction<ItemScale> listener)
        {
            mMaxItemListeners += listener;
        }

        public void RemoveMaxItemListener(UnityAction<ItemScale> listener)
        {
            mMaxItemListeners -= listener;
        }

        void LateUpdate()
        {
            ItemScale front = null;
            float minDistance = float.MaxValue;
            ItemScale[] items = GetComponentsInChildren<ItemScale>();
            for (int i = 0; i < items.Length; i++)
            {
                float distance = items[i].DistanceToCenter;
                if (distance < minDistance)
                {
                    minDistance = distance;
                    front = items[i];
                }
            }

            if (front != mMaxItem)
            {
                mMaxItem = front;
                if (mMaxItemListeners != null)
                {
                    mMaxItemListeners(front);
                }
            }
        }
    }
}
