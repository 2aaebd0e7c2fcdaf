/*
 * Handles the local player's hero clicks and the confirm and give-up requests during hero
 * selection. SelectHero stores the clicked id in a notifier and plays the hero's audio; in PVE it
 * also writes the pick into local selection data; it then asks the server to select the hero.
 * RequestConfirmSelection checks the pick and, in PVE, applies the confirm locally before sending
 * it. CheckCanClickHero blocks clicks once the local seat has confirmed, except on the AI map
 * mode.
 */
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Utility;
using xGameUtility;

namespace selneRo.GameLogic.GameHallLogic.SelectHero
{
    /*英雄选择*/
    public class HeroSelection
    {
        /*指挥官在选择界面点击的 英雄ID 通知*/
        private TSimpleNotifier<int> mClickHeroID = new TSimpleNotifier<int>(0);
        private TValueNotifier<int> mCurClickHeroID = null;
        public TValueNotifier<int> CurClickHeroID
        {
            get
            {
                // Created on first access around mClickHeroID; later reads return the same
                // instance.
                if (mCurClickHeroID == null)
                    mCurClickHeroID = new TValueNotifier<int>(mClickHeroID);
                return mCurClickHeroID;
            }
        }

        /*选择英雄*/
        public void SelectHero(int heroRoleID)
        {
            bool isCanClickHero = CheckCanClickHero();
            if (!isCanClickHero)
                return;

            // Clicking the hero already held locally sends nothing and plays no audio; after Reset
            // sets the value to 0, any nonzero id passes.
            if (heroRoleID == mClickHeroID.Value)     //本地已选中
                return;

            mClickHeroID.Value = heroRoleID;
            SelectHeroHelper.PlaySelectHeroAudio(heroRoleID);   //入场播放声音

            if (CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVE)
            {
                // In PVE the pick goes straight into the local seat data and the first
                // selected-hero slot, in addition to the server request below.
                TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.SetFriendPlayerSelectInfo(UserData.GetInstance().charId, heroRoleID);
                TSingleton<UserData>.GetInstance().selectedheroList[0] = heroRoleID;
            }
            SelectHeroHelper.RequestSelectHero(heroRoleID);
        }
        /*确认选择 锁定选择*/
        public void RequestConfirmSelection()
        {
            int userHeroId = TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.GetUserSelectHeroId();
            if (userHeroId <= 0)   //还没有选中英雄（意外情况）
            {
                return;
            }

            // On the AI map mode a hero already confirmed by a partner may still be confirmed; on
            // any other map the method returns without sending.
            if (CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.ARTIFICIALINTELLIGENCE)
            {
                if (TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.IsPartnerSelectAndConfirmHero(userHeroId))    //队友已选该英雄
                {
                    return;
                }
            }
            // In PVE the timer and seat managers receive the confirm locally before the request is
            // sent.
            if (CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVE)
            {
                TSingleton<SelectHeroSystem>.GetInstance().TimeMgr.OnServerNotifyPveConfirmHero();
                TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.OnServerNotifyPveConfirmHero();
            }

            SelectHeroHelper.RequestConfirmHero();
        }
        /*放弃选择*/
        public void RequestGiveUpSelection()
        {
            SelectHeroHelper.RequestGiveUpHero();
        }
        /*重置*/
        public void Reset()
        {
            mClickHeroID.Value = 0; //选英雄信息通知
        }
        /*检验是不能选英雄*/
        private bool CheckCanClickHero()
        {
            if (CombatDataRemoteManager.GetInstance().MapMode == CombatMapMode.ARTIFICIALINTELLIGENCE)  //AI对战
                return true;

            //已确认选英雄
            bool isSelectAndConfirm = false;
            // Seat 0 of the friend team is taken as the local user's; if it is missing, clicking
            // stays allowed.
            SeatInfo mySeat = TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.GetSeatInfo(TeamType.FriendTeam, 0); //我的座位
            if (mySeat != null)
                isSelectAndConfirm = mySeat.ConfirmState.Value;

            return !isSelectAndConfirm;
        }


    }
}
