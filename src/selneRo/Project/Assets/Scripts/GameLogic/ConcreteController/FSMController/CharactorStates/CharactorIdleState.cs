/*
 * Idle state for a character's state machine, handed out from a pool by the helper class. Binding
 * to a character collects that character's stand and battle-stand clip names into two lists, and a
 * model change rebuilds them. Each entry picks one of those clips at random, based on the battle
 * state, and may crossfade to it. Entry also raises an event that turns input back on. Dispose
 * clears everything, so a recycled instance starts empty for the next character.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

using xGameUtility;
using xGameEngine.FX;
using xGameData.Charactor;

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EventController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.PathController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.InputController;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
	/// <summary>
	/// Pool helper that initialises each state with an animation name when it is fetched.
	/// </summary>
	public class CharactorIdleStatePool : TPoolClass<CharactorIdleState>
    {
        /// <summary>
        /// Takes an instance from the pool and stores the name. OnEnter always overwrites that name
        /// through _SelectAnimation before it plays anything.
        /// </summary>
        public static CharactorIdleState AutoCreate(string strAnimName)
        {
            CharactorIdleState state = TPoolClass<CharactorIdleState>.AutoCreate();
            state.Init(strAnimName);
            return state;
        }
    }

	/// <summary>
	/// Idle state: plays a random stand clip and re-enables input on entry.
	/// </summary>
	public class CharactorIdleState : DynamicCharactorState
	{
		/// <summary>
		/// The clip picked on the last entry. An empty string means nothing is played.
		/// </summary>
		protected string m_strAnimName = string.Empty;
		protected string m_strLastAnimName = string.Empty;//记录在battlelose、battlewin和lose、win的中间过渡动作
        protected List<string> m_standanimlist = new List<string>();//静态站立播放动作表
        protected List<string> m_battlestandanimlist = new List<string>();//战站播放动作表
        /// <summary>
        /// Set only when OnEnter actually crossfades. Otherwise it keeps whatever it held before.
        /// </summary>
        protected AnimationState m_AniState = null;

		/// <summary>
		/// Taken from the character when the context is set. While it is null, selection always
		/// uses the plain stand list.
		/// </summary>
		protected BattleStateController m_BattleState = null;

		/// <summary>
		/// True from OnEnter until OnExit or Dispose.
		/// </summary>
		protected bool m_bRunning = false;
		protected PathCollision m_pathCollision;

		#region parent method

		#region miscellaneous 
        public override void Save(BinaryWriter bw)
        {
            
        }

        public override void Load(BinaryReader br)
        {
            
        }

		#region Dispose

		/// <summary>
		/// Resets every per-character field before an optional recycle, so a pooled instance
		/// carries no clip names or controllers from its last owner.
		/// </summary>
		public override void Dispose(bool bShouldRecycle)
		{
			// False leaves recycling to this class's own pool below.
			base.Dispose(false);
            
            m_strAnimName = string.Empty;
            m_strLastAnimName =string.Empty;

			m_BattleState = null;

			m_bRunning = false;
			m_pathCollision = null;

            // Emptied lists make the next _SelectAnimation call rebuild them through
            // _InitAnimation.
            m_standanimlist.Clear();
            m_battlestandanimlist.Clear();

			if (bShouldRecycle)
			{

				TPoolClass<CharactorIdleState>.Recycle(this);
			}
		}

		#endregion

		public void Init(string strAnimName)
		{
            m_strAnimName = strAnimName;
		}
		#endregion

		#region virtual state

		#region OnEnter
		/// <summary>
		/// Returns false only when no character is bound. Otherwise it always returns true, even
		/// when no clip plays.
		/// </summary>
		public override bool OnEnter()
		{
            if (m_context == null)
                return false;
            
			_SelectAnimation();

            // The HasAnimation check stops a crossfade to a fallback name that the character lacks
            // as a clip.
            if (m_strAnimName != string.Empty && m_context.animation != null && m_context.animation.HasAnimation(m_strAnimName))
            {
                // Only "death" or characters with normalAttackControl crossfade. Other names are
                // selected but not played here.
                if ((m_strAnimName == "death") || (m_context.normalAttackControl == true))
                {
                    m_context.animation.CrossFade(m_strAnimName);
                    m_AniState = m_context.animation.GetAnimationState(m_strAnimName);
                }
            }

			// idle里才enable，这样只有站立时走到下一个Action可以打到
			InputControllEvent input = TEventArgs<InputControllEvent>.AutoCreate();
			input.Enable = true;
			// The bound character is passed with the event so that only its input is re-enabled.
			TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_context, input);

			m_bRunning = true;
			
            return true;
		}
		#endregion

		#region OnExit
		public override bool OnExit()
		{
            m_bRunning = false;


			return true;
		}
		#endregion

		#region Update
		public override int Update(float fElapseTime)
		{

			return 0;
		}
		#endregion

		#region FixedUpdate
		public override void FixedUpdate(float fElapseTime)
		{

		}
		#endregion
		#endregion

        /// <summary>
        /// On binding, caches the path collision component and the battle controller, then builds
        /// both clip lists for this character.
        /// </summary>
        protected override void OnSetContextCallback(DynamicCharactor context)
        {
            base.OnSetContextCallback(context);
			if (context != null)
            {
                m_pathCollision = context.GetGameObjectCompoent<PathCollision>();

				m_BattleState = context.GetController<BattleStateController>();

                _InitAnimation();
            }
        }

        /// <summary>
        /// Clip names are probed against the character's current animation, so a new model needs
        /// the lists rebuilt.
        /// </summary>
        protected void OnMdlChanged(GameObject newObj)
        {
            _InitAnimation();
        }

		#region OnRemoveContextCallback

		protected override void OnRemoveContextCallback(DynamicCharactor context)
		{
			m_BattleState = null;

			if (m_pathCollision != null)
            {
                m_pathCollision = null;
            }
            base.OnRemoveContextCallback(context);
        }


		#endregion

		/// <summary>
		/// Leaving idle is never refused.
		/// </summary>
		public override bool TryChange()
		{
			return true;
		}

		#region override CanInterrupt

		/// <summary>
		/// Any target state index may interrupt idle, forced or not.
		/// </summary>
		public override bool CanInterrupt(int iTargetIndex)
		{
			return true;
		}

		public override bool CanForceInterrupt(int iTargetIndex)
		{
			return true;
		}

		#endregion
		#endregion

        #region internal method

        /// <summary>
        /// Runs two identical passes, one for the stand type and one for the battle-stand type.
        /// Names are probed on curanimation, while OnEnter later plays on animation.
        /// </summary>
        protected void _InitAnimation()
        {
            if (m_context == null || m_context.staticData == null)
                return;

            m_standanimlist.Clear();
            m_battlestandanimlist.Clear();

            // The base name depends on the role ID, the stand type and the current animation
            // index.
            string strAnimKey = CharactorAnimationDataMgr.GetInstance().GetAnimationName(m_context.staticData.RoleID, CharactorAnimType.AnimStand, m_context.AnimationIndex.Value);
            int index = 1;
            string strCurAnimKey = string.Format("{0}_{1}", strAnimKey, index);
            // Collects name_1, name_2 and so on until a gap. For example, clips stand_1 and
            // stand_2 give two entries, and stand_3 is never checked.
            while (m_context.curanimation != null && m_context.curanimation.HasAnimation(strCurAnimKey))
            {
                m_standanimlist.Add(strCurAnimKey);
                index++;
                strCurAnimKey = string.Format("{0}_{1}", strAnimKey, index);
            }
            // 如果不存在配置为_{index}则把原始配置加入配置表
            if (m_standanimlist.Count < 1)
                m_standanimlist.Add(strAnimKey);

            index = 1;
            strAnimKey = CharactorAnimationDataMgr.GetInstance().GetAnimationName(m_context.staticData.RoleID, CharactorAnimType.AnimBattleStand, m_context.AnimationIndex.Value);
            strCurAnimKey = string.Format("{0}_{1}", strAnimKey, index);
            while (m_context.curanimation != null && m_context.curanimation.HasAnimation(strCurAnimKey))
            {
                m_battlestandanimlist.Add(strCurAnimKey);
                index++;
                strCurAnimKey = string.Format("{0}_{1}", strAnimKey, index);
            }
            // 如果不存在配置为_{index}则把原始配置加入配置表
            if (m_battlestandanimlist.Count < 1)
                m_battlestandanimlist.Add(strAnimKey);
        }

        /// <summary>
        /// Always sets m_strAnimName. The value is empty for the main hero or when no lists can be
        /// built; otherwise it is an entry from one of the two lists.
        /// </summary>
        protected virtual void _SelectAnimation()
        {
            // The main player's own hero gets no idle animation.
            if (m_context.OwnerID == LevelInfoManager.GetInstance().GetMainHeroMasterID())
            {
                m_strAnimName = string.Empty;
                return;
            }
            //如果动作集合不足一个则在此处尝试加载，有些没有初始化数据的模型可能会出错
            if (m_battlestandanimlist.Count < 1 || m_standanimlist.Count < 1)
            {
                _InitAnimation();
                // The fallback guarantees entries after a full run, so this still holds only when
                // _InitAnimation returned early.
                if (m_battlestandanimlist.Count < 1 || m_standanimlist.Count < 1)
                {
                    m_strAnimName = string.Empty;
                    return;
                }
            }
            //外部显示模式
            CharactorAnimType stAnim = CharactorAnimType.AnimStand;
            // Only the BattleFight state switches to the battle-stand list. Every other state, or
            // a missing controller, uses plain stand.
            if ((m_BattleState != null) && (m_BattleState.CurrentState == BattleStateController.BattleState.BattleFight))
            {
                stAnim = CharactorAnimType.AnimBattleStand;
            }
            // Range with ints excludes 10000, so this yields 1 to 9999. The spread across list
            // entries is almost uniform.
            int iRamdomPool = UnityEngine.Random.Range(1, 10000);
            if (stAnim == CharactorAnimType.AnimStand)
            {
                // The remainder picks the index. For example, a roll of 7 with two entries gives 7
                // % 2 = 1, which is the second clip.
                m_strAnimName = m_standanimlist[(iRamdomPool % m_standanimlist.Count)];
            }
            else if (stAnim == CharactorAnimType.AnimBattleStand)
            {
                m_strAnimName = m_battlestandanimlist[(iRamdomPool % m_battlestandanimlist.Count)];
            }
        }
        #endregion
	}
}
