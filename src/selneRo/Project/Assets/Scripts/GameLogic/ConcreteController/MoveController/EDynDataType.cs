using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    /// <summary>
    /// Actor data id of the move speed.
    /// </summary>
    public enum EDynDataType
    {
        AbilityMasterMoveSpeed = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2451,
    }
}
