/*
 * Stack-counting buff that listens for the owner's own attacks and, once stacks reach the maximum,
 * fires a configured skill effect on the struck target and nearby members of its team. Start reads
 * the stack gains, cap, effect ID and range from Data and subscribes _OnAttackEvent. Update adds
 * stacks on a timer and ends the buff after its lasting time. Each qualifying attack first checks
 * whether stacks are full and only then adds its own gain, so InvokeSkillEffect and UpdateFloor
 * share m_fCurFloor. Stop has to run to unsubscribe the listener.
 */
using System;
using System.Collections.Generic;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData;
using xGameData.SkillEffect;
using xGameEngine.Charactor;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
	//支持效果参数1003----影响技能

	internal class BuffBaseAction1003 : DynamicActorBuff
    {
        /// <summary>
        /// m_fTimefloor is added every fCDTime seconds and m_fAttackFloor on each qualifying
        /// attack; m_MaxFloor both caps m_fCurFloor and is the exact value that fires the effect.
        /// </summary>
        private int m_fTimefloor;
        private int m_MaxFloor;
        private int m_fAttackFloor;
        private int m_fSkillEffect;

        private SkillEffectData m_fSkillEffectdata;
        private int m_fCurFloor;
        private float m_fCurCD;
        private float m_fDistance;
        private int m_fMaxTargetCounter;
        /// <summary>
        /// Reused result buffer for the target search, cleared at the start of every
        /// InvokeSkillEffect call.
        /// </summary>
        private List<DynamicCharactor> findList = new List<DynamicCharactor>();
        SkillEffectData m_skilldata;

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            // Clears stacks and timers before the params are read, so a restarted instance begins
            // from zero.
            _Reset();

            m_fTimefloor = Data.GetParam(0);
            m_fAttackFloor = Data.GetParam(1);
            m_MaxFloor = Data.GetParam(2);
            m_fSkillEffect = Data.GetParam(3);
            m_fDistance = Data.GetParam(4);

            //展示数据
            if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(m_fSkillEffect, out m_skilldata))
            {
                if (m_skilldata != null)
                {
                    m_fMaxTargetCounter = m_skilldata.EnemyTargetCount;
                }
            }
            m_fMaxTargetCounter = 4;

            // Start fails when the effect ID has no data, and it fails before subscribing, so no
            // listener is left behind.
            if (!(TSingleton<SkillEffectDataManager>.GetInstance().GetData(m_fSkillEffect, out m_fSkillEffectdata)))
            {
                return false;
            }
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);
            return true;
        }


        public override void Stop()
        {

            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction1003();
        }


        private void _OnAttackEvent(object actor, EventArgs e)
        {
            DynamicCharactor Atker = actor as DynamicCharactor;
            if (Atker == null)
            {
                return;
            }
            // Only events whose sender is this buff's owner, whose attacker ID is the owner and
            // whose source ID is 0 count as qualifying attacks.
            if (Atker != Context)
            {
                return;
            }

            DamageInfo info = e as DamageInfo;
            if (info == null)
            {
                return;
            }

            if (info.iAttackID != Context.InstanceID)
            {
                return;
            }

            if (info.iSourceID != 0)
            {
                return;
            }

            // The trigger is checked before this attack's gain is added. With max 3 and attack
            // gain 1, hits one to three raise stacks from 0 to 3. The fourth hit fires the effect,
            // InvokeSkillEffect sets stacks to 0, and the gain then makes them 1.
            if (m_fCurFloor == m_MaxFloor)
            {
                InvokeSkillEffect(info.iDefencerID);
            }

            UpdateFloor(m_fAttackFloor);
        }
        private void InvokeSkillEffect(int defencerID)
        {
            findList.Clear();

            // If the defender can't be found or its role type fails the effect's enemy mask, this
            // returns before the reset, so stacks stay full and the next qualifying attack tries
            // again.
            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(defencerID);
            if (defencer == null)
            {
                return;
            }
            if (!UseHeroSkillHelper.CheckAffectRoleType(defencer.staticData.RoleType, m_fSkillEffectdata.EnemyTargetMask))
            {
                return;
            }

            SkillParam param = SkillParam.AutoCreate();
            param.raiser = Context;
            param.loc = Context.transform.position;
            param.Targetloc = defencer.transform.position;
            // Selects actors on the defender's team with VisibleMask 0 that are within m_fDistance
            // of the defender, counting both collider radii, and that match the effect's enemy
            // mask.
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor actor) =>
            {
                if (defencer.TeamID != actor.TeamID)
                {
                    return false;
                }
                if (actor.VisibleMask != 0)
                {
                    return false;
                }

                bool inRange = xGameObjectUtility.DistanceInScopeWithBound(actor.transform.position, actor.colliderRaidus, defencer.transform.position, defencer.colliderRaidus, m_fDistance);
                if (!inRange)
                {
                    return false;
                }

                if (!UseHeroSkillHelper.CheckAffectRoleType(actor.staticData.RoleType, m_fSkillEffectdata.EnemyTargetMask))
                {
                    return false;
                }
                return true;
            }, findList);
            // At most m_fMaxTargetCounter targets are taken, from the front of findList.
            int count = Math.Min(m_fMaxTargetCounter, findList.Count);
            for (int i = 0; i < count; i++)
            {
                param.listTarget.Add(findList[i]);
            }
            TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_fSkillEffect, param);

            //技能效果触发完毕，层数清0
            m_fCurFloor = 0;
        }

        private void UpdateFloor(int floor)
        {
            if (Context == null)
            {
                return;
            }
            // Clamped to the cap: with max 5, stacks 4 and a gain of 3, the result is 5, not 7.
            m_fCurFloor = Math.Min(m_MaxFloor, m_fCurFloor + floor);
        }
        private void _Reset()
        {
            m_fCurLastTime = 0.0f;
            m_fCurCD = 0.0f;
            m_fCurFloor = 0;
        }

        protected override void _Restart()
        {
            m_fCurLastTime = 0.0f;
            m_fCurCD = 0.0f;
            m_fCurFloor = 0;
        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_STOP)
            {
                return;
            }
            m_fCurLastTime += fElpaseTime;
            // A lasting time of 0 or less never expires the buff here; otherwise it stops once the
            // accumulated time reaches it.
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= (m_param.fLastedTime))
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }
            // One timed gain per period. The counter is zeroed rather than reduced, so any time
            // beyond fCDTime in that frame is dropped.
            m_fCurCD += fElpaseTime;
            if (m_fCurCD >= m_param.fCDTime)
            {
                UpdateFloor(m_fTimefloor);
                m_fCurCD = 0;
            }
        }
    }
}
