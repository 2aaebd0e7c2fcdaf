/*
 * Read takes two bytes, a text index and a colour index, and converts them with
 * CommonBattleTipsRev.BattleTipsText and BattleTipsColor. Invoke raises the common battle tips UI
 * event with the result.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

using selneRo.GameLogic.UILogic;

namespace selneRo.RemoteScript.Struct.CombatRev
{ 
    /// <summary>
    /// 服务器通知显示重要tips
    /// </summary>
    class BattleTipsClientRev : IReceriver
    {
        private CommonBattleTipsParam tips;

        public BattleTipsClientRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // A new parameter object is created on each Read, so the object raised for one
                // message is not altered when the next one is decoded.
                tips = new CommonBattleTipsParam();

                tips.content = CommonBattleTipsRev.BattleTipsText(mRev.ReadByte());
                tips.color = CommonBattleTipsRev.BattleTipsColor(mRev.ReadByte());
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }

            return true;

        }

        public void Invoke()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyCommonBattleTips, tips);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
