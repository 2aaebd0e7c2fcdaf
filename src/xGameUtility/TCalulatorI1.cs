namespace xGameUtility
{
    /// <summary>
    /// Computes a new value from the current one.
    /// </summary>
    public delegate int TCalulatorI1(int iValue);
}
