using selneRo.GameLogic.Others.BattleNoticeSystem;

namespace selneRo.Project.BattleView
{
    /// <summary>
    /// One line of the battle notice queue: its text, the attacker and defender shown beside it
    /// (-1 for none), their counts of super equipment, the item bought (0 for none), which
    /// notice it is, the attacking team and whether the kill animation plays.
    /// </summary>
    public class NoticeContent
    {
        public int AttackID;
        public int DefID;
        public string Info;
        public int AttackSENum;
        public int DefSENum;
        public int BuySEId;
        public BattleNoticeDefine.SubNoticeID NoticeType;
        public int AttackTeamID;
        public bool bPlayKillAnim;
    }
}
