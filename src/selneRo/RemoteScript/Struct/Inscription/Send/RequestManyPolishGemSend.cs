/*
 * Builds the multi-polish request: a cost type byte followed by the gem's int instance ID.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Inscription.Send
{
    class RequestManyPolishGemSend : ISender
    {
        byte costType;
        int insGemId;
        public RequestManyPolishGemSend()
        {

        }
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(costType);
                send.WriteInt(insGemId);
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
            if (datas == null || datas.Length < 2)
            {
                return false;
            }
            // datas[0] must be a boxed byte and datas[1] a boxed int. The order here matches the
            // order in which Write sends them.
            costType = (byte)datas[0];
            insGemId = (int)datas[1];
            return true;
        }
    }
}
