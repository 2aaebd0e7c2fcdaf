/*
 * Handles a notice that a player is in the current team. Read parses the player's fields and
 * records them in GroupInviteDataMgr. It sets that character's invite state to InviteState_In and
 * updates or adds the player's entry in DictInTeamPlayerInfo. Invoke only raises a UI event
 * carrying the character id, so handlers look up the details in that dictionary.
 */
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    public class NotifyInTeamPlayerInfo : AutoIReceriver<NotifyInTeamPlayerInfo>
    {
        private int _charId;
        private int _serverId;
        private int _honor;
        private int _mode;
        private string _name;
        private int _headId;
        private bool _isReady;
        private int _headFrame;
        private int corpsServerId;
        private int corpsIconId;
        private int countryId;

        public NotifyInTeamPlayerInfo()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                _charId = mRev.ReadInt();
                // The server id is a short on the wire, widened to int; the corps server id below
                // is read the same way.
                _serverId = mRev.ReadShort();
                _honor = mRev.ReadInt();
                _mode = mRev.ReadInt();

                _name = mRev.ReadBString();

                _headId = mRev.ReadInt();
                _isReady = mRev.ReadByte() == 1;
                _headFrame = mRev.ReadInt();
                // On the wire, the corps icon id comes before the corps server id.
                corpsIconId = mRev.ReadInt();
                corpsServerId = mRev.ReadShort();
                countryId = mRev.ReadInt();

                // These manager updates run inside Read, before Invoke and within the try, so an
                // exception from them goes through ReadError and makes Read return false.
                var inviteInfo = new DataManager.Friend.GroupInviteDataMgr.InviteFriendStateInfo();
                inviteInfo.friendId = _charId;
                inviteInfo.state = DataManager.Friend.GroupInviteDataMgr.eInviteState.InviteState_In;
                GroupInviteDataMgr.GetInstance().SetInviteFriendState(inviteInfo);

                // For a character id already present, the fields are assigned on the looked-up
                // entry. Otherwise a new entry keyed by that id is added, so each id appears once
                // in the dictionary.
                if (GroupInviteDataMgr.GetInstance().DictInTeamPlayerInfo.ContainsKey(_charId))
                {
                    var info = GroupInviteDataMgr.GetInstance().DictInTeamPlayerInfo[_charId];
                    info.serverId = _serverId;
                    info.honor = _honor;
                    info.mode = _mode;
                    info.name = _name;
                    info.headId = _headId;
                    info.isReady = _isReady;
                    info.headFrame = _headFrame;
                    info.corpsServerID = corpsServerId;
                    info.corpsIconID = corpsIconId;
                    info.countryID = countryId;
                }
                else
                {
                    var info = new DataManager.Friend.GroupInviteDataMgr.InTeamPlayerInfo();
                    info.charId = _charId;
                    info.serverId = _serverId;
                    info.honor = _honor;
                    info.mode = _mode;
                    info.name = _name;
                    info.headId = _headId;
                    info.isReady = _isReady;
                    info.headFrame = _headFrame;
                    info.corpsServerID = corpsServerId;
                    info.corpsIconID = corpsIconId;
                    info.countryID = countryId;
                    GroupInviteDataMgr.GetInstance().DictInTeamPlayerInfo.Add(_charId, info);
                }
            }
            catch (System.Exception exception)
            {
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            // The payload is only the character id; the full data is in DictInTeamPlayerInfo.
            selneRo.GameLogic.UILogic.UILogicManager.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyInTeamPlayerInfo, _charId);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
