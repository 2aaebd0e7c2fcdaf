/*
 * Routes level gameplay events to the controllers of the character each event concerns. Awake
 * subscribes one handler per event key on the LevelEventManager singleton, and OnDestroy removes
 * those same pairings. Each handler casts the sender to DynamicCharactor and stops unless
 * CharactorHelper.IsValid accepts it. It then looks up controllers with GetController<T> and
 * forwards the original sender and args to each one the character actually has, skipping the
 * missing ones. The order of those lookups fixes which controller handles an event first.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using System;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy
{
    /// <summary>
    /// 游戏中各种游戏事件的响应回调
    /// </summary>
    public class GameListenEvent : UnityEngine.MonoBehaviour {

        /// <summary>
        /// 添加事件监听
        /// </summary>
        private void Awake()
        {
            // Each event key is paired with exactly one handler of this component; OnDestroy
            // passes the same key and method group for each pairing, so both lists must be kept in
            // step when an event is added or dropped.
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDead);
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamage);
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_HEALED, _OnHealed);
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttack);
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_HIT_TARGET, _OnHitEvent);
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, _OnReqChangeState);
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, _OnActorNotifyDead);
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_EARN_MONEY_FROM_ENEMY, _OnEarnMoney);
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USESKILL, _OnUseSkillEvent);
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_SET_MOVE_TARGET, _OnSetDestEvent);
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, _OnInputControllEvent);
        }

        /// <summary>
        /// 扫尾释放时注销事件监听
        /// </summary>
        private void OnDestroy()
        {
            // Mirrors the Awake list key for key, so that the handlers registered with the
            // singleton manager are taken off when this component goes away.
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDead);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamage);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_HEALED, _OnHealed);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttack);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_HIT_TARGET, _OnHitEvent);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, _OnReqChangeState);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, _OnActorNotifyDead);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_EARN_MONEY_FROM_ENEMY, _OnEarnMoney);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USESKILL, _OnUseSkillEvent);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_SET_MOVE_TARGET, _OnSetDestEvent);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, _OnInputControllEvent);
        }
        /// <summary>
        /// 收到控制输入的回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="param"></param>
        public void _OnInputControllEvent(object sender, EventArgs param)
        {
            // The sender is taken to be the affected character; for any other sender type the cast
            // gives null, and that null is what CharactorHelper.IsValid then checks.
            var charactor = sender as DynamicCharactor;
            if (!CharactorHelper.IsValid(charactor))
                return;

            // Unlike the other handlers, input is handed to the character itself rather than to
            // one of its controllers, with the original sender and args unchanged.
            charactor.OnInputControllEvent(sender, param);

        }
        /// <summary>
        /// 设置移动目标点的位置信息的回调函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        private void _OnSetDestEvent(object sender, System.EventArgs arg)
        {
            var charactor = sender as DynamicCharactor;
            if (!CharactorHelper.IsValid(charactor))
                return;
            // A character may carry any mix of the three move controllers, and every one present
            // receives the destination, in the order pathfinding, near, net; for example, a
            // character holding only NetMoveController passes through the first two null checks
            // and is updated once.
            var pathfindController = charactor.GetController<PathFindingMoveController>();
            if (pathfindController != null)
            {
                pathfindController._OnSetDestEvent(sender, arg);
            }
            var navMeshController = charactor.GetController<NearMoveController>();
            if (navMeshController != null)
            {
                navMeshController._OnSetDestEvent(sender, arg);
            }
            var netMoveController = charactor.GetController<NetMoveController>();
            if (netMoveController != null)
            {
                netMoveController._OnSetDestEvent(sender, arg);
            }
        }

        /// <summary>
        /// 使用技能的回调函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void _OnUseSkillEvent(object sender, EventArgs e)
        {
            var charactor = sender as DynamicCharactor;
            if (!CharactorHelper.IsValid(charactor))
                return;
            // Skill use is forwarded only to the level FSM controller; NetEventFSMController is
            // not looked up here, unlike in the death-notify and state-change handlers.
            LevelEventFSMController levelController = charactor.GetController<LevelEventFSMController>();
            if (levelController != null)
            {
                levelController._OnUseSkillEvent(sender, e);
            }
        }

        /// <summary>
        /// 获取到了金币
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="param"></param>
        protected void _OnEarnMoney(object sender, EventArgs param)
        {
            var charactor = sender as DynamicCharactor;
            if (!CharactorHelper.IsValid(charactor))
                return;
            // Money earned is handled only by the character's effect controller; a character
            // without one ignores the event.
            CharactorEffectController effectController = charactor.GetController<CharactorEffectController>();
            if (effectController != null)
            {
                effectController._OnEarnMoney(sender, param);
            }
        }

        /// <summary>
        /// Death notification feeds the state machines, level controller first and then net
        /// controller, while _OnActorDead below feeds the effect controllers of the victim and
        /// killer.
        /// </summary>
        protected void _OnActorNotifyDead(object sender, EventArgs e)
        {
            var charactor = sender as DynamicCharactor;
            if (!CharactorHelper.IsValid(charactor))
                return;
            LevelEventFSMController levelController = charactor.GetController<LevelEventFSMController>();
            if (levelController != null)
            {
                levelController._OnDeadEvent(sender, e);
            }
            NetEventFSMController netController = charactor.GetController<NetEventFSMController>();
            if (netController != null)
            {
                netController._OnDeadEvent(sender, e);
            }
        }

        /// <summary>
        /// 命中事件回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void _OnHitEvent(object sender, System.EventArgs e)
        {
            var arg = e as selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.HitTargetArgs;
            if (arg == null)
                return;
        }


        /// <summary>
        /// 请求状态机切换状态的回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void _OnReqChangeState(object sender, System.EventArgs e)
        {
            var charactor = sender as DynamicCharactor;
            if (!CharactorHelper.IsValid(charactor))
                return;
            // Both state machine controllers receive the same change request when present, the
            // level one before the net one.
            LevelEventFSMController levelController = charactor.GetController<LevelEventFSMController>();
            if (levelController != null)
            {
                levelController._OnReqChangeState(sender, e);
            }
            NetEventFSMController netController = charactor.GetController<NetEventFSMController>();
            if (netController != null)
            {
                netController._OnReqChangeState(sender, e);
            }
        }



    /// <summary>
    /// 发起攻击事件的回调
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void _OnAttack(object sender, System.EventArgs e)
    {
        var charactor = sender as DynamicCharactor;
        if (!CharactorHelper.IsValid(charactor))
            return;
        // Attack events are forwarded only to the static controller, which also receives damage
        // events in _OnDamage.
        CharactorStaticController controller = charactor.GetController<CharactorStaticController>();
        if (controller != null)
        {
            controller._OnAttack(sender, e);
        }
    }

    /// <summary>
    /// 角色死亡事件的回调
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="param"></param>
    private void _OnActorDead(object sender, System.EventArgs param)
    {
        var charactor = sender as DynamicCharactor;
        if(!CharactorHelper.IsValid(charactor))
            return;

        // The victim's own effect controller is notified before any reward handling for the
        // attacker.
        CharactorEffectController effectController = charactor.GetController<CharactorEffectController>();
        if (effectController != null)
        {
            effectController._OnActorDead(sender, param);
        }

        //特殊处理关于奖励
        var args = param as DeadEventArgs;
        // Without DeadEventArgs there is no attacker ID to look up, so the handler stops after
        // notifying the victim.
        if (args == null)
            return;

        // The killer is resolved through the DynamicCharactorMgr singleton by the attacker ID
        // carried in the death args; the result is validated before use.
        var killAttacker = DynamicCharactorMgr.GetInstance().FindCharactor(args.iAttackActorID);
        // The killer is notified only when the victim had an effect controller, because this
        // condition reads the variable that still holds the victim's controller; a victim without
        // one means the killer gets no call even if it is valid.
        if(effectController != null && CharactorHelper.IsValid(killAttacker) == true)
        {
            // The variable is now reused for the killer's controller, which receives the same
            // sender and args as the victim's did, so its handler sees the victim as sender.
            effectController = killAttacker.GetController<CharactorEffectController>();
            if (effectController != null)
                effectController._OnActorDead(sender, param);
        }

    }

    /// <summary>
    /// 受到伤害的回调
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="param"></param>
    protected void _OnDamage(object sender, System.EventArgs param)
    {
        var charactor = sender as DynamicCharactor;
        if (!CharactorHelper.IsValid(charactor))
            return;
        // Damage goes to the effect controller first and then to the static controller, and either
        // may be absent independently.
        CharactorEffectController effectController = charactor.GetController<CharactorEffectController>();
        if (effectController != null)
        {
            effectController._OnDamage(sender, param);
        }
        CharactorStaticController controller = charactor.GetController<CharactorStaticController>();
        if (controller != null)
        {
            controller._OnDamage(sender, param);
        }
    }

    /// <summary>
    /// 治疗的回调
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="param"></param>
    protected void _OnHealed(object sender, System.EventArgs param)
    {
        var charactor = sender as DynamicCharactor;
        if (!CharactorHelper.IsValid(charactor))
            return;
        // Healing is forwarded only to the effect controller; the static controller that handles
        // damage is not told about heals here.
        CharactorEffectController controller = charactor.GetController<CharactorEffectController>();
        if (controller != null)
        {
            controller._OnHealed(sender, param);
        }
    }
    }
}
