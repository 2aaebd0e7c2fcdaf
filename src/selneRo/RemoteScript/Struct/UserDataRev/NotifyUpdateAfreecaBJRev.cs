/*
 * Reads one int result from the server. Invoke ignores 0 and passes any other value to the UI
 * logic manager's ShowErrorMessage.
 */
using System;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.RemoteScript.Struct.UserDataRev
{
	internal class NotifyUpdateAfreecaBJRev : IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.result = mRev.ReadInt();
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
			if (this.result == 0)
			{
				return;
			}
			TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(this.result);
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private int result;
	}
}
