/*
 * Handles the result of a player name change. The error number is read first, and a name string
 * follows only when that number is 0. On success Invoke renames the current character in the honor
 * system, then raises a UI event carrying a comma-joined text.
 */
using System;
using selneRo.GameLogic.Others.HonorSystem;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
	internal class NotifyUserNameChageRev : AutoIReceriver<NotifyUserNameChageRev>, IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.errorNum = mRev.ReadInt();
				if (this.errorNum == 0)
				{
					this.strName = mRev.ReadBString();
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
			// The event text is "code,name" on success, e.g. "0,NewName". On failure it is the
			// code with a trailing comma and no name, e.g. "5,".
			string text = this.errorNum.ToString() + ",";
			if (this.errorNum == 0)
			{
				text += this.strName;
				TSingleton<PlayerHonorSystem>.GetInstance().ModifyPlayerName(TSingleton<UserData>.GetInstance().charId, this.strName);
			}
			TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyChangeNameResult, text);
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private int errorNum;

		private string strName;
	}
}
