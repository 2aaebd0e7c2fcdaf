namespace xGameUtility
{
    /// <summary>
    /// An int notifier; ValueInt is its Value.
    /// </summary>
    public class SimpleNotifier : TSimpleNotifier<int>
    {
        public SimpleNotifier(int value) : base(value)
        {
        }

        public int ValueInt
        {
            get { return Value; }
            set { Value = value; }
        }
    }
}
