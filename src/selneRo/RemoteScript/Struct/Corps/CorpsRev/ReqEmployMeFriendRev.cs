/*
 * Reads one employer record pushed by the server, with no status code in front, and passes it to
 * EmployerFriendMgr when invoked. The field order matches the record read in ReqBecomeEmployerRev
 * and ReqEmployerFriendListRev.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.Project.UIScript;
using UnityEngine;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.Employer;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class ReqEmployMeFriendRev : IReceriver
    {
        private EmployerFriendData employerFriendData;
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // A new object is made on each Read, so an instance handed over by an earlier
                // Invoke is not changed by a later message.
                employerFriendData = new EmployerFriendData();
                employerFriendData.SumId = mRev.ReadInt();
                // Logs the id right after it is read, before the rest of the record is parsed.
                Debug.Log("employer CharID =" + employerFriendData.SumId);
                employerFriendData.SrvId = mRev.ReadShort();
                employerFriendData.HeadId = mRev.ReadInt();
                employerFriendData.HeadFrame = mRev.ReadInt();
                employerFriendData.EndTime = mRev.ReadInt();
                employerFriendData.Name = mRev.ReadBString();
                employerFriendData.Country = mRev.ReadInt();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<EmployerFriendMgr>.GetInstance().OnServerNotifyEmployMeFriend( employerFriendData);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
