/*
 * Carries one battle notice from whoever raises it to the listeners registered with
 * BattleNoticeEventManager: a main and sub notice kind, attacker and defender ids, the attacker's
 * team and two counts used by the god notices. Three constructors cover the cases. Callers that
 * know the team pass it in, the four-argument form looks the team up from the attacker id, and the
 * seven-argument form also fills both counts.
 */
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.GameLogic.Others.BattleNoticeSystem
{
    public class BNoticeEventArgs : System.EventArgs
    {
        public BNoticeEventArgs(BattleNoticeDefine.MainNoticeID noticeID, BattleNoticeDefine.SubNoticeID subNoticeID, int iAttackId, int iDefId, int iAttackTeamId)
        {
            NoticeID = noticeID;
            SubNoticeID = subNoticeID;
            AttackID = iAttackId;
            DefendID = iDefId;
            AttackTeamID = iAttackTeamId;
        }
        /// <summary>
        /// Finds AttackTeamID by looking up a live character with iAttackId; if none is found it
        /// stays 0, as do both counts.
        /// </summary>
        public BNoticeEventArgs(BattleNoticeDefine.MainNoticeID noticeID, BattleNoticeDefine.SubNoticeID subNoticeID, int iAttackId, int iDefId)
        {
            NoticeID = noticeID;
            SubNoticeID = subNoticeID;
            AttackID = iAttackId;
            DefendID = iDefId;

            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(iAttackId);

            if (actor != null)
            {
                AttackTeamID = actor.TeamID;
            }
        }
        public BNoticeEventArgs(BattleNoticeDefine.MainNoticeID noticeID, BattleNoticeDefine.SubNoticeID subNoticeID, int iAttackId, int iDefId, int iAttackTeamId, int attackSENum, int defendSENum)
        {
            NoticeID = noticeID;
            SubNoticeID = subNoticeID;
            AttackID = iAttackId;
            DefendID = iDefId;
            AttackTeamID = iAttackTeamId;
            AttackSENum = attackSENum;
            DefendSENum = defendSENum;
        }
        public BattleNoticeDefine.MainNoticeID NoticeID { get; set; }

        public BattleNoticeDefine.SubNoticeID SubNoticeID { get; set; }

        public int AttackID { get; private set; }

        public int AttackTeamID          { get; private set; }

        public int DefendID              { get; private set; }
        public int AttackSENum           { get; private set; }
        public int DefendSENum           { get; private set; }

    }
}
