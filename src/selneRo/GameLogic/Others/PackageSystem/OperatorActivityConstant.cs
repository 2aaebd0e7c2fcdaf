namespace selneRo.GameLogic.Others.PackageSystem
{
    /// <summary>
    /// Types of operator activities that count charges: new, first and daily charge.
    /// </summary>
    public enum OperatorActivityConstant
    {
        NewCharge = 1,
        FirstCharge,
        DailyCharge,
    }
}
