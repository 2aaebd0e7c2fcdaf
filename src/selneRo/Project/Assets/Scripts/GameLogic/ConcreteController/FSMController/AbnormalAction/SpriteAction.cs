/*
 * Runs a dash or leap as an abnormal action on a character. Enter reads SpriteActionArgs, resets
 * the move state, picks a destination and velocity, and turns off gravity and physics collisions.
 * FixUpdate then moves the character each fixed step and can apply hit effects along the way,
 * while Update reports Running, Finished or Break from the same finish checks. Switching Enable
 * off snaps the position, applies end-of-move effects, restores layer and gravity, and asks the
 * abnormal manager to remove the action. In a separate mode the character stays put and the
 * characters found carrying a given buff are pulled toward its skill point until they arrive or
 * die.
 */
#region U3D
using UnityEngine;
#endregion

#region xGame
using selneRo;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
#endregion

#region System & Generic
using System;
using System.Collections.Generic;
#endregion

#region XGame
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameUtility;
using xGameUtility.Helper;
using xGameEngine.Charactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.RemoteScript;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;
using EInstEffectType = xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType;
#endregion

 namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
	/// <summary>
	/// Enter, the update methods and the Enable setter all share the fields below, so Enter must
	/// run first. m_WithTarget selects the destination rule, and the code also handles the values
	/// 5, 6, 7 and 10 besides those listed on the field. m_WithEffect selects when skill effects
	/// fire.
	/// </summary>
	internal class SpriteAction : AbnormalActionBase
	{
		#region Field

		/// <summary>
		/// Horizontal distance travelled from m_lastPos, recomputed each fixed step with height
		/// ignored; reaching m_fMaxMoveDist finishes the move.
		/// </summary>
		protected float m_fTotalMoveDist = 0.0f;
		/// <summary>
		/// Travel cap taken from the arguments and then lowered to the bound distance of the chosen
		/// destination; the walkable-point searches also use it as their probe limit.
		/// </summary>
		protected float m_fMaxMoveDist = 0.0f;
		/// <summary>
		/// Internal flag that _FixUpdate clears when the move is done; _Update then turns Enable
		/// off, and the Enable setter sets this back to true for the next use.
		/// </summary>
		protected bool m_Enable = true;
		protected AnimationState m_anim;

        /// <summary>
        /// Instance IDs already hit along the path, so each target receives the effects once; only
        /// Dispose empties it, so it carries across Enter calls.
        /// </summary>
        protected List<int> m_targetIdList = new List<int>();
        /// <summary>
        /// Skill effect IDs to invoke; entries of 0 are skipped wherever the list is used.
        /// </summary>
        protected List<int> m_effectList = new List<int>();

		/// <summary>
		/// Set for args.IsAccoss values 1 and 3; such a move is not ended early by touching an
		/// enemy hero.
		/// </summary>
		protected bool m_isAccoss = false;
		/// <summary>
		/// Layer the character had before Enter switched it to Ignore_Physics, put back when Enable
		/// goes off.
		/// </summary>
		protected int m_Layer = 0;

		/// <summary>
		/// Velocity applied by _FixUpdate; its y part is overwritten each step from m_ySpeed.
		/// </summary>
		protected Vector3 m_vSpeed = new Vector3(0,0,0);
		/// <summary>
		/// Start of the move, the origin for m_fTotalMoveDist and for the cap recomputed in
		/// WithTarget 10.
		/// </summary>
		protected Vector3 m_lastPos = new Vector3 (0,0,0);
		/// <summary>
		/// Resolved end point; the Enable setter snaps the character here for WithTarget 2, 3, 4
		/// and 7, and mode 1 jumps here when its speed exceeds 60.
		/// </summary>
		protected Vector3 m_vMoveDestPos=new Vector3(0,0,0);
		/// <summary>
		/// Bound distance within which an enemy hero can end the move in _Update.
		/// </summary>
		protected float m_fMinDis=1.2f;
		/// 飞到效果类型  0 - 沿途命中造成效果 1 - 结束时对范围内目标造成效果 2 - 需自身带有指定buff
		/// 3 - 结束时对带有指定buff的目标造成效果
		protected int m_WithEffect = -1;
		/// 飞到目标类型 0 - 当前敌人， 1 - 当前技能释放的方向飞行固定距离，
		/// 2 - 鼠标点攻击 ， 3 - 直接飞到指定点 , 4 - 主角到指定点， 3，4位置取设定的Pos
		protected int m_WithTarget = -1;


		/// <summary>
		/// Radius for end-of-move targets when m_WithEffect is 1; Enter sets it to at least 1.
		/// </summary>
		private float m_SelectTargetDistance=0;

		/// <summary>
		/// Y方向移动速度
		/// </summary>
		private float m_ySpeed=0;

		/// <summary>
		/// 技能效果的过程
		/// </summary>
		private SpriteType m_SpriteType = SpriteType.SPRITE_NONE;

        /// <summary>
        /// Instance ID of the character chased in WithTarget 5, taken from the first buffed
        /// character found.
        /// </summary>
        private int m_TargetIntanceID = 0;

        /// <summary>
        /// True in WithTarget 5, where finishing depends on reaching the chased target rather than
        /// on distance travelled.
        /// </summary>
        private bool m_isPostionLimited = false;

        /// <summary>
        /// Arrival radius for the chase and pull modes; a value of 0 or less becomes 1.5 the first
        /// time it is checked.
        /// </summary>
        private float m_fClosedTargetPosMax = 0;

        /// <summary>
        /// Buff ID whose holders are the targets in WithTarget 5 and the end-effect targets when
        /// m_WithEffect is 3; it stays 0 in other modes, and then no buffed target is found.
        /// </summary>
        private int m_effectid = 0;

        private DynamicCharactor m_CloseTarget;

        /// <summary>
        /// True in WithTarget 6, where the update methods move the buffed characters instead of the
        /// context.
        /// </summary>
        private bool m_isMoveLimited = false;

        /// <summary>
        /// True only while FixUpdate's pull loop runs; the loop is skipped when it is already set.
        /// </summary>
        private bool m_isOnlyOne = false;

        /// <summary>
        /// Speed for steering toward the chase target in WithTarget 5 and for pulling characters in
        /// WithTarget 6, where it defaults to 5 when the argument is not positive.
        /// </summary>
        private float m_argSpeed = 0;

        /// <summary>
        /// Last velocity computed for a pulled character.
        /// </summary>
        private Vector3 m_vecSpeed = new Vector3(0,0,0);

        /// <summary>
        /// Set after the first normal fixed step; WithTarget 0 and 10 moves cannot finish before
        /// then.
        /// </summary>
        private bool m_Updatedflag = false;

        /// <summary>
        /// Dash speed kept from the arguments for re-aiming at the enemy in WithTarget 10.
        /// </summary>
        private float m_ArgSpeed = 0;

        /// <summary>
        /// Scratch list filled by the manager's filter queries and cleared after each use.
        /// </summary>
        private List<DynamicCharactor> targeList = new List<DynamicCharactor>();

        /// <summary>
        /// Animation name from the arguments; empty means none was requested.
        /// </summary>
        private string m_animation = string.Empty;

        /// <summary>
        /// Characters carrying the chosen buff. In WithTarget 5 its first entry gives the chase
        /// target. In WithTarget 6 it is the set being pulled, and it shrinks as those characters
        /// arrive or die.
        /// </summary>
        private List<DynamicCharactor> CharactorListByBuff = new List<DynamicCharactor>();
        #endregion

        #region Methods

        /// <summary>
        /// 设置上下文环境
        /// </summary>
        /// <param name="context">目标角色</param>
        public override void SetContext(DynamicCharactor context)
        {
            if(Context != null)
            {
            }
            base.SetContext(context);
            if(Context != null)
            {
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public override void Dispose()
        {
            m_targetIdList.Clear();
            m_effectList.Clear();
            base.Dispose();
        }

        /// <summary>
        /// 固定帧更新
        /// </summary>
        /// <param name="fElapseTime">流逝时间</param>
		public override void FixUpdate (float fElapseTime)
		{
            // In the pull mode the context itself does not move: arrived or dead characters are
            // first removed, then each remaining one is stepped toward the skill point.
            if (m_isMoveLimited)
			{
                if (!m_isOnlyOne && CharactorListByBuff.Count > 0)
                {
                    _FilterCharactorByBullList();
                    if (CharactorListByBuff.Count > 0)
                    {
                        m_isOnlyOne = true;
                        // The list is not changed inside this loop, so one enumerator serves;
                        // characters with DeadExpose set are passed over but stay listed until the
                        // next filter.
                        for (System.Collections.IEnumerator enumerator = CharactorListByBuff.GetEnumerator(); null !=enumerator && enumerator.MoveNext();)
                        {
                            DynamicCharactor item = enumerator.Current as DynamicCharactor;
                            if (item != null)
                            {
                                if (item.DeadExpose) continue;
                                _FixUpdate(item, fElapseTime);
                            }
                        }
                        m_isOnlyOne = false;
                    }
                }
            }
            else
            {
                // The normal mode moves the context; setting m_Updatedflag afterwards lets
                // _CheckFinished end WithTarget 0 and 10 moves from the next check on.
                _FixUpdate(fElapseTime);
                m_Updatedflag = true;
            }
        }

        /// <summary>
        /// Moves the context by one fixed step, re-aims for WithTarget 10, shapes the parabola and,
        /// when m_WithEffect is 0, applies effects to enemies touched on the way.
        /// </summary>
        private void _FixUpdate(float fElapseTime)
        {
            if (!Enable || Context == null)
            {
                return;
            }

            // Once finished, the velocity is zeroed and m_Enable cleared; the next Update turns
            // Enable off, which runs the cleanup.
            if (_CheckFinished())
            {
                m_Enable = false;
                m_vSpeed = Vector3.zero;
                return;
            }

            // Counts down the time limit set from args.fMaxTime; _CheckFinished ends the move when
            // it drops below zero.
            abm -= fElapseTime;
            DynamicCharactor enemy = null;
            // WithTarget 10 re-aims every step at a point 2 units from the current enemy on the
            // line from the context. That point is past the enemy when the enemy lies in front of
            // the context, and short of it otherwise.
            if(m_WithTarget == 10 && Context.CurrentEnemy != null)
			{
				// Enter already sets m_lastPos, so this only covers a start exactly at the origin.
				if(m_lastPos == Vector3.zero)
				{
					m_lastPos = Context.transform.position;
				}
				Vector3 moveTargetDir = Vector3.zero;
				Vector3 destPos = Vector3.zero;
				float maxDis = m_fMaxMoveDist;
				moveTargetDir = (Context.CurrentEnemy.transform.position - Context.transform.position).normalized;
				if(Vector3.Dot (moveTargetDir, Context.transform.forward) > 0.0f)
				{
					destPos = _SelectCanWalkDest (Context.CurrentEnemy.transform.position + moveTargetDir * 2.0f,
					                              Context, true);
					maxDis = xGameObjectUtility.DistanceWithBound (Context.CurrentEnemy.transform.position + moveTargetDir * 2.0f,
					                                               Context.CurrentEnemy.colliderRaidus,
					                                               m_lastPos,
					                                               Context.colliderRaidus);
				}else
				{
					destPos = _SelectCanWalkDest (Context.CurrentEnemy.transform.position - moveTargetDir * 2.0f,
					                              Context, true);
					maxDis = xGameObjectUtility.DistanceWithBound (
						Context.CurrentEnemy.transform.position - moveTargetDir * 2.0f,
						Context.CurrentEnemy.colliderRaidus,
						m_lastPos,
						Context.colliderRaidus);
				}
				// Taking the minimum means the cap can only shrink as the enemy moves.
				m_fMaxMoveDist = Mathf.Min (maxDis , m_fMaxMoveDist);
				moveTargetDir = destPos - Context.transform.position;
				m_vSpeed = moveTargetDir.normalized * m_ArgSpeed;
			}
            // A straight move keeps its vertical velocity at 0; a parabola has m_ySpeed equal to
            // args.Speed.
            if(m_ySpeed == 0)
            {
                m_vSpeed.y = 0;
            }

            Vector3 vdest =  Context.transform.position + m_vSpeed *  fElapseTime;
			// A fixed-distance dash faster than 60 does not step at all but jumps straight to its
			// resolved end point.
			if(m_vSpeed.magnitude > 60 && m_WithTarget == 1)
			{
				// _SelectCanWalk lifts any negative height to 0 before the walkable search.
				Context.transform.position = _SelectCanWalkDest (_SelectCanWalk (m_vMoveDestPos, Context),
				                                                 Context, true);
				// Distance is measured on the horizontal plane by reusing m_lastPos.y, so the arc
				// height does not count toward the cap.
				m_fTotalMoveDist = Vector3.Distance (m_lastPos, new Vector3 (Context.transform.position.x,
				                                                             m_lastPos.y,
				                                                             Context.transform.position.z));
			}else
			{
				// The stepped point is clamped to non-negative height and, if it lands in a wall,
				// pulled back toward the context.
				Context.transform.position = _SelectCanWalkPath (_SelectCanWalk (vdest, Context), Context);
				m_fTotalMoveDist = Vector3.Distance (m_lastPos, new Vector3 (Context.transform.position.x,
				                                                             m_lastPos.y,
				                                                             Context.transform.position.z));
			}
            // The move rises in the first half of the cap and falls in the second; with a cap of
            // 8, travel of 3 gives +m_ySpeed and travel of 5 gives -m_ySpeed.
            if (m_fTotalMoveDist > m_fMaxMoveDist / 2f)
            {
                m_vSpeed.y = -m_ySpeed;
            }
            else
            {
                m_vSpeed.y = m_ySpeed;
            }

            // Only mode 0 hits targets during flight; modes 1 and 3 act in the Enable setter.
            if (m_WithEffect != 0)
            {
                return;
            }

            targeList.Clear();
            // Candidates are living heroes and soldiers of another team that are within 0.5 of the
            // context's bound and not yet hit.
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor actor) =>
            {
                if (actor.staticData.RoleType != EACTORROLETYPE.HERO && actor.staticData.RoleType != EACTORROLETYPE.SOLDIER)
                {
                    return false;
                }

                if (actor.TeamID == Context.TeamID 
                    || !actor.Alive.Value || !Context.Alive.Value)
                {
                    return false;
                }

                if (!xGameObjectUtility.DistanceInScopeWithBound(Context.transform.position, Context.colliderRaidus, actor.transform.position, actor.colliderRaidus, 0.5f))
                {
                    return false;
                }

                if (m_targetIdList.Contains(actor.InstanceID))
                {
                    return false;
                }

                return true;
            }, targeList);

            for (int i = 0; i < targeList.Count; ++i)
            {
                enemy = targeList[i];
                // Finish is checked before each hit, so once the move ends the remaining
                // candidates get no effects.
                if (_CheckFinished())
                {
                    m_Enable = false;
                    break;
                }

                // Each target gets its own parameters, with the context as raiser and its current
                // position as both location and target location.
                SkillParam skillparam = SkillParam.AutoCreate();
                skillparam.raiser = Context;
                skillparam.listTarget.Add(enemy);
                skillparam.loc = skillparam.raiser.transform.position;
                skillparam.Targetloc = skillparam.loc;
                skillparam.SkillIntanceID = Param.SkillIntanceID;
                skillparam.SkillSourceType = Param.SkillSourceType;

                // Recording the ID before invoking keeps this target out of later queries.
                m_targetIdList.Add(enemy.InstanceID);
                for (int k = 0; k < m_effectList.Count; ++k)
                {
                    if (m_effectList[k] == 0) continue;
                    TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_effectList[k], skillparam);
                }
            }

            targeList.Clear();
        }


		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="fElpaseTime">流逝时间</param>
		public override EBehaviourState Update (float fElpaseTime)
        {
            // The pull mode only tracks whether buffed characters remain; the normal mode runs the
            // contact and finish checks.
            if(m_isMoveLimited)
            {
                return _Update(fElpaseTime);
            }
            else
            {
                return _Update(Context, fElpaseTime);
            }
		}

        /// <summary>
        /// Returns Break when the action is off or the context is invalid, Finished when done or on
        /// contact, and Running otherwise; the parameter hides the Context property.
        /// </summary>
        private EBehaviourState _Update(DynamicCharactor Context, float fElapseTime)
        {
            if (Enable && CharactorHelper.IsValid(Context))
            {
                // This also catches m_Enable cleared by _FixUpdate; setting Enable off here runs
                // the setter's cleanup.
                if (_CheckFinished() || !m_Enable)
                {
                    Enable = false;
                    return EBehaviourState.Finished;
                }

                if (m_animation != string.Empty )
                {
                    if (null != Context.animation && Context.animation.IsPlaying(m_animation))
                    {
                        Context.animation.Play(m_animation ,false);
                    }
                }

                targeList.Clear();
                // Looks for a living enemy hero, other than the context, within m_fMinDis of its
                // bound.
                DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor ac) =>
                {
                    if (ac.InstanceID == Context.InstanceID)
                    {
                        return false;
                    }
                    if (ac.TeamID == Context.TeamID)
                    {
                        return false;
                    }

                    if(ac.staticData.RoleType != EACTORROLETYPE.HERO)
                    {
                        return false;
                    }

                    if (!ac.Alive.Value)
                    {
                        return false;
                    }

                    float distanceSquare = xGameObjectUtility.DistanceWithBound(ac.transform.position, ac.colliderRaidus,
                        Context.transform.position, Context.colliderRaidus);

                    if (distanceSquare > m_fMinDis)
                    {
                        return false;
                    }

                    // For a penetrating move or any mode but 1, a nearby hero only counts once the
                    // move is finished, so only non-penetrating fixed-distance dashes stop on
                    // contact.
                    if (m_isAccoss || m_WithTarget != 1)
                    {
                        if (!_CheckFinished())
                        {
                            return false;
                        }
                    }

                    return true;
                }, targeList);

                // The query only tests for a hit; the list is emptied before returning.
                if (targeList.Count > 0)
                {
                    Enable = false;
                    targeList.Clear();
                    return EBehaviourState.Finished;
                }

                return EBehaviourState.Running;
            }
            return EBehaviourState.Break;
        }

		/// <summary>
		/// Overridden so that switching the action off also ends the move.
		/// </summary>
		protected override bool Enable
		{
			get
			{
				return base.Enable;
			}
			set
			{
				base.Enable = value;
				// Every assignment of false runs this cleanup; the callers shown assign false only
				// while it is on.
				if(!Enable)
				{
					// Restored for the next Enter; only _FixUpdate clears it.
					m_Enable = true;
                    // Destination modes end on their resolved point, checked against the
                    // pathfinder and probed back toward the context if needed.
                    if (m_WithTarget == 2 || m_WithTarget == 3 || m_WithTarget == 4 || m_WithTarget == 7)
                    {
                        Context.transform.position = _SelectCanWalkDest(m_vMoveDestPos, Context, true);
                    }
                    else if (m_WithTarget == 5)
                    {
                        // WithTarget 5 keeps the spot where the chase stopped but moves it to
                        // walkable ground, probing along the facing direction.
                        Context.transform.position = _SelectCanWalkDest(Context.transform.position, Context, false);
                    }

                    if (m_WithEffect == 1 || m_WithEffect == 3)
                    {
                        // End-of-move effects are applied only in PVE combat.
                        if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                        {
                            SkillParam param = SkillParam.AutoCreate();
                            param.raiser = Context;
                            param.loc = Context.transform.position;
                            param.Targetloc = param.loc;
                            param.SkillSourceType = Param.SkillSourceType;
                            param.SkillIntanceID = Param.SkillIntanceID;
                            if (m_WithEffect == 3)
                            {
                                // Mode 3 targets the characters carrying buff m_effectid from the
                                // context's owner.
                                _CheckFindTheTargetByBuffID(m_effectid, param.listTarget);
                            }
                            else
                            {
                                // Mode 1 takes living heroes and soldiers within
                                // m_SelectTargetDistance of the context's bound.
                                DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor charactor) =>
                                {
                                    if (!charactor.Alive.Value || !Context.Alive.Value)
                                    {
                                        return false;
                                    }

                                    if (charactor.staticData.RoleType != EACTORROLETYPE.HERO && charactor.staticData.RoleType != EACTORROLETYPE.SOLDIER)
                                    {
                                        return false;
                                    }

                                    float sqrLength = xGameObjectUtility.DistanceWithBound(charactor.transform.position, charactor.colliderRaidus,
                                        Context.transform.position, Context.colliderRaidus);

                                    if (sqrLength > m_SelectTargetDistance)
                                    {
                                        return false;
                                    }

                                    return true;
                                }, param.listTarget);
                            }

                            for (int i = 0; i < m_effectList.Count; ++i)
                            {
                                if (m_effectList[i] == 0) continue;
                                TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_effectList[i], param);
                            }
                        }
                    }
                    // Stops motion, restores the saved layer and gravity, then asks the manager to
                    // remove this action.
                    Context.SetVelocity(Vector3.zero);
                    m_anim = null;
                    Context.ImplGameObjectFunction((GameObject gameObject) =>
                    {
                        gameObject.layer = m_Layer;
                    });
                    Context.EnableGravity(true);
                    TSingleton<AbnormalManager>.GetInstance().RequestDelAbnormal(Context, this);
				}
			}
		}

		/// <summary>
		/// 结束
		/// </summary>
		public override void Exit()
		{
			base.Exit ();
			// Exit ends the move only if it is still on, and then reports protocol 146 to the
			// server when the context is the main hero or is owned by it.
			if(Enable)
			{
				Enable = false;
                if (Context != null)
                {
                    if (Context.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID()
                        || Context.OwnerID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                    {
                        TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)146, null, Context.TeamID, (int)Context.AIType);
                    }
                }

			}
		}

		/// <summary>
		/// 进入
		/// </summary>
		/// <param name="e">参数</param>
		public override bool Enter (AddAbnormalArgs e)
		{
            // Enter fails before this class touches any field if the base refuses, state 3029
            // reports false, the arguments are not SpriteActionArgs for ium_ActionSprite, or the
            // context is not physical.
            if (!base.Enter(e))
            {
                return false;
            }

            bool isNoreOperate;
            Context.GetState(3029, out isNoreOperate);
            if (!isNoreOperate)
            {
                return false;
            }

            SpriteActionArgs args = e as SpriteActionArgs;
            if (args == null)
            {
                return false;
            }
            if (args.instEffect != EInstEffectType.ium_ActionSprite)
            {
                return false;
            }

            if (!Context.IsPhysics()) return false;

            // _ResetMove zeroes the move fields and the velocity before the arguments are loaded.
            m_Updatedflag = false;
            _ResetMove();

            CharactorListByBuff.Clear();
            // _ResetMove just set this to 0; the floor of 1 turns a targetintance of 0 into 1 and
            // leaves 3 as 3.
            m_SelectTargetDistance = Mathf.Max(1, args.targetintance);
			m_fMaxMoveDist = args.MaxDistance;
			m_WithEffect = args.IsEffect;
			m_WithTarget = args.IsTartget;
            m_TargetIntanceID = args.Value4;
            m_ArgSpeed = args.Speed;

            // Modes that follow the enemy need one at entry.
            if (m_WithTarget == 0 || m_WithTarget == 10)//跟随敌人
            {
                if (Context.CurrentEnemy == null)
                {
                    return false;
                }
            }
            // m_WithEffect 0 or 1, and the unset -1, keep Value1 to Value3. Mode 3 keeps only
            // Value1. Mode 2 adds no effects and only requires the context to carry one of those
            // three buffs.
            if (m_WithEffect < 2)
            {
                //按照buff类型，命中，保留
                m_effectList.Add(args.Value1);
                m_effectList.Add(args.Value2);
                m_effectList.Add(args.Value3);
            }
            else if (m_WithEffect == 3)
            {
                //按照实体类型（角色，熊，箭塔），命中
                m_effectList.Add(args.Value1);
            }
            else if (m_WithEffect == 2)
            {
                //按照buff类型，命中，保留
                List<int> effectid = new List<int> { args.Value1, args.Value2, args.Value3 };
                if (!_CheckBuffCanSelect(effectid))
                {
                    return false;
                }
            }

            //跟随敌人，然后给震慑
            if (m_WithTarget == 5)
            {
                // Chase mode: Value2 is the buff marking targets and Value3 the arrival radius;
                // the first buffed character found becomes the target.
                m_argSpeed = args.Speed;
                m_effectid = args.Value2;
                m_fClosedTargetPosMax = args.Value3;
                if (_CheckFindTheTargetByBuffID(m_effectid))
                {
                    if (CharactorListByBuff.Count > 0)
                    {
                        m_TargetIntanceID = CharactorListByBuff[0].InstanceID;
                    }
                    // From now on _CheckFinished steers toward that target and ends the move on
                    // arrival.
                    m_isPostionLimited = true;
                }
                else
                {
                    return false;
                }
            }

            //跟随敌人，陷阱用
            if(m_WithTarget == 6)
            {
                // Pull mode: the holders found for buff Value2 stay in CharactorListByBuff to be
                // pulled.
                m_argSpeed = args.Speed > 0 ? args.Speed : 5;
                m_fClosedTargetPosMax = args.Value3;
                if (_CheckFindTheTargetByBuffID(args.Value2))
                {
                    m_isMoveLimited = true;
                }
                else
                {
                    return false;
                }
            }

			// The velocity is computed from the current position; _ComputeArrivalVelocity also
			// sets m_vMoveDestPos and may lower m_fMaxMoveDist.
			m_lastPos = Context.transform.position;
			m_vSpeed = _ComputeArrivalVelocity(args.Speed, args.targetLoc, Context.transform.position);
			abm = args.fMaxTime;
            // IsAccoss values 0 to 3 pick a straight line or a parabola, each without or with
            // penetration; any other value leaves m_SpriteType and m_isAccoss unchanged.
            if (args.IsAccoss == 0) // 直的，没穿透
            {
                m_SpriteType = SpriteType.Sprite_Line;
                m_isAccoss = false;
            }
            else if (args.IsAccoss == 1)// 直的，穿透
            {
                m_SpriteType = SpriteType.Sprite_Line;
                m_isAccoss = true;
            }
            else if (args.IsAccoss == 2)// 抛物线，没穿透
            {
                m_SpriteType = SpriteType.Sprite_Para;
                m_isAccoss = false;
            }
            else if (args.IsAccoss == 3)// 抛物线，穿透
            {
                m_SpriteType = SpriteType.Sprite_Para;
                m_isAccoss = true;
            }

            // A parabola uses the dash speed as its vertical speed, so it rises and falls at the
            // same rate.
            if (m_SpriteType == SpriteType.Sprite_Para)
            {
                m_ySpeed = args.Speed;
            }

                // The character is turned along the dash and state 3026 set to false only when an
                // animation is played.
                if(args.animName != string.Empty && Context.animation != null)
				{
					m_animation = args.animName;
					Context.animation.Play(m_animation, false);
                    Context.RotateMove(Quaternion.LookRotation(m_vSpeed.normalized), true);
                    Context.SetState(3026, false);
				}

                if (Context.gameObject != null)
                {
                    m_Layer = Context.gameObject.layer;
                    // The original layer is saved so the Enable setter can restore it.
                    Context.gameObject.layer = LayerMask.NameToLayer("Ignore_Physics");
                }
                
				//设置怪物的选择时间
                if (CharactorHelper.IsValid(Context) && Context.staticData.RoleType != EACTORROLETYPE.HERO)
				{
					Context.SoliderControllerTime = 2.0f * abm;
				}

				// Gravity stays off until the Enable setter turns it back on.
				Context.EnableGravity (false);
                Enable = true;

			return true;
		}

        /// <summary>
        /// True when any buff on the context has an ID in the given list; a null context or a null
        /// or empty buff enumeration gives false.
        /// </summary>
        bool _CheckBuffCanSelect(List<int> effectid)
        {
            if (Context != null)
            {
                bool hasSelectableBuff = false;
                for (System.Collections.IEnumerator enumerator = TSingleton<CharactorBuffActionMgr>.GetInstance().GetHeroListBuff(Context.InstanceID); enumerator != null && enumerator.MoveNext(); )
                {
                    DynamicActorBuff tmepbuff = enumerator.Current as DynamicActorBuff;
                    if (tmepbuff != null && tmepbuff.Data != null && effectid.Contains(tmepbuff.Data.ID))
                    {
                        hasSelectableBuff = true;
                    }
                }
                if (hasSelectableBuff)
                {
                    return true;
                }

            }
            return false;
        }

		/// <summary>
		/// 飞行位移计算
		/// </summary>
		/// <returns>The arrival velocity.</returns>
		/// <param name="speed">目标速度</param>
		/// <param name="target">目标点</param>
		private Vector3 _ComputeArrivalVelocity(float speed, Vector3 target, Vector3 position)
        {
			// Each branch may set m_vMoveDestPos and lowers m_fMaxMoveDist to the bound distance
			// of its chosen point; the result points from position to target at the given speed.
			// Mode 0 aims at walkable ground nearest the current enemy.
			if(m_WithTarget == 0 && Context.CurrentEnemy != null)
			{
                target = _SelectCanWalkDest(Context.CurrentEnemy.transform.position, Context);
				float distanceSquare=-1;
				distanceSquare = xGameObjectUtility.DistanceWithBound(Context.CurrentEnemy.transform.position,
				                                                      Context.CurrentEnemy.colliderRaidus,
				                                                      Context.transform.position,
				                                                      Context.colliderRaidus);
				m_fMaxMoveDist = Mathf.Min(distanceSquare, m_fMaxMoveDist);
			}

			//当前技能释放的方向飞行固定距离
			else if(m_WithTarget == 1)
			{
                // Mode 1 goes the full cap in the direction of target, moved onto walkable ground.
                float distanceSquare = xGameObjectUtility.DistanceWithBound(Context.transform.position, Context.colliderRaidus,
                    _SelectCanWalkDest(Context.transform.position +
                                (target - Context.transform.position).normalized * m_fMaxMoveDist, Context), Context.colliderRaidus);
                m_vMoveDestPos = _SelectCanWalkDest(Context.transform.position + (target - Context.transform.position).normalized * m_fMaxMoveDist, Context);

                // If the resolved point is more than 1.3 times the cap away, the raw target is
                // used instead; with a cap of 10 the limit is 13.
                m_vMoveDestPos = DistanceProtect(m_vMoveDestPos, target, Context, m_fMaxMoveDist);
				m_fMaxMoveDist = Mathf.Min (distanceSquare, m_fMaxMoveDist);
			}

			//鼠标点攻击
			else if(m_WithTarget == 2)
			{
				// Mode 2 takes its end point from the skill transform; target still sets the
				// direction and serves as the fallback.
				Vector3 mouseClickDestPos = _SelectCanWalkDest (Context.Skilltransform.position, Context);
                m_vMoveDestPos = DistanceProtect(mouseClickDestPos, target, Context, m_fMaxMoveDist);

				float distanceSquare = xGameObjectUtility.DistanceWithBound (mouseClickDestPos,
				                                                             Context.colliderRaidus,
				                                                             Context.transform.position, Context.colliderRaidus);

				m_fMaxMoveDist = Mathf.Min (distanceSquare, m_fMaxMoveDist);
			}

			//直接飞到指定点
			else if(m_WithTarget == 3)
			{
				float distanceSquare = xGameObjectUtility.DistanceWithBound (target, Context.colliderRaidus,
				                                                             Context.transform.position, Context.colliderRaidus);
                m_vMoveDestPos = target;

				m_fMaxMoveDist = Mathf.Min(distanceSquare, m_fMaxMoveDist);
			}

			//主角到指定点
			else if(m_WithTarget == 4)
			{
				float distanceSquare = xGameObjectUtility.DistanceWithBound (target, Context.colliderRaidus,
				                                                             Context.transform.position, Context.colliderRaidus);
                m_vMoveDestPos = target;

				m_fMaxMoveDist = Mathf.Min(distanceSquare, m_fMaxMoveDist);
			}

            else if(m_WithTarget == 5)//飞到敌人当前位置
            {
                DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(m_TargetIntanceID);
                if (actor == null)
                {
                    return position;
                }
                target = _SelectCanWalkDest(actor.transform.position, Context);

                float distanceSquare = xGameObjectUtility.DistanceWithBound(target, actor.colliderRaidus,
                    Context.transform.position, Context.colliderRaidus);
                m_fMaxMoveDist = Mathf.Min(distanceSquare, m_fMaxMoveDist);
            }
            else if (m_WithTarget == 7)
            {
                // Mode 7 resolves target to walkable ground first, and that point becomes the end
                // point.
                target = _SelectCanWalkDest(target, Context);

                float distanceSquare = xGameObjectUtility.DistanceWithBound(target, Context.colliderRaidus,
                    Context.transform.position, Context.colliderRaidus);

                m_vMoveDestPos = target;
                m_fMaxMoveDist = Mathf.Min(distanceSquare, m_fMaxMoveDist);
            }
            else if (m_WithTarget == 10)
            {
                // Mode 10 starts toward a point 2 units past the enemy; _FixUpdate re-aims it each
                // step.
                if (Context.CurrentEnemy != null)
                {
                    Vector3 moveTargetPos = Context.CurrentEnemy.transform.position - Context.transform.position;
                    Vector3 moveTargetDir = moveTargetPos.normalized;
                    target = _SelectCanWalkDest(Context.CurrentEnemy.transform.position + moveTargetDir * 2f, Context);
                    float distanceSquare = xGameObjectUtility.DistanceWithBound(Context.CurrentEnemy.transform.position + moveTargetDir * 2f,
                        Context.CurrentEnemy.colliderRaidus,
                        Context.transform.position,
                        Context.colliderRaidus);
                    m_fMaxMoveDist = Mathf.Min(distanceSquare, m_fMaxMoveDist);
                }
            }
			// Modes without a branch, and mode 10 without an enemy, use the given target
			// unchanged.
			var toTarget = target - position;
			var desiredVelocity = toTarget.normalized * speed;

			return desiredVelocity;
		}

		/// <summary>
		/// Clears per-use state so one instance can be entered again; m_targetIdList is not cleared
		/// here.
		/// </summary>
		private void _ResetMove()
        {
            Context.SetVelocity(Vector3.zero);

			m_SelectTargetDistance = 0;;
			m_vSpeed = new Vector3(0,0,0);
			m_fTotalMoveDist = 0.0f;
			// Zero time limit; Enter sets the real one afterwards.
			abm = 0.0f;
			m_ySpeed = 0.0f;
            m_vMoveDestPos = Vector3.zero;
            m_effectList.Clear();
            m_TargetIntanceID = 0;
            m_isPostionLimited = false;
            m_isOnlyOne = false;
            m_fClosedTargetPosMax = 0;
            m_effectid = 0;
            m_isMoveLimited = false;
		}

		/// <summary>
		/// Chase mode has its own test; otherwise the move ends on reaching the cap, when the
		/// animation has passed its end, or when the time limit runs out.
		/// </summary>
		private bool _CheckFinished()
        {
            if (m_isPostionLimited)
            {
                return _isClosedTargetPos();
            }
			if(m_WithTarget == 0 || m_WithTarget == 10)
			{
				// Keeps enemy-following modes alive until the first step has re-aimed and measured
				// them.
				if(!m_Updatedflag)
				{
					return false;
				}
			}

			if(m_fTotalMoveDist >= m_fMaxMoveDist)
			{
				return true;
			}

			if (m_anim != null && m_anim.normalizedTime > 1.0f)
			{
				return true;
			}

			if (abm < 0.0f)
			{
				return true;
			}
			
			return false;

		}

        /// <summary>
        /// Only a negative height is changed; ac is not used.
        /// </summary>
        protected Vector3 _SelectCanWalk(Vector3 targetPos, DynamicCharactor ac)
        {
            if (targetPos.y < -float.Epsilon)
            {
                targetPos.y = 0f;
            }
            return targetPos;
        }

        /// <summary>
        /// Returns targetPos if it passes the pathfinder check. Otherwise it probes in 0.1 steps
        /// toward the character, or along its facing when IsCheck is false, up to m_fMaxMoveDist.
        /// If no probe passes, it returns the character's own position; with a cap of 2 that is
        /// about 20 probes, and with a cap of 0 the loop never runs.
        /// </summary>
        protected Vector3 _SelectCanWalkDest(Vector3 targetPos, DynamicCharactor ac, bool IsCheck = true)
        {
            // Without a transform or static data the point is returned unchecked.
            if (ac == null || null == ac.transform || ac.staticData == null)
            {
                return targetPos;
            }

            if (Pathfinder.Instance.CheckPositionWithOutDy(targetPos))
            {
                return targetPos;
            }

            Vector3 dir = (ac.transform.position - targetPos).normalized;
            if (!IsCheck)
            {
                dir = ac.transform.forward;
            }

            float distance = 0.1f;
            Vector3 putposDest = targetPos + dir * distance;
            while (distance < m_fMaxMoveDist)
            {
                if (Pathfinder.Instance.CheckPositionWithOutDy(putposDest))
                {
                    return putposDest;
                }
                else
                {
                    distance += 0.1f;
                    putposDest = targetPos + dir * distance;
                    continue;
                }
            }

            return ac.transform.position;
        }

        /// <summary>
        /// Falls back to anotherTargetPos when targetPos lies beyond 1.3 times maxDistance from the
        /// context; ac is not used.
        /// </summary>
        private Vector3 DistanceProtect(Vector3 targetPos, Vector3 anotherTargetPos, DynamicCharactor ac, float maxDistance)
        {
            if(Vector3.Distance(targetPos, Context.transform.position) > maxDistance * 1.3f)
            {
                return anotherTargetPos;
            }
            return targetPos;
        }
        #endregion

        #region 特殊处理方式

        /// <summary>
        /// True only in pull mode when the given character is within the arrival radius of the
        /// skill point.
        /// </summary>
        private bool _CheckFinished(DynamicCharactor act)
        {
            return m_isMoveLimited && _isClosedToMousePos(act);
        }

        private bool _CheckFindTheTargetByBuffID(int effectid)
        {
            return _CheckFindTheTargetByBuffID(effectid, CharactorListByBuff);
        }

        /// <summary>
        /// Fills findList with characters carrying buff effectid from the context's owner. An ID of
        /// 0 or less, or an invalid context, returns false before the list is cleared.
        /// </summary>
        private bool _CheckFindTheTargetByBuffID(int effectid, List<DynamicCharactor> findList)
        {
            if (effectid <= 0)
            {
                return false;
            }
            if (!CharactorHelper.IsValid(Context))
            {
                return false;
            }

            findList.Clear();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor actor) =>
            {
                if(actor.BuffMgr.HasBuff(effectid, Context.OwnerID))
                {
                    return true;
                }
                return false;
            }, findList);
            if (findList.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Besides testing arrival, this steers. The context turns to face the previous velocity,
        /// and m_vSpeed is re-aimed at the target at m_argSpeed, so each finish check sets up the
        /// next step.
        /// </summary>
        private bool _isClosedTargetPos()
        {
            DynamicCharactor closedTarget = DynamicCharactorMgr.GetInstance().FindCharactor(m_TargetIntanceID);
            // A missing or invalid target or context ends the chase.
            if(!CharactorHelper.IsValid(closedTarget) || !CharactorHelper.IsValid(Context))
            {
                return true;
            }
            float distance = xGameObjectUtility.DistanceWithBound(closedTarget.transform.position, closedTarget.colliderRaidus,
                Context.transform.position, Context.colliderRaidus);
            Context.RotateMove(Quaternion.LookRotation(m_vSpeed.normalized), true);
            m_vSpeed = (closedTarget.transform.position - Context.transform.position).normalized * m_argSpeed;
            if (m_fClosedTargetPosMax <= 0)
            {
                m_fClosedTargetPosMax = 1.5f;
            }
            if (distance <= m_fClosedTargetPosMax)
            {
                return true;
            }
            // The time limit still applies while chasing.
            if (abm < 0.0f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resolves the skill point to walkable ground for the given character, stores it in
        /// m_vMoveDestPos, and measures with that character's radius on both sides.
        /// </summary>
        private bool _isClosedToMousePos(DynamicCharactor act)
        {
            if (act == null) return false;
            float distance;

            Vector3 mouseClickDestPos = new Vector3(0,0,0);
            mouseClickDestPos = _SelectCanWalkDest(Context.Skilltransform.position, act);
            m_vMoveDestPos = mouseClickDestPos;
            distance = xGameObjectUtility.DistanceWithBound(mouseClickDestPos, act.colliderRaidus,
                act.transform.position, act.colliderRaidus);

            if (m_fClosedTargetPosMax <= 0)
            {
                m_fClosedTargetPosMax = 1.5f;
            }
            if (distance <= m_fClosedTargetPosMax)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Velocity for a pulled character, from its position toward the raw skill transform
        /// position at m_argSpeed.
        /// </summary>
        private Vector3 _ComputeArrivalVelocity(DynamicCharactor actor)
        {
            Vector3 mouseClickDestPos = new Vector3(0,0,0);
            mouseClickDestPos = _SelectCanWalkDest(Context.Skilltransform.position, actor);
            m_vMoveDestPos = mouseClickDestPos;
            float distanceSquare = xGameObjectUtility.DistanceWithBound(mouseClickDestPos, Context.colliderRaidus,
                Context.transform.position, Context.colliderRaidus);

            Vector3 toTarget = Context.Skilltransform.position - actor.transform.position;
            Vector3 desiredVelocity = toTarget.normalized * m_argSpeed;
            return desiredVelocity;
        }

        /// <summary>
        /// Drops arrived or dead characters. After each Remove a new enumerator restarts the scan,
        /// since a List enumerator is invalid once the list changes.
        /// </summary>
        private void _FilterCharactorByBullList()
        {
            for (System.Collections.IEnumerator enumerator = CharactorListByBuff.GetEnumerator(); null !=enumerator && enumerator.MoveNext();)
            {
                DynamicCharactor item = enumerator.Current as DynamicCharactor;
                if (item != null)
                {
                    if (_isClosedToMousePos(item) || !item.Alive.Value)
                    {
                        CharactorListByBuff.Remove(item);
                        enumerator = CharactorListByBuff.GetEnumerator();
                    }
                }
            }
        }

        /// <summary>
        /// Skips characters already within the arrival radius; otherwise moves them one step and
        /// pushes them out of walls.
        /// </summary>
        private void _FixUpdate(DynamicCharactor actor, float fElapseTime)
        {
            if (!CharactorHelper.IsValid(actor)) return;
            if (_isClosedToMousePos(actor))
            {
                return;
            }
            m_vecSpeed = _ComputeArrivalVelocity(actor);
            Vector3 vdest = actor.transform.position + m_vecSpeed * fElapseTime;
            actor.transform.position = _SelectCanWalkPath(vdest, actor);
        }

        /// <summary>
        /// Works like _SelectCanWalkDest but tests for walls. A point outside a wall is kept;
        /// otherwise it moves toward the character in 0.1 steps up to m_fMaxMoveDist, falling back
        /// to the character's position.
        /// </summary>
        protected Vector3 _SelectCanWalkPath(Vector3 targetPos, DynamicCharactor ac)
        {
            if (ac == null || null == ac .transform || ac.staticData == null)
            {
                return targetPos;
            }

            if (!Pathfinder.Instance.CheckPositionInWall(targetPos))
            {
                return targetPos;
            }

            Vector3 dir = (ac.transform.position - targetPos).normalized;
            float distance = 0.1f;
            Vector3 putposDest = targetPos + dir * distance;
            while (distance < m_fMaxMoveDist)
            {
                if (!Pathfinder.Instance.CheckPositionInWall(putposDest))
                {
                    return putposDest;
                }
                else
                {
                    distance += 0.1f;
                    putposDest = targetPos + dir * distance;
                    continue;
                }
            }

            return ac.transform.position;
        }

        /// <summary>
        /// Pull mode runs until the list of buffed characters is empty.
        /// </summary>
        private EBehaviourState _Update(float fElpaseTime)
        {
            if (CharactorListByBuff.Count <= 0)
            {
                return EBehaviourState.Finished;
            }
            return EBehaviourState.Running;
        }

        #endregion

    }

}
