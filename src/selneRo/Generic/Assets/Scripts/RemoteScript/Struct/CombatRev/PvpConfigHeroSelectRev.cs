/*
 * Handles the server's confirmation that a hero was selected and forwards it to whichever
 * selection flow is active. Read consumes one int charId only while a near-field connection is up;
 * otherwise nothing is read and mCharId keeps its previous value. Invoke checks near-field first,
 * then SelectHeroSystem, then BanSelHeroSystem, and runs only the first match.
 */
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.SelectHero;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    //选择英雄成功
    class PvpConfigHeroSelectRev : AutoIReceriver<PvpConfigHeroSelectRev>
    {
        private int mCharId;//已经选中英雄(英雄形象)
        public bool Read(BaseStructRev mRev)
        {
            if (TSingleton<NearFieldManager>.GetInstance().IsConnected())
            {
                mCharId = mRev.ReadInt();
            }
            return true;
        }

        public void Invoke()
        {
            if (TSingleton<NearFieldManager>.GetInstance().IsConnected())
            {
                // In near-field mode, the UI success event fires only when the confirmed charId is
                // the local player's; other players are only marked as having configured a hero.
                if (mCharId == TSingleton<UserData>.GetInstance().charId)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_SelectHeroSuccess, null);
                }
                var info = TSingleton<NearFieldServer>.GetInstance().GetNearCharInfo(mCharId);
                if (info != null)
                {
                    info.hasConfigHero = true;
                }
                // Only the near-field server side re-checks whether everyone is ready for PvP.
                if (TSingleton<NearFieldManager>.GetInstance().IsServer())
                {
                    TSingleton<NearFieldServer>.GetInstance().CheckPVPReady();
                }
            }
            else if (TSingleton<SelectHeroSystem>.GetInstance().IsActive)
            {
                // Outside near-field the packet's charId is not used: the local player's own
                // charId is marked confirmed on the friend team, and observers get neither the
                // event nor the state change.
                if (!TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_SelectHeroSuccess, null);
                    TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.SetPlayerConfirmState(TeamType.FriendTeam, TSingleton<UserData>.GetInstance().charId, true);
                }
            }
            else if (TSingleton<BanSelHeroSystem>.GetInstance().IsActive)
            {
                TSingleton<BanSelHeroSystem>.GetInstance().NotifyConfirmHero(TSingleton<UserData>.GetInstance().charId);
            }
        }
        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
