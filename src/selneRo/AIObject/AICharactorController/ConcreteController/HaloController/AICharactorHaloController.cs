/*
 * Runs a timed aura pulse for an AI object. Update adds up elapsed time, and once HaloLoopTime is
 * reached _OnCDTime gathers the characters within Collsion of the collision dummy. It skips dead
 * characters, and when HaloSamePlayer is set it also skips those already affected. For each
 * remaining target, _CmpLua asks Lua, passing the XZ distance, which effect IDs to apply, and
 * invokes them with this object's owner as raiser. IDs of targets with a successful effect are
 * kept until the context is set or removed, and Dispose can return the instance to its pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameData.Charactor;
using xGameEngine.Charactor;
using xGameUtility;

namespace selneRo.AIObject.AICharactorController.ConcreteController.HaloController
{
    /// <summary>
    /// Declares no members; Dispose recycles through the generic TPoolClass base directly.
    /// </summary>
    class AICharactorHaloControllerPool : TPoolClass<AICharactorHaloController>
    {
    }

    /// <summary>
    /// A pulsing aura that runs Lua-chosen effects on every living character in range, on either
    /// team, every HaloLoopTime seconds.
    /// </summary>
    internal class AICharactorHaloController : AbstructAICharactorController
    {
        /// <summary>
        /// Seconds since the last pulse. It is set to zero after each pulse, so time past
        /// HaloLoopTime is dropped: with a 1.0 s loop and 0.3 s frames, the pulse fires at 1.2 s
        /// and the extra 0.2 s is lost.
        /// </summary>
        protected float m_curLoopTime = 0.0f;
        /// <summary>
        /// Scratch list that the filter fills on each pulse; it is cleared before and after use.
        /// </summary>
        private List<DynamicCharactor> m_tempList = new List<DynamicCharactor>();
        //触发过效果的目标列表，用于过滤型光环，已经触发的效果不再触发
        protected List<int> m_listHaloCharactors = new List<int>();

        protected static string LUA_FUNC_NAME = "OnHaloEnter";

        public AICharactorHaloController()
        {
        }

        public override void Dispose(bool bShouldRecycle)
        {
            // The base is told not to recycle, so the instance goes back only to this controller's
            // own pool.
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<AICharactorHaloController>.Recycle(this);
            }
        }

        public override void OnAddToSecne(SummonInstAIAddToSceneParam paramters)
        {
            // Starting at zero means the first pulse waits a full HaloLoopTime after placement,
            // unless the loop time is zero or less.
            m_curLoopTime = 0;
            InitAIParam(paramters);
        }

        public override int Update(float fElpaseTime)
        {
            if (base.Update(fElpaseTime) == 1)
            {
                return 1;
            }
            m_curLoopTime += fElpaseTime;
            // If HaloLoopTime is zero or less, the aura fires every frame.
            if (m_curLoopTime >= Context.staticData.HaloLoopTime)
            {
                _OnCDTime();
                m_curLoopTime = 0;
            }

            return 0;
        }

        protected override void _OnSetContext(AICharactor context)
        {                  
            base._OnSetContext(context);       
            // A new context starts with no affected IDs, so HaloSamePlayer filtering begins fresh.
            m_listHaloCharactors.Clear();
        }

        protected override void _OnRemoveContext(AICharactor context)
        {        
            base._OnRemoveContext(context);       
            m_listHaloCharactors.Clear();
            // Clearing here leaves no references to scene characters in a pooled instance.
            m_tempList.Clear();
        }

        protected void _OnCDTime()
        {
            // Cleared first so an early return on an invalid context leaves no stale entries
            // behind.
            m_tempList.Clear();  
           
            if (!CharactorHelper.IsValid(Context))
            {
                return;
            }
                       
            //寻找受影响的编队，包括自己方的角色，为自己对自己生效
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor charactor) =>
            {
                // This uses full 3D distance, height included, against Collsion, with no team or
                // role test.
                return Vector3.Distance(charactor.transform.position, Context.CollisionDummytransform.position) <= Context.staticData.Collsion;
            }, m_tempList);

            for (int i = 0; i < m_tempList.Count; ++i)
            {
                // A target that has already had an effect is skipped only when HaloSamePlayer is
                // set; otherwise it is hit again on every pulse.
                if (m_listHaloCharactors.Contains(m_tempList[i].InstanceID) && Context.staticData.HaloSamePlayer)
                {
                    continue;
                }
                bool bAlive = false;
                // GetState writes the alive flag into bAlive; the false default stays if nothing
                // is written.
                m_tempList[i].GetState(TCommonState.STATE_ALIVE, out bAlive);
                if (!bAlive)
                {
                    continue;
                }

               _CmpLua(m_tempList[i]);               
            }
            m_tempList.Clear();
        }


        protected void _CmpLua(DynamicCharactor target)
        {
            if (Context.GetContext() == null)
            {
                return;
            }

            // A bad Lua reply, such as a non-numeric ID, is logged and only this target is
            // skipped; the rest of the pulse goes on.
            try
            {
                // Height is ignored in the distance sent to Lua: from (0,0,0) to (3,5,4) it is 5.
                float dis = Vector2.Distance(new Vector2(Context.transform.position.x,Context.transform.position.z), new Vector2(target.transform.position.x,target.transform.position.z));
                string strReturn = string.Empty;
                // The effects run whenever the reply string is not empty, whatever bResult says.
                bool bResult = AICharactorManger.GetInstance().GetOnHaloEnterAIParam(Context.staticData.LuaPath, Context.InstanceID, Context.staticData.RoleID, Context.GetContext().TeamID, (int)target.staticData.RoleType, target.TeamID, dis, out strReturn);

                if (strReturn != null && strReturn != string.Empty)
                {
                    // All effect IDs in one reply share the same SkillParam.
                    SkillParam skillpara = SkillParam.AutoCreate();
                    skillpara.raiser = Context.GetContext();
                    skillpara.loc = Context.transform.position;
                    skillpara.Targetloc = Context.transform.position;
                    skillpara.listTarget.Add(target);
                    if (m_param != null)
                    {
                        skillpara.SkillSourceType = m_param.skillParam.SkillSourceType;
                        skillpara.SkillIntanceID = m_param.skillParam.SkillIntanceID;
                    }
                    string[] ret = strReturn.Split(new char[] { '|' });
                    if (ret != null)
                    {
                        for (int i = 0; i < ret.Length; ++i)
                        {
                            int id = int.Parse(ret[i]);
                            if (TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(id, skillpara))
                            {
                                // The ID is added once per successful effect, so it can appear
                                // more than once; the HaloSamePlayer check only tests whether it
                                // is present.
                                m_listHaloCharactors.Add(target.InstanceID);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The log records the role ID, the exception and the target's instance ID.
                DevDebug.LogError(string.Format("调用AI {0} 光环回调失败 {1} 目标 {2}", Context.staticData.RoleID, e, target.InstanceID));
            }
        }
    }
}
