/*
 * Receives the player's skin list from the server. Read clears the list, reads a short count, then
 * an id and an end time per skin, forwarding each end time to the time-limit manager as it goes.
 * Invoke hands the collected ids to the user data and to the ownership-state manager.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using xGameUtility;
using selneRo.GameLogic.Store;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    class UpdateUserSkinRev : AutoIReceriver<UpdateUserSkinRev>
    {
        List<int> mSkinList = new List<int>();

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Clearing first keeps ids from the previous message out of this one.
                mSkinList.Clear();//重置列表，防止内存溢出

                int len = mRev.ReadShort();

                // A zero or negative count makes Read return false with the list left empty and
                // without calling the error helper.
                if (len <= 0)
                {
                    return false;
                }

                for (int i = 0; i < len; ++i)
                {
                    // Each entry is two ints, id then end time; reading them in another order
                    // would shift every later entry.
                    int id  = mRev.ReadInt();

                    mSkinList.Add(id);

                    int end = mRev.ReadInt();

                    // Time limits are applied here in Read, one call per skin, before Invoke
                    // dispatches the id list.
                    xGameUtility.TSingleton<TimeLimitItemMgr>.GetInstance().OnServerNotifyLimitTime(StoreItem.BelongingType.Skin, id, end);
                }
            }
            catch (System.Exception ex)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            UserData.GetInstance().OnServerNotifyUpdateSkin(mSkinList);
            UserItemOwnStateMgr.GetInstance().OnServerNotifyUpdateSkin(mSkinList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
