/*
 * Reads one battle statistics entry as three ints into fields, and Invoke passes them to the
 * UserData update handler.
 */
using System;

using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev 
{
    /// <summary>
    /// Single-entry form of the battle statistics update, sharing the same UserData handler as the
    /// full list.
    /// </summary>
    class BattleInfoUpdateRev : AutoIReceriver<BattleInfoUpdateRev>
    {
        private int id;
        private int battleTimes;
        private int winTimes;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Read order is id, battle count, win count; it must match the server's layout and
                // the argument order in Invoke.
                id = mRev.ReadInt();
                battleTimes = mRev.ReadInt();
                winTimes = mRev.ReadInt();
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
            // The fields persist after this call, so another Invoke without a new Read repeats the
            // same update.
            TSingleton<UserData>.GetInstance().OnServerNotifyUpdateBattleInfo(id, battleTimes, winTimes);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
