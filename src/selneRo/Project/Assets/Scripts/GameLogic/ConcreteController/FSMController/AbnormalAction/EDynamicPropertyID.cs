namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    /// <summary>
    /// Actor data id of the defense level a lethargy reads; the actor carries none, so reading
    /// it fails.
    /// </summary>
    public enum EDynamicPropertyID
    {
        defuplevel = 1,
    }
}
