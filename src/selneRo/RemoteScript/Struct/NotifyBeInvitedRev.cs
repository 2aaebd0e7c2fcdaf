/*
 * Parses an invitation from a friend and stores it in MsgInviteDataMgr during Read. Invoke only
 * raises the invite UI event with a null payload, so UI code has to fetch the stored data from
 * MsgInviteDataMgr. Before the record is stored, its combat type byte is resolved through
 * CombatDataRemoteManager into separate map and team modes.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// 好友邀请自己入队的消息
    /// </summary>
    class NotifyBeInvitedRev : AutoIReceriver<NotifyBeInvitedRev>, IReceriver
    {
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                // Each message produces a new record, which is added to the manager rather than
                // replacing a field here.
                MsgInviteDataMgr.MsgInviteData data = new MsgInviteDataMgr.MsgInviteData();
                data._teamID = mRev.ReadInt();
                data._honor = mRev.ReadInt();

                data._teamnerId = mRev.ReadInt();
                data._teamnerName = mRev.ReadBString();
                data._teamnerIcon = mRev.ReadInt();
                data._combatType = mRev.ReadByte();
                data._teamnerHeadFrame = mRev.ReadInt();
                data._roomPassword = mRev.ReadBString();

                CombatMapMode mapMode;
                CombatTeamMode teamMode;
                // The raw byte is cast to RemoteCombatMode and split into the map mode and team
                // mode. Both are kept on the record next to the raw value.
                TSingleton<CombatDataRemoteManager>.GetInstance().GetMapModeAndTeamMode((RemoteCombatMode)data._combatType, out mapMode, out teamMode);
                data.mapMode = mapMode;
                data.teamMode = teamMode;

                TSingleton<MsgInviteDataMgr>.GetInstance().AddData(data);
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
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyInviteGroupInfo, null);
        }

        public bool ShouldInvoke() { return true; }
    }
}
