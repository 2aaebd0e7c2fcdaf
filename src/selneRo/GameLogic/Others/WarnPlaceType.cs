namespace selneRo.GameLogic.Others
{
    /// <summary>
    /// The menu buttons that can carry a warning mark.
    /// </summary>
    public enum WarnPlaceType
    {
        Gem = 0,
        GemEquip,
        Talent,
        Store,
        StoreHero,
    }
}
