/*
 * Decodes the recruit task configuration into a list of RecruitTaskData. Invoke gives that list to
 * the recruit task manager and then asks the manager to request the current task states. Each
 * record is five ints, an int cast to ButtonJumpType and three strings.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.RecruitTaskSystem;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using selneRo.DataManager.Others;

namespace selneRo.RemoteScript.Struct.PackageAward
{
    class NotifyRecruitTaskConfigRev : IReceriver
    {
        List<RecruitTaskData> mDataList = new List<RecruitTaskData>();

        public NotifyRecruitTaskConfigRev()
        { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Cleared so a reused instance starts from an empty list.
                mDataList.Clear();
                int count = mRev.ReadShort();
                for (int i = 0; i < count; ++i)
                {
                    RecruitTaskData newData = new RecruitTaskData();
                    newData.ID = mRev.ReadInt();
                    newData.taskType = mRev.ReadInt();
                    newData.activityType = mRev.ReadInt();
                    newData.conditionItemID = mRev.ReadInt();
                    newData.conditionCount = mRev.ReadInt();
                    newData.buttonJumpType = (ButtonJumpType)mRev.ReadInt();
                    string taskDes = mRev.ReadBString();
                    // Turns each two-character backslash-n sequence into a real newline. For
                    // example, "a\nb" as sent becomes two lines, "a" and "b".
                    newData.description = taskDes.Replace("\\n", "\n");
                    string strAwardList = mRev.ReadBString();
                    newData.SetAwards(strAwardList.Replace("\\n", "\n"));
                    // The third string is read so the next record starts at the right offset; its
                    // value is not stored on newData.
                    string strAwardList2 = mRev.ReadBString();
                    mDataList.Add(newData);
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
            TSingleton<RecruitTaskSystem>.GetInstance().recruitTaskMgr.UpdateDataList(mDataList);
            // Called after UpdateDataList, so the manager already holds the new list when the
            // state request is made.
            TSingleton<RecruitTaskSystem>.GetInstance().recruitTaskMgr.RequestUpdateTaskState();
        }


        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
