namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Camera
{
    /// <summary>
    /// Team id the camera focuses for the attacking camp.
    /// </summary>
    public enum CharactorCampType
    {
        AtkCamp = 1,
    }
}
