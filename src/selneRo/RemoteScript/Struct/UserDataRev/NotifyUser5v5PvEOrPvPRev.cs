/*
 * Reads a one-byte flag and, in Invoke, stores it on UserData as char5v5IsPvP. A byte of 1 sets
 * the flag to false, and any other value sets it to true.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.RemoteScript.Struct.UserDataRev
{
	internal class NotifyUser5v5PvEOrPvPRev : IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.bCombat5v5PvP = (mRev.ReadByte() != 1);
			}
			catch (Exception ex)
			{
				ConnectProtocoolHelper.ReadError(this, ex);
				return false;
			}
			return true;
		}

		public void Invoke()
		{
			TSingleton<UserData>.GetInstance().char5v5IsPvP = this.bCombat5v5PvP;
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private bool bCombat5v5PvP;
	}
}
