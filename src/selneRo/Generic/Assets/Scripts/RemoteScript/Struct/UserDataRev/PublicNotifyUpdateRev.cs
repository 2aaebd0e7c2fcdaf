/*
 * Handles the server's update notice during login. Read parses the update type, the URLs and the
 * update-list version, and stores them in the ServerInfoManager and PlayerPrefs right away. Invoke
 * then reports the update step of the login process, which counts as passed for every type except
 * 1.
 */
using System;
using UnityEngine;
using selneRo.DataManager;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
	internal class PublicNotifyUpdateRev : IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this._type = (int)mRev.ReadByte();
				this._strUrl = mRev.ReadBString();
				this._updateListVer = mRev.ReadInt();
				this._updateListUrl = mRev.ReadBString();
				this._newUpdateListUrl = mRev.ReadBString();
				string value = string.Empty;
				// The second update-list URL is optional trailing data. When no bytes remain, an
				// empty string is saved in its place.
				if (mRev.LeftBytes() > 0)
				{
					value = mRev.ReadBString();
				}
				// Every read finishes before any value is stored. If a read fails,
				// ServerInfoManager and PlayerPrefs are left unchanged.
				TSingleton<ServerInfoManager>.GetInstance().UpdateUrl = this._strUrl;
				TSingleton<ServerInfoManager>.GetInstance().UpdateType = (UPDATE_TYPE)this._type;
				TSingleton<ServerInfoManager>.GetInstance().NewUpdateUrl = this._newUpdateListUrl;
				PlayerPrefs.SetString(GlobalDefine.GAME_UPDATELIST_URL, this._updateListUrl);
				PlayerPrefs.SetString(GlobalDefine.GAME_UPDATELIST_URL2, value);
				PlayerPrefs.SetInt(GlobalDefine.GAME_UPDATELIST_VER, this._updateListVer);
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
			TSingleton<UserData>.GetInstance().LoginData.OnServerNotifyLoginProcessResult(LoginProcess.Update, this._type != 1);
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private string _strUrl;

		private int _type;

		private int _updateListVer;

		private string _updateListUrl;

		private string _newUpdateListUrl;
	}
}
