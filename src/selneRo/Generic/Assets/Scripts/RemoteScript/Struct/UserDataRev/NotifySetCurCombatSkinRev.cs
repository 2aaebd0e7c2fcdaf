/*
 * Reads a single int error number from the reply to a combat-skin change. Read returns false only
 * when an exception goes to ReadError, and Invoke does nothing with the stored value.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
	internal class NotifySetCurCombatSkinRev : AutoIReceriver<NotifySetCurCombatSkinRev>, IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.errorNum = mRev.ReadInt();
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
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private int errorNum;
	}
}
