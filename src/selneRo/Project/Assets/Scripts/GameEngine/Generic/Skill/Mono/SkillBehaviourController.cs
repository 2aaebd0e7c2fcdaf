/*
 * Tracks whether the character in Context was hit recently. It listens for the level's
 * ELE_HIT_TARGET event, and a hit whose defender is Context sets a flag that Update clears 0.5
 * seconds later. Start adds the listener only when Context is already set, and OnDestroy removes
 * it.
 */
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono
{
    /// <summary>
    /// 攻击行为
    /// </summary>
    public class SkillBehaviourController : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Seconds during which IsHit keeps reporting true after a matching hit; a new hit restarts
        /// the countdown.
        /// </summary>
        private static float HIT_COUNT_DOWN_TIME = 0.5f;
        /// <summary>
        /// The character whose hits are tracked; it must be assigned before Start runs, or the
        /// component disables itself and never subscribes.
        /// </summary>
        public DynamicCharactor Context
        {
            get;
            set;
        }

        private bool m_bHit = false;
        private float m_bHitCountDown = 0;

        void Start()
        {
            #region skill level event check
            if (null == Context)
            {
                enabled = false;
                return;
            }

            TSingleton<LevelEventManager>.GetInstance().AddEventListener(
             LevelEventDefine.ELE_HIT_TARGET,
             _OnHitEvent
             );
            #endregion
        }

        void Update()
        {
            if (m_bHit)
            {
                // Counts down in scaled frame time. From 0.5 with 0.2 s frames it goes 0.3, 0.1,
                // then -0.1 on the third frame, and the flag clears.
                m_bHitCountDown -= UnityEngine.Time.deltaTime;
                if (m_bHitCountDown <= 0)
                {
                    m_bHit = false;
                    m_bHitCountDown = 0;
                }
            }
        }

        /// <summary>
        /// destroy the object
        /// </summary>
        void OnDestroy()
        {
            #region skill level event check
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(
             LevelEventDefine.ELE_HIT_TARGET,
             _OnHitEvent
             );
            #endregion
            Context = null;
        }

        /// <summary>
        /// 是否命中
        /// </summary>
        /// <returns></returns>
        public bool IsHit()
        {
            return m_bHit;
        }

        /// <summary>
        /// Ignores args of other types and hits on other defenders; a matching hit arms the flag
        /// again for HIT_COUNT_DOWN_TIME.
        /// </summary>
        protected virtual void _OnHitEvent(object sender, System.EventArgs e)
        {
            HitTargetArgs args = e as HitTargetArgs;
            if (null == args)
                return;

            if (args.DefencerID  != Context.InstanceID)
            {
                return;
            }
            m_bHit = true;
            m_bHitCountDown = HIT_COUNT_DOWN_TIME;
        }
    }
}
