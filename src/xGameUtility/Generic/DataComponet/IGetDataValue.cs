namespace xGameUtility.Generic.DataComponet
{
    /// <summary>
    /// A source of a value: given the base value and the value reached so far, the amount it
    /// gives (a decorator's share, or a plain value that ignores both).
    /// </summary>
    public interface IGetDataValue<T>
    {
        T Calculate(T tBase, T tCurrent);
    }
}
