namespace selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot
{
    /// <summary>
    /// Marks the member that handles one data-pool entry.
    /// </summary>
    public class DatapoolData_Attribute : System.Attribute
    {
        public DatapoolData_Attribute(eDPDataIndex index)
        {
            DataIndex = index;
        }

        public eDPDataIndex DataIndex { get; private set; }
    }
}
