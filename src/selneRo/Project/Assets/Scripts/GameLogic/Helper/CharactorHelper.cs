/*
 * Spawns characters into the level and answers per-character combat questions. Each counted spawn
 * entry point pre-increments a shared instance counter and forwards to a private _AddRole,
 * _ChangeroleModel or _AddSummonRole. Those helpers look up static data by role id and resolve
 * spawn objects through LevelInfoManager. They then build the actor with one shared
 * CharactorCreator inside try/catch, register it with DynamicCharactorMgr and only then position
 * it. Server-notify spawns take the instance id from the caller instead of the counter. The combat
 * checks read character state flags through shared static scratch fields, and each method resets a
 * field before reading it.
 */
#region using

using System;
using UnityEngine;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using selneRo.Project.Assets.Scripts.DataManager.Actor;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.RemoteScript.DataMgr;
using xGameData;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor;
using xGameData.SkillEffect;
using xGameUtility;
using xGameUtility.Helper;
using xGameUtility.Unilua;
using xGameUtility.UniluaManager;
using selneRo.Project.Assets.Scripts.AIObject;
using ConcreteDynamicCharactorData = xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData;
using ConcreteDynamicCharactorCombatData = xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorCombatData;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.Helper
{
	public static class CharactorHelper
	{
        #region member variable
		/// <summary>
		/// Source of client-assigned instance ids. Every counted entry point pre-increments it, so
		/// the first id after RestActorCreator is 1. Server-notify spawns and the ChangeroleModel
		/// overload that takes an explicit id leave it untouched.
		/// </summary>
		private static int m_iInstanceID = 0;
        /// <summary>
        /// The single creator used by every private spawn helper in this class.
        /// </summary>
        private static CharactorCreator dynamicCharactorCreator = new CharactorCreator();
        /// <summary>
        /// Scratch value for GetCharactorAttackRange; it is overwritten at the start of each call,
        /// so it carries no meaning between calls.
        /// </summary>
        private static float m_sfTempValue = 0;
        /// <summary>
        /// Scratch flag shared by the state checks (miss, attack, be-attacked, rotation). Each
        /// check assigns it before reading, so no value survives from an earlier call.
        /// </summary>
        private static bool m_sbTempValue = false;
        /// <summary>
        /// Scratch vector holding the flattened direction in RotateToPosistion.
        /// </summary>
        private static Vector3 m_svTmpeValue = Vector3.zero;
        /// <summary>
        /// Lua state loaded on the first GetHeroAI call and cached. If loading fails it stays null,
        /// so the next call tries again.
        /// </summary>
        private static xGameLuaMgr m_luaState = null;
        /// <summary>
        /// Package name passed to UniluaManager when loading the script.
        /// </summary>
        private static string LUA_FILE_PATH = "GetHeroAI";
        /// <summary>
        /// Name of the Lua global fetched by GetHeroAI.
        /// </summary>
        private static string Lua_Fun_GetHeroAI = "GetHeroAI";
        #endregion
        #region Helper For Common
        //生成ActorName
        public static string AssemblyActorName(int iInstID, int iTeamID)
        {
            // Example: instance 12 on team 2 gives "actor_12_2", which GetInstatnceIDFromActorName
            // parses back to 12.
            return string.Format("actor_{0}_{1}",iInstID,iTeamID);
        }
        #endregion

		#region 角色添加
        //前端主动添加
        public static DynamicCharactor AddRole(int roleID, int RespawnPoint, int spawnPoint, int teamID,int way = 0)
        {
            // Pre-incrementing before the call keeps each counter-issued id distinct since the
            // last reset, including when creation later fails and the id is never used.
            m_iInstanceID++;
            return _AddRole(roleID, RespawnPoint, spawnPoint, teamID, m_iInstanceID, way);
        }

        /// <summary>
        /// Creates a replacement model at an explicit position. The spawn point only supplies the
        /// rotation, and iSourceID becomes the new actor's owner.
        /// </summary>
        public static DynamicCharactor ChangeroleModel(int roleID, Vector3 pawnPos , int spawnPoint, int teamID, int iSourceID)
        {
            m_iInstanceID++; 
            return _ChangeroleModel(roleID, pawnPos, spawnPoint, teamID, m_iInstanceID, iSourceID);
        }

        /// <summary>
        /// Same as above but uses the caller's instance id and does not advance the counter.
        /// </summary>
        public static DynamicCharactor ChangeroleModel(int roleID, Vector3 pawnPos, int spawnPoint, int teamID, int iSourceID,int InatanceID)
        {
            return _ChangeroleModel(roleID, pawnPos, spawnPoint, teamID, InatanceID, iSourceID);
        }

        //服务器通知添加(PVP)
        public static DynamicCharactor AddRole(int roleID, int RespawnPoint, int spawnPoint, int destPoint, int teamID,int way)
        {
            m_iInstanceID++;
            return _AddRole(roleID, RespawnPoint, spawnPoint, destPoint, teamID, m_iInstanceID, way);
        }

        //服务器通知添加(PVE)
        public static DynamicCharactor AddRole(int roleID, int RespawnPoint, int spawnPoint, int destPoint, int teamID, string strAI)
        {
            m_iInstanceID++;
            return _AddRole(roleID, RespawnPoint, spawnPoint, destPoint, teamID, m_iInstanceID, strAI,0);
        }
        //服务器通知添加(PVE)
        public static DynamicCharactor AddRole(int roleID, int RespawnPoint, int spawnPoint, int destPoint, int teamID, string strAI,float attrRat)
        {
            m_iInstanceID++;
            return _AddRole(roleID, RespawnPoint, spawnPoint, destPoint, teamID, m_iInstanceID, strAI,attrRat);
        }

        /// <summary>
        /// Summons a character: it is created at RespawnPostion and then moved to SpawnPostion. The
        /// params are handed to the creator as given.
        /// </summary>
        public static DynamicCharactor AddSummonRole(int roleID, Vector3 RespawnPostion, Vector3 SpawnPostion, int teamID, params object[] paramters)
        {
            m_iInstanceID++;
            return _AddSummonRole(roleID, RespawnPostion, SpawnPostion, teamID, m_iInstanceID, paramters);
        }

        /// <summary>
        /// Spawns a server-announced beast under the server's instance id. Static data is checked
        /// here so a bad role id logs and returns null before any master lookup. When the master is
        /// not found, MasterID is set to the beast's own instance id and the SkillParam raiser is
        /// null.
        /// </summary>
        public static DynamicCharactor OnServerNotifySpawnBeastRole(int iInstanceID, int roleID, Vector3 RespawnPostion, Vector3 SpawnPostion, int teamID,int masterid)
        {
            ConcreteDynamicCharactorData staticdata = DynamicCharactorDataMgr.GetInstance().GetData(roleID);
            if (null == staticdata)
            {
                DevDebug.LogError(string.Format("fail to find static data {0}", roleID));
                return null;
            }
            DynamicCharactor master = DynamicCharactorMgr.GetInstance().FindCharactor(masterid);
            if (null == master)
            {
                masterid = iInstanceID;
            }
            // The SkillParam is passed as the only element of the creator's parameter array.
            SkillParam param = SkillParam.AutoCreate();
            param.raiser = master;
            DynamicCharactor dynamiccharactor = _AddSummonRole(roleID, RespawnPostion, SpawnPostion, teamID, iInstanceID, new object[]{param});
            if(null != dynamiccharactor)
            { 
                // The born type and both positions are written after creation and overwrite
                // whatever the creator set.
                dynamiccharactor.BornType = (int)CharactorBornType.eServerNotifyBeast;
                dynamiccharactor.RespawnPostion = RespawnPostion;
                dynamiccharactor.SpawnPostion = SpawnPostion;
                dynamiccharactor.MasterID = masterid;
            }
            return dynamiccharactor;
        }
        //服务器通知添加(PVP)
        public static DynamicCharactor OnServerNotifySpawnRole(int iInstanceID, int roleID, int RespawnPoint, int spawnPoint, int teamID, int iDepotRoleID)
        {
            ConcreteDynamicCharactorData staticdata = DynamicCharactorDataMgr.GetInstance().GetData(roleID);
            if (null == staticdata)
            {
                DevDebug.LogError(string.Format("fail to find static data {0}",roleID));
                return null;
            }
            // The grass monster role returns null without logging, unlike a failed creation.
            if (roleID == (int)ECharDataID.eCharMonsterGrass)//仙尊草不创建角色
            {
                return null;
            }

            // For a player-team hero whose depot id matches the local character's combat hero, and
            // only outside observer mode, the remote active hero id becomes this instance id.
            if (staticdata.RoleType == EACTORROLETYPE.HERO && teamID == LevelInfoManager.GetInstance().PlayerTeamID)
            {
                CombatCharInfo tmpcombat = CombatDataRemoteManager.GetInstance().GetCombatChar((int)UserData.GetInstance().charId);
                if (tmpcombat != null && tmpcombat.combatHero != null && tmpcombat.combatHero.hero_instance_id == iDepotRoleID && !LevelInfoManager.GetInstance().m_bObserverMode)
                {
                    RemoteDataMgr.GetInstance().ActiveHeroInstanceId = iInstanceID;
                }
            }

            if (staticdata.RoleType == EACTORROLETYPE.HERO)
            {
                // Links the depot entry to the server instance id for heroes of any team.
                CombatCharInfo tmpcombatinfo = CombatDataRemoteManager.GetInstance().GetCombatCharByDepot(iDepotRoleID);
                if (tmpcombatinfo != null)
                {
                    tmpcombatinfo.InstanceId = iInstanceID;
                }
            }
            // eServerNotify is passed as the creator's `way` argument.
            DynamicCharactor actor = _AddRole(roleID, RespawnPoint, spawnPoint, teamID, iInstanceID, (int)CharactorBornType.eServerNotify);
            if (actor != null && actor.staticData.RoleType == EACTORROLETYPE.HERO)
            {
                // Heroes on a team that is neither the player nor the enemy team id are added to
                // neither partner list.
                if (LevelInfoManager.GetInstance().PlayerTeamID == teamID)
                {
                    LevelInfoManager.GetInstance().AddMyPartnerInstance(actor.InstanceID);
                }
                else if (LevelInfoManager.GetInstance().EnmyTeamID == teamID)
                {
                    LevelInfoManager.GetInstance().AddEnemyPartnerInstance(actor.InstanceID);
                }
            }

            if (actor != null && actor.staticData.RoleType == EACTORROLETYPE.HERO)
            {
                CombatCharInfo tmpcombatinfo = CombatDataRemoteManager.GetInstance().GetCombatChar((int)UserData.GetInstance().charId);
                // On the player team only the hero matching the local combat hero becomes active
                // and gets camera focus. On any other team each spawned hero becomes the team's
                // active hero, so the last one spawned wins.
                if (actor.TeamID == LevelInfoManager.GetInstance().PlayerTeamID)
                {
                    if (tmpcombatinfo != null && tmpcombatinfo.combatHero != null && tmpcombatinfo.combatHero.hero_instance_id == iDepotRoleID)
                    {
                        LevelInfoManager.GetInstance().SetTeamActiveHeroID(actor.TeamID, actor.InstanceID);
                        LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_FOCUS_ACTOR, actor, null);
                    }
                }
                else
                {
                    LevelInfoManager.GetInstance().SetTeamActiveHeroID(actor.TeamID, actor.InstanceID);
                }
            }

            // The earlier hero branches each test actor for null themselves, so this check only
            // decides the log and the null return.
            if (actor == null)
            {
                DevDebug.LogError(string.Format("fail to spawn actor {0} {1} ",roleID,teamID));
                return null;
            }

            if (null != actor)
            {
                // Stores the born type and both spawn point ids on the new actor.
                actor.BornType = (int)CharactorBornType.eServerNotify;
                actor.SpawnPoint = spawnPoint;
                actor.ReSpawnPoint = RespawnPoint;
            }

            return actor;
        }
        #endregion

        #region misc

        /// <summary>
        /// Swaps PLAYER_SELF and PLAYER_ENEMY; any other team id yields PLAYER_SELF.
        /// </summary>
        public static int GetEnmeyTeamID(int iSelfTeamID)
        {
            if(iSelfTeamID == (int)ETeamID.PLAYER_SELF)
            {
                return (int)ETeamID.PLAYER_ENEMY;
            }
            else if(iSelfTeamID ==(int)ETeamID.PLAYER_ENEMY)
            {
                return (int)ETeamID.PLAYER_SELF;
            }
            return (int)ETeamID.PLAYER_SELF;
        }

        /// <summary>
        /// Inverse of AssemblyActorName: "actor_12_2" gives 12. Fewer than three underscore parts,
        /// or a non-integer second part, gives 0. A null name throws on Split.
        /// </summary>
        public static int GetInstatnceIDFromActorName(string strName)
        {
            int iInstanceID = 0;
            string[] tmpArray = strName.Split('_');
            if (tmpArray.Length >= 3)
            {
                int.TryParse(tmpArray[1], out iInstanceID);
            }
            return iInstanceID;
        }

        /// <summary>
        /// Null gives false; heroes and monsters count as non-static, and every other role type
        /// counts as static.
        /// </summary>
        public static bool IsStaticCharactor(DynamicCharactor charactor)
        {
            if (null == charactor)
            {
                return false;
            }
            if (charactor.staticData.RoleType == EACTORROLETYPE.HERO || charactor.staticData.RoleType == EACTORROLETYPE.MONSTER)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// With IsDynamic set, the target itself is returned when it passes the position check.
        /// Otherwise the method steps from the target toward the source in 0.1 increments and
        /// returns the first position that passes. Example: MaxMoveDist 0.35 tests offsets of about
        /// 0.1, 0.2 and 0.3, then returns sourcePos. A MaxMoveDist of 0.1 or less tests nothing. If
        /// the target equals the source, the direction is zero, so every candidate is the target.
        /// </summary>
        public static Vector3 CanWalkDest(Vector3 targetPos, Vector3 sourcePos, float MaxMoveDist, bool IsDynamic)
        {
            if (IsDynamic && Pathfinder.Instance.CheckPositionWithOutDy(targetPos))
            {
                return targetPos;
            }
            Vector3 direction = (sourcePos - targetPos).normalized;
            float distance = 0.1f;
            Vector3 dstPos = targetPos + direction * distance;
            while (distance < MaxMoveDist)
            {
                if (Pathfinder.Instance.CheckPositionWithOutDy(dstPos))
                {
                    return dstPos;
                }
                distance += 0.1f;
                dstPos = targetPos + direction * distance;
            }
            return sourcePos;
        }

        /// <summary>
        /// Returns true when the hit should be treated as a miss. With dataid 0 only the miss state
        /// decides, and the miss event is raised on every miss. With an effect id the effect must
        /// be found, and one marked CanMiss false cancels the miss.
        /// </summary>
        public static bool CheckAndNotifyMiss(DynamicCharactor actor,bool bNotify,int dataid)
        {
            m_sbTempValue = false;

            if (dataid == 0)
            {
                if (actor.GetState((uint)ECharacterState.CHARACTERSTATE_MISS, out m_sbTempValue) && true == m_sbTempValue)
                {
                    //这里可以报一个MISS事件
                    LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_MISS, actor, null);
                    return true;
                }
                return false;
            }

            SkillEffectData _SkillEffectData;
            // Short-circuit order: the miss state is read only after the effect lookup succeeds,
            // so an unknown effect id always returns false.
            if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(dataid, out _SkillEffectData) && actor.GetState((uint)ECharacterState.CHARACTERSTATE_MISS, out m_sbTempValue) && true == m_sbTempValue)
            {
                if (null != _SkillEffectData && _SkillEffectData.CanMiss == false)
                {
                    return false;
                }

                if (bNotify)
                {
                    //这里可以报一个MISS事件
                    LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_MISS, actor, null);
                }
                
                return true;
            }
            return false;
        }


        /// <summary>
        /// The next counted spawn after this gets instance id 1, so ids issued before the reset can
        /// be issued again.
        /// </summary>
        public static void RestActorCreator()
        {
            m_iInstanceID = 0;
        }

        /// <summary>
        /// Uses the configured client attribute modify rate.
        /// </summary>
        public static float GetCharactorAttackRange(DynamicCharactor actor)
        {
            return GetCharactorAttackRange(actor, TSingleton<GameConfigMgr>.GetInstance().ClientAttributeModifyRate);
        }

        /// <summary>
        /// A null actor yields 1000. Otherwise the range is the static AttackRange, scaled by
        /// modifyRate for monsters only, plus the eAttackRange dynamic prop read in thousandths.
        /// Example: range 2, monster, rate 1.1, prop 500 gives 2.2 + 0.5 = 2.7.
        /// </summary>
        public static float GetCharactorAttackRange(DynamicCharactor actor,float modifyRate)
        {
            if (null == actor)
            {
                return 1000f;
            }

            m_sfTempValue = actor.staticData.AttackRange;

            //远程角色只有发起攻击才修正攻击距离成本地端(以容忍协议丢失)
            if (actor.staticData.RoleType == EACTORROLETYPE.MONSTER)
            {
             
                m_sfTempValue = m_sfTempValue * modifyRate;
            }

            int modifyvalue = 0;
            if (actor.DynamicData.GetValue((int) EDynamicProp.eAttackRange, out modifyvalue))
            {
                float tempfloatvalue = modifyvalue/1000f;

                m_sfTempValue = m_sfTempValue + tempfloatvalue; 
            }

            return m_sfTempValue;
        }

        /// <summary>
        /// Extension form used inside this class's call chain, with the configured modify rate.
        /// </summary>
        public static bool ActorCanAttack(this DynamicCharactor actor)
        {
            return ActorCanAttack(actor, TSingleton<GameConfigMgr>.GetInstance().ClientAttributeModifyRate);
        }

        /// <summary>
        /// Checks run in order and the first failure returns false. The actor must be alive and
        /// have a live, enemy-team current enemy whose object is active. In PVE the enemy's
        /// VisibleMask must be zero. Both state flags, the flat range and the abnormal state must
        /// allow the attack. Only the inactive-enemy check has a side effect.
        /// </summary>
        public static bool ActorCanAttack(DynamicCharactor actor,float modifyRate)
        {
            if (null == actor)
            {
                return false;
            }
            if (!actor.Alive.Value)
            {
                return false;
            }
            if (null == actor.CurrentEnemy)
            {
                return false;
            }

            if (!actor.CurrentEnemy.Alive.Value)
            {
                return false;
            }
            if(actor.CurrentEnemy.TeamID == actor.TeamID)
            {
                return false;
            }
            // Both transforms are needed for the distance test further down.
            if(null == actor.transform || null == actor.CurrentEnemy.transform)
            {
                return false;
            }
            if (null == actor.CurrentEnemy.gameObject || false == actor.CurrentEnemy.gameObject.activeSelf)
            {
                // Clearing the enemy makes later calls stop at the null-enemy check.
                actor.ChangeCurrentEnemy(null);
                return false;
            }
            //PVE中如果不匹配任何teamid，则不能被攻击
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                // Any non-zero mask makes the enemy unattackable in PVE.
                if (actor.CurrentEnemy.VisibleMask != 0)
                {
                    return false;
                }
            }

            m_sbTempValue = false;
            // A missing CANATTACK state fails the check, and a stored true value also fails it, so
            // only a stored false lets the attack through.
            if (false == actor.GetState((uint)ECharacterState.CHARACTERSTATE_CANATTACK,out m_sbTempValue))
            {
                return false;
            }

            if (true == m_sbTempValue)
            {
                return false;
            }
            // Unlike CANATTACK, the ALIVE state must exist and be true.
            m_sbTempValue = true;
            if (false == actor.GetState((uint)ECharacterState.CHARACTERSTATE_ALIVE, out m_sbTempValue))
            {
                return false;
            }
            if (false == m_sbTempValue)
            {
                return false;
            }
            
            // Distance is measured without height, with both collider radii taken into account,
            // against the range computed with the same modifyRate.
            if(!xGameObjectUtility.DistanceInScopeWithOutHigh(actor.transform.position,actor.colliderRaidus,actor.CurrentEnemy.transform.position, actor.CurrentEnemy.colliderRaidus, actor.GetCharactorAttackRange(modifyRate)))
            {
                return false;
            }

            //远程非目标不可攻击
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE && actor.staticData.RoleType == EACTORROLETYPE.MONSTER && !Pathfinder.Instance.CheckPositionWalkable(actor.transform.position))
            {
                // A PVE monster standing where the pathfinder reports no walkable position cannot
                // attack.
                return false;
            }

            // Dizzy, sprint, hit-down and hit-back abnormals each block attacking.
            if(TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(actor.InstanceID,AbnormalActionDefine.AbnormalType.ABL_DIZZY) || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(actor.InstanceID,AbnormalActionDefine.AbnormalType.ABL_SPRINT) 
                || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(actor.InstanceID,AbnormalActionDefine.AbnormalType.ABL_HITDOWN) || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(actor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_HITBACK))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The target must be alive. A missing CANBEATTACK or BEDAMAGE state does not block, but a
        /// stored false blocks. A miss blocks and may raise the miss event per CheckAndNotifyMiss.
        /// Id is the skill effect id, where 0 means none. The actor is dereferenced without a null
        /// check.
        /// </summary>
        public static bool ActorCanBeAttack(DynamicCharactor actor,bool bNotifyMiss,int Id = 0)
        {
            m_sbTempValue = actor.Alive.Value;
            if (false == m_sbTempValue)
            {
                return false;
            }

            m_sbTempValue = false;
            if (actor.GetState((uint)ECharacterState.CHARACTERSTATE_CANBEATTACK, out m_sbTempValue))
            {
                if (false == m_sbTempValue)
                {
                    return false;
                }
            }
            // The miss check runs before BEDAMAGE, so a miss can be reported even when BEDAMAGE
            // would have blocked anyway.
            m_sbTempValue = CheckAndNotifyMiss(actor, bNotifyMiss,Id);
            if (m_sbTempValue)
            {
                return false;
            }

            m_sbTempValue = false;
            if (actor.GetState((uint)ECharacterState.CHARACTERSTATE_BEDAMAGE, out m_sbTempValue))
            {
                if(false == m_sbTempValue)
                {
                    return false;
                }
            }
           
            return true;
        }

        /// <summary>
        /// Turns the character toward a point on the horizontal plane. Null, moving, stunned-type
        /// abnormals, a zero flattened direction, or a missing or false CANROTATION state all skip
        /// the turn.
        /// </summary>
        public static void RotateToPosistion(DynamicCharactor charactor, Vector3 targetPos)
        {
            if (null == charactor)
            {
                return;
            }


            m_sbTempValue = false;
            if (charactor.GetState((uint)ECharacterState.CHARACTERSTATE_MOVING,out m_sbTempValue))
            {
                if (m_sbTempValue)
                {
                    return;
                }
            }

            if (TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(charactor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_DIZZY) || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(charactor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_SPRINT)
           || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(charactor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_HITDOWN) || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(charactor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_HITBACK))
            {
                return;
            }


            m_svTmpeValue = targetPos - charactor.transform.position;
            // Zeroing y keeps the rotation upright; a target straight above or below then flattens
            // to zero and is skipped.
            m_svTmpeValue.y = 0;
            if (m_svTmpeValue == Vector3.zero)
            {
                return;
            }
            bool bState = false;
            if (charactor.GetState((uint)ECharacterState.CHARACTERSTATE_CANROTATION, out bState))
            {
                if (true == bState)
                {
                    float distance = Vector3.Dot(charactor.transform.forward, m_svTmpeValue);
                    bool bNeedRotate = false;
                    // A negative dot product means the target is behind, so the character always
                    // turns.
                    if (distance < 0)
                    {
                        bNeedRotate = true;
                    }
                    else if (Vector3.Cross(charactor.transform.forward, m_svTmpeValue).sqrMagnitude > 0.01f)
                    {
                        bNeedRotate = true;
                    }
                    if (bNeedRotate)
                    {
                        charactor.RotateMove(Quaternion.LookRotation(m_svTmpeValue));
                    }
                }
            }
        }

        /// <summary>
        /// Asks the Lua script for an AI name from the four hero ids, game mode, PVE mode and rank.
        /// A load failure or any exception returns an empty string.
        /// </summary>
        public static string GetHeroAI(int playerTeamHero1_ID, int playerTeamHero2_ID, int enemyTeamHero1_ID, int enemyTeamHero2_ID, int gameMode, int PVEMode,int charRank)
        {
            if (null == m_luaState)
            {
                m_luaState = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage(LUA_FILE_PATH);
                if (null == m_luaState)
                {
                    DevDebug.LogError(string.Format("加载Lua脚本{0}失败，未找到脚本", LUA_FILE_PATH));
                    return string.Empty;
                }
            }
            string  aiName = string.Empty; 
            try
            {
                // The global named by Lua_Fun_GetHeroAI is pushed, followed by the seven integer
                // arguments in parameter order. Then the string at stack index 1 is read and seven
                // values are popped.
                m_luaState.GetGlobal(Lua_Fun_GetHeroAI);
                m_luaState.PushInteger(playerTeamHero1_ID);
                m_luaState.PushInteger(playerTeamHero2_ID);
                m_luaState.PushInteger(enemyTeamHero1_ID);
                m_luaState.PushInteger(enemyTeamHero2_ID);
                m_luaState.PushInteger(gameMode);
                m_luaState.PushInteger(PVEMode);
                m_luaState.PushInteger(charRank);
                aiName = m_luaState.ToString(1);
                m_luaState.Pop(7);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("回调脚本函数 {0}  失败 {1}", Lua_Fun_GetHeroAI,e));
                return string.Empty;
            }
            return aiName;
        }
        #endregion

		#region Actor Creator Build Left
		/// <summary>
		/// Groups the actor, role, team, spawn, respawn and depot role ids for one actor creation.
		/// </summary>
		public class CharactorCreateInfo 
		{
			public int mActorId;
			public int mRoleId;
			public int mTeamId;
			public int mSpawnId;
            public int mRespawnID;
            public int mDepotRoleID; 
		}
		#endregion 

        #region private method
        /// <summary>
        /// Creates the actor at RespawnPostion with zero rotation, registers it, then moves it to
        /// SpawnPostion. If an owner is found by the actor's OwnerID, the actor takes the owner's
        /// rotation and is recorded as the owner's child. Otherwise it gets identity rotation.
        /// Creator exceptions are logged and treated as a null result.
        /// </summary>
        private static DynamicCharactor _AddSummonRole(int roleID, Vector3 RespawnPostion, Vector3 SpawnPostion, int teamID, int iInstanceID, object[] paramters)
        {
            ConcreteDynamicCharactorData staticdata = DynamicCharactorDataMgr.GetInstance().GetData(roleID);
            if (null == staticdata)
            {
                DevDebug.LogError(string.Format("fail to find static data {0}", roleID));
                return null;
            }
            DynamicCharactor actor = null;
            //------------------------------------------------
            try
            {
                actor = dynamicCharactorCreator.CreateDynamicCharactor(roleID, iInstanceID, teamID, RespawnPostion, Vector3.zero, paramters);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("创建角色{0}失败{1}", roleID, e));
            }
            //------------------------------------------------
            if (actor == null)
            {
                DevDebug.LogError("create charactor failed roleid =  " + roleID);
                return null;
            }

            DynamicCharactorMgr.GetInstance().AddCharactor(actor);
            DynamicCharactor owner = DynamicCharactorMgr.GetInstance().FindCharactor(actor.OwnerID);
            actor.transform.position = SpawnPostion;
            if (null != owner)
            {
                actor.RotateMove(owner.transform.rotation);
                owner.AddChildID(iInstanceID);
            }
            else
            {
                actor.RotateMove(Quaternion.identity);
            }

            return actor;
        }

        /// <summary>
        /// Creates the actor at pawnPos, taking only rotation from the spawn point object.
        /// iSourceID is both the creator parameter and the new OwnerID. Rotation is frozen on the
        /// rigidbody, and the actor is registered but not added to any team list.
        /// </summary>
        private static DynamicCharactor _ChangeroleModel(int roleID, Vector3 pawnPos, int spawnPoint, int teamID,  int iInstanceID,  int iSourceID)
        {
            ConcreteDynamicCharactorData staticdata = DynamicCharactorDataMgr.GetInstance().GetData(roleID);
            if (null == staticdata)
            {
                DevDebug.LogError(string.Format("fail to find static data {0}", roleID));
                return null;
            }

            GameObject targetPoint = null;
            if (!LevelInfoManager.GetInstance().GetSpawnObject(spawnPoint, out targetPoint))
            {
                DevDebug.LogError("Get dest point falied " + spawnPoint);
                return null;
            }
            //------------------------------------------------
            DynamicCharactor actor = null;
            try
            {
                actor = dynamicCharactorCreator.CreateDynamicCharactor(roleID, iInstanceID, teamID, pawnPos, targetPoint.transform.rotation.eulerAngles, new object[]{ iSourceID });
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("创建角色{0}失败{1}", roleID, e));
            }
            //------------------------------------------------
            if (actor == null)
            {
                DevDebug.LogError("create charactor failed ");
                return null;
            }
            actor.OwnerID = iSourceID;
            DynamicCharactorMgr.GetInstance().AddCharactor(actor);
            
            actor.SetConstraint(RigidbodyConstraints.FreezeRotation);
            return actor;
        }

        /// <summary>
        /// Loads skill and skill effect data for hero roles before the creator runs. It then
        /// creates the actor at the spawn object's position and rotation and registers it.
        /// Afterwards it moves the actor to the level's spawn position for that point, falling back
        /// to the object's position.
        /// </summary>
        private static DynamicCharactor _AddRole(int roleID, int RespawnPoint, int spawnPoint, int teamID , int iInstanceID, int way)
        {
            ConcreteDynamicCharactorData staticdata = DynamicCharactorDataMgr.GetInstance().GetData(roleID);
            if (null == staticdata)
            {
                DevDebug.LogError(string.Format("fail to find static data {0}",roleID));
                return null;
            }
            if (staticdata.RoleType == EACTORROLETYPE.HERO)
            {
                TSingleton<SkillDataManager>.GetInstance().LoadSkillData(roleID);
                TSingleton<SkillEffectDataManager>.GetInstance().LoadSkillEffectData(roleID);
            }
            int spoint = spawnPoint;
            GameObject targetPoint = null;
            if (!LevelInfoManager.GetInstance().GetSpawnObject(spoint, out targetPoint))
            {
                DevDebug.LogError("Get dest point falied " + spoint);
                return null;
            }
            //------------------------------------------------
            DynamicCharactor actor = null;
            try
            {
                actor = dynamicCharactorCreator.CreateDynamicCharactor(roleID, iInstanceID, teamID, targetPoint.transform.position, targetPoint.transform.rotation.eulerAngles, null, way);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("创建角色{0}失败{1}",roleID,e));
            }
            //------------------------------------------------
            if (actor == null)
            {
                DevDebug.LogError("create charactor failed ");
                return null;
            }
            // SpawnPointID is set before registration with DynamicCharactorMgr.
            actor.SpawnPointID = spawnPoint;
            DynamicCharactorMgr.GetInstance().AddCharactor(actor);
            
            Vector3 dest;
            if (!LevelInfoManager.GetInstance().GetSpawnPos(spoint, out dest))
            {
                dest = targetPoint.transform.position;
            }
            if (actor.staticData.RoleType != EACTORROLETYPE.HERO)
            {
                // Heroes keep free rigidbody rotation; every other role type is frozen.
                actor.SetConstraint(RigidbodyConstraints.FreezeRotation);
            }
            
            actor.transform.position = dest;
            if (actor.staticData.RoleType == EACTORROLETYPE.BASE_CAMP)
            {
                TeamStatics teamstatistic = null;
                if (LevelInfoManager.GetInstance().GetTeamStatics(actor.TeamID, out teamstatistic))
                {
                    // Base camps record the spawn object position as the team's camp location.
                    teamstatistic.m_campLoc = targetPoint.transform.position;
                }
            }
            //静态模型需要重新设置lightmapindex
            if (actor.staticData.RoleType == EACTORROLETYPE.TOWER
                || actor.staticData.RoleType == EACTORROLETYPE.BOX
                || actor.staticData.RoleType == EACTORROLETYPE.MYSTERY)
            {
                // Both the lightmap setting on the spawn object and a skinned renderer on the
                // actor are needed; if either is missing, nothing is copied.
                MeshLightmapSetting lightmapsetting = targetPoint.GetComponent<MeshLightmapSetting>();
                SkinnedMeshRenderer _skinnedMeshRenderer = actor.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
                if (lightmapsetting != null && _skinnedMeshRenderer != null)
                {
                    _skinnedMeshRenderer.lightmapIndex = lightmapsetting.lightmapIndex;
                    _skinnedMeshRenderer.lightmapTilingOffset = lightmapsetting.lightmapTilingOffset;
                }
            }
            return actor;
        }

        /// <summary>
        /// Picks level combat data the same way SetCharactorLevelModel does, returning 0 when none
        /// is found. Then it scales the HP gain by the missing-HP fraction. Example: current 600 of
        /// base max 1000 (fraction 0.6), new max 1500 and this level's HPLimit 1200 give 0.4 × 300
        /// = 120.
        /// </summary>
        private static int GetAddHpValue(DynamicCharactor actor, int iLevel,int curmaxvalue)
        {
            CombatCharInfo charInfo = CombatDataRemoteManager.GetInstance().GetComBatCharByHero(actor.TeamID, actor.staticData.RoleID);
            ConcreteDynamicCharactorCombatData combatdata = null;
            // Without a combat hero entry, only the table keyed by the hero's level weapon id is
            // used. With one, the weapon-specific lookup is tried first and that table is the
            // fallback.
            if (charInfo == null || charInfo.combatHero == null)
            {
                if (!TSingleton<ActorLevelDataManager>.GetInstance().GetData(WeaponHelper.GetHeroLevelWeaponID(actor.staticData.RoleID), iLevel, ref combatdata))
                {
                    return 0;
                }
            }
            else
            {
                if (!TSingleton<ActorLevelDataManager>.GetInstance().GetDataByWeaponID(actor, iLevel, ref combatdata))
                {
                    if (!TSingleton<ActorLevelDataManager>.GetInstance().GetData(WeaponHelper.GetHeroLevelWeaponID(actor.staticData.RoleID), iLevel, ref combatdata))
                    {
                        return 0;
                    }
                }
            }

            int tmpcurhpvalue = 0;
            actor.DynamicData.GetValue((int)EDynamicProp.eCurHp, out tmpcurhpvalue);
            int tmpmaxhpvalue = 0;
            actor.DynamicData.GetValue((int)EDynamicProp.eBaseHpMax, out tmpmaxhpvalue);

            float addhp = (float)tmpcurhpvalue / (float)tmpmaxhpvalue;
            return (int)((1 - addhp) * (curmaxvalue - combatdata.HPLimit));
        }

        /// <summary>
        /// Forwards to the AI-name overload with an empty AI name and zero attribute rate.
        /// </summary>
        private static DynamicCharactor _AddRole(int roleID, int RespawnPoint, int spawnPoint, int destPoint, int teamID, int iInstanceID,int way)
        {
            return _AddRole(roleID, RespawnPoint, spawnPoint, destPoint, teamID, iInstanceID, string.Empty, 0);
        }

        /// <summary>
        /// Needs a spawn object for RespawnPoint, where the actor is created with that object's
        /// rotation. destPoint is optional: without a spawn object the default targetPos
        /// (-1000,0,0) is passed unchanged. The actor is then placed at spawnPoint's spawn
        /// position, falling back to the respawn object. No rotation freezing or lightmap copy
        /// happens here.
        /// </summary>
        private static DynamicCharactor _AddRole(int roleID, int RespawnPoint, int spawnPoint, int destPoint, int teamID, int iInstanceID,string strAIName,float attrRat)
        {
            ConcreteDynamicCharactorData staticdata = DynamicCharactorDataMgr.GetInstance().GetData(roleID);
            if (null == staticdata)
            {
                DevDebug.LogError(string.Format("fail to find static data {0}", roleID));
                return null;
            }
            if (staticdata.RoleType == EACTORROLETYPE.HERO)
            {
                TSingleton<SkillDataManager>.GetInstance().LoadSkillData(roleID);
                TSingleton<SkillEffectDataManager>.GetInstance().LoadSkillEffectData(roleID);
            }

            GameObject pointRespawn = null;
            if (!LevelInfoManager.GetInstance().GetSpawnObject(RespawnPoint, out pointRespawn))
            {
                DevDebug.LogError("Get dest point falied " + spawnPoint);
                return null;
            }
            // Default target handed to the creator when destPoint resolves to no spawn object.
            Vector3 targetPos = new Vector3(-1000,0,0);
            GameObject localPointDest = null;
            if (LevelInfoManager.GetInstance().GetSpawnObject(destPoint, out localPointDest))
            {
                targetPos = localPointDest.transform.position;
            }
            
            DynamicCharactor actor = null;
            try
            {
                actor = dynamicCharactorCreator.CreateDynamicCharactor(roleID, iInstanceID, teamID, pointRespawn.transform.position, pointRespawn.transform.rotation.eulerAngles, targetPos, null, strAIName, attrRat);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("创建角色{0}失败{1}",roleID,e));
            }
            if (actor == null)
            {
                DevDebug.LogError("create charactor failed ");
                return null;
            }
            // The spawn point id, not the respawn point id, is what gets stored on the actor.
            actor.SpawnPointID = spawnPoint;
            DynamicCharactorMgr.GetInstance().AddCharactor(actor);
            Vector3 dest;
            if (!LevelInfoManager.GetInstance().GetSpawnPos(spawnPoint, out dest))
            {
                dest = pointRespawn.transform.position;
            } 
            actor.transform.position = dest;
            if (actor.staticData.RoleType == EACTORROLETYPE.BASE_CAMP)
            {
                TeamStatics teamstatistic = null;
                if (LevelInfoManager.GetInstance().GetTeamStatics(actor.TeamID, out teamstatistic))
                {
                    teamstatistic.m_campLoc = pointRespawn.transform.position;
                }
            }
            return actor;
        }

        /// <summary>
        /// Wraps a SkillParam (actor as raiser, spawn point as location) in a pooled summon
        /// parameter and asks AICharactorManger to create the AI object at that point. It returns
        /// false when the spawn point is unknown, and otherwise returns whatever the manager
        /// returned.
        /// </summary>
        public static bool AddAIObject(int aiObjId, int spawnPoint, DynamicCharactor actor)
        {
            GameObject targetPoint = null;
            if (!LevelInfoManager.GetInstance().GetSpawnObject(spawnPoint, out targetPoint))
            {
                DevDebug.LogError("Get dest point falied " + spawnPoint);
                return false;
            }
            SkillParam param = SkillParam.AutoCreate();
            param.raiser = actor;
            param.loc = targetPoint.transform.position;
            
            SummonInstAIAddToSceneParam p = TRefPoolClass<SummonInstAIAddToSceneParam>.AutoCreate();
            p.skillParam = param;

            bool bRet = AICharactorManger.GetInstance().CreateAddActor(aiObjId, actor, p, targetPoint.transform.position);
            // The pooled wrapper is released as soon as CreateAddActor returns, whatever the
            // result.
            p.ReleaseRef();
            return bRet;
        }

        /// <summary>
        /// True only when the actor, its transform and its static data are all non-null.
        /// </summary>
        public static bool IsValid(DynamicCharactor actor)
        {
            if (null != actor && null != actor.transform && null != actor.staticData)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same check for an AI character.
        /// </summary>
        public static bool IsValid(AICharactor actor)
        {
            if (null != actor && null != actor.transform && null != actor.staticData)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies combat data for iLevel, optionally resetting scale. Actors that are not their
        /// own owner stop there and return false. Otherwise the method computes the HP gain from
        /// the previous level's data, resets dynamic data and adds the gain to current HP. The
        /// result comes from ResetActorDataByCombatData.
        /// </summary>
        public static bool SetCharactorLevelModel(DynamicCharactor actor, int iLevel,bool bResetCurrent)
        {
            CombatCharInfo charInfo = CombatDataRemoteManager.GetInstance().GetComBatCharByHero(actor.TeamID, actor.staticData.RoleID);
            ConcreteDynamicCharactorCombatData newcombatdata = null;
            if (charInfo == null || charInfo.combatHero == null)
            {
                if (!TSingleton<ActorLevelDataManager>.GetInstance().GetData(WeaponHelper.GetHeroLevelWeaponID(actor.staticData.RoleID), iLevel, ref newcombatdata))
                {
                    return false;
                }
            }
            else
            {
                if (!TSingleton<ActorLevelDataManager>.GetInstance().GetDataByWeaponID(actor, iLevel, ref newcombatdata))
                {
                    if (!TSingleton<ActorLevelDataManager>.GetInstance().GetData(WeaponHelper.GetHeroLevelWeaponID(actor.staticData.RoleID), iLevel, ref newcombatdata))
                    {
                        return false;
                    }
                }
            }
            // The new combat data is assigned before the owner check, so summoned actors still
            // receive it and the scale change.
            actor.CombateData = newcombatdata;

            if (bResetCurrent)
            {
                float _fDefaultScale = actor.CombateData.Scale;
                actor.transform.localScale = new Vector3(_fDefaultScale, _fDefaultScale, _fDefaultScale);
            }

            if (actor.OwnerID != actor.InstanceID)
            {
                return false;
            }

            // iLevel - 1 makes GetAddHpValue subtract the previous level's HPLimit. It reads
            // current HP and base max HP, so it runs before ResetActorDataByCombatData touches the
            // dynamic data.
            int AddHp = GetAddHpValue(actor, iLevel - 1, newcombatdata.HPLimit);

            bool ret = DynamicCharactorDataHelper.ResetActorDataByCombatData(actor.CombateData, actor.DynamicData, bResetCurrent, actor.staticData.RoleType);
            // The gain is added on top of whatever current HP the reset left.
            actor.DynamicData.ModifyCurrentValue((int) EDynamicProp.eCurHp, icurvalue => { return icurvalue + AddHp; });
            return ret;
        }

        #endregion
    }
}
