/*
 * Builds the single-gem polish request: a short polish type followed by the gem's int instance ID,
 * both supplied through Init.
 */
using System;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend
{
    class ReqPolishInscriptionSend : ISender
    {
        short mPolishType;
        int mInsID;

        public ReqPolishInscriptionSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteShort(mPolishType);
                send.WriteInt(mInsID);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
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
            // datas[0] must be a boxed short and datas[1] a boxed int. Other types throw on
            // unboxing, and fewer than two arguments make Init return false.
            mPolishType = (short)datas[0];
            mInsID = (int)datas[1];
            return true;
        }
    }
}
