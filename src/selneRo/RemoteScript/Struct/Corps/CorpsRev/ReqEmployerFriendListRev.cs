/*
 * Reads a length-prefixed list of employer records and hands the whole list to EmployerFriendMgr.
 * The list field is reused across messages: Read clears it first, and Invoke passes that same List
 * instance. A receiver that keeps the reference will therefore see it cleared and refilled by the
 * next message.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.UIScript;
using xGameUtility;
using selneRo.GameLogic.Employer;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class ReqEmployerFriendListRev : IReceriver
    {
        private List<EmployerFriendData> employerFriendList = new List<EmployerFriendData>();
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Clearing first keeps records from a previous message out of this one. If reading
                // throws partway, the list keeps only the records parsed before the failure.
                employerFriendList.Clear();
                int listCount = mRev.ReadShort();
                for (int i = 0; i < listCount; i++)
                {
                    EmployerFriendData employerFriendData = new EmployerFriendData();
                    employerFriendData.SumId = mRev.ReadInt();
                    employerFriendData.SrvId = mRev.ReadShort();
                    employerFriendData.HeadId = mRev.ReadInt();
                    employerFriendData.HeadFrame = mRev.ReadInt();
                    employerFriendData.EndTime = mRev.ReadInt();
                    employerFriendData.Name = mRev.ReadBString();
                    employerFriendData.Country = mRev.ReadInt();
                    employerFriendList.Add(employerFriendData);
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<EmployerFriendMgr>.GetInstance().OnServerNotifyEmployerFriendList(employerFriendList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
