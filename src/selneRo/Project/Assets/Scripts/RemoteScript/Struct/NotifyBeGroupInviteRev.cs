/*
 * Handles an incoming team invitation. Read decodes the inviter's team and profile fields and
 * turns the combat type into map and team modes through CombatDataRemoteManager. It then stores
 * everything as one MsgInviteData entry in MsgInviteDataMgr, so the data is kept during Read and
 * not in Invoke. Invoke only tells the UI that invite info changed, without a payload, so
 * listeners have to read MsgInviteDataMgr themselves.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    using System;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.DataManager.Friend;
    using xGameUtility;

    public class NotifyBeGroupInviteRev : IReceriver
    {
        private int _teamID;
        private int _honor;
        private int _teamnerId;
        private int _teamnerLv;
        private string _teamnerName;
        private int _teamnerIcon;
        private int _teamnerHeadFrame;
        private int _combatType;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Wire order: team id, honor, inviter id, level, name, icon, combat type, head
                // frame.
                _teamID = mRev.ReadInt();
                _honor = mRev.ReadInt();
                _teamnerId = mRev.ReadInt();
                _teamnerLv = mRev.ReadInt();
                _teamnerName = mRev.ReadBString();
                _teamnerIcon = mRev.ReadInt();
                // The combat type comes before the head frame on the wire, unlike the order of the
                // field declarations.
                _combatType = mRev.ReadInt();
                _teamnerHeadFrame = mRev.ReadInt();
                MsgInviteDataMgr.MsgInviteData data = new MsgInviteDataMgr.MsgInviteData()
                {
                    _teamID = _teamID,
                    _honor = _honor,
                    _teamnerId = _teamnerId,
                    _teamnerLv = _teamnerLv,
                    _teamnerName = _teamnerName,
                    _teamnerIcon = _teamnerIcon,
                    _combatType = _combatType,
                   _teamnerHeadFrame = _teamnerHeadFrame,
                };
				CombatMapMode mapMode;
				CombatTeamMode teamMode;
				// The raw int is cast to RemoteCombatMode, and the manager fills both out
				// parameters used below.
				TSingleton<CombatDataRemoteManager>.GetInstance().GetMapModeAndTeamMode((RemoteCombatMode)data._combatType, out mapMode, out teamMode);
				data.mapMode = mapMode;
				data.teamMode = teamMode;

                // AddData runs only after every read has succeeded, so a broken message adds no
                // half-filled invite.
                TSingleton<MsgInviteDataMgr>.GetInstance().AddData(data);
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // The payload is null; the invite itself is already stored in MsgInviteDataMgr.
            TSingleton<selneRo.GameLogic.UILogic.UILogicManager>.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyInviteGroupInfo, null);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
