/*
 * Displays the selectable heroes in a drag panel and hides the list once the local player confirms
 * a choice. Start creates the DragPanelManager, fills it with the selectable hero IDs, and
 * subscribes to the confirm state of seat 0 on team Lan. Later enables show the hidden root again
 * and refill the list.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.GameLogic.GameHallLogic.SelectHero;

namespace selneRo.Project.UIScript
{
    public class Sel_HeroListView : UnityEngine.MonoBehaviour
    {
        public GameObject objHideRoot;
        public Transform heroItemRoot;
        /// <summary>
        /// OnEnable runs before Start on the first activation, while mDragPanelMgr is still null.
        /// This flag makes that first call do nothing.
        /// </summary>
        bool mStarted = false;
        DragPanelManager mDragPanelMgr;
        void Awake()
        {
            XDataSel_HeroListView view = this.GetComponent<XDataSel_HeroListView>();
            if(view != null)
            {
                this.enabled = view.enabled;
                this.objHideRoot = view.objHideRoot;
                this.heroItemRoot = view.heroItemRoot;
            }
        }

        void Start()
        {
            this.mStarted = true;
            this.mDragPanelMgr = new DragPanelManager(this.heroItemRoot);
            this.UpdateOwnedHero();
            this.InitSelfConfirmStateListener();
        }

        void OnDestroy()
        {
            this.RemoveSelfConfirmStateListener();
        }

        void OnEnable()
        {
            if (!this.mStarted)
            {
                return;
            }
            if(this.objHideRoot)
            {
                this.objHideRoot.SetActive(true);
            }
            this.UpdateOwnedHero();
        }

        void UpdateOwnedHero()
        {
            List<int> mHeroList = SelectHeroSystem.GetInstance().HeroListView.SelectHeroList;
            // Rebuilds the entries as "SelectHeroItem" items from the hero ID list, then resets
            // the scroll so the list starts at the beginning.
            this.mDragPanelMgr.UpdateItems("SelectHeroItem", mHeroList);
            this.mDragPanelMgr.ResetPanelPosition();
        }

        void InitSelfConfirmStateListener ()
        {
            // Seat 0 of team Lan is treated as the local player. If that seat is missing, no
            // listener is added and the list never hides on confirm.
            SeatInfo seatInfo = SelectHeroSystem.GetInstance().PlayerSelectMgr.GetSeatInfo(TeamType.Lan, 0);
            if (seatInfo != null)
            {
                seatInfo.ConfirmState.AddListener(OnSelfConfirmStateChanged);
            }
        }

        void RemoveSelfConfirmStateListener()
        {
            SeatInfo seatInfo = SelectHeroSystem.GetInstance().PlayerSelectMgr.GetSeatInfo(TeamType.Lan, 0);
            if (seatInfo != null)
            {
                seatInfo.ConfirmState.RemoveListener(OnSelfConfirmStateChanged);
            }
        }

        void OnSelfConfirmStateChanged (bool cur, bool last)
        {
            bool isConfirmed = cur;
            // Only a confirm hides the root. Unconfirming leaves it hidden until the next OnEnable
            // shows it again.
            if(isConfirmed && this.objHideRoot)
            {
                this.objHideRoot.SetActive(false);
            }
        }
    }
}
