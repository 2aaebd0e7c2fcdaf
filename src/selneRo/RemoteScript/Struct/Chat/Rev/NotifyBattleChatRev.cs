/*
 * Decodes a battle chat packet made of a channel byte, the sender's ids and name, the chat text
 * and an int time, then forwards the channel, sender id, time and text to the chat system.
 */
using System;
using selneRo.GameLogic.GameHallLogic.ChatSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.Chat.Rev
{
	internal class NotifyBattleChatRev : IReceriver
	{
		private byte mChannel;

		private int mFromCharId;

		private int mFromSvrId;

		private string mFromName;

		private string mChat;

		private int mTime;

		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.mChannel = mRev.ReadByte();
				this.mFromCharId = mRev.ReadInt();
				// The server id is sent as a 16-bit value and widened to int.
				this.mFromSvrId = (int)mRev.ReadShort();
				this.mFromName = mRev.ReadBString();
				this.mChat = mRev.ReadBString();
				this.mTime = mRev.ReadInt();
			}
			catch (Exception ex)
			{
				ConnectProtocoolHelper.ReadError(this, ex);
				return false;
			}
			return true;
		}

		/// <summary>
		/// The raw channel byte is cast to ChatChannel without a range check.
		/// </summary>
		public void Invoke()
		{
			// The sender char id is passed twice; the server id and name read above are not passed
			// on.
			TSingleton<ChatSystem>.GetInstance().OnServerNotifyChatMessage((ChatChannel)this.mChannel, this.mFromCharId, this.mFromCharId, this.mTime, this.mChat);
		}

		public bool ShouldInvoke()
		{
			return true;
		}
	}
}
