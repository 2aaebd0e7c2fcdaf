using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Friend;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// One friend row of the team-up invite list; GroupInvitePanel fills it through the
    /// "UpdateItem" message and reads the friend from it when the row is clicked.
    /// </summary>
    public class GroupInviteItem : MonoBehaviour
    {
        private int mFriendID;

        public int FriendID
        {
            get { return mFriendID; }
        }

        void UpdateItem(FriendData data)
        {
            if (data == null)
            {
                return;
            }
            mFriendID = data.CharID;

            Transform name = transform.Find("Name");
            UILabel lbName = name != null ? name.GetComponent<UILabel>() : null;
            if (lbName != null)
            {
                lbName.text = data.FriendName;
            }
        }
    }
}
