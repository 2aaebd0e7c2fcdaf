/*
 * Decodes one corps' base information, and Invoke routes the outcome down one of three paths. A
 * zero result forwards the decoded corps. A code equal to the corps system's
 * MyCorpsNoExistErrorCode for the player's own corps is handled as a disband. Any other code is
 * shown as an error message. The corps record is read only on a zero result, and its layout is a
 * rank list entry followed by two league fields.
 */
using System;
using selneRo.GameLogic.Others.CorpsSystem;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class GetCorpsBaseInfoRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int result;
        CorpsInfo corps;
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                if (result == 0)
                {
                    // A new CorpsInfo is created on each successful read, so an object handed out
                    // earlier is not changed by later reads.
                    corps = new CorpsInfo();
                    corps.corpsID = mRev.ReadInt();
                    corps.iconID = mRev.ReadInt();
                    corps.name = mRev.ReadBString();
                    corps.description = mRev.ReadBString();
                    corps.type = (CorpsDefine.CorpsType)mRev.ReadByte();
                    corps.minHonor = mRev.ReadInt();
                    corps.level = mRev.ReadByte();
                    corps.teamScore = mRev.ReadInt();
                    corps.memberNum = mRev.ReadByte();
                    corps.maxMemberNum = mRev.ReadByte();
                    corps.cocaptainNum = mRev.ReadByte();
                    corps.maxCocaptainNum = mRev.ReadByte();
                    corps.serverID = mRev.ReadShort();
                    corps.rank = mRev.ReadInt();
                    corps.BJName = mRev.ReadBString();
                    corps.publishLeageuID = mRev.ReadInt();
                    corps.publisheLeagueEndTime = mRev.ReadInt();
                }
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
            if (result == 0)
            {
                CorpsSystem.GetInstance().OnServerNotifyCorpsBaseInfo(corps);
            }
            else if (corps != null && CorpsSystem.GetInstance().myCorpsID > 0
                    && corps.corpsID == CorpsSystem.GetInstance().myCorpsID && result == CorpsSystem.GetInstance().MyCorpsNoExistErrorCode)      // 军团已解散
            {
                // A captain gets the same handling as a successful disband request of their own,
                // while any other member is told that the corps was disbanded.
                if (CorpsSystem.GetInstance().myStatus == CorpsDefine.MemberStatus.Captain)
                {
                    CorpsSystem.GetInstance().OnServerNotifyDisbandCorpsResult(0);
                }
                else
                {
                    CorpsSystem.GetInstance().OnServerNotifyCorpsDisband(corps.corpsID);
                }
            }
            else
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
