/*
 * Request to claim an operator activity award: the activity id from the first Init argument is
 * written as an int.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    class GetOperatorAwardSend : ISender
    {
        //运营活动ID
        private int activityID;
        

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(activityID);
            }
            catch (Exception e)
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

            // Init fails on null or empty input; the element must be a boxed int, or the unboxing
            // throws.
            activityID = (int)datas[0];
            return true;
        }
    }
}
