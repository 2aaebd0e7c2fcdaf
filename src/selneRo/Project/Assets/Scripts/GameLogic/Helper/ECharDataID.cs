namespace selneRo.Project.Assets.Scripts.GameLogic.Helper
{
    /// <summary>
    /// Role id of the grass monster, which is never created.
    /// </summary>
    public enum ECharDataID
    {
        eCharMonsterGrass = 9999,
    }
}
