/*
 * Sends the hero chosen for a ban as a single short.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
	internal class SelectBanSend : AutoISender<SelectBanSend>, ISender
	{
		private int mBanHeroID;

		public bool Write(BaseStructSend send)
		{
			try
			{
				// The int ID is narrowed to 16 bits, so IDs above 32767 wrap: 40000 is sent as
				// -25536.
				send.WriteShort((short)this.mBanHeroID);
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
			// The item must be a boxed int; any other boxed type fails the unboxing cast.
			this.mBanHeroID = (int)datas[0];
			return true;
		}
	}
}
