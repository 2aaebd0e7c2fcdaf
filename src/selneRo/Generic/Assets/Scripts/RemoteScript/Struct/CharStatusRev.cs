/*
 * Receives the player's character status as one int, writes it into the UserData singleton, and
 * then broadcasts it with the player-state UI event. The value is stored before the event is
 * raised, so handlers that read UserData already see the new status.
 */
using System;

using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct 
{
    class CharStatusRev : AutoIReceriver<CharStatusRev>
    {
       //通知更新玩家状态(指位掩码)
        public int mStatus;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mStatus = mRev.ReadInt();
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
            TSingleton<UserData>.GetInstance().char_status = mStatus;

            // The mask itself is the event argument, so listeners do not have to read it back from
            // UserData.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyPlayerState, mStatus);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
