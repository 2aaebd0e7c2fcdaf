/*
 * Drives the end-of-battle performance for a character: on entry it picks a win or lose animation
 * by comparing the character's team with the winning team, then loads extra clips listed in
 * AnimationCfg and plays the animation. If the character is the main hero, it moves the renderers
 * to the "End" layer, turns the hero by map mode and freezes its rigidbody. Teammate heroes get
 * the same treatment only in TESTOPERATE mode. Instances come from a typed pool through
 * CharactorExtraPerformenceStatePool and go back to it in Dispose.
 */
namespace selneRo.GameLogic.ConcreteController.FSMController.CharactorStates
{
    using System;
    using UnityEngine;
    using xGameUtility;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
    using xGameData.Charactor;

    internal class CharactorExtraPerformenceStatePool : TPoolClass<CharactorExtraPerformenceState>
    {
        /// <summary>
        /// Takes a pooled instance and runs Init with the given name on every call, whether the
        /// pool returns a fresh or a reused object.
        /// </summary>
        public static CharactorExtraPerformenceState AutoCreate(string strAnimName)
        {
            CharactorExtraPerformenceState state = TPoolClass<CharactorExtraPerformenceState>.AutoCreate();
            state.Init(strAnimName);
            return state;
        }
    }

    internal class CharactorExtraPerformenceState : CharactorIdleState
    {
        #region parent method

        #region dispose

        public override void Dispose(bool bShouldRecycle)
        {
            // Base cleanup is run with false; the recycle is done here instead, into the same
            // typed pool that AutoCreate draws from.
            base.Dispose(false);

            if (bShouldRecycle)
            {
                TPoolClass<CharactorExtraPerformenceState>.Recycle(this);
            }
        }
        #endregion

        #region OnEnter
        public override bool OnEnter()
        {
            if (m_context == null)
                return false;

            // Sets m_strAnimName from the battle result before anything is played.
            _SelectAnimation();

            // Only plays when a name was chosen and the character's animation component has a clip
            // under that name.
            if (m_strAnimName != string.Empty && m_context.animation != null && m_context.animation.HasAnimation(m_strAnimName))
            {
                AnimationCfg animcfg = m_context.gameObject.GetComponent<AnimationCfg>();
                if (animcfg != null)
                {
                    // AnimationsEnd and AnimationsEx are used as parallel arrays: index i of one
                    // must match index i of the other. Contains is a substring test, so more than
                    // one entry can match, and each match adds its clip under m_strAnimName.
                    for (int i = 0; i < animcfg.AnimationsEnd.Length; i++)
                    {
                        if (animcfg.AnimationsEnd[i].Contains(m_strAnimName))
                        {
                            AnimationClip ac = xGameUtility.FS.Load<AnimationClip>(animcfg.AnimationsEx[i]);
                            m_context.gameObject.animation.AddClip(ac, m_strAnimName);
                        }
                    }
                }
                m_context.animation.Play(m_strAnimName, false);
                // AlwaysAnimate keeps the clip running even when the character is off screen.
                m_context.animation.SetCullingType(AnimationCullingType.AlwaysAnimate);
            }

            if (m_context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HERO_ROLE)
            {
                if (m_context.InstanceID == LevelInfoManager.GetInstance().GetMainHeroID())
                {
                    // Passing true also collects renderers on inactive children, so objects shown
                    // later are already on the "End" layer.
                    Renderer[] comps = m_context.transform.GetComponentsInChildren<Renderer>(true);
                    if (comps != null)
                    {
                        foreach (Renderer r in comps)
                        {
                            r.gameObject.layer = LayerMask.NameToLayer("End");
                        }
                    }
                    m_context.transform.gameObject.layer = LayerMask.NameToLayer("End");

                    // The hero is turned one way in modes other than the four listed, another way
                    // in TESTOPERATE, and a third way in INSTANCE, MULTIINSTANCE and
                    // FIELDINSTANCE.
                    if (CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.INSTANCE &&
                                        CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.MULTIINSTANCE &&
                                        CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.FIELDINSTANCE &&
                                        CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.TESTOPERATE)
                    {
                        m_context.RotateMove(Quaternion.Euler(-10.9f, 150.4f, 19.2f), true);
                    }
                    else if (CombatDataRemoteManager.GetInstance().MapMode == CombatMapMode.TESTOPERATE)
                    {
                        m_context.RotateMove(Quaternion.Euler(0f, 180f, 0f), true);
                    }
                    else
                    {
                        m_context.RotateMove(Quaternion.Euler(-20f, 180f, 0f), true);
                    }
                    // Freezing rotation and all three position axes stops physics from moving the
                    // hero out of the pose it was just turned to.
                    m_context.SetConstraint(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ);
                    m_context.EnableGraphic = true;
                }
                else if (m_context.TeamID == LevelInfoManager.GetInstance().PlayerTeamID)
                {
                    // Heroes on the player's team other than the main hero get the layer, rotation
                    // and freeze only in TESTOPERATE mode, and they always use the (0, 180, 0)
                    // rotation.
                    if (CombatDataRemoteManager.GetInstance().MapMode == CombatMapMode.TESTOPERATE)
                    {
                        Renderer[] comps = m_context.transform.GetComponentsInChildren<Renderer>(true);
                        if (comps != null)
                        {
                            foreach (Renderer r in comps)
                            {
                                r.gameObject.layer = LayerMask.NameToLayer("End");
                            }
                        }
                        m_context.EnableGraphic = true;
                        m_context.transform.gameObject.layer = LayerMask.NameToLayer("End");
                        m_context.RotateMove(Quaternion.Euler(0f, 180f, 0f), true);
                        m_context.SetConstraint(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ);
                    }
                }
            }

            return true;
        }
        #endregion

        #region _SelectAnimation
        protected override void _SelectAnimation()
        {
            // AnimLost is the default. For example, with WinTeam.Value 1, a TeamID of 1 gets
            // AnimWin and a TeamID of 2 keeps AnimLost.
            CharactorAnimType type = CharactorAnimType.AnimLost;

            if (LevelInfoManager.GetInstance().WinTeam.Value == m_context.TeamID)
            {
                type = CharactorAnimType.AnimWin;
            }

            // Variant index 0 of the role's animation of that type is used.
            m_strAnimName = CharactorAnimationDataMgr.GetInstance().GetAnimationName(m_context.staticData.RoleID, type, 0);
        }
        #endregion

        protected void _StopAnimation()
        {
            // Uses GetComponents, so only Animation components on the root object are stopped, not
            // those on children.
            Animation[] anis = m_context.transform.GetComponents<Animation>();
            foreach (Animation ani in anis)
            {
                ani.Stop();
            }
        }

        #region OnExit
        public override bool OnExit()
        {
            // Clears the running flag and returns false without calling base.OnExit.
            m_bRunning = false;
            return false;
        }
        #endregion
        #endregion
    }
}
