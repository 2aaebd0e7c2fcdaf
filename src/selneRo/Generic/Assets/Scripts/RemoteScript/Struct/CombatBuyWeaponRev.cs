/*
 * Decodes the server's answer to a weapon purchase made in combat and passes it to the game store
 * logic. Read takes three ints off the wire in order: an error code, a weapon ID and a count.
 * Invoke then resolves the error code through ErrorManager and reports all three to
 * GameStoreStrategy.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.GameLogic.Store;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    class CombatBuyWeaponRev : AutoIReceriver<CombatBuyWeaponRev>, IReceriver
    {
        private int errorCode;

        private int mWeaponID;
        private int mWeaponCount;

        public CombatBuyWeaponRev() { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The wire order is error, ID, count, but the store callback takes its arguments
                // as ID, error data, count.
                errorCode = mRev.ReadInt();

                mWeaponID = mRev.ReadInt();
                mWeaponCount = mRev.ReadInt();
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
            ErrorData eData;
            // The bool that GetData returns is not checked, so eData is forwarded whether or not
            // the lookup found an entry.
            TSingleton<ErrorManager>.GetInstance().GetData(errorCode, out eData);

            GameStoreStrategy.OnServerNotifyBuyGameStoreItem(mWeaponID, eData, mWeaponCount);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
