namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// Kind of a unit in the server's resync of the other units.
    /// </summary>
    public enum SoliderType
    {
        MyHero = 0,
        OtherHero,
        OtherAvater,
        MyBase,
        OtherBase,
        Camp,
    }
}
