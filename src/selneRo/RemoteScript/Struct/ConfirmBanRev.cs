/*
 * Handles the server's reply to the local ban confirmation. Read takes an int result code and a
 * short hero ID. On a nonzero code Invoke shows the error, unless LevelInfoManager is in observer
 * mode. On success it tells BanSelHeroSystem that the local UserData charId confirmed, not any ID
 * taken from the message.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.RemoteScript.Struct
{
    class ConfirmBanRev : AutoIReceriver<ConfirmBanRev>, IReceriver
    {
    
        private int mResultCode;
        private int mConfirmBanHeroID;





        public ConfirmBanRev()		{				}

		public bool Read(BaseStructRev mRev)
		{
			try
			{
                
                mResultCode = mRev.ReadInt();
                // Read as a short, matching what ConfirmBanSend writes. Invoke does not use it.
                mConfirmBanHeroID = mRev.ReadShort();
                
                
            }
			catch (Exception e)
			{
				ConnectProtocoolHelper.ReadError(this, e);
                return false;
			}

			return true;
		}

		public void Invoke()
		{
            if (mResultCode != 0)
            {
                // Observers get no error popup.
                if (TSingleton<LevelInfoManager>.GetInstance ().m_bObserverMode) return;

                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(mResultCode);
            }
            else
            {
                TSingleton<BanSelHeroSystem>.GetInstance().NotifyConfirmBanHero(TSingleton<UserData>.GetInstance().charId);
            }
            return;
		}

		public bool ShouldInvoke()
		{
			return true;
		}
    }
}
