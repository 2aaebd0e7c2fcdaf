namespace xGameEngine.DataComponet
{
    public enum EDataComponetType
    {
    }
}
