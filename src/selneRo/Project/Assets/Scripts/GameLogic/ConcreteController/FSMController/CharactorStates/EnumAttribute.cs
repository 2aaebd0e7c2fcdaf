using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    /// <summary>
    /// Actor data id of the attack speed.
    /// </summary>
    public enum EnumAttribute
    {
        ATTACK_SPEED = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2441,
    }
}
