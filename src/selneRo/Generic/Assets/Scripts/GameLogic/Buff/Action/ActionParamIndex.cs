namespace selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action
{
    /// <summary>
    /// Indexes of a buff action's parameters, from the first.
    /// </summary>
    public enum ActionParamIndex
    {
        EBPI_RESERVED1 = 0,
        EBPI_RESERVED2,
        EBPI_RESERVED3,
        EBPI_RESERVED4,
        EBPI_RESERVED5,
        EBPI_RESERVED6,
        EBPI_RESERVED7,
        EBPI_RESERVED8,
        EBPI_RESERVED9,
        EBPI_RESERVED10,
    }
}
