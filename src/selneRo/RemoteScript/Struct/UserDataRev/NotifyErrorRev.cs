/*
 * Shows a server-sent error code to the player. Read takes one int, and Invoke ignores 0.
 * Otherwise it shows the ErrorManager description when the code has an entry, or the raw code text
 * when it does not.
 */
using System;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.RemoteScript.Struct.UserDataRev
{
	internal class NotifyErrorRev : AutoIReceriver<NotifyErrorRev>, IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.m_iErrorID = mRev.ReadInt();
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
			if (this.m_iErrorID != 0)
			{
				ErrorData errorData;
				if (TSingleton<ErrorManager>.GetInstance().GetData(this.m_iErrorID, out errorData))
				{
					TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, errorData.ErrorDesc);
				}
				else
				{
					// For example, an unknown code 1234 is shown as "Error Code = 1234".
					TSingleton<UILogicManager>.GetInstance().ShowUIMessage(string.Format("Error Code = {0}", this.m_iErrorID));
				}
			}
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private int m_iErrorID;
	}
}
