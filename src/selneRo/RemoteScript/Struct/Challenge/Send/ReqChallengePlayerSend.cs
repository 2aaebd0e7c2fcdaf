/*
 * Sends a challenge request that carries a map ID as an int followed by a mode byte.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
namespace selneRo.RemoteScript.Struct.Challenge.Send
{
	internal class ReqChallengePlayerSend : AutoISender<ReqChallengePlayerSend>, ISender
	{
		private int m_iMapID;

		private byte m_byteMode;
		public bool Write(BaseStructSend send)
		{
			try
			{
				send.WriteInt(this.m_iMapID);
				send.WriteByte(this.m_byteMode);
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
			if (datas.Length < 2)
			{
				return false;
			}
			this.m_iMapID = (int)datas[0];
			// Unboxing needs exact types: the first item must be a boxed int and the second a
			// boxed byte, or an InvalidCastException is thrown.
			this.m_byteMode = (byte)datas[1];
			return true;
		}
	}
}
