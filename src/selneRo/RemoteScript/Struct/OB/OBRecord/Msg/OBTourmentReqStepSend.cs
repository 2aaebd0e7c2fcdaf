/*
 * Request for the step list of one tournament type, sent as a single byte.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.OB;

namespace selneRo.RemoteScript.Struct.OB.OBRecord.Msg
{
    class OBTourmentReqStepSend : AutoISender<OBTourmentReqStepSend>, ISender
    {
        //void Data layout
        private byte mTourmentMode;//1: single 2: Team
        public OBTourmentReqStepSend() { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(mTourmentMode);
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
            // The first argument must be a boxed eOBTourmentType, or the cast throws; it is then
            // narrowed to a byte for the wire.
            OBTourment.eOBTourmentType type = (OBTourment.eOBTourmentType)datas[0];
            mTourmentMode = (byte)type;
            return true;
        }
    }
}
