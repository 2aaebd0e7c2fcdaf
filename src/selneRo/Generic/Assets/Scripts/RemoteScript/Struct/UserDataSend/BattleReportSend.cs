/*
 * Sends a character id as an int followed by a reason code as a short, both taken from Init.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class BattleReportSend : ISender
    {
        private Int32 charId;
        private Int16 reasonType;
		
		public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(charId);
                send.WriteShort(reasonType);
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
            // A null array or fewer than two entries rejects the message before any field changes.
            if (datas == null || datas.Length < 2)
            {
                return false;
            }

            this.charId = (Int32)datas[0];
            // Unboxing needs an exact boxed Int16 here; a boxed int such as 5 throws
            // InvalidCastException.
            this.reasonType = (Int16)datas[1];

            return true;
        }
    }
}
