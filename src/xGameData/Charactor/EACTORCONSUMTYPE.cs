namespace xGameData.Charactor
{
    /// <summary>
    /// What an actor's skills spend.
    /// </summary>
    public enum EACTORCONSUMTYPE
    {
        ACONSUM_TYPE_NONE = 0,
        ACONSUM_TYPE_MP = 1,
        ACONSUM_TYPE_ENERGY = 2,
    }
}
