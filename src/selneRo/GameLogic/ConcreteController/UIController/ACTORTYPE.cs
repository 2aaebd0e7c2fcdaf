using xGameData.Charactor;

namespace selneRo.GameLogic.ConcreteController.UIController
{
    /// <summary>
    /// Role types a head bar tells apart; each is the actor role type of the same kind. Parts
    /// share the trap value, as the bar treats them alike.
    /// </summary>
    public enum ACTORTYPE
    {
        ACTOR_TYPE_PLAYER = (int)CharactorDataDefine.EACTORROLETYPE.HERO,
        ACTOR_TYPE_BUILDING = (int)CharactorDataDefine.EACTORROLETYPE.BUILDING,
        ACTOR_TYPE_SUMMONER = (int)CharactorDataDefine.EACTORROLETYPE.SUMMON_SOLIDER,
        ACTOR_TYPE_MONSTER = (int)CharactorDataDefine.EACTORROLETYPE.MONSTER,
        ACTOR_TYPE_TRAP = (int)CharactorDataDefine.EACTORROLETYPE.TRAP,
        ACTOR_TYPE_BUWEI = ACTOR_TYPE_TRAP,
        ACTOR_TYPE_DRAGON = (int)CharactorDataDefine.EACTORROLETYPE.BOSS,
    }
}
