using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController
{
    /// <summary>
    /// Actor data ids: the move speed; invincibility has no actor data value, so reading it
    /// fails.
    /// </summary>
    public static class CharactorPropertyDefine
    {
        public const int PD_MOVE_SPEED = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2451;
        public const int STATE_INVINCIBLE = 1;
    }
}
