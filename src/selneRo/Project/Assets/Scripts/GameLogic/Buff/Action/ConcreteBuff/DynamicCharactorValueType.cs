using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Actor data ids of the HP and its maximum.
    /// </summary>
    public enum DynamicCharactorValueType
    {
        eUpdateValue_FightHp = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
        eMaxValue_Hp = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
    }
}
