/*
 * Routes UI requests, named by two strings, to social protocol commands on NetManager.
 * RequestOperation passes the main and the concrete operation to a dispatcher, which handles only
 * the friend request category. Each of the six friend operations maps to one SocketSocialCmd, and
 * the caller's parameter array is passed through unchanged. Strings that match nothing are ignored
 * without any message. The two define classes hold the exact strings that callers must pass.
 */
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript
{
    public class UIMessageRequest
    {
        private UIMessageRequest _instance = null;
        /// <summary>
        /// Lazily creates one UIMessageRequest on first read and reuses it after that; the backing
        /// field belongs to each object, not to the class.
        /// </summary>
        public UIMessageRequest Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UIMessageRequest();
                }
                return _instance;
            }
        }
        public void RequestOperation(string MainOperation, string ConcreteOperation, object[] param)
        {
           _OnUIRequest(MainOperation, ConcreteOperation, param);
        }
        private void _OnUIRequest(string MainOperation, string ConcreteOperation, object[] param)
        {
            // String == compares ordinally and is case-sensitive, so "friendrequest" matches
            // nothing and sends nothing.
            if (MainOperation == UIRequestDefine.FriendRequest)
            {
                _OnFriendRequest(ConcreteOperation, param);
            }
        }
        private void _OnFriendRequest(string operationType, object[] param)
        {
            // Each branch forwards param untouched; for example, SearchPlayer sends
            // SOCIAL_SEARCH_FRIEND with the same array. An operation string not listed here falls
            // through without sending anything.
            if (operationType == UIConcreteFriendRequestDefine.SearchPlayer)
            {
                TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(SocketSocialCmd.SOCIAL_SEARCH_FRIEND, param);
            }
            else if (operationType == UIConcreteFriendRequestDefine.AddFriend)
            {
                TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(SocketSocialCmd.SOCIAL_POST_ADD_FRIEND, param);
            }
            else if (operationType == UIConcreteFriendRequestDefine.DeleteFriend)
            {
                TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(SocketSocialCmd.SOCIAL_POST_DEL_FRIEND, param);
            }
            else if (operationType == UIConcreteFriendRequestDefine.FriendList)
            {
                TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(SocketSocialCmd.SOCIAL_POST_FRIEND_LIST, param);
            }
            else if (operationType == UIConcreteFriendRequestDefine.ApplyList)
            {
                TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(SocketSocialCmd.SOCIAL_POST_PROPOSER_LIST, param);
            }
            else if (operationType == UIConcreteFriendRequestDefine.AcknowledgeApply)
            {
                TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(SocketSocialCmd.SOCIAL_POST_REP_AGREE, param);
            }
        }
    }
    /// <summary>
    /// Main operation names that RequestOperation accepts.
    /// </summary>
    public class UIRequestDefine
    {
        public const string FriendRequest = "FriendRequest";
    }
    /// <summary>
    /// Concrete friend operation names; each one has its own branch in _OnFriendRequest.
    /// </summary>
    public class UIConcreteFriendRequestDefine
    {
        public const string SearchPlayer = "SearchPlayer";
        public const string AddFriend = "AddFriend";
        public const string DeleteFriend = "DeleteFriend";
        public const string FriendList = "FriendList";
        public const string ApplyList = "ApplyList";
        public const string AcknowledgeApply = "AcknowledgeApply";
    }
}
