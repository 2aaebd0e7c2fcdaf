/*
 * Names four actor data ids (hit points, maximum hit points, physical attack and magic attack) as
 * integer constants, each the cast of its EACTORDATA member.
 */
using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController
{
    /// <summary>
    /// Actor data ids a building watches and decorates.
    /// </summary>
    public static class ECHARACTORPROPERTY
    {
        /// <summary>
        /// These two ids match EDPD_CUR_HP and EDPD_FINAL_MAX_HP of the dynamic data group.
        /// </summary>
        public const int ECHARACTORPROPERTY_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101;
        public const int ECHARACTORPROPERTY_MAXHP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105;
        public const int ECHARACTORPROPERTY_ATTACK_PHY = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2401;
        public const int ECHARACTORPROPERTY_ATTACK_MAG = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2411;
    }
}
