/*
 * Decodes a login reply made of a result, a type, an account ID, an account key string and a
 * new-account byte. Invoke raises the login event with the result code and shows the error
 * description for a nonzero code when one is known. It then saves a nonempty account key in
 * PlayerPrefs and sets the new-account flag on a manager singleton.
 */
using System;
using selneRo.GameLogic.Others.CorpsSystem;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using UnityEngine;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
	internal class PublishLoginRev : AutoIReceriver<PublishLoginRev>, IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			bool result;
			try
			{
				this.mResult = mRev.ReadInt();
				this.mType = mRev.ReadInt();
				this.mAccID = mRev.ReadInt();
				this.mAccK = mRev.ReadBString();
				this.mNewAcc = mRev.ReadByte();
			}
			catch (Exception ex)
			{
				ConnectProtocoolHelper.ReadError(this, ex);
				result = false;
				return result;
			}
			result = true;
			return result;
		}

		public void Invoke()
		{
			TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyPublicLoginSuccess, this.mResult);
			// The login event is raised before this check, so UI listeners receive failing codes
			// too and must test the value themselves.
			if (this.mResult != 0)
			{
				ErrorData errorData;
				if (TSingleton<ErrorManager>.GetInstance().GetData(this.mResult, out errorData))
				{
					TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, errorData.ErrorDesc);
				}
			}
			if (this.mAccK != string.Empty)
			{
				PlayerPrefs.SetString(GlobalDefine.GAME_USER_NAME_STRING, this.mAccK);
			}
			// Only a byte of 1 marks a new account. A 0 or any other value clears the flag.
			TSingleton<AfreecaMgr>.GetInstance().isNewAccount = (this.mNewAcc == 1);
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private int mResult;

		private int mAccID;

		private string mAccK;

		private int mType;

		private byte mNewAcc;
	}
}
