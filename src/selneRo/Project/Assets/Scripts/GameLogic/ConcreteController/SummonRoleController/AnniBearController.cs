/*
 * Drives a character summoned by a skill. Init stores the caster's instance ID and an optional
 * lifetime in milliseconds. Assigning Context then drops the character straight down to y = 0,
 * clears its control states and subscribes to level-wide death and skill-use events. Update counts
 * the lifetime down, moves the character until it lands and then locks it with a set of states.
 * Each skill the owner casts is mirrored by the summon casting its own skill from the same slot,
 * at the owner's targets. Lifetime expiry or the owner's death makes Reset announce the summon's
 * death, unsubscribe and dispose without recycling.
 */
using UnityEngine;
using System;
using System.IO;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameData.Charactor;
using selneRo;
using selneRo.Project.Assets.Scripts.LevelScript;

using xGameEngine.Charactor;
using xGameUtility;
using xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using Actor = selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SummonRoleController
{
    /// <summary>
    /// Pooled controller. Init must run before Context is assigned, because _OnSetContext copies
    /// ownerid onto the character.
    /// </summary>
    public class AnniBearController : TPoolClass<AnniBearController>, IController<DynamicCharactor>
    {
        /// <summary>
        /// Character driven by this controller. Change it only through Context so the set and
        /// remove hooks run.
        /// </summary>
        protected DynamicCharactor m_context;
        /// <summary>
        /// Per-second displacement subtracted from the position in Update. It is set in
        /// _OnSetContext and zeroed on landing, so the character stops moving.
        /// </summary>
        protected Vector3 m_speed = Vector3.zero;
        /// <summary>
        /// Remaining lifetime in seconds, counted down in Update. It is 0 after Dispose, or when
        /// Init gets no second parameter, and then the next Update with a Context calls Reset.
        /// </summary>
        protected float m_lifetime = 0;

		/// <summary>
		/// Instance ID of the skill raiser that summoned this character. It is compared with death
		/// events and written to the character's OwnerID.
		/// </summary>
		protected int ownerid;

        public AnniBearController()
        {
        }

        /// <summary>
        /// Takes an instance from the pool and passes paramters to Init. The array is expected to
        /// hold a SkillParam first and, optionally, a lifetime in milliseconds as an int second.
        /// </summary>
        public static AnniBearController AutoCreate(object[] paramters)
        {
            AnniBearController pInstance = AnniBearController.AutoCreate();
            pInstance.Init(paramters);
            return pInstance;
        }

        public void Save(BinaryWriter bw)
        {

        }

        public bool Load(BinaryReader br)
        {
            return true;
        }
        public void Init(object[] paramters)
        {
            // A null array, or a first element that is not a SkillParam, returns here and leaves
            // ownerid and m_lifetime unchanged.
            if (paramters == null)
            {
                return;
            }
            SkillParam param = paramters[0] as SkillParam;
            if (param == null)
            {
                return;
            }

            ownerid = param.raiser.InstanceID;

            if(paramters.Length > 1)
            {
                // The division is on ints before the result is stored as a float, so 2500 ms gives
                // 2 seconds and anything under 1000 ms gives 0. The element must be a boxed int,
                // or the unboxing cast throws.
                m_lifetime = (int)paramters[1]/1000;
            }
        }

        public DynamicCharactor Context
        {
            get
            {
                return m_context;
            }
            // Assigning any value first runs the remove hook for the old character, then the set
            // hook for the new one, even when both are the same character. Assigning null runs
            // only the remove hook.
            set
            {
                if (m_context != null)
                    _OnRemoveContext(m_context);
                m_context = value;
                if (m_context != null)
                    _OnSetContext(m_context);
            }
        }

        /// <summary>
        /// Expiry is checked before movement. On the frame the lifetime runs out, the character is
        /// not moved, and Reset tears the controller down.
        /// </summary>
        public int Update(float fElpaseTime)
        {
            if (Context == null)
            {
                return 0;
            }

            m_lifetime -= fElpaseTime;

            if (m_lifetime <= 0)
            {
                Reset();
                return 0;
            }

            // With m_speed = (0, 50h, 0) from _OnSetContext, a character starting at height h = 2
            // drops 100 * fElpaseTime per frame. It therefore lands after 0.02 s of elapsed time,
            // whatever h is.
            Context.transform.position -= m_speed * fElpaseTime;

            // Any overshoot below 0 is clamped back to y = 0. Because y stays at 0 afterwards,
            // this branch runs again on every later Update and re-applies the same states.
            if(Context.transform.position.y <= 0)
            {
                Context.transform.position = new Vector3(Context.transform.position.x, 0, Context.transform.position.z);
                m_context.SetState((int)JSONCSPSTATE.JSONCSPSTATE_PALSY, true);
                m_context.SetState((int)JSONCSPSTATE.JSONCSPSTATE_ROOT, true);
                m_context.SetState((int)JSONCSPSTATE.JSONCSPSTATE_SILENCE, true);
                m_context.SetState((int)JSONCSPSTATE.JSONCSPSTATE_DIZZY, true);
                m_context.SetState((int)JSONCSPSTATE.JSONCSPSTATE_PHYDAMAGE_IMUNITY, true);

                m_speed = Vector3.zero;
            }

            return 0;
        }

        public int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }

        /// <summary>
        /// Raises a notify-dead event naming the summon as both the dead actor and the attacker,
        /// removes both listeners added in _OnSetContext, and clears the enemy and movement
        /// control. It then disposes without returning the instance to the pool. Context must still
        /// be set here, because every step before Dispose reads it.
        /// </summary>
        public void Reset()
        {
            DeadEventArgs deadEvent = TEventArgs<DeadEventArgs>.AutoCreate();
            deadEvent.iDeadActorID = Context.InstanceID;
            deadEvent.iAttackActorID = Context.InstanceID;
            deadEvent.eAttackerType = (int)Context.staticData.RoleType;
            deadEvent.iAttackerTeam = Context.TeamID;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, Context, deadEvent);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, MasterDead);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USESKILL, _MasterUseSkillSucceess);
            Context.ChangeCurrentEnemy(null, true);
            Context.MoveControl.Value = false;
            Dispose(false);
        }

        public bool Enable
        {
            get;
            set;
        }

        public void onCVisible(bool bCVisible)
        {
        }

        /// <summary>
        /// Setting Context to null runs _OnRemoveContext for the current character. Lifetime and
        /// owner are zeroed, and only a true argument returns the instance to the pool.
        /// </summary>
        public void Dispose(bool bShouldRecycle)
        {
            this.Context = null;

            m_lifetime = 0;
            ownerid = 0;

            if (bShouldRecycle)
            {
                TPoolClass<AnniBearController>.Recycle(this);
            }
        }

        public void Clear()
        {

        }

        /// <summary>
        /// 计算速度
        /// </summary>
        private Vector3 _ComputeArrivalVelocity(float speed, Vector3 target, Vector3 position)
        {
            // 目前位与目的位的偏差
            Vector3 diff = target - position;
            // Scales the offset from position to target by speed: offset (0, 2, 0) with speed 50
            // gives (0, 100, 0). The result is a per-second velocity, not a unit direction.
            Vector3 result = diff * speed;

            return result;
        }

        protected virtual void _OnRemoveContext(DynamicCharactor context)
        {

        }

        protected virtual void _OnSetContext(DynamicCharactor context)
        {
            // The target is the character's current position and the start is its ground
            // projection. The offset is therefore straight up by the current height, and Update's
            // subtraction moves the character straight down.
            Vector3 target = m_context.transform.position;
            Vector3 position = new Vector3(m_context.transform.position.x, 0, m_context.transform.position.z);

            m_speed = _ComputeArrivalVelocity(50.0f, target, position);

            // Clears the same states that landing switches on, so a reused character starts its
            // drop without them.
            m_context.SetState((int)JSONCSPSTATE.JSONCSPSTATE_PALSY, false);
            m_context.SetState((int)JSONCSPSTATE.JSONCSPSTATE_ROOT, false);
            m_context.SetState((int)JSONCSPSTATE.JSONCSPSTATE_SILENCE, false);
            m_context.SetState((int)JSONCSPSTATE.JSONCSPSTATE_DIZZY, false);

            m_context.SetState((int)JSONCSPSTATE.JSONCSPSTATE_PHYDAMAGE_IMUNITY, false);

            // Both events fire for every actor, so MasterDead and _MasterUseSkillSucceess filter
            // by owner. Reset removes these listeners.
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, MasterDead);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USESKILL, _MasterUseSkillSucceess);
            // Gives the character the owner ID that _MasterUseSkillSucceess compares with the
            // caster's InstanceID.
            m_context.OwnerID = ownerid;
            if (m_context.staticData.RoleType != m_context.staticData.ShowRoleType)
            { }
        }

        /// <summary>
        /// 主人死亡
        /// </summary>
        protected void MasterDead(object sender, EventArgs param)
        {
            // A param that is not DeadEventArgs is logged and ignored. Only the death of the actor
            // whose ID equals ownerid ends the summon.
            DeadEventArgs args = param as DeadEventArgs;
            if (args == null)
            {
                DevDebug.LogError("ActorDead event failed param error!");
                return;
            }
            if (args.iDeadActorID == ownerid)
            {
                Reset();
            }
        }

        /// <summary>
        /// 主人使用技能成功
        /// </summary>
        protected void _MasterUseSkillSucceess(object sender, EventArgs param)
        {
            // Runs after any actor uses a skill. Each guard returns silently, and only a cast by
            // the actor whose InstanceID equals Context.OwnerID goes on.
            UseSkillArgs args = param as UseSkillArgs;
            if (args == null || args.param == null)
            {
                return;
            }
            DynamicCharactor actor = sender as DynamicCharactor;
            if (actor == null)
            {
                return;
            }
            if (Context == null)
            {
                return;
            }
            if (Context.OwnerID != actor.InstanceID)
            {
                return;
            }
            DynamicCharactor master = DynamicCharactorMgr.GetInstance().FindCharactor(Context.OwnerID);
            if (!CharactorHelper.IsValid(master))
            {
                return;
            }
            //通过索引查找技能等级
            Actor.HeroSkillModel mastermodel = master.GetSkillModelBySkillID(args.SkilID);
            if (mastermodel == null)
            {
                return;
            }
            // The summon's skill is chosen by the slot index of the master's skill, not by skill
            // ID, so the summon needs a model at that index.
            Actor.HeroSkillModel model = Context.GetSkillModelByIndex(mastermodel.index);
            if (!_setSkillModel(args.SkilID, master, model, mastermodel))
            {
                return;
            }

            // The new request reuses the master's target list and uses the summon's own position
            // as both source and target location.
            SkillParam skillParam = SkillParam.AutoCreate();
            skillParam.raiser = Context;
            skillParam.listTarget = args.param.listTarget;

            skillParam.loc = Context.transform.position;
            skillParam.Targetloc = skillParam.loc;

            skillParam.ForceRelease = true;//强制技能释放成功
            // The request goes out under the summon's team with the skill ID of the summon's own
            // matched model.
            UseHeroSkillHelper.RequestUseSkill(Context.TeamID, model.ID, skillParam);
        }

        /// <summary>
        /// Returns false when the summon is invalid or dead, either model is missing, or the
        /// summon's model has no LevelModel. The level is copied before the LevelModel check, so it
        /// can change even when false is returned. On success, the summon's skill transform is
        /// moved onto the master's and turned.
        /// </summary>
        protected bool _setSkillModel(int skillid, DynamicCharactor master, Actor.HeroSkillModel model, Actor.HeroSkillModel mastermodel)
        {
            if (!CharactorHelper.IsValid(Context) || !Context.Alive.Value)
            {
                return false;
            }
            if (model == null || mastermodel == null)
            {
                return false;
            }
            if (mastermodel.level.Value != model.level.Value)
            {
                model.level.Value = mastermodel.level.Value;
            }
            if (model.LevelModel == null)
            {
                return false;
            }
            Context.Skilltransform.position = master.Skilltransform.position;
            _SetRotation(Context, master, model.LevelModel.RangeParam1);
            return true;
        }

        protected void _SetRotation(DynamicCharactor actor, DynamicCharactor master, float length)
        {
            if (master == null || master.Skilltransform == null)
            {
                return;
            }
            // Turns the summon's skill transform to look along the vector from the summon's body
            // position to the master's skill transform position.
            Context.Skilltransform.rotation = Quaternion.LookRotation(master.Skilltransform.position - Context.transform.position);
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        protected void _SetData()
        {
            // Copies the master's level and its current and maximum HP and MP onto the summon.
            // Every value is read before any is written, so a single failed read leaves the summon
            // unchanged.
            DynamicCharactor master = DynamicCharactorMgr.GetInstance().FindCharactor(ownerid);
            if (master == null)
            {
                return;
            }

            int HpValue = 0;
            if (!master.DynamicData.GetValue((int)PropertyDefine.PROPERTY_CURRENTHP, out HpValue))
            {
                return;
            }

            int HpLimit = 0;
            if (!master.DynamicData.GetValue((int)PropertyDefine.PROPERTY_LIMITHP, out HpLimit))
            {
                return;
            }

            int MpValue = 0;
            if (!master.DynamicData.GetValue((int)PropertyDefine.PROPERTY_CURENTMP, out MpValue))
            {
                return;
            }

            int MpLimit = 0;
            if (!master.DynamicData.GetValue((int)PropertyDefine.PROPERTY_LIMITMP, out MpLimit))
            {
                return;
            }

            int level = 0;
            if (!master.DynamicData.GetValue((int)PropertyDefine.PROPERTY_LEVEL, out level))
            {
                return;
            }

            // Each lambda ignores the old value and returns the captured value read from the
            // master.
            Context.DynamicData.ModifyCurrentValue((int)PropertyDefine.PROPERTY_LEVEL, (int lv) => { return level; });
            Context.DynamicData.ModifyCurrentValue((int)PropertyDefine.PROPERTY_LIMITHP, (int hp) => { return HpLimit; });
            Context.DynamicData.ModifyCurrentValue((int)PropertyDefine.PROPERTY_CURRENTHP, (int hp) => { return HpValue; });
            Context.DynamicData.ModifyCurrentValue((int)PropertyDefine.PROPERTY_LIMITMP, (int mp) => { return MpLimit; });
            Context.DynamicData.ModifyCurrentValue((int)PropertyDefine.PROPERTY_CURENTMP, (int mp) => { return MpValue; });
        }
    }
}
