using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    /// <summary>
    /// Actor data id of the move speed.
    /// </summary>
    public enum CharactorProerty
    {
        CHARACTOR_PRO_MOVESPEED = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2451,
    }
}
