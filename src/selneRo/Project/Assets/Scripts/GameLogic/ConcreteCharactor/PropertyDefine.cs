using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor
{
    /// <summary>
    /// Actor data ids read by target choice, summons and item bars. ENTITY_PROPERTY_CHP_MAX is
    /// the current HP and ENTITY_PROPERTY_NATURAL_MAXHP the maximum.
    /// </summary>
    public enum PropertyDefine
    {
        PROPERTY_LEVEL = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2004,
        PROPERTY_CURRENTHP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
        PROPERTY_LIMITHP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
        PROPERTY_CURENTMP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2201,
        PROPERTY_LIMITMP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2205,
        PROPERTY_APSPELL = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2411,
        PROPERTY_ADDEF = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2421,
        PROPERTY_ADPENETRATE = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2521,
        PROPERTY_APPENETRATE = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2531,
        ENTITY_PROPERTY_CHP_MAX = PROPERTY_CURRENTHP,
        ENTITY_PROPERTY_NATURAL_MAXHP = PROPERTY_LIMITHP,
    }
}
