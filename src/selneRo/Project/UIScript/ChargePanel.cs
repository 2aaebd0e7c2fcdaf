/*
 * Shows a panel that lists charge products, built on NGUIBasePanel. Awake finds the item root,
 * creates a DragPanelManager over it, binds the return button and subscribes to ChargeSystem's
 * charge result event; OnDestroy removes that subscription. Show plays the opening animation and
 * rebuilds the list from the top, and a charge result rebuilds it in place. The return button
 * plays the animation backwards and hides the panel once it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.DataManager;
using selneRo.GameLogic.Others.ChargeSystem;

namespace selneRo.Project.UIScript
{
    public class ChargePanel : NGUIBasePanel
    {
        private Transform mItemRoot;
        private DragPanelManager mDragPanelMgr;
        private Animation mAnim;

        public override void Show()
        {
            base.Show();
            UIHelper.PlayAnimationForward(mAnim, "ChargePanelAnimation");

            // Passing true scrolls the list back to its start each time the panel opens.
            UpdateProductList(true);
            // Reports the panel opening to ClientCountManager.
            TSingleton<selneRo.GameLogic.Others.ClientCountManager>.GetInstance().RequestUICount(selneRo.GameLogic.Others.ClientCountManager.UIType.ChargePanel);
        }

        protected override void Awake()
        {
            base.Awake();

            InitComponent();
            InitButtonEvent();
            InitEvent();
        }

        private void InitComponent()
        {
            mItemRoot = _cachedTransform.Find("ItemList/ItemRoot");
            mDragPanelMgr = new DragPanelManager(mItemRoot);
            mAnim = _cachedTransform.GetComponent<Animation>();
            UIHelper.CheckComponent(mAnim);
        }

        private void InitButtonEvent()
        {
            UIEventListener.Get(_cachedTransform.Find("ReturnButton/ReturnButton").gameObject).onClick = OnClickReturn;
        }

        private void InitEvent()
        {
            TSingleton<ChargeSystem>.GetInstance().OnNotifyChargeResult += OnNotifyChargeResult;
        }

        private void RemoveEvent()
        {
            TSingleton<ChargeSystem>.GetInstance().OnNotifyChargeResult -= OnNotifyChargeResult;
        }

        protected override void OnDestroy()
        {
            RemoveEvent();

            base.OnDestroy();
        }

        private void UpdateProductList(bool resetPosition)
        {
            List<DynamicChargeData> chargeList = TSingleton<ChargeSystem>.GetInstance().GetShowProductList_Diamond();
            // Runs before UpdateItems, so any colour it sets on the entries is in place when each
            // ChargeItem_UI copies BgColor.
            TSingleton<ChargeSystem>.GetInstance().UpdateBgColor(chargeList);
            // The "ChargeItem" key matches the value returned by ChargeItem_UI.GetItemType.
            mDragPanelMgr.UpdateItems("ChargeItem", chargeList);

            if (resetPosition)
            {
                mDragPanelMgr.ResetPanelPosition();
            }
        }

        private void OnClickReturn(GameObject go)
        {
            mAnim.Stop();
            UIHelper.PlayAnimationBackward(mAnim, "ChargePanelAnimation");

            // The wait uses the clip's length. If no such clip exists, this button never hides the
            // panel.
            if (mAnim["ChargePanelAnimation"] != null)
            {
                StartCoroutine("_WaitAndHide", mAnim["ChargePanelAnimation"].length);
            }
        }

        private IEnumerator _WaitAndHide(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            Hide();
        }

        private void OnNotifyChargeResult(int resultCode)
        {
            // Passing false keeps the current scroll position while the items are redrawn.
            UpdateProductList(false);
        }
    }
}
