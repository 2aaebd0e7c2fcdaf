/*
 * Carries a single byte that answers a capitulation prompt. Init takes it from the first array
 * element, and Write sends it as one byte.
 */
using System;

using selneRo.Project.Assets.Scripts.RemoteScript;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class CapitulateChoiceSend : ISender
    {
        byte choiceResult;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(choiceResult);
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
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
            if (datas == null || datas.Length < 1)
            {
                return false;
            }
            // The element must be boxed as a byte; a boxed int here throws InvalidCastException on
            // unboxing.
            choiceResult = (byte)datas[0];
            return true;
        }

        #endregion
    }


}
