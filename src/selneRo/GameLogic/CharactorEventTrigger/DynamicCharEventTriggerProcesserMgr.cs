/*
 * Maps trigger events to condition processors, and trigger action types to action processors, for
 * dynamic characters through one shared singleton. The constructor calls Init, which builds both
 * dictionaries and fills them with fixed registrations, so lookups work as soon as the instance
 * exists. Callers fetch a processor by key through GetConditionProcesser or GetActionProcesser and
 * get null for any key that was never registered. Dispose empties both tables, and every lookup
 * then returns null until Init is called again.
 */
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.GameLogic.CharactorEventTrigger.ConcreteActionProcesser;
using selneRo.GameLogic.CharactorEventTrigger.ConcreteConditionProcesser;
using xGameEngine.TriggerEvent;
using static xGameData.TriggerEvent.TriggerDefine;
using xGameUtility;

namespace selneRo.GameLogic.CharactorEventTrigger
{
    /// <summary>
    /// 动态角色事件触发器的处理器管理器类，用于管理触发条件的处理器和触发行为的处理器
    /// </summary>
    class DynamicCharEventTriggerProcesserMgr : TSingleton<DynamicCharEventTriggerProcesserMgr>, System.IDisposable
    {
        /// <summary>
        /// Each registered event gets its own processor instance, and several events map to the
        /// same processor class, for example TE_DEAD and TE_ENEMY_DEAD.
        /// </summary>
        private Dictionary<TriggerEvent, IEventTriggerConditionProcesser<DynamicCharactor>> m_dicConditionProcesser;
        private Dictionary<TriggerActionType, IEventTriggerActionProcesser<DynamicCharactor>> m_dicActionProcesser;

        public DynamicCharEventTriggerProcesserMgr()
        {
            Init();
        }

        /// <summary>
        /// Replaces both dictionaries with fresh ones, so a repeated call also discards anything
        /// cleared or added before.
        /// </summary>
        public void Init()
        {
            m_dicConditionProcesser = new Dictionary<TriggerEvent, IEventTriggerConditionProcesser<DynamicCharactor>>();
            this._InitConditionProcesser();
            m_dicActionProcesser = new Dictionary<TriggerActionType,IEventTriggerActionProcesser<DynamicCharactor>>();
            this._InitActionProcesser();

        }

        public void Dispose()
        {
            m_dicActionProcesser.Clear();
            m_dicConditionProcesser.Clear();
        }

        /// <summary>
        /// TryGetValue leaves res null on a miss, so an unknown event yields null rather than an
        /// exception, and callers must check for null.
        /// </summary>
        public IEventTriggerConditionProcesser<DynamicCharactor> GetConditionProcesser(TriggerEvent triggerEvent)
        {
            IEventTriggerConditionProcesser<DynamicCharactor> res = null;
            if (m_dicConditionProcesser.TryGetValue(triggerEvent, out res))
            {
                return res;
            }

            return null;
        }

        public IEventTriggerActionProcesser<DynamicCharactor> GetActionProcesser(TriggerActionType actionType)
        {
            IEventTriggerActionProcesser<DynamicCharactor> res = null;
            if (m_dicActionProcesser.TryGetValue(actionType, out res))
            {
                return res;
            }

            return null;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each TriggerEvent may appear only once in
        /// this list.
        /// </summary>
        private void _InitConditionProcesser()
        {
            m_dicConditionProcesser.Clear();
            m_dicConditionProcesser.Add(TriggerEvent.TE_DEAD, new CharactorDeadConditionProcesser());
            m_dicConditionProcesser.Add(TriggerEvent.TE_ENEMY_DEAD, new CharactorDeadConditionProcesser());
            m_dicConditionProcesser.Add(TriggerEvent.TE_ONDAMAGE, new CharactorDamageConditionProcesser());
            // Casting a skill and the before-damage and after-damage events all use the
            // skill-success condition class, each with a separate instance.
            m_dicConditionProcesser.Add(TriggerEvent.TE_CAST_SKILL, new CharactorUseSkillSuccessCondition());
            m_dicConditionProcesser.Add(TriggerEvent.TE_BEFORE_DAMAGE, new CharactorUseSkillSuccessCondition());
            m_dicConditionProcesser.Add(TriggerEvent.TE_AFTER_DAMAGE, new CharactorUseSkillSuccessCondition());
            m_dicConditionProcesser.Add(TriggerEvent.TE_ONHEAL, new CharactorHealConditionProcesser());
            m_dicConditionProcesser.Add(TriggerEvent.TE_ACTIONVALUECHANGE, new CharactorActionChangeConditionProcesser());
            m_dicConditionProcesser.Add(TriggerEvent.TE_MISS, new CharactorMissConditionProcesser());
            m_dicConditionProcesser.Add(TriggerEvent.TE_HITTARGET, new CharactorHitTargetConditionProcesser());
            m_dicConditionProcesser.Add(TriggerEvent.TE_TRIGGER_TAG, new CharactorTriggerTagConditionProcesser());
            m_dicConditionProcesser.Add(TriggerEvent.TE_ABNORAML, new CharactorAddAbnormalProcesser());
            m_dicConditionProcesser.Add(TriggerEvent.TE_VISIBLE_CHANGE, new CharactorChangeVisibleProcesser());
            m_dicConditionProcesser.Add(TriggerEvent.TE_DESTORY_AI, new AIDestoryCondProcesser());
        }

        private void _InitActionProcesser()
        {
            // Only TAT_PLAYFX has a processor, so GetActionProcesser returns null for every other
            // action type.
            m_dicActionProcesser.Clear();
            m_dicActionProcesser.Add(TriggerActionType.TAT_PLAYFX, new CharactorInvokeEffectActionProcesser());
        }
    } 
}
