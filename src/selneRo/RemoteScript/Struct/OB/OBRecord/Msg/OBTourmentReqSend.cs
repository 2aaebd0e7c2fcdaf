/*
 * Request for the tournament records at one step: Init converts the tournament type to a byte and
 * takes the step time, and Write sends the mode byte followed by the time as a uint.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.OB;

namespace selneRo.RemoteScript.Struct.OB.OBRecord.Msg
{
    class OBTourmentReqSend : AutoISender<OBTourmentReqSend>, ISender
    {
        // print Request data
        private byte mTourmentMode;//1: single 2: Team
        private uint miTime;
        public OBTourmentReqSend() { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(mTourmentMode);
                send.WriteUint(miTime);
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
            // Both arguments are needed; the first must be a boxed eOBTourmentType and the second
            // a boxed uint, or the unboxing casts throw.
            if (null == datas || datas.Length < 2)
            {
                return false;
            }
            OBTourment.eOBTourmentType eTourmentType = (OBTourment.eOBTourmentType)datas[0];
            mTourmentMode = (byte)eTourmentType;
            miTime = (uint)datas[1];
            return true;
        }
    }
}
