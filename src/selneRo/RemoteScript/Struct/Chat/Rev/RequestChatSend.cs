/*
 * Builds an outgoing chat message from four arguments and writes them as a channel byte, a target
 * character int, a target server short and the text.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
namespace selneRo.RemoteScript.Struct.Chat.Rev
{
	internal class RequestChatSend : AutoISender<RequestChatSend>, ISender
	{
		private byte m_byteChannel;

		private int m_iTargetCharID;

		private int m_iTargetServerID;

		private string m_strContext = string.Empty;
		public bool Write(BaseStructSend send)
		{
			try
			{
				send.WriteByte(this.m_byteChannel);
				send.WriteInt(this.m_iTargetCharID);
				// The server ID is cut to 16 bits, so values above 32767 wrap: 70000 is sent as
				// 4464.
				send.WriteShort((short)this.m_iTargetServerID);
				send.WriteBString(this.m_strContext);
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
			if (datas.Length < 4)
			{
				return false;
			}
			// Each item must be boxed as its exact type (byte, int, int, string), since a cast to
			// any other type throws.
			this.m_byteChannel = (byte)datas[0];
			this.m_iTargetCharID = (int)datas[1];
			this.m_iTargetServerID = (int)datas[2];
			this.m_strContext = (string)datas[3];
			return true;
		}
	}
}
