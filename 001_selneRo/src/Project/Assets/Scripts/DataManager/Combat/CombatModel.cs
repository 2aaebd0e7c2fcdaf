namespace selneRo.Project.Assets.Scripts.DataManager.Combat
{
    //对战模式
    public enum CombatModel
    {
        /// <summary>
        /// Values start at 1; 0 is neither mode.
        /// </summary>
        PVP = 1,
        PVE = 2,
    }
}
