/*
 * Shows one hero-selection seat's hero head icon and confirmation state, for the friend or enemy
 * seat given by teamType and seatPosition. On enable it looks up that seat's SeatInfo from
 * SelectHeroSystem and listens to its selected-hero and confirm values. On disable it removes
 * those listeners. Friend seats show confirmation by tinting the icon, and enemy seats by toggling
 * objConfirmState.
 */
using UnityEngine;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class PlayerSelectInfo : MonoBehaviour
    {
        public TeamType teamType = TeamType.Friend;
        public int seatPosition = 0;
        public UITexture heroIcon = null;
        public GameObject objConfirmState = null;

        /// <summary>
        /// Holds the seat found on enable so that RemoveEvent unsubscribes from the same object.
        /// </summary>
        private SeatInfo mSeatInfo = null;

        void Awake()
        {
            XDataPlayerSelectInfo dataScript = this.GetComponent<XDataPlayerSelectInfo>();
            if (null != dataScript)
            {
                this.enabled = dataScript.enabled;
                teamType = dataScript.teamType;
                seatPosition = dataScript.seatPosition;
                heroIcon = dataScript.heroIcon;
                objConfirmState = dataScript.objConfirmState;
            }
        }

        void OnEnable()
        { 
            InitEvent();
        }

        void OnDisable()
        { 
            RemoveEvent();
        }

        private void InitEvent()
        {
            // If no seat exists for this team and position, nothing is subscribed and the icon
            // keeps its current state.
            SeatInfo seatInfo = TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.GetSeatInfo(teamType, seatPosition);

            if (null != seatInfo)
            {
                mSeatInfo = seatInfo;
                mSeatInfo.SelectHeroID.AddListener(OnSelectHeroChanged);
                mSeatInfo.ConfirmState.AddListener(OnConfirmStateChanged);
            }
        }

        private void RemoveEvent()
        {
            if (null != mSeatInfo)
            {
                mSeatInfo.SelectHeroID.RemoveListener(OnSelectHeroChanged);
                mSeatInfo.ConfirmState.RemoveListener(OnConfirmStateChanged);
            }
        }

        private void OnSelectHeroChanged(int cur, int last)
        {
            if (null == heroIcon)
                return;

            // A hero ID of 0 or less means no hero is picked, so the icon is cleared.
            if (cur <= 0)
            {
                heroIcon.mainTexture = null;
            }
            else
            {
                HeroPictureManager.Instance.GetHeroHeadTexture2(cur, (Texture2D tex) =>
                {
                    heroIcon.mainTexture = tex;
                });
            }
        }

        private void OnConfirmStateChanged(bool cur, bool last)
        {
            if (TeamType.Friend == teamType)
            {
                SetFriendTeamConfirmState(cur);
            }
            else if (TeamType.Enermy == teamType)
            {
                SetEnemyTeamConfirmState(cur);
            }
        }

        private void SetFriendTeamConfirmState(bool confirm)
        {
            if (null == heroIcon)
                return;

            // Friend icons stay grey until the seat confirms, then are drawn at full colour.
            if (confirm)
            {
                heroIcon.color = Color.white;
            }
            else
            {
                heroIcon.color = Color.gray;
            }
        }

        /// <summary>
        /// Enemy icons are not tinted. Only the marker object reflects confirmation.
        /// </summary>
        private void SetEnemyTeamConfirmState(bool confirm)
        {
            if (objConfirmState)
                objConfirmState.SetActive(confirm);
        }
    }
}
