/*
 * Works out which character a trigger action should act on, then passes the owning character, that
 * target and the action's integer parameter to a subclass's _CmpAction. Process is the entry point
 * and resolves the target through _FindTarget. A My target type always resolves to the owning
 * context. Other target types depend on the event. An Attacker named by an ID in the event args is
 * looked up through the DynamicCharactorMgr singleton. A Defencer is usually the event sender. If
 * no target is resolved, the subclass is never called and Process returns false.
 */
using UnityEngine;
using xGameData.TriggerEvent;
using xGameEngine.TriggerEvent;
using static xGameData.TriggerEvent.TriggerDefine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.GameLogic.CharactorEventTrigger.ConcreteActionProcesser
{
    /// <summary>
    /// 角色触发器动作 发送者
    /// </summary>
    abstract class CharactorTriggerActionProcesser : IEventTriggerActionProcesser<DynamicCharactor>
    {
        /// <summary>
        /// A false result can mean either that no target was found or that _CmpAction itself
        /// returned false, and the caller cannot tell which.
        /// </summary>
        public bool Process(DynamicCharactor context, TriggerEvent eventType, TriggerAction actionData, object sender, System.EventArgs arg)
        {
            var target = _FindTarget(context, eventType, actionData, sender, arg);
            if (target == null)
            {
                return false;
            }
            return _CmpAction(context, target, actionData.ActionParam);
        }

        /// <summary>
        /// Subclasses put the actual effect here. Process only calls this with a non-null target,
        /// and param is actionData.ActionParam passed through unchanged.
        /// </summary>
        protected abstract bool _CmpAction(DynamicCharactor context, DynamicCharactor target, int param);

        /// <summary>
        /// 根据动作数据来寻找 action目标
        /// </summary>
        DynamicCharactor _FindTarget(DynamicCharactor context, TriggerEvent eventType, TriggerAction actionData, object sender, System.EventArgs arg)
        {
            // Because this check runs before the event switch, a My target resolves to the context
            // for every event type, including those the switch does not list.
            if (actionData.TargetType == TriggerActionTargetType.My)
            {
                return context;
            }
            switch (eventType)
            {
                case TriggerEvent.E_DEAD:
                case TriggerEvent.E_CAHNGE_TEAM_DEAD:
                    // A missing or differently typed arg ends resolution with null, so Process
                    // returns false without calling _CmpAction.
                    var dd = arg as DeadEventArgs;
                    if (dd == null)
                    {
                        return null;
                    }
                    if (actionData.TargetType == TriggerActionTargetType.Attacker)
                    {
                        // The attacker is found by the ID carried in the dead-event args rather
                        // than from sender, because for these events sender is the character that
                        // died and so fills the Defencer role.
                        return DynamicCharactorMgr.GetInstance().FindCharactor(dd.iAttackActorID);
                    }
                    else if (actionData.TargetType == TriggerActionTargetType.Defencer)
                    {
                        return sender as DynamicCharactor;
                    }
                    // A target type that is neither Attacker nor Defencer breaks out here and
                    // reaches the final return null.
                    break;
                case TriggerEvent.E_TAKE_DAMAGE:
                    var da = arg as DamageInfo;
                    if (da == null)
                    {
                        return null;
                    }
                    if (actionData.TargetType == TriggerActionTargetType.Attacker)
                    {
                        return DynamicCharactorMgr.GetInstance().FindCharactor(da.iAttackID);
                    }
                    else if (actionData.TargetType == TriggerActionTargetType.Defencer)
                    {
                        return sender as DynamicCharactor;
                    }
                    break;
                case TriggerEvent.E_ADD_ABNORMAL:
                    var ab = arg as AddAbnormalArgs;
                    if (ab == null)
                    {
                        return null;
                    }
                    if (actionData.TargetType == TriggerActionTargetType.Attacker)
                    {
                        return DynamicCharactorMgr.GetInstance().FindCharactor(ab.AttackID);
                    }
                    else if (actionData.TargetType == TriggerActionTargetType.Defencer)
                    {
                        return sender as DynamicCharactor;
                    }
                    break;
                // These events read no args. The sender fills the Attacker role, and a Defencer
                // target falls through to null.
                case TriggerEvent.E_CHARACTOR_INIT_FINISH:
                    if (actionData.TargetType == TriggerActionTargetType.Attacker)
                    {
                        return sender as DynamicCharactor;
                    }
                    break;
                case TriggerEvent.E_CHANGE_ACTION:
                    if (actionData.TargetType == TriggerActionTargetType.Attacker)
                    {
                        return sender as DynamicCharactor;
                    }
                    break;
                case TriggerEvent.E_CHANGE_VISIBILITY:
                    if (actionData.TargetType == TriggerActionTargetType.Attacker)
                    {
                        return sender as DynamicCharactor;
                    }
                    break;
                case TriggerEvent.E_AFTER_RAISE_HEALED:
                    var re = arg as HealEventArg;
                    if (re == null)
                    {
                        return null;
                    }
                    if (actionData.TargetType == TriggerActionTargetType.Attacker)
                    {
                        // For heal events the Attacker role is the raiser, found by iRaiserID,
                        // while the healed sender is the Defencer.
                        return DynamicCharactorMgr.GetInstance().FindCharactor(re.iRaiserID);
                    }
                    else if (actionData.TargetType == TriggerActionTargetType.Defencer)
                    {
                        return sender as DynamicCharactor;
                    }
                    break;
                case TriggerEvent.E_BEFORE_BE_HEALING:
                    if (actionData.TargetType == TriggerActionTargetType.Attacker)
                    {
                        return sender as DynamicCharactor;
                    }
                    break;
                case TriggerEvent.E_PRE_TAKE_DAMAGE:
                    if (actionData.TargetType == TriggerActionTargetType.Attacker)
                    {
                        return sender as DynamicCharactor;
                    }
                    break;
                case TriggerEvent.E_REAL_DAMAGE:
                    var damageInfo = arg as DamageInfo;
                    if (damageInfo == null)
                    {
                        return null;
                    }
                    if (actionData.TargetType == TriggerActionTargetType.Attacker)
                    {
                        return DynamicCharactorMgr.GetInstance().FindCharactor(damageInfo.iAttackID);
                    }
                    else if (actionData.TargetType == TriggerActionTargetType.Defencer)
                    {
                        // Unlike E_TAKE_DAMAGE, both roles here are looked up by the IDs in
                        // DamageInfo, and sender is not used.
                        return DynamicCharactorMgr.GetInstance().FindCharactor(damageInfo.iDefencerID);
                    }
                    break;
                case TriggerEvent.E_BE_SELECTED:
                    // Selection events carry AIDestoryInfo. Its iAttackID gives the Attacker, and
                    // the sender is the Defencer.
                    var aiDdestoryinfo = arg as AIDestoryInfo;
                    if (aiDdestoryinfo == null)
                    {
                        return null;
                    }
                    if (actionData.TargetType == TriggerActionTargetType.Attacker)
                    {
                        return DynamicCharactorMgr.GetInstance().FindCharactor(aiDdestoryinfo.iAttackID);
                    }
                    else if (actionData.TargetType == TriggerActionTargetType.Defencer)
                    {
                        return sender as DynamicCharactor;
                    }
                    break;
                case TriggerEvent.E_START:
                case TriggerEvent.E_CAHNGE_TEAM:
                    if (actionData.TargetType == TriggerActionTargetType.My)
                    {
                        return context;
                    }
                    break;
            }
            // This is reached for event types not listed and for target types a case does not
            // match, and it makes Process return false.
            return null;
        }
    }
}
