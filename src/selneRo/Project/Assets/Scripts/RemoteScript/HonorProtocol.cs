namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Honor (31) sub-commands of the fight ranks (HeroFightSystem).
    /// </summary>
    enum HonorProtocol
    {
        RANKING_GET_HERO_VALUE = (int)EHonorSubProtcol.RankSubProtcol_HeroFightRank,
        RANKING_GET_USER_VALUE = (int)EHonorSubProtcol.RankSubProtcol_PlayerFightRank,
    }
}
