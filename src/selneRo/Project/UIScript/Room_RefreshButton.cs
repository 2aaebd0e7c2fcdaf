/*
 * Rate-limits room list refresh requests with a clickInterval-second cooldown. A click sends the
 * request only while refreshing is enabled and records Time.time. Each frame, Update compares the
 * elapsed time with the interval, toggles the enabled and disabled visuals, and shows the
 * remaining seconds rounded up.
 */
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;

namespace selneRo.Project.UIScript
{
    public class Room_RefreshButton : MonoBehaviour
    {
        public float clickInterval = 5;

        public UILabel lbCooldownTime;
        public GameObject objEnabledState;
        public GameObject objDisableState;

        public GameObject objRefreshButton;

        /// <summary>
        /// mLastRefreshTime starts at 0, so while Time.time is within clickInterval the button also
        /// reads as cooling down. mRefreshEnabled starts true, so SetEnable first changes the
        /// visuals only when it receives false.
        /// </summary>
        private float mLastRefreshTime;
        private bool mRefreshEnabled = true;


        void Awake()
        {
            var cfg = GetComponent<XDataRoom_RefreshButton>();
            if (cfg != null)
            {
                this.enabled = cfg.enabled;
                this.clickInterval = cfg.clickInterval;
                this.lbCooldownTime = cfg.lbCooldownTime;
                this.objEnabledState = cfg.objEnabledState;
                this.objDisableState = cfg.objDisableState;
                this.objRefreshButton = cfg.objRefreshButton;

            }
			
            UIEventListener.Get(objRefreshButton).onClick = OnClickRefreshButton;
        }

        void OnClickRefreshButton(GameObject go)
        {
            if (mRefreshEnabled)
            {
                TSingleton<RoomSystem>.GetInstance().RequestRefreshRoomList();
                mLastRefreshTime = Time.time;
            }
        }

        /// <summary>
        /// Example: with clickInterval 5 and a click at t=10, at t=12.3 the offset is 2.3 and the
        /// label shows 3. At t=15 the offset is still within the interval and shows 0, and after
        /// that the button re-enables.
        /// </summary>
        void Update()
        {
            float offset = Time.time - mLastRefreshTime;
            if (offset <= clickInterval)
            {
                SetEnable(false);

                float remainTime = clickInterval - offset;
                DisplayCooldownTime(remainTime);
            }
            else
            {
                SetEnable(true);
            }
        }

        /// <summary>
        /// Touches the state objects only when the flag actually changes, so calling it every frame
        /// does no redundant SetActive work.
        /// </summary>
        void SetEnable(bool enabled)
        {
            if (mRefreshEnabled != enabled)
            {
                mRefreshEnabled = enabled;

                if (objEnabledState)
                {
                    objEnabledState.SetActive(enabled);
                }
                if (objDisableState)
                {
                    objDisableState.SetActive(!enabled);
                }
            }
        }

        void DisplayCooldownTime(float remainTime)
        {
            if (lbCooldownTime)
            {
                // CeilToInt rounds up, so 0.2 seconds left shows as 1 and exactly 0 shows as 0.
                lbCooldownTime.text = string.Format("（{0}）", Mathf.CeilToInt(remainTime));
            }
        }
    }
}
