/*
 * Decodes the server's reply after the player answers a corps invitation, reading a result code
 * and a corps id. Invoke forwards both to the invitation manager and then, for a positive result,
 * shows the error text looked up for that code.
 */
using System;
using selneRo.GameLogic.Others.CorpsSystem;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class DealCorpsInviteRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int result;         // 返回结果 0：成功 小于0操作失败
        int corpsId;
        CorpsDefine.DealRequstType type;      // 处理类型 0：拒绝 1：同意
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                corpsId = mRev.ReadInt();
            }
            catch (Exception ex)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }
        public void Invoke()
        {
            // The manager is notified for every result, before any message is shown.
            CorpsSystem.GetInstance().inviteMgr.OnServerNotifyDealInviteResult(result, corpsId);
            // Zero and negative results show nothing here. A positive code with no ErrorData also
            // yields no message.
            if(result > 0)
            {
                Project.Assets.Scripts.DataManager.Error.ErrorData errData;
                Project.Assets.Scripts.DataManager.Error.ErrorManager.GetInstance().GetData(result, out errData);
                if (errData != null)
                {
                    GameLogic.UILogic.UILogicManager.GetInstance().RaiseUIEvent(GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, errData.ErrorDesc);
                }
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
