/*
 * Drives the hero-selection ready button. A click asks to confirm the current selection. The local
 * seat's confirm state swaps the button for the waiting text. The selected hero ID brightens or
 * dims the label and turns the ready effect on or off. Start subscribes to seat 0 of team Lan and
 * to the player-select hero listener, and OnDestroy removes both.
 */
using UnityEngine;
using selneRo.GameLogic.GameHallLogic.SelectHero;

namespace selneRo.Project.UIScript
{
    public class Sel_ReadyButton : UnityEngine.MonoBehaviour
    {

        public UILabel lbReadyText;
        public GameObject objReadyButton;
        public GameObject objWaitText;
        public GameObject objReady_Effect;

        /// <summary>
        /// Kept so that RemoveEvent unsubscribes from the same seat object the listener was added
        /// to.
        /// </summary>
        SeatInfo mSeatInfo;

        void Awake()
        {
            XDataSel_ReadyButton view = this.GetComponent<XDataSel_ReadyButton>();
            if(view != null)
            {
                this.enabled = view.enabled;
                this.lbReadyText = view.lbReadyText;
                this.objReadyButton = view.objReadyButton;
                this.objWaitText = view.objWaitText;
                this.objReady_Effect = view.objReady_Effect;
            }
        }

        void Start()
        {
            InitEvent();
        }

        void OnDestroy ()
        {
            this.RemoveEvent();
        }

        #region init and remove event



        void InitEvent ()
        {
            // The assignment replaces any click delegate already set on the button.
            UIEventListener.Get(objReadyButton).onClick = this.OnClickReady;

            int mSelfSeatIndex = 0;
            SeatInfo seatInfo = SelectHeroSystem.GetInstance().PlayerSelectMgr.GetSeatInfo(TeamType.Lan, mSelfSeatIndex);
            if (seatInfo != null)
            {
                mSeatInfo = seatInfo;
                mSeatInfo.ConfirmState.AddListener(this.OnSelfConfirmStateChanged);
            }

            SelectHeroSystem.GetInstance().PlayerSelectMgr.AddUserSelectHeroListener(OnSelectHeroChanged);
        }

        void RemoveEvent ()
        {
            SelectHeroSystem.GetInstance().PlayerSelectMgr.RemoveUserSelectHeroListener(OnSelectHeroChanged);
            if (mSeatInfo != null)
            {
                mSeatInfo.ConfirmState.RemoveListener(this.OnSelfConfirmStateChanged);
            }
        }

        #endregion

        void OnClickReady (GameObject go)
        {
            // This only sends a request. The button changes later, when the confirm state listener
            // fires.
            SelectHeroSystem.GetInstance().HeroSelection.RequestConfirmSelection();
        }

        void OnSelfConfirmStateChanged (bool cur, bool last)
        {
            bool curConfirm = cur;
            if (this.objReadyButton)
            {
                // Button and waiting text are always opposite: once confirmed the button hides and
                // the waiting text shows.
                this.objReadyButton.SetActive(!curConfirm);
            }
            if (this.objWaitText)
            {
                this.objWaitText.SetActive(curConfirm);
            }
        }

        private void OnSelectHeroChanged(int cur, int last)
        {
            // An ID of 0 or less means no hero is chosen. For example, cur 0 after a deselect
            // turns the effect off and sets the label alpha to 0.4.
            if (cur > 0)//已选择英雄
            {
                NGUITools.SetActive(objReady_Effect,true);
                if (lbReadyText)
                {
                    lbReadyText.alpha = 1;
                }
            }
            else
            {
                NGUITools.SetActive(objReady_Effect,false);
                if (lbReadyText)
                {
                    lbReadyText.alpha = 0.4f;
                }
            }
        }
    }
}
