namespace xGameUtility
{
    /// <summary>
    /// Makes a new object of the same kind from this one.
    /// </summary>
    public interface IClone<T>
    {
        T Clone();
    }
}
