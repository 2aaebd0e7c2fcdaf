using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat.EventProcesser
{
    /// <summary>
    /// What item pick-up reads from a character: the dead flag (state 3009), the anger flag,
    /// which has no state flag so reading it fails, and the battle gold actor data id.
    /// </summary>
    public static class EAttributeType
    {
        public const int eAttr_Dead = 3009;
        public const int Select_INeedAnger = 1;
        public const int eAttr_Gold = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2541;
    }
}
