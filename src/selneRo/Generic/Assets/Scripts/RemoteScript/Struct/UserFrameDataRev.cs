/*
 * Parses the player's owned frame ids from the server and, on Invoke, passes the same list to the
 * shape-frame data and to the ownership manager. Read empties the list first. For each entry it
 * stores the id and reports that frame's valid time to the time-limit manager during parsing.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.Others.MonthCardSystem;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.GameLogic.MasterMission;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct;
using selneRo.DataManager;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    class UserFrameDataRev : selneRo.Project.Assets.Scripts.RemoteScript.AutoIReceriver<UserFrameDataRev>
    {
        List<int> mFrameList = new List<int>();
        public UserFrameDataRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                mFrameList.Clear();
                // The count is a short, and each entry is three ints in this order: frame id,
                // valid time, then one more int that must still be consumed to reach the next
                // entry.
                int _count = mRev.ReadShort();
                for (int i = 0; i < _count; ++i)
                {
                    int frameID = mRev.ReadInt();
                    int validTime = mRev.ReadInt();
                    int buyTime = mRev.ReadInt();
                    mFrameList.Add(frameID);
                    TSingleton<TimeLimitItemMgr>.GetInstance().OnServerNotifyLimitTime(selneRo.Project.Assets.Scripts.DataManager.Stroe.StoreItem.BelongingType.Decoration, frameID, validTime);
                }
            }
            catch (Exception ex)
            {
                // On failure the list may hold the ids of the entries read before the error.
                selneRo.Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // Both receivers get the same list instance, and it stays filled until the next Read
            // clears it.
            TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().ShapeFrameData.OnServerNotifyInitFrameList(mFrameList);
            TSingleton<UserItemOwnStateMgr>.GetInstance().OnServerNotifyInitFrameList(mFrameList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
