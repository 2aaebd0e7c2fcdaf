/*
 * Parses the server's reply to a request to become an employer and routes it. A zero status is
 * followed by one employer record, which Invoke hands to EmployerFriendMgr; any other status is
 * shown as an error message. Read must run before Invoke, because Invoke acts on the status and
 * record that Read stored in the fields.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.UIScript;
using xGameUtility;
using selneRo.GameLogic.Employer;
using selneRo.GameLogic.UILogic;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class ReqBecomeEmployerRev : IReceriver
    {
        private EmployerFriendData employerFriendData;
        private int isSuccess;
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                isSuccess = mRev.ReadInt();
                // Only a zero status carries the record. For any other code nothing more is read,
                // so employerFriendData keeps whatever an earlier Read left in it.
                if (isSuccess == 0)
                {
                    employerFriendData = new EmployerFriendData();
                    employerFriendData.SumId = mRev.ReadInt();
                    employerFriendData.SrvId = mRev.ReadShort();
                    employerFriendData.HeadId = mRev.ReadInt();
                    employerFriendData.HeadFrame = mRev.ReadInt();
                    employerFriendData.EndTime = mRev.ReadInt();
                    employerFriendData.Name = mRev.ReadBString();
                    employerFriendData.Country = mRev.ReadInt();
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
            if (isSuccess == 0)
                TSingleton<EmployerFriendMgr>.GetInstance().OnServerNotifyReqBecomeEmolyer(isSuccess,employerFriendData);
            else
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(isSuccess);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
