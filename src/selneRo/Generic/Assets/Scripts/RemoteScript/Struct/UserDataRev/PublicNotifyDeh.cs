/*
 * Reads one string from a server message and forwards it to the user data singleton when invoked.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
	internal class PublicNotifyDeh : IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this._str = mRev.ReadBString();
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
			TSingleton<UserData>.GetInstance().OnServerNotifyDeh(this._str);
			// Reset after delivery so the same string is not passed on twice.
			this._str = string.Empty;
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		/// <summary>
		/// This field is public, so other code can read it, and after Invoke it holds an empty
		/// string until the next Read.
		/// </summary>
		public string _str;
	}
}
