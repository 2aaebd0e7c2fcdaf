using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.UILogic.BattleLogic
{
    /// <summary>
    /// Actor data id of the cooldown reduction.
    /// </summary>
    public enum HERO_STATUS
    {
        CHG_CD_EFFECT = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2481,
    }
}
