using xGameData.Charactor;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// Values a PVE battle end writes: EA_MONEY is the battle gold actor data id, the others
    /// are keys of the combat report (kills, deaths and assists among the report's per-player
    /// counters, the living time and the result among its battle-end values).
    /// </summary>
    public enum EActorAttribute
    {
        EA_KILL_NUMBER = 4,
        EA_DEATH_TIMES = 5,
        EA_ASSIST_TIMES = 6,
        EA_LIVING_TIME = 1005,
        EA_COMBAT_IS_WINTEAM = 1007,
        EA_MONEY = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2541,
    }
}
