using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Actor data id of the current HP, which the kill-blood buffs watch.
    /// </summary>
    public enum EActorMatchData
    {
        EAMP_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
    }
}
