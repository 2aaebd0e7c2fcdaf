/*
 * Moves a character back to its own team's camp. It reuses the base move logic, but _SelectDest
 * targets this team's camp and raises the move-to-camp flag, so the inherited Update requests a
 * death action on arrival within 1.0 unit. A pool type hands out instances with the animation name
 * and speed rate already set.
 */
using UnityEngine;

using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using static selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController.BattleStateController;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;


namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class CharactorReveseMoveStatePool : TPoolClass<CharactorReveseMoveState>
    {
        /// <summary>
        /// Takes an instance from the pool and applies the animation name and rate through
        /// SetParam, so callers get a configured state in one call.
        /// </summary>
        public static CharactorReveseMoveState AutoCreate(string strAnimName, float fSpeedRate)
        {
            CharactorReveseMoveState ret = TPoolClass<CharactorReveseMoveState>.AutoCreate();
            ret.SetParam(strAnimName, fSpeedRate);
            return ret;
        }
    }
    
    public class CharactorReveseMoveState : CharactorMoveState
    {
        public CharactorReveseMoveState()
            : base()
        {
        }

        public override void Dispose(bool bShouldRecycle)
        {
            // Passes false so the base does not recycle this instance into the CharactorMoveState
            // pool; it returns only to its own pool.
            base.Dispose(false);

            if (bShouldRecycle)
            {
                CharactorReveseMoveStatePool.Recycle(this);
            }
        }

        protected override void _SelectDest()
        {
            // Setting this flag lets the inherited Update check camp distance and request death on
            // arrival.
            m_context.SetState((int)eDynamicCharactorStates.DCS_STATUS_MOVE_TO_CAMP, true);

            TeamStatics enemyTeamStatics = null;
            // Looks up the character's own team, despite the variable name, so the destination is
            // its own camp, used directly without a walkability search.
            if (LevelInfoManager.GetInstance().GetTeamStatics(m_context.TeamID, out enemyTeamStatics))
            {
                m_curDest = enemyTeamStatics.m_campLoc;
            }
        }

        /// <summary>
        /// Chooses walk or run by the same speed-rate and battle-state rules as the base class.
        /// </summary>
        protected override void _SelectAnimation()
        {
            CharactorAnimType type = CharactorAnimType.AnimReWalk;
            if (m_fSpeedRate <= 1.0f)
            {
                if (m_BattleState != null && m_BattleState.CurrentState == BattleState.BattleFight)
                {
                    type = CharactorAnimType.AnimBattleReWalk;
                }
            }
            else
            {
                type = CharactorAnimType.AnimReRun;

                if (m_BattleState != null && m_BattleState.CurrentState == BattleState.BattleFight)
                {
                    type = CharactorAnimType.AnimBattleReRun;
                }
            }

            m_strAnimName = CharactorAnimationDataMgr.GetInstance().GetAnimationName(((xGameData.Charactor.CharactorData)m_context.staticData).RoleID, type,m_context.AnimationIndex.Value);
        }
    }
}
