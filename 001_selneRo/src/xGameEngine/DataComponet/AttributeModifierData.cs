namespace xGameEngine.DataComponet
{
    public class AttributeModifierData
    {
    }
}
