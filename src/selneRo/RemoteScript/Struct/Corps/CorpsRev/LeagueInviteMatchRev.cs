/*
 * Handles an invitation to a league match sent on behalf of a corps captain. Read decodes the
 * captain's details, and Invoke compares the captain with the local character. When the player is
 * the captain, the invitation is accepted at once. Otherwise it is stored as an invite entry with
 * its map and team modes, and a UI event is raised. Both paths record the captain as the match
 * leader.
 */
using System;
using selneRo.GameLogic.Others.CorpsSystem;
using selneRo.GameLogic.Others.LeagueSystem;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class LeagueInviteMatchRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int matchId;
        int captainCharId;
        int captainIcon;
        int captainFrame;
        int captainServerId;
        int captainHonor;
        string captainName;
        string corpsName;

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                matchId = mRev.ReadInt();
                captainCharId = mRev.ReadInt();
                captainIcon = mRev.ReadInt();
                captainFrame = mRev.ReadInt();
                captainServerId = mRev.ReadShort();
                captainHonor = mRev.ReadInt();
                captainName = mRev.ReadBString();
                corpsName = mRev.ReadBString();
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
            if (captainCharId == Project.Assets.Scripts.DataManager.UserData.GetInstance().charId)
            {
                LeagueSystem.GetInstance().matchMgr.DealInviteMatch(matchId, true);     // agree self only
                LeagueSystem.GetInstance().matchMgr.SetMatchLeader(matchId, captainCharId);
            }
            else
            {
                Project.Assets.Scripts.DataManager.Friend.MsgInviteDataMgr.MsgInviteData data = new Project.Assets.Scripts.DataManager.Friend.MsgInviteDataMgr.MsgInviteData();
                // The corps id comes from the local corps system, not from the message.
                data._teamID = (int)CorpsSystem.GetInstance().myCorpsID;
                data._honor = captainHonor;
                data._teamnerId = captainCharId;
                data.teamerServerID = captainServerId;
                data._teamnerName = captainName;
                data._teamnerIcon = captainIcon;
                // The match id is stored as the combat type and then cast to RemoteCombatMode to
                // look up the map and team modes.
                data._combatType = matchId;
                data._teamnerHeadFrame = captainFrame;
                Project.Assets.Scripts.DataManager.Combat.CombatMapMode mapMode;
                Project.Assets.Scripts.DataManager.Combat.CombatTeamMode teamMode;
                Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager.GetInstance().GetMapModeAndTeamMode((Project.Assets.Scripts.DataManager.Combat.RemoteCombatMode)data._combatType, out mapMode, out teamMode);
                data.mapMode = mapMode;
                data.teamMode = teamMode;
                Project.Assets.Scripts.DataManager.Friend.MsgInviteDataMgr.GetInstance().AddData(data);
                LeagueSystem.GetInstance().matchMgr.SetMatchLeader(matchId, captainCharId);
                // Raised with a null argument, only after the invite data has been added and the
                // leader set.
                GameLogic.UILogic.UILogicManager.GetInstance().RaiseUIEvent(GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyInviteGroupInfo, null);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
