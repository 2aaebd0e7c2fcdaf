using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// Values a PVE battle end writes. EA_MONEY is the battle gold actor data id; the others
    /// are combat report keys. The report keeps no assist count or living time, so those two
    /// keys are past the client counters and the report ignores them.
    /// </summary>
    public enum EActorAttribute
    {
        EA_KILL_NUMBER = (int)COMBAT_REPORTER_DATA_ENM.KILL_NUM,
        EA_DEATH_TIMES = (int)COMBAT_REPORTER_DATA_ENM.KILLED_NUM,
        EA_ASSIST_TIMES = (int)COMBAT_REPORTER_DATA_ENM.BATTLE_TIME + 1,
        EA_LIVING_TIME = (int)COMBAT_REPORTER_DATA_ENM.BATTLE_TIME + 2,
        EA_COMBAT_IS_WINTEAM = (int)COMBAT_REPORTER_DATA_ENM.COMBAT_RESULT,
        EA_MONEY = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2541,
    }
}
