namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Bit numbers of a character's visibility mask. Bit 2 is the fog bit, so a buff's hiding
    /// uses bit 3.
    /// </summary>
    public enum EActorVisibleMask
    {
        EAVM_BUFF_VISIBLE = 3,
    }
}
