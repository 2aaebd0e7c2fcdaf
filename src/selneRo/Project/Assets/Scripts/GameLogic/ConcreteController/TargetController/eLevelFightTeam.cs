namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.TargetController
{
    /// <summary>
    /// Team id of actors on every side (team 0), which are never picked as enemies.
    /// </summary>
    public enum eLevelFightTeam
    {
        ELFT_ALL = 0,
    }
}
