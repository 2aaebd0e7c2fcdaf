/*
 * Handles the local player's choice of a hero to ban. SelectHero proceeds only when it is the
 * local player's turn and the current ban slot is not yet confirmed; it then remembers the hero,
 * plays its audio and sends the select request. RequestConfirmSelection sends a confirm for the
 * remembered hero.
 */
using selneRo.GameLogic.GameHallLogic.Utility;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using UnityEngine.Events;

namespace selneRo.GameLogic.GameHallLogic.SelectHero
{
    public class BanSelection
    {
        TSimpleNotifier<int> mCurrentSelectHeroID = new TSimpleNotifier<int>(0);

        public BanSelection()
        { }

        public void SelectHero(int heroRoleId)
        {
            DevDebug.Log("BanSelection.." + heroRoleId);

            if (!_CheckCanSelect())
            {
                return;
            }
            DevDebug.Log(".." + heroRoleId);

            // Picking the same hero again returns early, so there is no repeated audio or request.
            if (heroRoleId == mCurrentSelectHeroID.Value)
            {
                return;
            }

            mCurrentSelectHeroID.Value = heroRoleId;
            SelectHeroHelper.PlaySelectHeroAudio(heroRoleId);

            SelectHeroHelper.RequestSelectBanHero(heroRoleId);
        }

        /// <summary>
        /// There is no turn or confirm check here; it sends whatever id is held, which is 0 after
        /// Reset or before any pick.
        /// </summary>
        public void RequestConfirmSelection()
        {
            SelectHeroHelper.RequestConfirmBanHero(mCurrentSelectHeroID.Value);
        }

        public void Reset()
        {
            mCurrentSelectHeroID.Value = 0;
        }

        /// <summary>
        /// Both the turn check and the confirm check read the BanOperationMgr owned by the
        /// BanSelHeroModel singleton.
        /// </summary>
        private bool _CheckCanSelect()
        {
            int curOpPlayer = TSingleton<BanSelHeroModel>.GetInstance().GetBanOpMgr().GetCurOperationPlayer();
            DevDebug.Log("curOpPlayer " + curOpPlayer);

            if (curOpPlayer != TSingleton<UserData>.GetInstance().charId)
            {
                return false;
            }

            bool confirm = TSingleton<BanSelHeroModel>.GetInstance().GetBanOpMgr().GetBannedInfo().GetCurrentConfirmState();
            DevDebug.Log("confirm " + confirm);

            if (confirm)
            {
                return false;
            }

            return true;
        }
    }
}
