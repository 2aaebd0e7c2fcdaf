/*
 * Receives the result of a recruit task award claim as two ints, the result and then the task id.
 * Both are forwarded unchanged to the recruit task manager.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.RecruitTaskSystem;
using selneRo.GameLogic.UILogic;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    class GetRecruitTaskAwardRev : IReceriver
    {
        int result = 0;
        int taskID = 0;

        public GetRecruitTaskAwardRev()
        { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                taskID = mRev.ReadInt();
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
            // Both zero and non-zero results go to the manager together with the task id. This
            // class does no branching on the code.
            TSingleton<RecruitTaskSystem>.GetInstance().recruitTaskMgr.OnServerNotifyGetAwardResult(result, taskID);
        }


        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
