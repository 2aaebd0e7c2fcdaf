/*
 * Runs a static combat actor, such as a resource or a building. Each frame it works out whether
 * the actor may be attacked, and writes the BEATTACKED state only when that answer changes. When a
 * context is set, it subscribes to battle start, current-HP changes and combat end, and sets up a
 * CameraVisible component on the skinned mesh. _OnRemoveContext removes the same three listeners.
 * At battle start it gathers related same-team buildings, which can keep a resource unattackable
 * while any of them is alive.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameEngine.Charactor;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController
{
    public class BaseStaticsController : CharactorStaticController
    {
        /// <summary>
        /// Rebuilt on each battle start by _OnBattleStart and read only by _CheckCanAttacked.
        /// </summary>
        protected List<DynamicCharactor> m_relatrolelist = new List<DynamicCharactor>();
        /// <summary>
        /// Hit stage already shown: 0 none, 1 after the first threshold, 2 after the second. The
        /// stage only rises, so each hit animation plays at most once until Dispose resets it.
        /// </summary>
        private int DestoryedStep;
        /// <summary>
        /// Last value written to the BEATTACKED state, so Update can skip writes when nothing
        /// changed.
        /// </summary>
        private bool CanbeAttacked = true;
        public BaseStaticsController()
            : base() { }

        public override void Dispose(bool bShouldRecycle)
        {
            // Reset so a recycled instance can play its hit stages again.
            DestoryedStep = 0;
            base.Dispose(false);
            if (bShouldRecycle)
            {
                // The instance goes back to this type's pool only after the base cleanup has run.
                TPoolClass<BaseStaticsController>.Recycle(this);
            }
        }

        public override int Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
         // The result is always 0, whether or not a context exists.
         if (null == Context)
            {
                return 0;
            }

            bool CanbeAttacked_new = _CheckCanAttacked();

            // The state is pushed only on a change, and the cache starts as true. So a first
            // answer of true is never written until it flips.
            if (CanbeAttacked != CanbeAttacked_new)
            {
                CanbeAttacked = CanbeAttacked_new;
                  Context.SetState(CharactorComponentDefine.ActorCombatProp.BEATTACKED, CanbeAttacked);
            }

            return 0;
        }
        protected override void _OnSetContext(DynamicCharactor context)
        {
            base._OnSetContext(context);
            if (null == context)
            {
                return;
            }
            // These three subscriptions must match the removals in _OnRemoveContext, or callbacks
            // would keep reaching a detached controller.
            TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.AddListener(_OnBattleStart);

            context.DynamicData.AddDataChangeListener((int)CharactorDataDefine.ACTORDYNAMICDATA.CURHP, updateBlood);

            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_COMBAT_END, _OnBattleEnd);

            // Matches the default answer of _CheckCanAttacked outside the special case.
            CanbeAttacked = true;

            // Both branches call Init the same way. The only difference is whether the component
            // has to be added first.
            var smr = context.transform.GetComponentInChildren<SkinnedMeshRenderer>();
            if (smr != null)
            {
                var cv = smr.gameObject.GetComponent<CameraVisible>();
                if (cv == null)
                {
                    cv = smr.gameObject.AddComponent<CameraVisible>();
                    cv.Init(context, context.SimpleShadow);
                }
                else
                {
                    cv.Init(context, context.SimpleShadow);
                }
            }
        }

        /// <summary>
        /// Re-initialises the same component as _OnSetContext after a model change, but passes true
        /// where _OnSetContext passes the context's SimpleShadow.
        /// </summary>
        public void OnMdlChange(UnityEngine.GameObject newobj)
        {
            if (null != Context)
            {
                var smr = Context.transform.GetComponentInChildren<SkinnedMeshRenderer>();
                if (smr != null)
                {
                    var cv = smr.gameObject.GetComponent<CameraVisible>();
                    if (cv == null)
                    {
                        cv = smr.gameObject.AddComponent<CameraVisible>();
                        cv.Init(Context, true);
                    }
                    else
                    {
                        cv.Init(Context, true);
                    }
                }
            }
        }

        protected override void _OnRemoveContext(DynamicCharactor context)
        {
            base._OnRemoveContext(context);
            if (null == Context)
            {
                return;
            }
            TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.RemoveListener(_OnBattleStart);
            context.DynamicData.RemoveDataChangeListener((int)CharactorDataDefine.ACTORDYNAMICDATA.CURHP, updateBlood);

            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_COMBAT_END, _OnBattleEnd);
        }

        //更新血量
        protected override void updateBlood(int cur, int last)
        {
            // Staged damage feedback applies only to resource-type actors.
            if (Context.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.ET_RESOURCE)
            {
                return;
            }

            int curHP;
            if (!Context.DynamicData.GetValue(((int)CharactorDataDefine.ACTORDYNAMICDATA.CURHP), out curHP))
            {
                return;
            }

            int maxHP;
            if (!Context.DynamicData.GetValue(((int)CharactorDataDefine.ACTORDYNAMICDATA.MAXHP), out maxHP))
            {
                return;
            }

            // Guards the division. A max HP of 0 or less is treated as 1.
            if (maxHP <= 0)
            {
                maxHP = 1;
            }

            // With maxHP 100, curHP 50 gives 0.5, which enters the first band and sets stage 1.
            // curHP 20 gives 0.2, which enters the second band and sets stage 2. If HP drops
            // straight from 100 to 20, only battlehit_2 plays. A ratio above 0.66, or of 0 or
            // less, does nothing.
            float hpPercent = ((float)curHP) / maxHP;

            if (hpPercent <= 0.66f && hpPercent > 0.33f)
            {
                if (DestoryedStep <= 0)
                {
                    // The clip needs at least three animation clips, but the stage still advances
                    // when it is skipped. So the animation is not retried on a later hit.
                    if (Context.transform.animation != null &&
                   Context.transform.animation.GetClipCount() >= 3)
                    {
                        Context.transform.animation.CrossFade("battlehit_1");
                        Context.PlayAudio(CharactorDataDefine.ACTORAUDIOSTATE.ATTACKED);
                    }

                    DestoryedStep = 1;
                }
            }
            else if (hpPercent <= 0.33f && hpPercent > 0)
            {
                if (DestoryedStep <= 1)
                {
                    if (Context.transform.animation != null &&
                   Context.transform.animation.GetClipCount() >= 3)
                    {
                        Context.transform.animation.CrossFade("battlehit_2");
                        Context.PlayAudio(CharactorDataDefine.ACTORAUDIOSTATE.ATTACKED);
                    }

                    DestoryedStep = 2;
                }
            }
        }
        private bool _CheckCanAttacked()
        {
            // An actor that is not valid counts as attackable.
            if (!CharactorHelper.IsValid(Context))
            {
                return true;
            }
            // Protection by related buildings applies only in the four tower-defence map modes
            // listed.
            if (CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.CMM_TOWERDEFENCE2 &&
                CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.CMM_TOWERDEFENCE3 &&
                CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.CMM_TOWERDEFENCE4 &&
                CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.CMM_TOWERDEFENCE5)
            {
                return true;
            }
            bool bCan = true;
            if (Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ET_RESOURCE)
            {
                // The loop does not stop early. The result is false if any related actor is alive.
                for (int i = 0; i < m_relatrolelist.Count; i++)
                {
                    if (m_relatrolelist[i].Alive.Value)
                    {
                        bCan = false;
                    }
                }
                return bCan;
            }

            return true;
        }

        private void _OnBattleStart(bool cur, bool last)
        {
            // Only the change to true rebuilds the list.
            if (!cur)
            {
                return;
            }

            // Cleared first so the filter below refills it from scratch.
            m_relatrolelist.Clear();

            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(
                (charactor) =>
                {
                    // A negative DeGreeID excludes the candidate outright.
                    if (charactor.DeGreeID < 0)
                    {
                        return false;
                    }

                    if(charactor.TeamID != Context.TeamID)
                    {
                        return false;
                    }

                    if (charactor.InstanceID == Context.InstanceID)
                    {
                        return false;
                    }

                    if (charactor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.ET_RESOURCE &&
                        charactor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.ET_BUILDING)
                    {
                        return false;
                    }

                   
                    // Only a resource on road 0 collects anything: its same-team buildings with
                    // DeGreeID 4. Every other actor ends up with an empty list, so
                    // _CheckCanAttacked leaves it attackable.
                    if (Context.RoadID == 0 && Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ET_RESOURCE &&
                         charactor.DeGreeID == 4 && charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ET_BUILDING)
                    {
                        return true;
                    }

                    return false;
                },
                m_relatrolelist);
        }

        protected void _OnBattleEnd(object sender, System.EventArgs e)
        {
            // Actors whose team is not the winning team play the final hit animation when combat
            // ends.
            if (Context.TeamID != xGameUtility.TSingleton<LevelInfoManager>.GetInstance().WinTeam.Value &&
                Context.transform.animation != null)
            {
                Context.transform.animation.Play("battlehit_3");
            }
        }
    }

    /// <summary>
    /// Pool type for BuildingStaticsController, which adds nothing to TPoolClass.
    /// </summary>
    internal class BuildingStaticsControllerPool : TPoolClass<BuildingStaticsController>
    {
        public BuildingStaticsControllerPool() : base()
        {
        }
    }
}
