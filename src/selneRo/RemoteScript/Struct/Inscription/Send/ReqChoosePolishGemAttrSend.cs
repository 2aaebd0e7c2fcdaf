/*
 * Builds the request that picks a polish attribute; its only field is a one-byte index from Init.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Inscription.Send
{
    class ReqChoosePolishGemAttrSend : ISender
    {
        byte mChooseIndex;
        public ReqChoosePolishGemAttrSend()
        {

        }
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(mChooseIndex);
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
            // Must be a boxed byte. The wire field is a single byte, so only indexes 0 to 255 can
            // be sent.
            mChooseIndex = (byte)datas[0];
            return true;
        }
    }
}
