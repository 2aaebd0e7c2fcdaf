/*
 * Decodes the outcome of accepting or refusing a request to join the corps. All three fields are
 * read whatever the result. For a non-zero result, Invoke first shows the error text for the code,
 * and it then hands the outcome to the corps system in every case.
 */
using System;
using selneRo.GameLogic.Others.CorpsSystem;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class DealCorpsApplyRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int result;         // 返回结果 0：成功 小于0操作失败
        int charId;         // 处理申请者charId
        CorpsDefine.DealRequstType type;      // 处理类型 0：拒绝 1：同意
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                charId = mRev.ReadInt();
                type = (CorpsDefine.DealRequstType)mRev.ReadByte();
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
            // The message is shown in addition to the corps system call below, not instead of it,
            // so that handler also receives failed results along with the applicant id and
            // decision type.
            if (result != 0)
            {
                Project.Assets.Scripts.DataManager.Error.ErrorData errData;
                Project.Assets.Scripts.DataManager.Error.ErrorManager.GetInstance().GetData(result, out errData);
                if (errData != null)
                {
                    GameLogic.UILogic.UILogicManager.GetInstance().RaiseUIEvent(GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, errData.ErrorDesc);
                }
            }
            CorpsSystem.GetInstance().OnServerNotifyDealApplyResult(result, charId, type);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
