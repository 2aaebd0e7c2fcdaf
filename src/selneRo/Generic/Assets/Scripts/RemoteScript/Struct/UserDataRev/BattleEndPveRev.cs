/*
 * Handles the server's end-of-battle result for a PvE combat. Read takes seven ints in a fixed
 * order. Invoke writes them into the combat reporter data for that combat and raises a level event
 * carrying the PvE combat report. It then raises the user's battle count by one.
 */
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class BattleEndPveRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<BattleEndPveRev>
    {
        private int _combatId;
        private int _get_exp;
        private int _get_gold;
        private int _get_score;
        private int _gLevel;
        private int _addHonor;
        private int firstWinGold;
        private CombatEndArgs pveCombatReport;

        public BattleEndPveRev()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                // The combat id selects which combat reporter data Invoke updates.
                _combatId = mRev.ReadInt();
                _get_exp = mRev.ReadInt();
                _get_gold = mRev.ReadInt();
                _get_score = mRev.ReadInt();
                _gLevel = mRev.ReadInt();
                _addHonor = mRev.ReadInt();
                firstWinGold = mRev.ReadInt();
            }
            catch (System.Exception exception)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            // This must come first, because every later line reads CurrentCombatReporterData and
            // so works on the record for this combat id.
            LevelInfoManager.GetInstance().CurrentCombatReporterData = CombatReporterDataManager.GetInstance().GetCombatReporterData(_combatId);

            pveCombatReport = LevelInfoManager.GetInstance().PVECombatReport;
            // Each lambda ignores the current value and returns the server's, so these calls
            // replace values rather than add to them; experience goes into LPT_TOTAL_ENERGY.
            LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(eLevelParamType.LPT_TOTAL_ENERGY, current => _get_exp);
            LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(eLevelParamType.LPT_GET_GOLD, current => _get_gold);
            LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(eLevelParamType.LPT_GET_SCORE, current => _get_score);
            LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(eLevelParamType.LPT_TOTAL_GLEVEL, current => _gLevel);
            LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(eLevelParamType.LPT_ADD_HONOR, current => _addHonor);
            LevelInfoManager.GetInstance().CurrentCombatReporterData.FirstWinCoinCount = firstWinGold;

            // Raised after all values are set, so listeners see the server's figures; the payload
            // is the PVECombatReport fetched earlier.
            LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_SERVER_NOTIFY_COMBAT_REPORTER, null, pveCombatReport);

            // Sends the current battle count plus one as the new CHAR_BATTLE_TIME value, so a
            // count of 4 becomes 5.
            TSingleton<UserData>.GetInstance().OnServerNotifyUpdateUserProperty((int)UserData.USERDATETYPE.CHAR_BATTLE_TIME, TSingleton<UserData>.GetInstance().charBattleTimes + 1);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
