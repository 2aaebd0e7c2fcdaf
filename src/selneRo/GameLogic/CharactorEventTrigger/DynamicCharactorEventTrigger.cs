/*
 * Binds configured trigger data to one dynamic character and turns level-wide events into calls to
 * the shared _OnEvent handler. When a context is set, the configured TriggerEvent picks which
 * LevelEventManager event is subscribed, and removing the context unsubscribes the same one.
 * TE_ACTOR_CHECKTAG triggers instead hook the character's tag whose data ID equals Params[0].
 * Overlap-count changes on that tag are forwarded as TagCountChangeArgs, and removal of that tag
 * stops the trigger. The condition and action processers that judge and act on these events come
 * from DynamicCharEventTriggerProcesserMgr.
 */
using System;
using UnityEngine;
using selneRo.GameLogic.CharactorTriggerTag;
using Events = UnityEngine.Events;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.TriggerEvent;
using xGameEngine.TriggerEvent;
using static xGameData.TriggerEvent.TriggerDefine;
using xGameEngine.TriggerEvent.EventTriggerLogicDefine;
using xGameUtility;

namespace selneRo.GameLogic.CharactorEventTrigger
{
    class DynamicCharactorEventTrigger : AbstructEventTrigger<DynamicCharactor>, IClone<DynamicCharactorEventTrigger>
    {
        protected DynamicCharactorEventTrigger()
        {
        }

        public DynamicCharactorEventTrigger(TriggerData data)
            : base(data)
        {
        }

        /// <summary>
        /// For TE_ACTOR_CHECKTAG, success also depends on finding the tag: with no Params, or no
        /// matching tag on the character, Start returns false. In that case the manager stops the
        /// trigger and pools it.
        /// </summary>
        public override bool Start()
        {
            if (!base.Start())
                return false;

            if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_CHECKTAG)
            {
                if (Data.Params.Count < 1)
                    return false;

                return _RegistTagCallBack();
            }

            return true;
        }

        /// <summary>
        /// Action handling is looked up per action type in the shared processer manager rather than
        /// stored on the trigger.
        /// </summary>
        protected override IEventTriggerActionProcesser<DynamicCharactor> _GetActionProcesser(TriggerDefine.TriggerActionType actionType)
        {
            return DynamicCharEventTriggerProcesserMgr.GetInstance().GetActionProcesser(actionType);
        }

        protected override IEventTriggerConditionProcesser<DynamicCharactor> _GetConditionProcesser(TriggerDefine.TriggerEvent eventType)
        {
            return DynamicCharEventTriggerProcesserMgr.GetInstance().GetConditionProcesser(eventType);
        }

        /// <summary>
        /// Each branch subscribes _OnEvent to exactly one level event. The branch chain must stay
        /// in step with _OnRemoveContext so that the same listener is removed later. Event types
        /// with no branch here, including TE_ACTOR_CHECKTAG, subscribe nothing on this path.
        /// </summary>
        protected override void _OnSetContext(DynamicCharactor context)
        {
            if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_DEAD)
            {
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_AIMISSION_NOTIFYDEAD)
            {
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_RESPAWN)
            {
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACOTR_RESPAWN, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_HURT)
            {
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_USESKILL_SUCCESS)
            {
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_USESKILL_SUCCESS_KEY)
            {
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_KEY, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_USESKILL_END)
            {
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_END, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_HEALED)
            {
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_HEALED, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.ELE_ACTOR_EVENT_ADD_ABNORMAL)
            {
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ADD_ABNORMAL, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_CHANGEACTION)
            {
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_MISS)
            {
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_MISS, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.ELE_ACTOR_EVENT_ATK)
            {
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_VISIBLECHANGE)
            {
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_VISIBLECHANGE_SYC, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_AIOBJ_DESTORY)
            {
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_AIOBJ_DESTORY, _OnEvent);
            }
        }

        /// <summary>
        /// Mirror of _OnSetContext: it removes the same _OnEvent listener for the same level event,
        /// chosen by the same TriggerEvent.
        /// </summary>
        protected override void _OnRemoveContext(DynamicCharactor context)
        {
            if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_DEAD)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_AIMISSION_NOTIFYDEAD)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_RESPAWN)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACOTR_RESPAWN, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_HURT)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_USESKILL_SUCCESS)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_USESKILL_SUCCESS_KEY)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_KEY, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_USESKILL_END)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_END, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_HEALED)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_HEALED, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.ELE_ACTOR_EVENT_ADD_ABNORMAL)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ADD_ABNORMAL, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_CHANGEACTION)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_MISS)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_MISS, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.ELE_ACTOR_EVENT_ATK)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_VISIBLECHANGE)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_VISIBLECHANGE_SYC, _OnEvent);
            }
            else if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_AIOBJ_DESTORY)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_AIOBJ_DESTORY, _OnEvent);
            }
        }

        /// <summary>
        /// Only tag-check triggers hold extra subscriptions beyond the level events, so only they
        /// need releasing here.
        /// </summary>
        protected override void _Reset()
        {
            if (Data.TriggerEvent == TriggerDefine.TriggerEvent.TE_ACTOR_CHECKTAG)
                _UnreigstTagCallBack();
        }

        /// <summary>
        /// Looks up the tag actor on the bound character whose tag data ID equals Params[0]. Both
        /// the global tag-removal listener and the overlap callback are registered only when that
        /// tag is found; otherwise it returns false and registers nothing.
        /// </summary>
        protected bool _RegistTagCallBack()
        {
            if (Data.TriggerEvent != TriggerDefine.TriggerEvent.TE_ACTOR_CHECKTAG)
                return false;

            if (Data.Params.Count < 1)
                return false;

            // Context must already be set here, because the lookup is keyed by Context.InstanceID.
            CharactorTagActor tagActor = CharactorTagManager.GetInstance().GetActorTagByFilter(Context.InstanceID, (tag) => tag.Data.ID == Data.Params[0]);

            if (tagActor != null)
            {
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_REMOVE_TAG, _OnRemoveTag);
                tagActor.RegisteTagOverlapChangeCallback(_OnTagOverlapCountChanged);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the tag-removal listener unconditionally, but detaches the overlap callback only
        /// if the tag still exists on the character. A tag that is already gone leaves nothing to
        /// detach.
        /// </summary>
        protected void _UnreigstTagCallBack()
        {
            if (Data.TriggerEvent != TriggerDefine.TriggerEvent.TE_ACTOR_CHECKTAG)
                return;

            if (Data.Params.Count < 1)
                return;

            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_REMOVE_TAG, _OnRemoveTag);
            CharactorTagActor tagActor = CharactorTagManager.GetInstance().GetActorTagByFilter(Context.InstanceID, (tag) => tag.Data.ID == Data.Params[0]);
            if (tagActor != null)
                tagActor.UnregisteTagOverlapChangeCallback(_OnTagOverlapCountChanged);
        }


        /// <summary>
        /// ELE_ACTOR_REMOVE_TAG is raised for every character, so the checks below discard events
        /// for other character instances and other tag IDs. The trigger stops only when its own
        /// character loses the tag named by Params[0].
        /// </summary>
        protected void _OnRemoveTag(object sender, EventArgs arg)
        {
            if (Data == null || Data.TriggerEvent != TriggerDefine.TriggerEvent.TE_ACTOR_CHECKTAG || Context == null)
                return;

            if (Data.Params.Count < 1)
                return;

            ActorTagEvent at = arg as ActorTagEvent;
            if (at == null || at.tagActor == null)
                return;

            if (at.tagActor.ContextInstanceID != Context.InstanceID)
                return;

            if (at.tagActor.Data.ID == Data.Params[0])
            {
                Stop();
            }
        }

        /// <summary>
        /// Packs the new and previous overlap counts into event args and sends them through
        /// _OnEvent with the character as sender. For example, a tag going from 2 to 3 stacks gives
        /// CurrentTagCount 3 and LastTagCount 2.
        /// </summary>
        protected void _OnTagOverlapCountChanged(int icur, int ilast)
        {
            var eArgs = TEventArgs<TagCountChangeArgs>.AutoCreate();
            eArgs.CurrentTagCount = icur;
            eArgs.LastTagCount = ilast;
            _OnEvent(Context, eArgs);
        }

        /// <summary>
        /// The copy shares the same TriggerData reference and starts with no context, so it must be
        /// bound and started again before use.
        /// </summary>
        public DynamicCharactorEventTrigger Clone()
        {
            DynamicCharactorEventTrigger ret = new DynamicCharactorEventTrigger(Data);
            return ret;
        }
    }
}
