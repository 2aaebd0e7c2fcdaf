namespace selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot
{
    /// <summary>
    /// Which bag a depot item is in: the depot or a hero.
    /// </summary>
    public enum BagItemType
    {
        Depot = 0,
        Hero = 1,
    }
}
