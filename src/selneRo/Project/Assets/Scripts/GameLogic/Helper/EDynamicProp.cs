using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Helper
{
    /// <summary>
    /// Actor data ids; the attack range has no actor data value, so reading it fails.
    /// </summary>
    public enum EDynamicProp
    {
        eCurHp = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
        eBaseHpMax = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
        eAttackRange = 1,
    }
}
