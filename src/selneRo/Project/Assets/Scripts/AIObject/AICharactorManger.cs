/*
 * Spawns, tracks and retires skill-driven AI objects through one shared singleton manager. It also
 * forwards movement, collision, halo and bump events to the Lua state loaded from the AI_Common
 * package. Creation enters through OnServerNotifyCreateActor or a CreateAddActor overload, which
 * resolves static data and a spawn position. The main overload then filters by team and target,
 * picks a skin- and quality-specific model path, takes a pooled GameObject, wraps it in a
 * type-specific AICharactor and registers it. Before registration the new object gets the next
 * instance id and its caster context, and role-based mutual and per-caster count rules may reset
 * an existing object. The scratch list m_AiList and the argument array are shared between these
 * steps, and Update drops finished objects before the base update runs.
 */
using UnityEngine;
using selneRo.AIObject;
using xGameData.Skill;
using static xGameData.Skill.SkillModelDefine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using xGameEngine.Charactor;
using xGameData.FX;
using xGameEngine.MemCache;
using xGameUtility;
using selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject;
using xGameEngine.MemCache.GameObjectCachePool;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using xGameEngine.FX;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager.AIObject;
using xGameUtility.UniluaManager;
using xGameUtility.Unilua;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using AICharactorData = xGameData.Charactor.ConcreteCharactor.AICharactor.AICharactorData;

namespace selneRo.Project.Assets.Scripts.AIObject
{
    public class AICharactorManger : CharactorManager<AICharactor>
    {
        /// <summary>
        /// Single-slot argument array handed to OnAddToSecne; its one element is overwritten with
        /// the current AIAddToSceneParam on every creation.
        /// </summary>
        private object[] m_AIAddToSceneParams = new object[1];
        private static AICharactorManger _instance = new AICharactorManger();
        /// <summary>
        /// Random source for the spawn offsets in _randompos and _randomposinrect.
        /// </summary>
        private System.Random __ra;
        /// <summary>
        /// Last assigned AI instance id; it is incremented before each assignment, so the first
        /// object after construction or Dispose gets 1.
        /// </summary>
        private int m_instID;
        /// <summary>
        /// Running count of SkillAIObject creations; _CreateCharactor divides it by
        /// GroupMemberCount to get a group index, and Dispose does not reset it.
        /// </summary>
        private int teamid = 0;
        /// <summary>
        /// Scratch list refilled by the filter methods for the mutual and counter checks.
        /// </summary>
        private List<AICharactor> m_AiList;
        private System.Comparison<AICharactor> __comparison;
        private xGameLuaMgr m_aistateParam;
        /// <summary>
        /// Hold the Base/Base_Enemy and Base/Base_Team children of the most recently spawned
        /// object; only CreateAddActor reads them.
        /// </summary>
        private Transform m_enemyobj;
        private Transform m_teamobj;
        public AICharactorManger()
            : base()
        {
            // Orders AI objects by ascending RemainLifeTime, so after sorting the object closest
            // to expiry comes first.
            __comparison = (AICharactor actor1, AICharactor actor2) =>
            {
                float lifetime1 = actor1.RemainLifeTime;
                float lifetime2 = actor2.RemainLifeTime;

                return lifetime1.CompareTo(lifetime2);
            };
            __ra = new System.Random();
            m_AiList = new List<AICharactor>();
            // The Lua state is fetched once here. If it is null, every Lua callback method below
            // returns false without touching Lua, and MoveSateChange also sets audioid to -1.
            m_aistateParam = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage("AI_Common");
        }

        public static AICharactorManger GetInstance()
        {
            return _instance;
        }

        public override void Dispose()
        {
            base.Dispose();
            // Restarting the counter means instance ids begin again at 1 after disposal.
            m_instID = 0;
        }

        public xGameLuaMgr AILuaState
        {
            get
            {
                return m_aistateParam;
            }
        }

        /// <summary>
        /// Looks up the global OnMainMoveStateChange, pushes the script name, instance id, role id
        /// and move state, then reads stack slot 1 as text and parses it as an audio id. A
        /// non-numeric value leaves audioid at 0. After a logged exception audioid is -1 but the
        /// method still returns true, so false comes only from a null state.
        /// </summary>
        public bool MoveSateChange(string luaname, int intanceid, int roleid, int movestate, out int audioid)
        {
            if (AILuaState == null)
            {
                audioid = -1;
                return false;
            }
            try
            {
                AILuaState.GetGlobal("OnMainMoveStateChange");
                AILuaState.PushString(luaname);
                AILuaState.PushInteger(intanceid);
                AILuaState.PushInteger(roleid);
                AILuaState.PushInteger(movestate);
                int.TryParse(AILuaState.ToString(1), out audioid);
                AILuaState.Pop(1);
                return true;
            }
            catch (System.Exception e)
            {
                DevDebug.LogError(string.Format("调用AI {0} 碰撞回调失败 {1}", roleid, e));
            }
            audioid = -1;
            return true;
        }

        /// <summary>
        /// Same push-and-read pattern against OnMainOnCollision, adding the AI count and move
        /// distance as arguments; the string at stack slot 1 becomes iReturn. An empty script name
        /// is rejected before touching Lua, and any exception is logged and yields false with an
        /// empty string.
        /// </summary>
        public bool GetOnCollisionAIParam(string luaname, int intanceid, int roleid, int aicount, float movedis, out string iReturn)
        {
            if (AILuaState == null)
            {
                iReturn = string.Empty;
                return false;
            }
            if (luaname.Equals(string.Empty))
            {
                iReturn = string.Empty;
                return false;
            }
            try
            {
                AILuaState.GetGlobal("OnMainOnCollision");
                AILuaState.PushString(luaname);
                AILuaState.PushInteger(intanceid);
                AILuaState.PushInteger(roleid);
                AILuaState.PushInteger(aicount);
                AILuaState.PushNumber(movedis);
                iReturn = AILuaState.ToString(1);
                AILuaState.Pop(1);
                return true;
            }
            catch (System.Exception e)
            {
                DevDebug.LogError(string.Format("调用AI {0} 碰撞回调失败 {1}", roleid, e));
            }
            iReturn = string.Empty;
            return false;
        }

        /// <summary>
        /// Calls OnMainOnHaloEnter with the caster's team, the target's role type and team, and the
        /// distance as a Lua number; results and failures follow the same rules as
        /// GetOnCollisionAIParam. The teamid parameter shadows the field of the same name inside
        /// this method.
        /// </summary>
        public bool GetOnHaloEnterAIParam(string luaname, int intanceid, int roleid, int teamid, int roletype, int targetteamid, float Distance, out string iReturn)
        {
            if (AILuaState == null)
            {
                iReturn = string.Empty;
                return false;
            }
            try
            {
                AILuaState.GetGlobal("OnMainOnHaloEnter");
                AILuaState.PushString(luaname);
                AILuaState.PushInteger(intanceid);
                AILuaState.PushInteger(roleid);
                AILuaState.PushInteger(teamid);
                AILuaState.PushInteger(roletype);
                AILuaState.PushInteger(targetteamid);
                AILuaState.PushNumber(Distance);
                iReturn = AILuaState.ToString(1);
                AILuaState.Pop(1);
                return true;
            }
            catch (System.Exception e)
            {
                DevDebug.LogError(string.Format("调用AI {0} 碰撞回调失败 {1}", roleid, e));
            }
            iReturn = string.Empty;
            return false;
        }

        /// <summary>
        /// Calls OnMainOnBumpEnter, pushing istargeter as a Lua boolean after the target's role
        /// type and team. Returns the slot-1 string, or false with an empty string on a null state
        /// or exception.
        /// </summary>
        public bool GetOnBumpEnterAIParam(string luaname, int intanceid, int roleid, int teamid, int targetroletype, int targetteamid,bool istargeter, out string iReturn)
        {
            if (AILuaState == null)
            {
                iReturn = string.Empty;
                return false;
            }
            try
            {
                AILuaState.GetGlobal("OnMainOnBumpEnter");
                AILuaState.PushString(luaname);
                AILuaState.PushInteger(intanceid);
                AILuaState.PushInteger(roleid);
                AILuaState.PushInteger(teamid);
                AILuaState.PushInteger(targetroletype);
                AILuaState.PushInteger(targetteamid);
                AILuaState.PushBoolean(istargeter);
                iReturn = AILuaState.ToString(1);
                AILuaState.Pop(1);
                return true;
            }
            catch (System.Exception e)
            {
                DevDebug.LogError(string.Format("调用AI {0} 碰撞回调失败 {1}", roleid, e));
            }
            iReturn = string.Empty;
            return false;
        }

        /// <summary>
        /// Handles a server create notice idempotently. If an object with this instance id already
        /// exists, it is kept and true is returned, unless it belongs to a different caster; that
        /// case is logged and rejected. Only unknown ids lead to a new object.
        /// </summary>
        public bool OnServerNotifyCreateActor(int iDataID, int iInstanceID, DynamicCharactor context, AIAddToSceneParam param)
        {
            AICharactor activeCharactor = FindCharactor(iInstanceID);
            if (null != activeCharactor)
            {
                if (null != activeCharactor.GetContext() && activeCharactor.GetContext().InstanceID != context.InstanceID)
                {
                    DevDebug.LogError(string.Format("AI {0} Invalid master ID {1}", iInstanceID, context.InstanceID));
                    return false;
                }

                return true;
            }

            return CreateAddActor(iDataID, context, param);
        }

        /// <summary>
        /// Resolves the spawn point from the caster's trace point named by the data's ObjectDummy.
        /// An invalid caster or unknown data id returns false before anything is spawned.
        /// </summary>
        public bool CreateAddActor(int iDataID, DynamicCharactor context, AIAddToSceneParam param)
        {
            if (CharactorHelper.IsValid(context) == false)
            {
                return false;
            }

            AICharactorData data = AICharactorDataMgr.GetInstance().GetCharactorData(iDataID);
            if (null == data)
            {
                DevDebug.LogError(string.Format("Fail to find {0} data", iDataID));
                return false;
            }
            
            Vector3 pos = context.findTracePoint(data.ObjectDummy );
            
            return CreateAddActor(data, context, param, pos);

        }

        /// <summary>
        /// Variant for callers that already know the spawn position; unlike the overload above, it
        /// does not validate the caster.
        /// </summary>
        public bool CreateAddActor(int iDataID, DynamicCharactor context, AIAddToSceneParam param, Vector3 pos)
        {
            AICharactorData data = AICharactorDataMgr.GetInstance().GetCharactorData(iDataID);
            if (null == data)
            {
                DevDebug.LogError(string.Format("Fail to find {0} data", iDataID));
                return false;
            }
            
            return CreateAddActor(data, context, param, pos);
        }


        /// <summary>
        /// Main creation path, and its order matters. Team and target filters run first, so
        /// rejected objects never take a pooled GameObject. The context is set before the mutual
        /// and counter checks because both read the new object's caster instance id.
        /// </summary>
        public bool CreateAddActor(AICharactorData data, DynamicCharactor context, AIAddToSceneParam param, Vector3 pos)
        {
            if (!CheskShowTeamType(data.ShowEffectType, context))
            {
                return false;
            }
            if (!CheckCanAddCharactor(param, data))
            {
                return false;
            }
            string path = data.Model;
            // Non-common models follow the caster's skin; the result is then mapped to the variant
            // for the current quality setting.
            if (!data.IsCommon && null != context)
            {
                path = TSingleton<SkinEffectResManager>.GetInstance().GetSkinEffectPath(path, context.SkinID);
            }

            path = TSingleton<LodResManager>.GetInstance().GetLodPath(path, TSingleton<QualityManager>.GetInstance().QualitySetter);

            AICharactor create = null;
            GameObject obj = null;
            GameObjectCachPool gameObjectPool = null;
            // Every branch except the default takes a pooled object at a branch-specific position.
            // The caller's pos is used only by OnCaster and FrontOfTarget, and the default leaves
            // obj null, so false is returned.
            switch (data.BrithModel)
            {
                case AICharactorData.WhereBrithModel.OnCaster:
                    obj = GameObjectCacheMgr.GetInstance().GetPoolAIObject(path, pos, out gameObjectPool) as GameObject;   
                    break;
                //出生在技能位置
                case AICharactorData.WhereBrithModel.OnSkilltranform:
                    HeroSkillModel heroSkill = context.GetSkillModelBySkillID(param.skillParam.SkillID);
                    Vector3 ori = context.Skilltransform.position;
                    // Skills that fire in a direction spawn at the skill's target location instead
                    // of the skill transform.
                    if (heroSkill != null && heroSkill.Model.OprationType == ESkillOperationType.FireOnDirection)
                    {
                        ori = param.skillParam.Targetloc;
                    }
                    obj = GameObjectCacheMgr.GetInstance().GetPoolAIObject(
                        path,
                        ori, out gameObjectPool) as GameObject;  
                    break;
                //出生在目标位置
                case AICharactorData.WhereBrithModel.OnTarget:
                    
                    // Falls back to the skill's target location when the caster has no valid
                    // current enemy.
                    if (!CharactorHelper.IsValid(context.CurrentEnemy))
                    {
                        obj = GameObjectCacheMgr.GetInstance().GetPoolAIObject(path, param.skillParam.Targetloc, out gameObjectPool) as GameObject;  
                    }
                    else
                    {
                        obj = GameObjectCacheMgr.GetInstance().GetPoolAIObject(path, context.CurrentEnemy.transform.position, out gameObjectPool) as GameObject;
                    }
                    break;

                case AICharactorData.WhereBrithModel.FrontOfTarget:
                    // The direction is the skill transform's yaw turned into a flat forward
                    // vector, except for CONTROLLEDRAGFLOWER casters, which use their own forward.
                    // Example: pos (10,0,10) with dir (0,0,1) spawns at (10,0,2), 8 units against
                    // dir.
                    Vector3 dir = context.transform.forward;
                    if (context.AIType != xGameData.Charactor.CharactorDataDefine.EACTORAITYPE.CONTROLLEDRAGFLOWER)
                    {
                        dir = Quaternion.AngleAxis(context.Skilltransform.rotation.eulerAngles.y, Vector3.up) * new Vector3(0, 0, 1);
                    }
                    obj = GameObjectCacheMgr.GetInstance().GetPoolAIObject(path,pos - 8 * dir.normalized, out gameObjectPool) as GameObject;
                    break;
                case AICharactorData.WhereBrithModel.OnContextWithAngle:
                    obj = GameObjectCacheMgr.GetInstance().GetPoolAIObject(path, param.skillParam.Targetloc, out gameObjectPool) as GameObject;
                    break;

                //出生在施法者身上随机范围内,且不在技能位置进行范围约束
                case AICharactorData.WhereBrithModel.OnContextRondomPostion:
                    // Random offset around the caster; SkillSourceType is used to look up the
                    // skill whose range bounds the offset.
                    obj = GameObjectCacheMgr.GetInstance().GetPoolAIObject(path, _GetRondomPostion(context, context.transform.position, param.skillParam.SkillSourceType, data.BrithModel), out gameObjectPool) as GameObject;
                    break;
                case AICharactorData.WhereBrithModel.OnSkilltranRondomPostion:
                    obj = GameObjectCacheMgr.GetInstance().GetPoolAIObject(path, _GetRondomPostion(context, context.Skilltransform.position, param.skillParam.SkillSourceType, data.BrithModel), out gameObjectPool) as GameObject;
                    break;
                case AICharactorData.WhereBrithModel.OnTargetRondomPostion:
                    // Uses a plain null check on the current enemy, not CharactorHelper.IsValid as
                    // the OnTarget branch does.
                    Vector3 targetloc = context.CurrentEnemy != null ? context.CurrentEnemy.transform.position : param.skillParam.Targetloc;
                    obj = GameObjectCacheMgr.GetInstance().GetPoolAIObject(path, _GetRondomPostion(context, targetloc, param.skillParam.SkillSourceType, data.BrithModel), out gameObjectPool) as GameObject;
                    break;
                case AICharactorData.WhereBrithModel.OnTargetSkillPostion:
                    // Randomizes around the skill parameter's loc rather than its Targetloc.
                    obj = GameObjectCacheMgr.GetInstance().GetPoolAIObject(path, _GetRondomPostion(context, param.skillParam.loc, param.skillParam.SkillSourceType, data.BrithModel), out gameObjectPool) as GameObject;
                    break;
                default:
                    break;
            }

            if (obj != null)
            {
                // Marker children are optional, and visibility is toggled only when both exist.
                // Objects of the player's team show the team marker; all others show the enemy
                // marker.
                m_teamobj = obj.transform.Find("Base/Base_Team");
                m_enemyobj = obj.transform.Find("Base/Base_Enemy");
                if (context.TeamID == TSingleton<FXController>.GetInstance().PlayerTeamID)
                {
                    if (m_teamobj != null && m_enemyobj != null)
                    {
                        m_teamobj.gameObject.SetActive(true);
                        m_enemyobj.gameObject.SetActive(false); 
                    }
                }
                else
                {
                    if (m_teamobj != null && m_enemyobj != null)
                    {
                        m_teamobj.gameObject.SetActive(false);
                        m_enemyobj.gameObject.SetActive(true); 
                    }
                }
                create = _CreateCharactor(data, obj, param, gameObjectPool);
            }

            if (null != create)
            {
                // The id is consumed even if a later check disposes the object, so ids can skip
                // values.
                m_instID++;
                create.InstanceID = m_instID;
                // In PVP the object also records the effect instance id from the skill parameters,
                // when those are present.
                if (TSingleton<DataManager.Combat.CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP && param != null && param.skillParam != null)
                {
                    create.AIIntanceID = param.skillParam.EffectIntanceID;
                }
                create.SetContext(context);
                // If a matching object already exists, the first match is reset and the new object
                // is disposed instead of added.
                if (!CheckCanMutuAddCharactor(data.RoleID, create))
                {
                    create.Dispose(true);
                    return false;
                }
                // The boolean result is not checked. When the per-caster limit is hit, the object
                // with the least remaining life is reset and the new one is still added.
                CheckCanCounterAddCharactor(data.RoleID, create);
                bool ret = false;
                m_AIAddToSceneParams[0] = param;
                // Registration happens only after the object accepts being added to the scene;
                // otherwise it is disposed and false is returned.
                if(create.OnAddToSecne(m_AIAddToSceneParams))
                {
                    ret = AddCharactor(create);
                }
                else
                {
                    create.Dispose(true);
                }
                return ret;
            }

            return false;

        }

        /// <summary>
        /// 根据实例ID查找实例
        /// </summary>
        public AICharactor FindAIByMaster(int masterid, int intanceid)
        {
            // Returns null when no object has this id, when it has no caster context, or when the
            // caster's id differs from masterid.
            AICharactor actor = FindCharactor(intanceid);

            // This compares the found object's caster instance id against masterid.
            if (null != actor && null != actor.GetContext() && actor.GetContext().InstanceID == masterid )
            {
                return actor;
            }

            return null;
        }

        /// <summary>
        /// Refills tempList with every managed object that _CanMutuAddCharactorImp matches against
        /// the new object find. The list is cleared first, so results never accumulate across
        /// calls.
        /// </summary>
        public void getActorByFilter_CanMutuAddCharactor(int roleid,AICharactor find, List<AICharactor> tempList)
        {
            tempList.Clear();
            for (int i = 0; (i < m_listCharactors.Count); i++)
            {
                AICharactor actorObj = m_listCharactors[i];
                bool bFilterSuccess = _CanMutuAddCharactorImp(roleid,find,actorObj);
                if (bFilterSuccess)
                {
                    tempList.Add(actorObj);
                }
            }
        }
        /// <summary>
        /// EMAT_SAMETIME matches objects of the same role cast by the same caster, and
        /// EMAT_DIFFTIME matches the same role from any caster; other types never match. The type
        /// is read from the new object, not from the one being compared.
        /// </summary>
        private bool _CanMutuAddCharactorImp(int roleid, AICharactor find, AICharactor charactor)
        {
            if (find.staticData.MutuAItype == AICharactorData.MutuallyAIType.EMAT_SAMETIME)
            {
                // Requires find to have a context; CreateAddActor sets it before calling.
                if (charactor.staticData.RoleID == roleid && null != charactor.GetContext() && charactor.GetContext().InstanceID == find.GetContext().InstanceID)
                {
                    return true;
                }
            }
            else if (find.staticData.MutuAItype == AICharactorData.MutuallyAIType.EMAT_DIFFTIME)
            {
                if (charactor.staticData.RoleID == roleid)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Returns true only when no existing object matches. On the first match that object is
        /// reset and false is returned, leaving the rest untouched. A null find returns false.
        /// </summary>
        public bool CheckCanMutuAddCharactor(int roleid, AICharactor find)
        {
            if (null == find)
            {
                return false;
            }

            getActorByFilter_CanMutuAddCharactor(roleid,find,m_AiList);
            for (int i = 0; (i < m_AiList.Count); i++)
            {
                AICharactor actor = m_AiList[i];
                if (null != actor)
                {
                    actor.Reset();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gates creation by caster: EPT_ENMY requires the level's enemy team, EPT_TEAM the player
        /// team, and EPT_HERO the main hero; any other type passes.
        /// </summary>
        public bool CheskShowTeamType(AICharactorData.ShowEffectTeamType type, DynamicCharactor actor)
        {
            if (type == AICharactorData.ShowEffectTeamType.EPT_ENMY)
            {
                return actor.TeamID == TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID;
            }
            else if (type == AICharactorData.ShowEffectTeamType.EPT_TEAM)
            {
                return actor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID;
            }
            else if (type == AICharactorData.ShowEffectTeamType.EPT_HERO)
            {
                return actor.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID();
            }
            return true;
        }
        /// <summary>
        /// Blocks absorb-effect objects whose first skill target is the raiser itself. Every other
        /// object class passes, as does an empty target list.
        /// </summary>
        public bool CheckCanAddCharactor(AIAddToSceneParam param, AICharactorData find)
        {
            if (find.ObjectClass == AICharactorData.AiobjectType.EOT_ABSORBEFFECT)
            {
                if (param.skillParam.listTarget.Count > 0 && param.skillParam.raiser == param.skillParam.listTarget[0])
                {
                    return false;
                }
            }
            return true;    
        }

        /// <summary>
        /// Enforces SameSceneMaxCounter per role and caster, where zero or negative means no limit.
        /// Example: with a limit of 2 and two existing objects of this role from the same caster,
        /// the count 2 &gt;= 2, so the one with the least remaining life is reset and false is
        /// returned.
        /// </summary>
        public bool CheckCanCounterAddCharactor(int roleid, AICharactor find)
        {
            if (null == find)
            {
                return false;
            }
            if (find.staticData.SameSceneMaxCounter <= 0)
            {
                return true;
            }
            if (null != find.GetContext())
            {
                // Without a caster context the list is not refilled and keeps whatever the
                // previous filter left.
                getActorByFilter_SameInstanceID(roleid, find.GetContext().InstanceID, m_AiList);
            }
            if (m_AiList.Count >= find.staticData.SameSceneMaxCounter)
            {
                AICharactor actor = FindFristAI(m_AiList);
                if (null != actor)
                {
                    // The shared scratch list is cleared on both exits so its entries are not held
                    // until the next filter.
                    m_AiList.Clear();
                    actor.Reset();
                    return false;
                }
            }
            m_AiList.Clear();
            return true;
        }



        /// <summary>
        /// Collects objects whose role equals roleid and whose caster has instance id InstanceID;
        /// objects without a context never match.
        /// </summary>
        public void getActorByFilter_SameInstanceID(int roleid, int InstanceID, List<AICharactor> tempList)
        {
            tempList.Clear();
            for (int i = 0; (i < m_listCharactors.Count); i++)
            {
                AICharactor actorObj = m_listCharactors[i];
                bool bFilterSuccess = actorObj.staticData.RoleID == roleid && null != actorObj.GetContext() && actorObj.GetContext().InstanceID == InstanceID;
                if (bFilterSuccess)
                {
                    tempList.Add(actorObj);
                }
            }
        }


        /// <summary>
        /// 查找剩余时间
        /// </summary>
        public AICharactor FindFristAI(List<AICharactor> list)
        {
            // Sorts the given list in place by ascending RemainLifeTime and returns the first
            // entry, the one nearest expiry, or null when the list is empty.
            list.Sort(__comparison);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }


        public override void Update(float fTime, float fElapseTime)
        {
            // Objects in the EAIOS_FINISHED state are removed before the base update runs.
            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                if (m_listCharactors[i].State == EAIObjectState.EAIOS_FINISHED)
                {
                    RemoveCharactor(m_listCharactors[i]);
                }
            }
            base.Update(fTime, fElapseTime);
        }


        /// <summary>
        /// Returns pos unchanged, including its height, when the caster has no skill model for
        /// skillid. Otherwise it offsets pos randomly within the skill's RangeParam1.
        /// </summary>
        private Vector3 _GetRondomPostion(DynamicCharactor actor, Vector3 pos, int skillid, AICharactorData.WhereBrithModel type)
        {
            HeroSkillModel skill = actor.GetSkillModelBySkillID(skillid);
            if (null == skill)
            {
                return pos;
            }

            return _randompos(pos, skill.Model.RangeParam1);
        }

        /// <summary>
        /// Picks a distance of 1 to 99 percent of value (Random.Next excludes its upper bound) and
        /// a whole-degree angle from 0 to 359. It then offsets x and z on a circle and flattens y
        /// to 0. Example: value 4 with draws 50 and 90 gives length 2 and an offset of about (0, 0,
        /// 2).
        /// </summary>
        private Vector3 _randompos(Vector3 pos, float value)
        {

            float length = __ra.Next(1, 100) / 100.0f * value;
            float angle = __ra.Next(0, 360) * Mathf.PI / 180;
            pos.x += length * Mathf.Cos(angle);
            pos.z += length * Mathf.Sin(angle);
            pos.y = 0;
            return pos;
        }

        /// <summary>
        /// Computes the same circular offset as _randompos, not a rectangular one.
        /// </summary>
        private Vector3 _randomposinrect(Vector3 pos, float value)
        {
            float length = __ra.Next(1, 100) / 100.0f * value;
            float angle = __ra.Next(0, 360) * Mathf.PI / 180;
            pos.x += length * Mathf.Cos(angle);
            pos.z += length * Mathf.Sin(angle);
            pos.y = 0;
            return pos;
        }

        /// <summary>
        /// Maps the data's ObjectClass to a concrete AI object; only the trace type receives the
        /// GameObject cache pool, and the others get null. An unlisted class returns null, which
        /// makes CreateAddActor return false.
        /// </summary>
        private AICharactor _CreateCharactor(AICharactorData data, GameObject gameObject, AIAddToSceneParam param, GameObjectCachPool gameObjectPool)
        {
            AICharactor create = null;
            if (data.ObjectClass == AICharactorData.AiobjectType.EOT_TRACE)
            {
                create = TraceAICharactorPool.AutoCreate(data, gameObject, gameObjectPool);
            }
            else if (data.ObjectClass == AICharactorData.AiobjectType.EOT_DAMAGEREFLECT_)
            {
                create = DamageTransmitAICharactorPool.AutoCreate(data, gameObject, null);
            }
            else if (data.ObjectClass == AICharactorData.AiobjectType.EOT_DAMAGEREFLECT_LUACALLBACK)
            {
                create = DamageLUATransmitAICharactorPool.AutoCreate(data, gameObject, null);
            }
            else if (data.ObjectClass == AICharactorData.AiobjectType.EOT_ABSORBEFFECT)
            {
                create = AbsorbAICharactorPool.AutoCreate(data, gameObject, null);
            }
            else if (data.ObjectClass == AICharactorData.AiobjectType.EOT_RANDOMPOSITION)
            {
                create = RandomPositionAICharactorPool.AutoCreate(data, gameObject, null);
            }
            else if (data.ObjectClass == AICharactorData.AiobjectType.EOT_HOOK)
            {
                create = HookAICharactorPool.AutoCreate(data, gameObject, null);            
            }
            else if(data.ObjectClass == AICharactorData.AiobjectType.EOT_SKILLOBJECT)
            {
                // Skill objects are constructed directly and given a group index of teamid /
                // GroupMemberCount. With a group size of 3, creations 0–2 get 0 and 3–5 get 1. A
                // GroupMemberCount of 0 throws DivideByZeroException.
                create = new SkillAIObject(data, gameObject, teamid / param.GroupMemberCount);
                teamid++;
            }
            else if(data.ObjectClass == AICharactorData.AiobjectType.EOT_MEDUSA)
            {
                create = TimMushroomAICharactorPool.AutoCreate(data, gameObject, null);
            }
            else if (data.ObjectClass == AICharactorData.AiobjectType.EOT_FIRE)
            {
                create = FireManAICharactorPool.AutoCreate(data, gameObject, null);
            }
            else if (data.ObjectClass == AICharactorData.AiobjectType.EOT_CONTROL)
            {
                create = selneRo.AIObject.ConcreteAIObject.ControllerAICharactorPool.AutoCreate(data, gameObject, null);
            }
            return create;
        }

    }
}
