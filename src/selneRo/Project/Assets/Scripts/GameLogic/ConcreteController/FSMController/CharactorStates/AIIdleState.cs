/*
 * Pooled idle state for AI characters that keeps the movement controller running. Entering turns
 * MoveControl on and leaving turns it off, each only after the base step succeeds. The pool
 * initialises each instance with its animation name.
 */
using System;
using UnityEngine;
using xGameUtility;
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public  class AIIdleStatePool:TPoolClass<AIIdleState>
    {
        public static AIIdleState AutoCreate(String strAnimName)
        {
            AIIdleState res=AIIdleStatePool.AutoCreate();
            res.Init(strAnimName);
            return res;
        }
    }
    public class AIIdleState: CharactorIdleState
    {
        public override void Dispose(bool bShouldRecycle)
        {
            // The base is told not to recycle, so the instance goes back to this class's pool
            // only.
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<AIIdleState>.Recycle(this);
            }
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
            {
                return false;
            }
            //在ai闲置状态下 仍旧需要行动控制器开始移动
            m_context.MoveControl.Value = true;
            return true;
        }


        public override bool OnExit()
        {
            if (!base.OnExit())
            {
                return false;
            }
            // 在离开闲置状态 暂时禁止移动
            m_context.MoveControl.Value = false;
            return true;
        }
    }
}
