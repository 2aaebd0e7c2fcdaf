/*
 * Applies a teammate's hero lock during hero selection. Read takes the character id and the chosen
 * hero id, and it already changes game state. When SelectHeroSystem is active, it records the pick
 * and the confirmed state for the friend team and adds the hero to PvpHeroSelData. When only
 * BanSelHeroSystem is active, it just reports the confirmation. Invoke then raises the PVP
 * select-hero confirm UI event with the character id.
 */
using System; 
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// 选将 队友锁定了某个英雄
    /// </summary>
    public class pvpPartnerConfirmSel : AutoIReceriver<pvpPartnerConfirmSel>, IReceriver
    {
        private int _charId;

        public pvpPartnerConfirmSel()
        {

        }

        public bool Read(BaseStructRev bev)
        {
            try
            {
                _charId = bev.ReadInt();
                int heroSelected = bev.ReadInt();
                if (TSingleton<SelectHeroSystem>.GetInstance().IsActive)
                {
                    // The local player's own confirmation is skipped unless in observer mode,
                    // where every character id is applied.
                    if (TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode || _charId != TSingleton<UserData>.GetInstance().charId)
                    {
                        TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.SetFriendPlayerSelectInfo(_charId, heroSelected);
                        TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.SetPlayerConfirmState(TeamType.FriendTeam, _charId, true);

                        TSingleton<PvpHeroSelData>.GetInstance().AddHeroInfo(_charId, heroSelected);
                    }
                }
                else if (TSingleton<BanSelHeroSystem>.GetInstance().IsActive)
                {
                    // This branch runs only when SelectHeroSystem is not active, and it passes the
                    // character id without the hero id.
                    TSingleton<BanSelHeroSystem>.GetInstance().NotifyConfirmHero(_charId);
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            // The UI event is raised even when neither selection system was active during Read.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyPVPSelectHeroConfirmResult, _charId);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
