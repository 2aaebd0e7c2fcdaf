/*
 * Sends a recruit task award claim whose body is the task id from Init, written as a single int.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    class GetRecruitTaskAwardSend : ISender
    {
        private int taskID = 0;

        public GetRecruitTaskAwardSend()
        { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(taskID);
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);

                return false;
            }

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            if (null == datas || datas.Length < 1)
            {
                return false;
            }
            
            // Needs at least one argument, boxed as an int. With null or empty input, Init returns
            // false and the id stays at its prior value.
            taskID = (int)datas[0];
            return true;
        }
    }
}
