namespace selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot
{
    /// <summary>
    /// Data-pool entries of the depot bag: its first full list and its updates.
    /// </summary>
    public enum eDPDataIndex
    {
        BAG_NORMAL_INIT_INFO = 1,
        BAG_NORMAL_INFO = 2,
    }
}
