/*
 * Reads one byte from a server message and, when invoked, passes the game-activation step of the
 * login process to the user's login data as a flag.
 */
using System;
using selneRo.DataManager;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
	internal class PublicNotifyActive : IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				// The byte is widened to int, so the stored value ranges from 0 to 255.
				this._needActive = (int)mRev.ReadByte();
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
			// Activation is needed only when the byte is exactly 1.
			TSingleton<UserData>.GetInstance().LoginData.OnServerNotifyLoginProcessResult(LoginProcess.GameActive, this._needActive == 1);
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private int _needActive;
	}
}
