/*
 * Handles the server's reply to a ban pick, which is a result code followed by a hero id sent as a
 * short. On success the hero id is recorded as the local character's ban; on failure the error
 * code goes to the UI.
 */
using System;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
	internal class SelectBanRev : AutoIReceriver<SelectBanRev>, IReceriver
	{
		private int mResultCode;

		private int mSelectBanHeroID;

		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.mResultCode = mRev.ReadInt();
				// The hero id is read whatever the result code is, but Invoke uses it only on
				// success.
				this.mSelectBanHeroID = (int)mRev.ReadShort();
			}
			catch (Exception ex)
			{
				ConnectProtocoolHelper.ReadError(this, ex);
				return false;
			}
			return true;
		}

		/// <summary>
		/// A nonzero result is an error code. Observers get no error popup; only a success marks
		/// the local character's ban.
		/// </summary>
		public void Invoke()
		{
			if (this.mResultCode != 0)
			{
				if (TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode)
				{
					return;
				}
				TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(this.mResultCode);
			}
			else
			{
				// The char id comes from the local user data, not from the packet.
				TSingleton<BanSelHeroSystem>.GetInstance().NotifySelectBanHero(TSingleton<UserData>.GetInstance().charId, this.mSelectBanHeroID);
			}
		}

		public bool ShouldInvoke()
		{
			return true;
		}
	}
}
