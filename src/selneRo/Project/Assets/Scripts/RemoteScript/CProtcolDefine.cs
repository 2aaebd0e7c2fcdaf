namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Combat (50) sub-command sent when a catch or hit-back ends on the main hero's unit
    /// (CatchHeroAction, HitBackAction): its movement is open again.
    /// </summary>
    static class CProtcolDefine
    {
        public const short GAME_EVEN_NSTR_LEVEL_GiddyHero = (short)EPvpSubProtcol.PVP_SUB_ROLE_MOVESTATE_OPEN;
    }
}
