namespace xGameEngine.DataComponet
{
    /// <summary>
    /// Kinds of decorator DataCompentHelper builds that are not one of the attribute modify types
    /// (AttributeModifierData.MODIFIER_MODIFY_TYPE, 1..4).
    /// </summary>
    public enum EDataComponetType
    {
        // Adds the given percent of the base value; used to scale every stat by a rank modifier.
        DataComponetType_Decorate = 5,
    }
}
