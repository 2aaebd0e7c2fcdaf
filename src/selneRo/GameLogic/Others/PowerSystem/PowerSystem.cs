/*
 * Loads a script from the package when constructed and uses it to price stamina purchases and to
 * read the stamina cap. Server notices about stamina are turned into updates of the stamina value
 * held by UserData. Battle costs and purchase results are applied locally by adding to or
 * subtracting from UserData.charGodPower, while requests to the server go through NetManager.
 */
namespace selneRo.GameLogic.Others.PowerSystem
{
    using System;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;
    using xGameUtility.Unilua;
    using xGameUtility.UniluaManager;

    /// <summary>
    /// Reads stamina purchase cost and stamina cap from a script; results from the server are
    /// forwarded to UserData.
    /// </summary>
    public class PowerSystem : TSingleton<PowerSystem>, IDisposable
    {
        /// <summary>
        /// The script path and the two global function names must match the names defined in that
        /// script package; GeMaxPowerLimit is looked up exactly as spelled.
        /// </summary>
        private static string LUA_FILE_PATH = "Power/Power";
        private static string LUA_FUN_BUY_COST = "BuyPowerCost";
        private static string LUA_FUN_GET_MAX_POWER_LIMIT = "GeMaxPowerLimit";
        private xGameLuaMgr mLuaState = null;

        /// <summary>
        /// BuyTime is loaded from UserData only when the script loads.
        /// </summary>
        public PowerSystem()
        {
            this.mLuaState = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage(LUA_FILE_PATH);
            if (this.mLuaState == null)
            {
                DevDebug.LogError(string.Format("加载脚本{0}失败，未找到脚本", LUA_FILE_PATH));
            }
            else
            {
                // If the script is missing, BuyTime keeps its default of 0.
                this.BuyTime = TSingleton<UserData>.GetInstance().BuyPowerTime;
            }
        }

        /// <summary>
        /// Returns 999 when the script is missing or the call fails, so a failed lookup gives a
        /// high cost instead of zero.
        /// </summary>
        public int BuyPowerCost(BuyPowerCostType type, int buyTime)
        {
            int num = 999;
            if (this.mLuaState == null)
            {
                return 0x3e7;
            }
            try
            {
                this.mLuaState.GetGlobal(LUA_FUN_BUY_COST);
                this.mLuaState.PushInteger((int) type);
                this.mLuaState.PushInteger(buyTime);
                num = this.mLuaState.ToInteger(1);
                this.mLuaState.Pop(1);
            }
            catch (Exception exception)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, LUA_FUN_BUY_COST, exception));
            }
            return num;
        }

        public void BattleConsumePower(int costPower)
        {
            // The cost is applied only when it leaves stamina at or above zero; for example, 10
            // stamina and a cost of 12 gives -2, so nothing changes and no error is raised.
            int remainingPower = TSingleton<UserData>.GetInstance().charGodPower - costPower;
            if (remainingPower >= 0)
            {
                TSingleton<UserData>.GetInstance().OnServerNotifyUserPower(remainingPower);
            }
        }

        public void Dispose()
        {
            // After this, BuyPowerCost returns 999 and GeMaxPowerLimit returns 0 for the rest of
            // this instance's life.
            this.mLuaState = null;
        }

        /// <summary>
        /// Returns 0 when the script is missing or the call fails.
        /// </summary>
        public int GeMaxPowerLimit(int mouthCard)
        {
            if (this.mLuaState == null)
            {
                return 0;
            }
            int maxPowerLimit = 0;
            try
            {
                this.mLuaState.GetGlobal(LUA_FUN_GET_MAX_POWER_LIMIT);
                this.mLuaState.PushInteger(mouthCard);
                maxPowerLimit = this.mLuaState.ToInteger(1);
                this.mLuaState.Pop(1);
            }
            catch (Exception exception)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, LUA_FUN_GET_MAX_POWER_LIMIT, exception));
            }
            return maxPowerLimit;
        }

        /// <summary>
        /// Type 2 marks the stamina as consumed by a battle; any other type clears that mark.
        /// </summary>
        internal void OnServerNotifyInitUserPower(int power, int type)
        {
            if (type == 2)
            {
                this.IsBattleConsumed = true;
            }
            else
            {
                this.IsBattleConsumed = false;
            }
            TSingleton<UserData>.GetInstance().OnServerNotifyUserPower(power);
        }

        internal void OnServerNotifyUpdateUserPower(int buyPowerNum)
        {
            // Adds the bought amount to the current stamina with no cap check here; for example,
            // 50 plus a purchase of 20 stores 70.
            int power = TSingleton<UserData>.GetInstance().charGodPower + buyPowerNum;
            TSingleton<UserData>.GetInstance().OnServerNotifyUserPower(power);
        }

        public void RequestBuyUserPower(BuyPowerCostType type, int ibuyNum)
        {
            // The arguments go in the order type, then count.
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(0x44, new object[] { type, ibuyNum });
        }

        public void RequestGetBattleAward()
        {
            TSingleton<NetManager>.GetInstance().SendToServerReqCombatProtcol((short)EReqCombatSubProtcol.USER_GET_BATTLE_AWARD, null);
        }

        public void RequestUserPower()
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.USER_GET_POWER, null);
        }

        /// <summary>
        /// The internal setter lets other code in this assembly change the purchase count after the
        /// constructor seeds it.
        /// </summary>
        public int BuyTime { get; internal set; }

        /// <summary>
        /// Stays false until the first init notice from the server, since only
        /// OnServerNotifyInitUserPower writes it.
        /// </summary>
        public bool IsBattleConsumed { get; private set; }
    }
}
