namespace selneRo.Project.Assets.Scripts.DataManager
{
    /// <summary>
    /// Guide_None is 0, so an unset step reads as no guide step.
    /// </summary>
    public enum GuidePlayerStep
    {
        Guide_None = 0,
        Guide_SelectTarget = 1,
        Guide_ChangeTarget = 2,
        Guide_NorMalAttack = 3,
        Guide_UseSkill = 4,
        Guide_CancelSkill = 5,
        /// <summary>
        /// The spelling the sample behaviour uses.
        /// </summary>
        RE_NONE = Guide_None,
    }
}
