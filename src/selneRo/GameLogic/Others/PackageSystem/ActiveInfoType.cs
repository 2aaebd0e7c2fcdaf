namespace selneRo.GameLogic.Others.PackageSystem
{
    /// <summary>
    /// Type of the operator activity items that belong to the clock activity.
    /// </summary>
    public enum ActiveInfoType
    {
        ClockActivity = 1,
    }
}
