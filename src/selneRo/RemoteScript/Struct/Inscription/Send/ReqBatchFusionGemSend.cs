/*
 * Builds the batch fusion request, whose only field is a short target level set through Init.
 */
using System;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Inscription.Send
{
    class ReqBatchFusionGemSend : ISender
    {
        short goalLevel;
        public ReqBatchFusionGemSend()
        {

        }
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteShort(goalLevel);
            }
            catch (Exception error)
            {
                ConnectProtocoolHelper.WriteError(this, error);
                return false;
            }
            return true;
        }

        public bool ShouldSend(params object[] datas)
        {
            return true;
        }

        public bool Init(params object[] datas)
        {
            if (datas == null || datas.Length < 1)
            {
                return false;
            }
            // datas[0] must be a boxed short; a boxed int throws on unboxing. A null or empty
            // argument list makes Init return false.
            goalLevel = (short)datas[0];
            return true;
        }


    }
}
