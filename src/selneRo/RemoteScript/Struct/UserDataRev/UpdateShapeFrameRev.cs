/*
 * Receives the player's decoration frame list. Read clears the list, reads a short count, then an
 * id and a time-limit end per frame, passing each end to the time-limit manager. Invoke gives the
 * ids to the frame data and to the ownership-state manager.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using xGameUtility;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.RemoteScript.Struct.UserDataRev
{
    // 更新装饰品
    class UpdateShapeFrameRev : AutoIReceriver<UpdateShapeFrameRev>
    {
        List<int> mFrameList = new List<int>();

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Clearing first keeps frames from the previous message out of this one.
                mFrameList.Clear();//重置列表，防止内存溢出

                // Unlike the skin and weapon messages, a count of 0 is accepted here: the loop
                // reads nothing and Invoke forwards an empty list.
                int len = mRev.ReadShort();

                for (int i = 0; i < len; ++i)
                {
                    // Wire order per frame is id then end, as in the skin and weapon messages.
                    int id              = mRev.ReadInt();
                    int timeLimitEnd    = mRev.ReadInt();

                    mFrameList.Add(id);

                    // Limits are applied during Read, before Invoke dispatches the ids.
                    xGameUtility.TSingleton<TimeLimitItemMgr>.GetInstance().OnServerNotifyLimitTime(StoreItem.BelongingType.Decoration, id, timeLimitEnd);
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
            UserData.GetInstance().ShapeFrameData.OnServerNotifyAddFrame(this.mFrameList);
            UserItemOwnStateMgr.GetInstance().OnServerNotifyAddFrame(this.mFrameList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
