/*
 * Reads the daily task definitions from the server and spreads them to the task manager and the
 * server config store, then asks for the tasks' current state. Each entry holds an id, activity
 * type, condition count, award score, a jump type and a description. The descriptions are
 * unescaped for line breaks while they are read.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.DataManager.Others;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.GameLogic.ConfigFile;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.PackageAward
{
    class NotifyEverydayTaskConfigRev : IReceriver
    {

        System.Collections.Generic.List<EverydayTaskData> mDataList = new System.Collections.Generic.List<EverydayTaskData>();
        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Emptied before reading so a new config fully replaces the old list.
                mDataList.Clear();
                // One byte, so at most 255 tasks.
                byte dataCount = mRev.ReadByte();
                for (int i = 0; i < dataCount; ++i)
                {
                    EverydayTaskData data = new EverydayTaskData();
                    data.ID             = mRev.ReadInt();
                    data.activityType   = mRev.ReadInt();
                    data.conditionCount = mRev.ReadInt();
                    data.awardScore     = mRev.ReadInt();
                    // The raw int is cast to ButtonJumpType without a range check.
                    data.buttonJumpType = (ButtonJumpType)mRev.ReadInt();
                    String desc = mRev.ReadBString();
                    // Turns each two-character backslash-n sequence in the text into a real line
                    // break.
                    data.description = desc.Replace("\\n", "\n");
                    mDataList.Add(data);
                }
            }
            catch(Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<PackageSystem>.GetInstance().everydayTaskMgr.UpdateDataList(mDataList);
            
            TSingleton<ServerConfigFileManager>.GetInstance().everydayTaskConfigMgr.UpdateConfigFile(mDataList);

            // Runs last, after both the manager and the config store hold the new list.
            TSingleton<PackageSystem>.GetInstance().everydayTaskMgr.RequestUpdateTaskState();
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
