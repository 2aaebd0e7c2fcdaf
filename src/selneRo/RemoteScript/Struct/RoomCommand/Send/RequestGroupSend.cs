/*
 * Builds the client's outgoing team requests: leave the group, leave team matchmaking, invite a
 * friend, kick a member, get ready, start matchmaking and answer an invite. Each sender stores its
 * arguments from the object array in Init and writes them in Write. Senders without fields write
 * nothing. ShouldSend returns true for every sender.
 */
using System;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;


namespace selneRo.RemoteScript.Struct.RoomCommand.Send
{
    /// <summary>
    /// Lists ISender explicitly alongside AutoISender; the request has no payload.
    /// </summary>
    internal class RequestExitGroupSend : Project.Assets.Scripts.RemoteScript.AutoISender<RequestExitGroupSend>, Project.Assets.Scripts.RemoteScript.ISender
    {
        public RequestExitGroupSend()
        {
        }

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }
    }
    /// <summary>
    /// 请求退出组队匹配
    /// </summary>
    public class RequestGroupExitMatch : Project.Assets.Scripts.RemoteScript.AutoISender<RequestGroupExitMatch>
    {
        public RequestGroupExitMatch()
        {
        }


        /// <summary>
        /// No payload.
        /// </summary>
        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }
    }

    /// <summary>
    /// Implements ISender directly instead of deriving from AutoISender, unlike the other senders
    /// here.
    /// </summary>
    internal class RequestGroupInviteSend : Project.Assets.Scripts.RemoteScript.ISender
    {
        private int _friendID;
        private int _combatType;
        private int _serverId;

        public RequestGroupInviteSend()
        {
        }

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
                // Three ints in the order friend id, combat type, server id.
                send.WriteInt(_friendID);
                send.WriteInt(_combatType);
                send.WriteInt(_serverId);
            }
            catch (System.Exception exception)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.WriteError(this, exception);
                return false;
            }

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // A null or short argument array is rejected before any field changes.
            if (datas == null || datas.Length < 3)
            {
                return false;
            }

            // Each value must be a boxed int; any other boxed numeric type makes Init throw
            // InvalidCastException.
            _friendID = (int)datas[0];
            _combatType = (int)datas[1];
            _serverId = (int)datas[2];
            return true;
        }
    }

    internal class RequestGroupKickSend : Project.Assets.Scripts.RemoteScript.AutoISender<RequestGroupKickSend>
    {
        private int _kickId;

        public RequestGroupKickSend()
        {
        }

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            // There is no try block here, so an exception from the write leaves Write instead of
            // going through WriteError.
            send.WriteInt(_kickId);
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // With no arguments, the id keeps its previous value (0 on a new instance) and Init
            // still returns true.
            if (datas.Length > 0)
            {
                _kickId = (int)datas[0];
            }
            return true;
        }
    }

    internal class RequestGroupReadySend : Project.Assets.Scripts.RemoteScript.AutoISender<RequestGroupReadySend>
    {
        private int _teamId;

        public RequestGroupReadySend()
        {
        }

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            // The team id as one int, taken from the first Init argument.
            send.WriteInt(_teamId);
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            _teamId = (int)datas[0];
            return true;
        }
    }
    /// <summary>
    /// 请求组队开始匹配
    /// </summary>
    internal class RequestGroupStartSend : Project.Assets.Scripts.RemoteScript.AutoISender<RequestGroupStartSend>
    {
        public RequestGroupStartSend()
        {
        }

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            // No payload.
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }
    }
    /// <summary>
    /// 响应邀请
    /// </summary>
    public class RequestResponseInviteSend : Project.Assets.Scripts.RemoteScript.AutoISender<RequestResponseInviteSend>
    {
        /// <summary>
        /// Pairs a team id with an agree flag, the same two values that Init reads.
        /// </summary>
        public struct ResponseInviteData
        {
            public int teamId;
            public int isAgree;
        }

        private int _teamID;
        private int _isAgree;

        public RequestResponseInviteSend()
        {
        }

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
                send.WriteInt(_teamID);
                // Narrowed to one byte: 1 writes 1 and 0 writes 0. In the default unchecked
                // context, larger values keep only their low 8 bits, so 256 writes 0.
                byte temp = (byte)_isAgree;
                send.WriteByte(temp);
            }
            catch (System.Exception exception)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.WriteError(this, exception);
                return false;
            }

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // Both the team id and the agree flag are required.
            if (datas.Length < 2)
            {
                return false;
            }

            _teamID = (int)datas[0];
            _isAgree = (int)datas[1];
            return true;
        }
    }
}
