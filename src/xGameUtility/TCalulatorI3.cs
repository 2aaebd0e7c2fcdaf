namespace xGameUtility
{
    /// <summary>
    /// Computes a value from the base value, the current value and the value computed so far.
    /// </summary>
    public delegate int TCalulatorI3(int iBase, int iCur, int iCalculate);
}
