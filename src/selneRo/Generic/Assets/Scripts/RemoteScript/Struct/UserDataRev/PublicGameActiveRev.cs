/*
 * Reads one int result from a server message and reports it to the UI. Success raises only the
 * active-result event, while a nonzero code first shows the error table's description when one
 * exists and then raises the same event.
 */
using System;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
	internal class PublicGameActiveRev : IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this._result = mRev.ReadInt();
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
			if (this._result == 0)
			{
				// Success raises only the result event.
				TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyActiveResult, this._result);
			}
			else
			{
				ErrorData errorData = null;
				TSingleton<ErrorManager>.GetInstance().GetData(this._result, out errorData);
				// The bool returned by the lookup is ignored, and only a null out value skips the
				// message, so an unknown code shows no text.
				if (errorData != null)
				{
					TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, errorData.ErrorDesc);
				}
				// The result event is raised even when no message text is found, so the UI always
				// learns the outcome.
				TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyActiveResult, this._result);
			}
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private int _result;
	}
}
