/*
 * Reads a single string from a broadcast packet and, when invoked, passes it to the broadcast
 * system singleton to store.
 */
using System;
using selneRo.GameLogic.GameHallLogic;
using selneRo.GameLogic.Others;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.Broadcast.Receive
{
	/// <summary>
	/// Only stores the notice; the broadcast system decides when it is shown.
	/// </summary>
	internal class NotifyBroadcastRev : AutoIReceriver<NotifyBroadcastRev>, IReceriver
	{
		private string message;

		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.message = mRev.ReadBString();
			}
			catch (Exception ex)
			{
				// A failed read is reported through the protocol helper and returns false, and
				// message keeps whatever value it held before.
				ConnectProtocoolHelper.ReadError(this, ex);
				return false;
			}
			return true;
		}

		public void Invoke()
		{
			TSingleton<BroadcastSystem>.GetInstance().SaveMessage(this.message);
		}

		public bool ShouldInvoke()
		{
			return true;
		}
	}
}
