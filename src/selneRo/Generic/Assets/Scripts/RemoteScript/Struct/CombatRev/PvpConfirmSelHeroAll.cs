/*
 * Handles the server notice that all players have confirmed their heroes, carrying the remaining
 * countdown. The UI event is raised first in every case. Then the countdown goes to
 * SelectHeroSystem if it is active, or else to BanSelHeroSystem.
 */
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.GameHallLogic.SelectHero;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpConfirmSelHeroAll : AutoIReceriver<PvpConfirmSelHeroAll>
    {
        private int _time;//已经选择选英雄倒计时
        public bool Read(BaseStructRev mRev)
        {
            _time = mRev.ReadInt();
            return true;
        }

        public void Invoke()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyConfirmSelHeroAllResult, _time);
            if (TSingleton<SelectHeroSystem>.GetInstance().IsActive)
            {
                // The countdown is applied before the two all-confirm notifications.
                TSingleton<SelectHeroSystem>.GetInstance().TimeMgr.OnServerNotifyLastCountTime(_time);
                TSingleton<SelectHeroSystem>.GetInstance().TimeMgr.OnServerNotifyPvpAllConfirm();
                TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.OnServerNotifyPvpAllConfirm();
            }
            else if (TSingleton<BanSelHeroSystem>.GetInstance().IsActive)
            {
                // Each entry that is a BanPlayerInfo with a SelectHeroID above 0 is confirmed
                // individually before the all-confirm call. Entries of other types, or with a hero
                // id of 0 or less, are skipped.
                foreach (object item in TSingleton<BanSelHeroModel>.GetInstance().GetSelectInfo())
                {
                    BanPlayerInfo info = item as BanPlayerInfo;
                    if (info != null && info.SelectHeroID > 0)
                    {
                        TSingleton<BanSelHeroSystem>.GetInstance().NotifyConfirmHero(info.PlayerCharID);
                    }
                }
                TSingleton<BanSelHeroSystem>.GetInstance().NotifyPvpAllConfirmHero();
                TSingleton<BanSelHeroModel>.GetInstance().UpdateFinalCountdownTime(_time);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
