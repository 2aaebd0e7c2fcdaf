using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController
{
    /// <summary>
    /// Actor data id of the level.
    /// </summary>
    public enum EPlayerValue
    {
        PL_Level = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2004,
    }
}
