using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController
{
    /// <summary>
    /// Keys of the dynamic data group read and changed by the statics controllers.
    /// </summary>
    public static class CharactorDynamicPropertyDefine
    {
        /// <summary>
        /// Actor data ids of the values; experience regeneration has none, so reading it fails.
        /// </summary>
        public static class EDYNAMICPROPERTYDEFINE
        {
            public const int EDPD_LEVEL = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2004;
            public const int EDPD_EXPVALUE = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2005;
            public const int EDPD_CUR_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101;
            public const int EDPD_REPRODUCETION_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2103;
            public const int EDPD_FINAL_MAX_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105;
            public const int EDPD_CUR_MP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2201;
            public const int EDPD_REPRODUCETION_MP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2203;
            public const int EDPD_CUR_XP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2301;
            public const int EDPD_REPRODUCETION_XP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2306;
            public const int EDPD_REPRODUCETION_EXP = 1;
        }
    }
}
