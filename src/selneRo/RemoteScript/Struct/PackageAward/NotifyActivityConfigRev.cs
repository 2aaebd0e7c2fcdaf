/*
 * Receives the full list of operator activities and applies it. Read parses a byte-counted run of
 * activity records into mDataList. Invoke gives that list to the operator activity manager and the
 * activity config manager, then asks for fresh activity states. The fields must be read in the
 * exact order the server writes them.
 */
using System;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.GameLogic.ConfigFile;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.DataManager.Others;
using System.Collections.Generic;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.PackageAward
{
    class NotifyActivityConfigRev : IReceriver
    {
        private List<OperatorActivityData> mDataList = new List<OperatorActivityData>();
        private List<EverydayTaskData> mTaskDataList = new List<EverydayTaskData>();

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The list is cleared first so a reused instance keeps no activities from an
                // earlier message; the byte count limits a message to at most 255 records.
                mDataList.Clear();

                byte activityCount = mRev.ReadByte();

                for (int i = 0; i < activityCount; ++i)
                {
                    OperatorActivityData activityData = new OperatorActivityData();

                    activityData.ID = mRev.ReadInt();
                    activityData.activityPage = mRev.ReadShort();
                    activityData.strBeginTime = mRev.ReadBString();
                    activityData.strEndTime = mRev.ReadBString();
                    activityData.strShowBeginTime = mRev.ReadBString();
                    activityData.strShowEndTime = mRev.ReadBString();
                    activityData.activityType = mRev.ReadShort();
                    activityData.conditionItemID = mRev.ReadInt();
                    activityData.conditionCount = mRev.ReadShort();
                    activityData.buttonJumpType = (ButtonJumpType)mRev.ReadInt();
                    // The award string is passed to SetAwards for parsing rather than stored raw.
                    activityData.SetAwards(mRev.ReadBString());

                    //escape
                    string description = mRev.ReadBString();
                    // Turns each two-character backslash-n sequence from the server into a real
                    // newline, so a text sent as a\nb shows as two lines.
                    activityData.description = description.Replace("\\n", "\n");
                    string intro = mRev.ReadBString();
                    activityData.intro = intro.Replace("\\n", "\n");

                    activityData.mainTitle = mRev.ReadBString();
                    activityData.version = mRev.ReadInt();
                    activityData.sort = mRev.ReadByte();
                    activityData.tag = mRev.ReadByte();

                    mDataList.Add(activityData);
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<PackageSystem>.GetInstance().operatorActivityMgr.UpdateDataList(mDataList);
            TSingleton<ServerConfigFileManager>.GetInstance().activityConfigMgr.UpdateConfigFile(mDataList);
            // The state request comes last, after both managers already hold the new list.
            TSingleton<PackageSystem>.GetInstance().operatorActivityMgr.RequestUpdateActivityState();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
