/*
 * Sends a ban confirmation that carries a single hero ID, narrowed to a short on the wire.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    class ConfirmBanSend : AutoISender<ConfirmBanSend>, ISender
    {
        int mConfirmBanHeroID;





        public ConfirmBanSend()		{				}

		public bool Write(BaseStructSend send)
		{
			try
			{
                // The cast keeps only the low 16 bits. For example, 70000 is sent as 4464 (70000 −
                // 65536).
                send.WriteShort((short)mConfirmBanHeroID);
                
                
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
            if (datas == null || datas.Length < 1)
            {
                return false;
            }
            // datas[0] must be a boxed int, and a null or empty array is rejected above.
            mConfirmBanHeroID = (int)datas[0];
            return true;
        }
    }
}
