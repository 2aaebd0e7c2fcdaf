/*
 * Shows the remaining sale time for the StoreItem_UI on the same object. Awake copies label
 * references from XDataStoreItemCountDownDisplay when present. Start picks the label once: the
 * special-hero label for BT_HERO items that StoreLogic's special-hero list recognizes, otherwise
 * the regular label. It then draws once, and Update redraws about every second. The label is
 * visible only for SALE_TIME items and hidden for all others.
 */
using UnityEngine;
using selneRo.GameLogic.GameHallLogic;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;



namespace selneRo.Project.UIScript
{
    public class StoreItemCountDownDisplay : MonoBehaviour
    {
        /// <summary>
        /// Seconds between text refreshes.
        /// </summary>
        private const float REFRESH_INTERVAL = 1.0f;   //unit s

        public UILabel lbRemainTime;
        public UILabel lbSpecialHeroRemainTime;

        private StoreItem_UI mStoreItemUI;
        private UILabel mTimeLabel;
        private float mCurWaitTime = 0.0f;
        /// <summary>
        /// Starts true so the first SetTimeActive(true) leaves the label alone; the flag then
        /// records the last applied state.
        /// </summary>
        private bool mTimeActive = true;

        #region UnityInterface

        void Awake()
        {
            XDataStoreItemCountDownDisplay xUI = GetComponent<XDataStoreItemCountDownDisplay>();
            if (xUI != null)
            {
                base.enabled = xUI.enabled;
                lbRemainTime = xUI.lbRemainTime;
                lbSpecialHeroRemainTime = xUI.lbSpecialHeroRemainTime;
            }
        }

        void Start()
        {
            // The item is read only here, so a tile whose item changes after Start keeps the label
            // chosen for the first item.
            mStoreItemUI = GetComponent<StoreItem_UI>();
            //store item ui only can be special hero
            if (mStoreItemUI != null && mStoreItemUI.CurStoreItem != null
                 && mStoreItemUI.CurStoreItem.Beloning == StoreItem.BelongingType.BT_HERO)
            {
                if (xGameUtility.TSingleton<StoreLogic>.GetInstance().storeHeroPage.storeSpecialHero.IsSpecialHero(mStoreItemUI.CurStoreItem.ItemID))
                {
                    mTimeLabel = lbSpecialHeroRemainTime;
                }
                else
                {
                    mTimeLabel = lbRemainTime;
                }
            }
            else
            {
                mTimeLabel = lbRemainTime;
            }

            UpdateTimeDisplay();
        }

        void Update()
        {
            // Without a StoreItem_UI no refresh timer runs.
            if(null == mStoreItemUI)
            {
                return;
            }

            mCurWaitTime += Time.deltaTime;
            // The strict comparison and reset to zero drop the overshoot; with 0.3 s frames the
            // text refreshes at 1.2 s, not 1.0 s.
            if (mCurWaitTime > REFRESH_INTERVAL)
            {
                mCurWaitTime = 0.0f;                
                UpdateTimeDisplay();
            }
        }
        #endregion

        #region PrivateMethod
        private void UpdateTimeDisplay()
        {
            // If the item or the chosen label is missing, nothing is changed.
            if (mStoreItemUI != null && mStoreItemUI.CurStoreItem != null && mTimeLabel!=null)
            {
                if (mStoreItemUI.CurStoreItem.SellsType == StoreItem.SellType.SALE_TIME)
                {
                    SetTimeActive(true);
                    mTimeLabel.text = StoreHelper.GetBuyRemainTimeString(mStoreItemUI.CurStoreItem.EndTime);
                }
                else
                {
                    SetTimeActive(false);
                }
            }            
        }

        /// <summary>
        /// Touches the label's GameObject only when the requested state differs from the cached
        /// one.
        /// </summary>
        void SetTimeActive(bool active)
        {
            if (mTimeActive == active)
            {
                return;
            }
            mTimeActive = active;
            if (mTimeLabel != null)
            {
                mTimeLabel.cachedGameObject.SetActive(active);
            }
        }
        #endregion
    }
}
