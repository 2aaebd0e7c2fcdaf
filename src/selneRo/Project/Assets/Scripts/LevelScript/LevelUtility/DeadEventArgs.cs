/*
 * Carries an actor's death: the dead actor and its state, the killer's id, team and type, the
 * damage source, money and experience rewards, the assisting actors and a reconnect flag. Clear
 * zeroes the values, resets the source type to EDST_NONT and drops the assist list.
 */
using System.Collections.Generic;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Payload of an actor death: the dead actor, its killer and the rewards.
    /// </summary>
    public class DeadEventArgs : TEventArgs<DeadEventArgs>, IClear
    {
        public int iDeadActorID;
        public int iDeadState;
        public int iAttackActorID;
        public int iAttackerTeam;
        public int eAttackerType;
        public EDamageSourceType eSourceType = EDamageSourceType.EDST_NONT;
        public int iSourceID;
        public int iSourceSkillID;
        public int iMoney;
        public int iExp;
        /// <summary>
        /// Null after construction and after Clear; the list is assigned to this field, never
        /// created here.
        /// </summary>
        public List<int> mAssistList;
        public bool isReconnect;

        public DeadEventArgs() { }

        public void Clear()
        {
            iDeadActorID = 0;
            iDeadState = 0;
            iAttackActorID = 0;
            iAttackerTeam = 0;
            eAttackerType = 0;
            eSourceType = EDamageSourceType.EDST_NONT;
            iSourceID = 0;
            iSourceSkillID = 0;
            iMoney = 0;
            iExp = 0;
            mAssistList = null;
            isReconnect = false;
        }
    }
}
