/*
 * Applies a server push that changes one of the player's properties. Read takes two ints, a
 * property type and its new value, and Invoke hands the pair to
 * UserData.OnServerNotifyUpdateUserProperty. That method decides what the type means; this class
 * does no mapping or range checking of its own.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.GameLogic.Store;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class BattleUpdateCharInfoRev : AutoIReceriver<BattleUpdateCharInfoRev>, IReceriver
    {
        private int updateType;
        private int updateValue;

        public BattleUpdateCharInfoRev() { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                updateType = mRev.ReadInt();
                updateValue = mRev.ReadInt();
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
            TSingleton<UserData>.GetInstance().OnServerNotifyUpdateUserProperty(updateType, updateValue);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
