/*
 * Decodes the reply to a new-comer creation request and routes it by result code. Results 0 and 1
 * go with the name to the NewComerSystem singleton. Any other code is shown to the player as a
 * message.
 */
using System;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.UILogic.GameHallLogic;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
	internal class ReqCreateNewComerRev : AutoIReceriver<ReqCreateNewComerRev>, IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.result = mRev.ReadInt();
				// Only result 1 carries a name. For any other result the name is not read and
				// keeps its current value, which is empty on a new instance.
				if (this.result == 1)
				{
					this.name = mRev.ReadBString();
				}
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
			if (this.result != 0 && this.result != 1)
			{
				ErrorData errorData;
				// A code with an ErrorManager entry shows that entry's description. An unknown
				// code falls back to raw text, e.g. result 7 with no entry shows "Error Code = 7".
				if (TSingleton<ErrorManager>.GetInstance().GetData(this.result, out errorData))
				{
					TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, errorData.ErrorDesc);
				}
				else
				{
					TSingleton<UILogicManager>.GetInstance().ShowUIMessage(string.Format("Error Code = {0}", this.result));
				}
			}
			else
			{
				TSingleton<NewComerSystem>.GetInstance().UpdateCreateNewComerResult(this.result, this.name);
			}
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private int result;

		private string name = string.Empty;
	}
}
