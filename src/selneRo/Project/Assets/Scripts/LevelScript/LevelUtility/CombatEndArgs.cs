using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// End of a combat: winner, reason and kills.
    /// </summary>
    public class CombatEndArgs : TEventArgs<CombatEndArgs>, IClear
    {
        public int WinTeam;
        public BattleEndReason Reason;
        public int KillNum;

        public CombatEndArgs() { }

        /// <summary>
        /// A copy kept as the combat report after the pooled event is reused.
        /// </summary>
        public CombatEndArgs Clone()
        {
            CombatEndArgs args = new CombatEndArgs();
            args.WinTeam = WinTeam;
            args.Reason = Reason;
            args.KillNum = KillNum;
            return args;
        }

        public void Clear()
        {
            WinTeam = 0;
            Reason = default(BattleEndReason);
            KillNum = 0;
        }
    }
}
