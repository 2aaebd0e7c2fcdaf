/*
 * Reads a single int review result and forwards it, boxed, as the argument of the
 * CorpsLeagueCheckResult UI event. The class implements IReceriver directly rather than through
 * AutoIReceriver.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    /// <summary>
    /// 审核国家状态
    /// </summary>
    internal class CheckingLeagueRev : IReceriver
    {
        private Int32 checkResult;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // 审核结果
                checkResult = mRev.ReadInt();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
            }

            return true;
        }

        public void Invoke()
        {
            UILogicManager.GetInstance( ).RaiseUIEvent( selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_Notify_CorpsLeagueCheckResult, checkResult );
        }

        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
