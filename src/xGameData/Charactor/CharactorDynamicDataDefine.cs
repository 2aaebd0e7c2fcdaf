namespace xGameData.Charactor
{
    /// <summary>
    /// Dynamic data ids under the names the skill and buff code reads them with.
    /// CDYD_SKILL_RANGE_EXT_ACC is the first of the per-skill range extensions (one id per skill
    /// slot).
    /// </summary>
    public enum CharactorDynamicDataDefine
    {
        ECEAT_CUR_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
        ECEAT_MAX_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
        ECEAT_ATK = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2401,
        CDYD_SKILL_CD_INCUREASE_RATE = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2481,
        CDYD_SKILL_RANGE_EXT_ACC = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2990,
    }
}
