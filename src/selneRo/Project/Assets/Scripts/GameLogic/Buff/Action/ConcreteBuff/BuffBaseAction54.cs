/*
 * Gives the carrier one revive. While the buff runs it listens for the level's delayed-death
 * event. When the dying actor is the carrier, it reactivates the carrier at its current position,
 * raises a respawn event, restores a percentage of max HP and stops itself. Start subscribes and
 * Stop unsubscribes, so the listener lives exactly as long as the buff. If no such death happens,
 * the buff simply expires after its lasted time.
 */
#region Using Directives

using UnityEngine;

using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

using xGameEngine.FX;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    //BUFF动作-延迟死亡时复活
    public class BuffBaseAction54 : DynamicActorBuff
    {
        /// <summary>
        /// Percentage of max HP to restore; 10 by default, overwritten from parameter 0 in Start.
        /// </summary>
        private int HpRegen = 10;//恢复生命比例
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_STOP)
            {
                return;
            }
            m_fCurLastTime += fElpaseTime;
            if (Context == null)
            {
                return;
            }

            //持续时间到达
            if (m_param.fLastedTime > 0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            _Reset();
            HpRegen = Data.GetParam(0);
            // The same method group is passed to RemoveEventListener in Stop, which detaches it.
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DELAY_DEAD, OnActorDelayDead);
            return true;
        }


        public override void Stop()
        {
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DELAY_DEAD, OnActorDelayDead);
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction54();
        }
        private void OnActorDelayDead(object sender, System.EventArgs e)
        {
            DynamicCharactor actor = sender as DynamicCharactor;
            if (actor == null || Context == null)
            {
                return;
            }

            // The event is raised for every actor in the level, so deaths of other actors are
            // ignored.
            if (actor != Context)
            {
                return;
            }
            Repawn(Context.transform.position);
           
            // If max HP cannot be read, the flat 100 is used. Example: max HP 2000 with HpRegen 30
            // gives (int)(2000 * 30 * 0.01) = 600.
            int HpValue = 100;
            int MaxHpValue = 100;
            if (Context.DynamicData.GetValue((int)eActorDynamicAttr.CEAT_HP_MAX, out MaxHpValue))
            {
                HpValue = (int)(MaxHpValue * HpRegen * 0.01f);

            }
            Context.DynamicData.ModifyCurrentValue((int)eActorDynamicAttr.EACT_HP, HpValue);
            // Stop unsubscribes the listener, so the revive can happen only once per buff.
            State = BuffState.EBS_STOP;
            Stop();

		}

        protected void Repawn(Vector3 pos)
        {
            if (null != Context)
            {
                // Reactivates the carrier's game object, sets its respawn position, and raises the
                // respawn event with the carrier as sender and null arguments.
                Context.gameObject.SetActive(true);
                Context.SetRoleRespwanPos(pos);
                LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACOTR_RESPAWN, Context, null);
            }
        }

        private void _Reset()
        {
            m_fCurLastTime = 0;
        }

        protected override void _Restart()
        {
            m_fCurLastTime = 0;
        }
    }
}
