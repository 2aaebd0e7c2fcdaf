/*
 * Reads progress for each recruit task and applies each entry to the recruit task manager during
 * Read, one record at a time. Invoke does nothing.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.RecruitTaskSystem;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.DataManager.Others;

namespace selneRo.RemoteScript.Struct.PackageAward
{
    class NotifyRecruitTaskStateRev : IReceriver
    {
        List<EverydayTaskData> mDataList = new List<EverydayTaskData>();

        public NotifyRecruitTaskStateRev()
        { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // A short count, then for each record an int task id, an int progress value and a
                // byte cast to OperatorActivityState.
                int count = mRev.ReadShort();
                for (int i = 0; i < count; ++i)
                {
                    int taskID = mRev.ReadInt();
                    int progress = mRev.ReadInt();
                    OperatorActivityState state = (OperatorActivityState)mRev.ReadByte();

                    // Updates are applied as each record is read, so a read failure part way
                    // through leaves the earlier tasks already updated.
                    TSingleton<RecruitTaskSystem>.GetInstance().recruitTaskMgr.OnServerNotifyUpdateTaskState(taskID, progress, state);
                }
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);

                return false;
            }

            return true;
        }

        public void Invoke()
        {
        }


        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
