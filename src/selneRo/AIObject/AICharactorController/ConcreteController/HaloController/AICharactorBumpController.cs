/*
 * Applies skill effects to enemy characters that touch a summoned object. Outside PVP, each frame
 * it collects enemies whose role type passes the context's mask and which lie within 0.1 of the
 * object's collision bounds. For each live one not yet recorded, it asks AICharactorManger, with
 * the context's Lua path, for a '|'-separated list of skill effect IDs and invokes each ID against
 * that character. A character is recorded after a successful invoke, so it is skipped until the
 * context is set or removed again. The spawn position and forward direction captured in
 * OnAddToSecne are the reference for change-position effects, which push the target sideways from
 * that line of travel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameData.Charactor;
using xGameData.SkillEffect;
using xGameEngine.Charactor;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.AIObject.AICharactorController.ConcreteController.HaloController
{
    internal class AICharactorBumpController : AbstructAICharactorController
    {
        protected float m_curLoopTime = 0.0f;      
        /// <summary>
        /// The enemy the owning context was targeting when this object entered the scene; the query
        /// in _CmpLua is told whether the touched character is this one.
        /// </summary>
        protected DynamicCharactor m_starttarget = null;
        protected Vector3 m_targetpos = new Vector3();
        /// <summary>
        /// m_centerpos and m_dir are captured once in OnAddToSecne and not updated as the object
        /// moves, so side pushes are measured against the spawn line.
        /// </summary>
        protected Vector3 m_centerpos = new Vector3();
        protected Vector3 m_dir = new Vector3();
        private List<DynamicCharactor> m_tempList = new List<DynamicCharactor>();
        //触发过效果的目标列表
        protected List<DynamicCharactor> m_listbumpCharactors = new List<DynamicCharactor>();

        protected static string LUA_FUNC_NAME = "OnBumpEnter";

        public AICharactorBumpController()
        {
        }

        public override void Dispose(bool bShouldRecycle)
        {
            // The base always receives false. When recycling is requested, this instance goes to
            // TPoolClass<AICharactorBumpController>, the pool for its own concrete type.
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<AICharactorBumpController>.Recycle(this);
            }
        }

        public override void OnAddToSecne(SummonInstAIAddToSceneParam paramters)
        {
            m_curLoopTime = 0;
            InitAIParam(paramters);
            // With no owning context the start target keeps its current value, which is null after
            // _OnRemoveContext, so no character counts as the start target.
            if(Context.GetContext()!=null)
            m_starttarget = Context.GetContext().CurrentEnemy;
            m_centerpos = Context.transform.position;
            m_dir = Context.transform.forward;
        }

        public override int Update(float fElpaseTime)
        {
            // A result of 1 from the base ends this frame's work, and 1 is passed back to the
            // caller.
            if (base.Update(fElpaseTime) == 1)
            {
                return 1;
            }
            m_curLoopTime += fElpaseTime;
            // The contact check runs on every frame, because the loop time is reset right after
            // it.
            _OnCDTime(fElpaseTime);
            m_curLoopTime = 0;

            return 0;
        }

        protected override void _OnSetContext(AICharactor context)
        {                         
            base._OnSetContext(context);       
            m_listbumpCharactors.Clear();
        }

        protected override void _OnRemoveContext(AICharactor context)
        {        
            base._OnRemoveContext(context);                       
            m_listbumpCharactors.Clear();               
            m_starttarget = null;
        }

        protected void _OnCDTime(float fetime = 0.0f)
        {
            m_tempList.Clear();

            if (!CharactorHelper.IsValid(Context))
            {
                return;
            }

            // PVP goes to _cmpeffectpvp; the filtering and effect path below covers every other
            // combat model.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                _cmpeffectpvp(fetime);               
            }
            else
            {
                //寻找编队
                DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor charactor) =>
                {                    
                    // Characters on the skill raiser's team are never affected.
                    if (charactor.TeamID == m_param.skillParam.raiser.TeamID)
                    {
                        return false;
                    }
                    
                    if (!UseHeroSkillHelper.CheckAffectRoleType(charactor.staticData.RoleType, Context.staticData.FeltedMaskType))
                    {
                        return false;
                    }

                    // The distance accounts for this object's collision radius and height and the
                    // target's radius and scaled height, and anything under 0.1 counts as contact.
                    float fdis = xGameObjectUtility.Vector3To2DistanceWithBound(Context.CollisionDummytransform.position, Context.staticData.Collsion, Context.colliderHigh, charactor.transform.position, charactor.colliderRaidus, charactor.colliderHigh*charactor.CombateData.Scale);
                    return fdis<0.1f;
                }, m_tempList);

                for (int i = 0; i < m_tempList.Count; ++i)
                {
                    if (!m_listbumpCharactors.Contains(m_tempList[i]))
                    {
                        bool bAlive = false;
                        // Dead characters are skipped but not recorded, so they are checked again
                        // on later frames.
                        m_tempList[i].GetState(TCommonState.STATE_ALIVE, out bAlive);
                        if (!bAlive)
                        {
                            continue;
                        }

                        _CmpLua(m_tempList[i]);
                    }
                }

                m_tempList.Clear();
            }                        
            
        }


        private void _cmpeffectpvp(float fetime)
        {

        }


        /// <summary>
        /// Splits the result on '|' and runs each effect ID separately with a fresh SkillParam. For
        /// example, "12|34" invokes effect 12 and then effect 34 on the same actor. Any piece that
        /// is not an integer makes int.Parse throw, and the remaining IDs are not run.
        /// </summary>
        private void _cmpeffectpve(DynamicCharactor actor ,string strReturn)
        {
            if (strReturn != null && strReturn != string.Empty)
            {
                string[] ret = strReturn.Split(new char[] { '|' });
                if (ret != null)
                {
                    for (int i = 0; i < ret.Length; ++i)
                    {
                        int id = int.Parse(ret[i]);
                        SkillParam skillpara = SkillParam.AutoCreate();
                        skillpara.raiser = Context.GetContext();
                        SkillEffectData seffectdata = null;
                        TSingleton<SkillEffectDataManager>.GetInstance().GetData(id, out seffectdata);
                        // Only change-position effects whose param 4 equals 8 get a computed side
                        // destination. Every other effect uses this object's position as its
                        // target location.
                        if (seffectdata != null && seffectdata.InstantType == SkillEffectDataDefine.EInstEffectType.EET_CHANGEPOS && seffectdata.GetParam(4) == 8)
                        {
                            Vector3 Srcv = m_dir;
                            
                            // For flat vectors, the y of this rotation is positive when the actor
                            // lies to the right of m_dir as seen from the spawn point. For
                            // example, with m_dir (0,0,1) and the actor at +x, y is positive.
                            Quaternion qresult =  Quaternion.FromToRotation(Srcv,(actor.transform.position - m_centerpos).normalized);
                            Quaternion qtemp = Quaternion.AngleAxis(90, m_dir);
                            // GetAngleV turns (1,0,|dx/dz|) into the right-hand perpendicular of
                            // m_dir in the xz plane. For m_dir (0,0,1) this is (1,0,0), and for
                            // (1,0,1) it is (1,0,-1).
                            Vector3 AxisV =  GetAngleV( new Vector3(1,0,Mathf.Abs(m_dir.x/m_dir.z)) , m_dir);
                            
                            // Float division by zero does not throw, so the axis is computed first
                            // and then replaced by (0,0,-1) when m_dir has no z component.
                            if(Mathf.Abs(m_dir.z)<float.Epsilon)
                            {
                                Vector3 temp = new Vector3(0,0,-1);
                                AxisV = temp.normalized;
                            }
                            
                            if (qresult.y > 0)
                            {

                                // Pushes the actor param 1 units further to the side it is already
                                // on. For example, an actor at (2,0,5) with axis (1,0,0) and param
                                // 1 equal to 3 goes to (5,0,5).
                                skillpara.Targetloc = actor.transform.position + AxisV.normalized * (seffectdata.GetParam(1));
                            }
                            else
                            {
                                skillpara.Targetloc = actor.transform.position - AxisV.normalized * (seffectdata.GetParam(1));
                            }                           
                        }
                        else
                        {
                            skillpara.Targetloc = Context.transform.position;
                        }             
                        skillpara.loc = Context.transform.position;
                        skillpara.listTarget.Add(actor);
                        if (m_param != null)
                        {
                            // The source type and instance ID are copied from the summoning skill
                            // when AI parameters exist, tying these effects to that cast.
                            skillpara.SkillSourceType = m_param.skillParam.SkillSourceType;
                            skillpara.SkillIntanceID = m_param.skillParam.SkillIntanceID;
                        }
                        if (TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(id, skillpara))
                        {
                            m_listbumpCharactors.Add(actor);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Maps v into the quadrant of vp by flipping the signs of x and z, so the result (x,z)
        /// points along (vp.z, -vp.x), the right side of vp.
        /// </summary>
        private Vector3 GetAngleV(Vector3 v,Vector3 vp)
        {
            if(vp.x>=0&& vp.z>=0)
            {
                return new Vector3(v.x,0,-v.z);
            }
            else if(vp.x>=0 && vp.z<=0)
            {
                return new Vector3(-v.x,0,-v.z);
            }
            else if(vp.x<=0&&vp.z<=0)
            {
                return new Vector3(-v.x, 0, v.z);
            }
            else
            {
                return new Vector3(v.x, 0, v.z);
            }
        }

        protected void _CmpLua(DynamicCharactor target)
        {
            if (Context.GetContext() == null)
            {
                return;
            }

            if (!CharactorHelper.IsValid(target))
            {
                return;
            }

            string strReturn = string.Empty;

            // The last argument tells the query whether this target is the enemy captured at
            // spawn. The effect IDs come back through strReturn.
            bool bResult = AICharactorManger.GetInstance().GetOnBumpEnterAIParam(Context.staticData.LuaPath, Context.InstanceID, Context.staticData.RoleID, Context.GetContext().TeamID, (int)target.staticData.RoleType, target.TeamID, (m_starttarget != null && target.InstanceID == m_starttarget.InstanceID), out strReturn);

            // A false result or an empty string means no effect is applied and the target is not
            // recorded.
            if (!bResult)
            {
                return;
            }                                   
        
            _cmpeffectpve(target, strReturn);
        }
    }

}
