/*
 * Maps a FriendStatus to its UI text through fixed string table ids.
 */
using selneRo.Project.Assets.Scripts.DataManager.Friend;

namespace selneRo.Project.Helper
{
    /// <summary>
    /// The display text of enum values, taken from the UI string table.
    /// </summary>
    public static class EnumToStringHelper
    {
        /// <summary>
        /// Keys into the string table read by UIHelper.getString, one per status text.
        /// </summary>
        private const int FRIEND_STATUS_SPARE = 6001;
        private const int FRIEND_STATUS_IN_GAME = 6002;
        private const int FRIEND_STATUS_LEAVE = 6003;
        private const int FRIEND_STATUS_OFFLINE = 6004;

        public static string FriendStatusToString(FriendStatus status)
        {
            switch (status)
            {
                case FriendStatus.Spare:
                    return UIHelper.getString(FRIEND_STATUS_SPARE);
                case FriendStatus.InGame:
                    return UIHelper.getString(FRIEND_STATUS_IN_GAME);
                case FriendStatus.Leave:
                    return UIHelper.getString(FRIEND_STATUS_LEAVE);
                // Offline and any other value, including a number no member names, get the offline
                // text.
                default:
                    return UIHelper.getString(FRIEND_STATUS_OFFLINE);
            }
        }
    }
}
