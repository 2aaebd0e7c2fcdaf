/*
 * Keeps one shared registry of dynamic characters and runs them each frame. Update first drains
 * the pending-removal list through UpdateRemove. It then gives full updates by priority up to a
 * per-frame cap, and the characters it defers get skip updates instead. The filter methods scan
 * m_listCharactors in order and refill a list the caller owns. Save and Load write and read the
 * roster in three passes: instance ids, then spawn headers, then each character's own data. This
 * way every character exists before any of them restores links to others. GetAddRoleID asks a Lua
 * state for a replacement role id and falls back to the given id.
 */
using System;
using System.IO;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameEngine.Charactor;
using xGameUtility;
using selneRo.GameLogic.Others.SceneMgr;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameUtility.Helper;
using selneRo.GameLogic.ConcreteCharactor.CharactorFactory.ConcreteCreator;
using xGameUtility.UniluaManager;
using xGameUtility.Unilua;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;


namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor
{
    /// <summary>
    /// Singleton manager on top of CharactorManager; the base supplies m_listCharactors,
    /// m_dicCharactors, m_removeCharactor and the add and remove callback slots used here.
    /// </summary>
    public class DynamicCharactorMgr : CharactorManager<DynamicCharactor>
    {
        /// <summary>
        /// Fetched once in the constructor; when it is null, GetAddRoleID logs an error and returns
        /// the base id unchanged.
        /// </summary>
        protected xGameLuaMgr m_luaState;

        /// <summary>
        /// Per-frame cap on full updates that counts characters still alive afterwards; characters
        /// with priority 1 or more are updated even past it.
        /// </summary>
        public int m_iMaxUpdate = 24;
        /// <summary>
        /// Holds characters whose full update was deferred this frame; being a stack, the ones
        /// pushed last (later in m_listCharactors) get spare update slots first.
        /// </summary>
        public Stack<DynamicCharactor> m_stackQuestRun = new Stack<DynamicCharactor>();

        //-------Recycle Charactor---------
        private List<DynamicCharactor> m_listCharactorPool = new List<DynamicCharactor>();

        public DynamicCharactorMgr()
        {
            // These delegates run when characters are added and when UpdateRemove flushes removed
            // ones.
            m_CallBackAddActor = _AddActorCallBack;
            m_CallBackRemoveActor = _RmoveActorCallBack;
            m_luaState = UniluaManager.GetInstance().GetStateFromPackage(GlobalDefine.COMMON_LUA_ADDROLE_SC);
        }

        /// <summary>
        /// Created eagerly when the type initializes, so the constructor and its Lua lookup run
        /// once for the whole program.
        /// </summary>
        private static DynamicCharactorMgr _instance=new DynamicCharactorMgr();
        public static DynamicCharactorMgr GetInstance()
        {
            return _instance;
        }

        //外部禁止使用Dispose()  
        public override void Dispose()
        {
            
            // Pooled characters are disposed with the true flag and the pool emptied before the
            // base class disposes the live roster.
            for (int i = 0; i < m_listCharactorPool.Count; i++)
            {
                m_listCharactorPool[i].Dispose(true);
            }
            m_listCharactorPool.Clear();
            
            base.Dispose();
        }

        public void RecycleCharactor(DynamicCharactor charactor)
        {
            // A null argument is ignored; anything else is passed to RemoveCharactor.
            if (null == charactor)
            {
                return;
            }

            RemoveCharactor(charactor);
        }

        /// <summary>
        /// Linear scan returning the first pooled character with the given RoleID, or null; it
        /// leaves the pool untouched, so PopRecycleCharactor is the call that takes one out.
        /// </summary>
        public DynamicCharactor FindRecycleCharactor(int RoleID)
        {
            for (int i = 0; i < m_listCharactorPool.Count; i++)
            {
                if (m_listCharactorPool[i].staticData.RoleID==RoleID)
                {
                    return m_listCharactorPool[i];
                }
            }
            return null;
        }

        public DynamicCharactor PopRecycleCharactor(int RoleID)
        {
            DynamicCharactor charactor = this.FindRecycleCharactor(RoleID);
            if (null == charactor)
            {
                return null;
            }
            // Only the removal is locked; the search above runs outside the lock.
            lock (m_listCharactorPool)
            {
                m_listCharactorPool.Remove(charactor);
            }

            return charactor;
        }

        /// <summary>
        /// Returns basicId when the Lua state is missing, when the value read back is 0, or when
        /// any exception is thrown; otherwise returns that value. Example: basicId 1001 with a read
        /// value of 0 gives 1001, and a read value of 1205 gives 1205.
        /// </summary>
        public int GetAddRoleID(EACTORROLETYPE type,int basicId, int battletime)
        {
            int selectlockId = 0;
            if (null == m_luaState)
            {
                DevDebug.LogError("The SelectAddRole Lua state is Error !! ");
                return basicId;
            }

            try
            {
                m_luaState.GetGlobal(GlobalDefine.COMMON_LUA_ADDROLE_FN);

                m_luaState.PushInteger((int)type);
                m_luaState.PushInteger(basicId);
                m_luaState.PushInteger(battletime);

                selectlockId = m_luaState.ToInteger(1);
                m_luaState.Pop(1);
                if (0  == selectlockId)
                {
                    return basicId;
                }
                else
                    return selectlockId;

            }catch(Exception ex)
            {
                DevDebug.LogError(string.Format("Fail to Select AddRole ID {0} Error", ex));
                return basicId;
            }
            
        }


        public void getAliveActorByFilter(List<DynamicCharactor> tempList)
        {
            // Every filter method clears the caller's list first, so earlier contents are lost,
            // and results keep m_listCharactors order.
            tempList.Clear();

            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                DynamicCharactor character = m_listCharactors[i];
                if (character.Alive.Value)
                {
                    tempList.Add(character);
                }
            }
         }

        /// <summary>
        /// Adds each matching character's current enemy, not the character itself. The same enemy
        /// appears once per attacker: two matching characters on other teams both targeting X put X
        /// in the list twice.
        /// </summary>
        public void getTypeActorByFilter_NotTeam(int teamId, EACTORROLETYPE RoleType, EACTORROLETYPE EnemyRoleType, List<DynamicCharactor> tempList)
        {
            tempList.Clear();

            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                DynamicCharactor character = m_listCharactors[i];
                if ((character.staticData.RoleType == RoleType) && (teamId != character.TeamID) && (null!=character.CurrentEnemy) && (character.CurrentEnemy.staticData.RoleType == EnemyRoleType))
                {
                    tempList.Add(character.CurrentEnemy);
                }
            }
        }

        /// <summary>
        /// Collects living characters outside TeamID whose current enemy has the given InstanceID.
        /// An EnemyRoleType of ACT_NONE accepts any role type.
        /// </summary>
        public void getTypeActorByFilter_LockMe(int TeamID, int InstanceID, EACTORROLETYPE EnemyRoleType, List<DynamicCharactor> tempList)
        {
            tempList.Clear();

            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                DynamicCharactor character = m_listCharactors[i];
                if (character.TeamID != TeamID)
                {
                    if ((EnemyRoleType == EACTORROLETYPE.ACT_NONE) || (character.staticData.RoleType == EnemyRoleType))
                    {
                        if ((null != character.CurrentEnemy) && (character.Alive.Value) && (character.CurrentEnemy.InstanceID == InstanceID))
                        {
                            tempList.Add(character);
                        }
                    }
                }
            }
        }

        public void getTypeActorByFilter_Team(List<DynamicCharactor> tempList, int teamId, EACTORROLETYPE RoleType)
        {
            tempList.Clear();

            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                DynamicCharactor character = m_listCharactors[i];

                // Unlike getAliveTypeActorByFilter_Team, this does not check Alive, so dead
                // characters of the role and team are included.
                bool bAdd = character.staticData.RoleType == RoleType && teamId == character.TeamID;
                if (bAdd)
                {
                    tempList.Add(character);
                }
            }
        }

        public void getAliveTypeActorByFilter_Team(int teamId, EACTORROLETYPE RoleType, List<DynamicCharactor> tempList)
        {
            tempList.Clear();

            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                DynamicCharactor character = m_listCharactors[i];

                bool bAdd = character.Alive.Value && character.staticData.RoleType == RoleType && teamId == character.TeamID;
                if (bAdd)
                {
                    tempList.Add(character);
                }
            }
        }

		public void getActorByFilter_Team(List<DynamicCharactor> tempList, int teamId, List<EACTORROLETYPE> roletypes)
		{
			tempList.Clear();
			
			for (int i = 0; i < m_listCharactors.Count; i++)
			{
				DynamicCharactor character = m_listCharactors[i];
				
				// Matches any role type in roletypes; an empty list yields no results.
				bool bAdd = teamId == character.TeamID && roletypes.Contains(character.staticData.RoleType);
				if (bAdd)
				{
					tempList.Add(character);
				}
			}
		}

        public void getAliveType2ActorByFilter_Team(int teamId, EACTORROLETYPE RoleType, EACTORROLETYPE RoleType2, List<DynamicCharactor> tempList)
        {
            tempList.Clear();

            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                DynamicCharactor character = m_listCharactors[i];

                // Accepts either of the two role types; both must still be alive and on teamId.
                bool bAdd = character.Alive.Value && (character.staticData.RoleType == RoleType || character.staticData.RoleType == RoleType2) && teamId == character.TeamID;
                if (bAdd)
                {
                    tempList.Add(character);
                }
            }
        }
        public void getAliveType2ActorByFilter_TeamAndDistance(List<DynamicCharactor> tempList, int teamId, EACTORROLETYPE RoleType, EACTORROLETYPE RoleType2, Vector3 refPoint,float dis)
        {
            tempList.Clear();

            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                DynamicCharactor character = m_listCharactors[i];

                // Distance is measured between transform centers and the bound is inclusive, so a
                // character exactly dis away is kept.
                bool bAdd = character.Alive.Value && (character.staticData.RoleType == RoleType || character.staticData.RoleType == RoleType2) && teamId == character.TeamID && Vector3.Distance(character.transform.position, refPoint) <= dis;
                if (bAdd)
                {
                    tempList.Add(character);
                }
            }
        }

        public void getAliveTypeActorByFilter_SightRange_Fast(DynamicCharactor Context, EACTORROLETYPE RoleType, List<DynamicCharactor> tempList)
        {
            tempList.Clear();

            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                DynamicCharactor character = m_listCharactors[i];

                // Whether a character is in range is left entirely to Context.inSightRange.
                bool bAdd = character.Alive.Value && character.staticData.RoleType == RoleType && Context.inSightRange(character);
                if (bAdd)
                {
                    tempList.Add(character);
                }
            }
        }

        public void UpdateRemove(float fTime, float fElapseTime)
        {
            // The remove callback runs before Dispose, so OnRemoveFromScene still sees a live
            // character. Only then is it dropped from the dictionary by InstanceID and from the
            // list. Because this edits m_listCharactors, it must not run inside a loop over that
            // list; Update calls it before its loop.
            for (int i = 0; i < m_removeCharactor.Count; i++)
            {
                DynamicCharactor actor = m_removeCharactor[i];
                if (null != m_CallBackRemoveActor)
                {
                    m_CallBackRemoveActor(actor);
                }

                actor.Dispose(true);
                m_dicCharactors.Remove(actor.InstanceID);
                m_listCharactors.Remove(actor);
            }
            m_removeCharactor.Clear();
        }

        public void UpdateWhenPause(float fTime, float fElapseTime)
        {
            // Used while paused: priorities are still recalculated and renderers keep their
            // FixedUpdate, but no character logic update runs.
            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                m_listCharactors[i].CaculatePriority(fTime, fElapseTime);
                CharactorRendererController rendererController = m_listCharactors[i].GetController<CharactorRendererController>();
                if (null != rendererController)
                {
                    rendererController.FixedUpdate(fElapseTime);
                }
            }
        }

        /// <summary>
        /// 待机状态下的暂停方法
        /// </summary>
        public void Pause(bool bPause)
        {
            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                m_listCharactors[i].Pause(bPause);
            }
        }

        public override void Update(float fTime, float fElapseTime)
        {
            // Frame counters kept on SceneMgr. s_iUpdated counts characters alive after a full
            // update; s_iUpdateTotal counts every character whose priority is not negative.
            SceneMgr.s_iUpdated = 0;
            SceneMgr.s_iUpdateTotal = 0;
            m_stackQuestRun.Clear();

            // Pending removals are flushed first so the loop below never touches a character
            // queued for removal.
            UpdateRemove(fTime, fElapseTime);

            float fPriority = 1.0f;
            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                fPriority = m_listCharactors[i].CaculatePriority(fTime, fElapseTime);
                // A negative priority skips the character entirely this frame, with no update, no
                // skip update and no count.
                if (fPriority >= 0.0f)
                {
                    // A priority of 1 or more always gets a full update, whatever the cap.
                    if (fPriority >= 1.0f)
                    {
                        m_listCharactors[i].Update(fTime, fElapseTime);
                        if (m_listCharactors[i].Alive.Value)
                        {
                            SceneMgr.s_iUpdated++;
                        }
                    }
                    else if (!m_listCharactors[i].CaculateNeedFrameSkip(fTime, fElapseTime, fPriority))//检测是否要跳帧处理
                    {
                        m_stackQuestRun.Push(m_listCharactors[i]);
                    }
                    else
                    {
                        m_listCharactors[i].UpdateSkip(fTime, fElapseTime);//跳帧
                    }

                    SceneMgr.s_iUpdateTotal++;
                }
            }


            //剩余角色需要处理
            while (SceneMgr.s_iUpdated < m_iMaxUpdate && m_stackQuestRun.Count > 0)
            {
                DynamicCharactor character = m_stackQuestRun.Pop();
                character.Update(fTime, fElapseTime);
                if (character.Alive.Value)
                {
                    SceneMgr.s_iUpdated++;
                }
            }
            

            //剩余角色跳帧
            while (m_stackQuestRun.Count > 0)
            {
                DynamicCharactor character = m_stackQuestRun.Pop();
                character.UpdateSkip(fTime, fElapseTime);
            }
        }

        //人,怪,Tank
        private static bool isAttackabelEnemy(DynamicCharactor actor, DynamicCharactor host)
        {
            // An enemy counts only if it is alive, on another team, and has a VisibleMask of 0.
            // The hero dummy and force unit role types are never attackable.
            if (!actor.Alive.Value || actor.TeamID == host.TeamID || actor.VisibleMask != 0)
            {
                return false;
            }

            if (actor.staticData.RoleType == EACTORROLETYPE.ACT_HERODUMMY || actor.staticData.RoleType == EACTORROLETYPE.ACT_FORCEUNIT)
            {
                return false;
            }

            return true;
        }

        public void getEnemyByFilter_EnemyInSightRange(List<DynamicCharactor> tempList, DynamicCharactor host)
       {
            tempList.Clear();

            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                DynamicCharactor character = m_listCharactors[i];

                if (!isAttackabelEnemy(character, host))
                {
                    continue;
                }

                // Compares center-to-center distance with the host's SightRange, inclusive,
                // ignoring collider radii.
                float dis = Vector3.Distance(host.transform.position, character.transform.position);

                if (dis > host.staticData.SightRange)
                {
                    continue;
                }

                tempList.Add(character);
            }
        }
        public void getActorByFilter_EnemyInTowerSightRange(List<DynamicCharactor> tempList, DynamicCharactor host)
        {
            tempList.Clear();
            

            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                DynamicCharactor character = m_listCharactors[i];

                if (!isAttackabelEnemy(character, host))
                {
                    continue;
                }

                // Besides being attackable, a character must report state 3025 through GetState's
                // out flag to be considered.
                bool bHaveState3025 = false;
                character.GetState(3025, out bHaveState3025);
                if (!bHaveState3025)
                {
                    continue;
                }

                // This range test uses both collider radii along with the host's attack range,
                // unlike the plain sight check above.
                if (!xGameObjectUtility.DistanceInScopeWithBound(character.transform.position, character.colliderRaidus, host.transform.position, host.colliderRaidus, host.GetCharactorAttackRange()))
                {
                    continue;
                }

                tempList.Add(character);
            }
        }

        private bool isAroundEnemy_Alive(DynamicCharactor ac, DynamicCharactor host, EACTORROLETYPE AroundRoleType, TargetTeamType AroundRoleTeam)
        {

            if (!ac.Alive.Value)
            {
                return false;
            }

            // ACT_NONE as AroundRoleType accepts every role type.
            if (AroundRoleType != EACTORROLETYPE.ACT_NONE && ac.staticData.RoleType != AroundRoleType)
            {
                return false;
            }


            // Only teams 1 and 2 take part: a TeamID above 2 is rejected for both enemy and mate,
            // and any other TargetTeamType returns false. Example: host team 1, ac team 2,
            // Team_Enemy gives true; ac team 3 gives false.
            if (AroundRoleTeam == TargetTeamType.Team_Enemy)
            {
                if (ac.TeamID == host.TeamID || ac.TeamID > 2)
                {
                    return false;
                }
            }
            else if (AroundRoleTeam == TargetTeamType.Team_Mate)
            {
                if (ac.TeamID != host.TeamID || ac.TeamID > 2)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        public void getActorByFilter_EnemyAround(List<DynamicCharactor> tempList, DynamicCharactor host, EACTORROLETYPE AroundRoleType, TargetTeamType AroundRoleTeam)
        {
            tempList.Clear();

            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                DynamicCharactor character = m_listCharactors[i];

                if (!isAroundEnemy_Alive(character, host, AroundRoleType, AroundRoleTeam))
                {
                    continue;
                }

                tempList.Add(character);
            }
        }

        public void getActorByFilter_TeamConcend(List<DynamicCharactor> tempList, int TeamID, TargetTeamType targetteam)
        {
            tempList.Clear();
            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                DynamicCharactor character = m_listCharactors[i];

                // Same team rule as isAroundEnemy_Alive (only TeamID below 3), but without an
                // alive check; any other targetteam value yields an empty list.
                if ((targetteam == TargetTeamType.Team_Enemy && character.TeamID != TeamID && character.TeamID<3) ||
                    (targetteam == TargetTeamType.Team_Mate && character.TeamID == TeamID && character.TeamID<3))
                {
                    tempList.Add(character);
                }
            }
        }

        public void getActorByFilter_HideAeraInstanceID(List<DynamicCharactor> tempList)
        {
            tempList.Clear();
            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                DynamicCharactor character = m_listCharactors[i];

                if (character.HideAeraInstanceID > 0)
                {
                    tempList.Add(character);
                }
            }
        }

        public void SetActorAllAera()
        {
            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                DynamicCharactor character = m_listCharactors[i];
                // Characters with a positive HideAeraInstanceID get grass mask 1 and all others 0.
                if (character.HideAeraInstanceID <= 0)
                {
                    character.VisibleGrassMask.Value = 0;
                }
                else
                {
                    character.VisibleGrassMask.Value = 1;
                }
            }
        }

        public void processVisible(bool bNotPVP, int showPlayerTeamID)
        {
            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                DynamicCharactor actor = m_listCharactors[i];

                // Bit 0 of VisibleMask is cleared when the match is not PVP or the actor is on the
                // shown team. Example: mask 3 becomes 2. The 0xFE mask also clears any bit above
                // bit 7, so 0x101 becomes 0.
                if ((actor.VisibleMask & 1) != 0)
                {
                    if (bNotPVP || actor.TeamID == showPlayerTeamID)
                    {
                        actor.SetActorVisible(actor.VisibleMask & 0xFE);
                    }
                }
            }
        }

        public void DisableDefParticle()
        {
            int PlayerTeamID = LevelInfoManager.GetInstance().PlayerTeamID;
            // The active hero of the player's team is excluded, so only other characters lose
            // their particles; null entries are skipped.
            int PlayerInstanceID = LevelInfoManager.GetInstance().GetTeamActiveHeroID(PlayerTeamID);
            for (int i = 0; i < this.m_listCharactors.Count; i++)
            {
                DynamicCharactor charactor = this.m_listCharactors[i];

                if (null != charactor)
                {
                    //自己的
                    if (charactor.InstanceID != PlayerInstanceID)
                    {
                        charactor.DisableDefParticle();
                    }
                }
            }
        }

        public void DisableWeaponParticle()
        {
            int PlayerTeamID = LevelInfoManager.GetInstance().PlayerTeamID;
            int PlayerInstanceID = LevelInfoManager.GetInstance().GetTeamActiveHeroID(PlayerTeamID);
            for (int i = 0; i < this.m_listCharactors.Count; i++)
            {
                DynamicCharactor charactor = this.m_listCharactors[i];

                if (null != charactor)
                {
                    //自己的
                    if (charactor.InstanceID != PlayerInstanceID)
                    {
                        // Particle systems are stripped from all three weapon slots of every
                        // character except the player's active hero.
                        HeroCreator.RemovePaticleSystem(charactor.m_Weapon1);
                        HeroCreator.RemovePaticleSystem(charactor.m_Weapon2);
                        HeroCreator.RemovePaticleSystem(charactor.m_Weapon3);
                    }
                }
            }
        }

        /// <summary>
        /// True only when both lists have the same count and hold the same references at each
        /// index; order matters, so [a, b] and [b, a] differ.
        /// </summary>
        public static bool CharListEquar(List<DynamicCharactor> src, List<DynamicCharactor> dst)
        {

            if (src.Count != dst.Count)
            {
                return false;
            }


            for (int i = 0; i < src.Count; i++)
            {
                if (dst[i] != src[i])
                {
                    return false;
                }
            }
            return true;
        }


        //保存角色数据列表数据
        public void Save(BinaryWriter bw)
        {
            //写入角色数量
            bw.Write(m_listCharactors.Count);

            //优先写出ID号---负责ID还没分配
            DynamicCharactor actor = null;
            // Layout: count, then every InstanceID, then one header per character ending in '%',
            // then each character's own Save ending in '$'. Load reads the same sequence, so any
            // change here must be mirrored there.
            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                actor = m_listCharactors[i];
                bw.Write(actor.InstanceID);
            }

            //优先写出出生类型---出生类型决定等价于角色类型
            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                actor = m_listCharactors[i];
                bw.Write(actor.BornType);
                bw.Write(actor.staticData.RoleID);
                bw.Write(actor.TeamID);

                // BornType 0 writes two integer spawn indices. Any other value writes respawn x,
                // y, z, spawn x, y, z and MasterID. Load branches the same way on the value it
                // reads back.
                if (actor.BornType == 0)
                {
                    bw.Write(actor.SpawnPoint);
                    bw.Write(actor.ReSpawnPoint);
                }
                else
                {
                    bw.Write(actor.RespawnPostion.x);
                    bw.Write(actor.RespawnPostion.y);
                    bw.Write(actor.RespawnPostion.z);
                    bw.Write(actor.SpawnPostion.x);
                    bw.Write(actor.SpawnPostion.y);
                    bw.Write(actor.SpawnPostion.z);
                    bw.Write(actor.MasterID);
                }

                // Separator that Load checks after each header; a mismatch there is only logged.
                bw.Write('%');
            }

            //-------延后操作是因为这些角色操作会建立关联关系-------
            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                actor = m_listCharactors[i];

                // Per-character data is written only after all headers, so on load every character
                // already exists when links between them are restored.
                m_listCharactors[i].Save(bw);

                bw.Write('$');

            }
        }
        /// <summary>
        /// Scratch lists kept as fields and cleared at the start of each Load.
        /// </summary>
        List<int> m_charCreator = new List<int>();
        List<DynamicCharactor> m_delchar = new List<DynamicCharactor>();

        //读取角色数据列表数据
        public Boolean Load(BinaryReader br)
        {
            // Pass one reads the ids. Live characters not in that list are removed at once,
            // existing ones are reused and missing ones are spawned. Pass two restores each
            // character's own data.
            m_charCreator.Clear();
            m_delchar.Clear();
            //获得角色数量
            int size = br.ReadInt32();

            //读取出生类型,依次创建角色
            for (int i = size; i > 0; i--)
            {
                // With a count of 0 no ids are read, and every current character is then removed
                // by the step below.
                int id = br.ReadInt32();
                m_charCreator.Add(id);
            }

            //删去不需要的
            GetActorByFilterFun((DynamicCharactor charactor) => { return !m_charCreator.Exists((int id) => { return id == charactor.InstanceID; }); }, m_delchar);
            // Each unwanted character is marked dead, handed to RemoveCharactor, and the pending
            // list is flushed at once with UpdateRemove so they are gone before the spawning
            // begins.
            foreach (var dest in m_delchar)
            {
                dest.Alive.Value = false;
                RemoveCharactor(dest);
            }
            //移除不存在的角色
            UpdateRemove(0f, 0f);

            //创建范围内的
            for (int i = 0; i < m_charCreator.Count; i++)
            {
                int roletype = br.ReadInt32();
                int roleid = br.ReadInt32();
                Int32 teamid = br.ReadInt32();
                // A character that already has this InstanceID is reused instead of spawned again.
                DynamicCharactor charactor = FindCharactor(m_charCreator[i]);

                if (roletype == 0)
                {
                    // These fields are read even when the character already exists, to keep the
                    // stream position in step with what Save wrote.
                    Int32 boderIndex = br.ReadInt32();
                    Int32 spawnPoint = br.ReadInt32();
                    if (null == charactor)
                        charactor = CharactorHelper.OnServerNotifySpawnRole(m_charCreator[i], roleid, spawnPoint, boderIndex, teamid, 0);

                }
                else
                {
                    Vector3 posRespawn;
                    posRespawn.x = br.ReadSingle();
                    posRespawn.y = br.ReadSingle();
                    posRespawn.z = br.ReadSingle();
                    Vector3 posSpawn;
                    posSpawn.x = br.ReadSingle();
                    posSpawn.y = br.ReadSingle();
                    posSpawn.z = br.ReadSingle();
                    Int32 masterId = br.ReadInt32();

                    if (null == charactor)
                        charactor = CharactorHelper.OnServerNotifySpawnBeastRole(m_charCreator[i], roleid, posRespawn, posSpawn, teamid, masterId);

                }

                // A wrong marker is only logged and loading goes on with whatever follows.
                char f = br.ReadChar();
                if (f != '%')
                {
                    DevDebug.LogError("DynamicCharactorMgr Load Failed % check");
                }

                //创建角色失败
                if (null == charactor)
                {
                    // Returning here leaves the rest of the stream unread, and characters created
                    // earlier in this loop stay in place.
                    DevDebug.LogError("DynamicCharactorMgr Load Failed dchar is null");
                    return false;
                }
            }



            //---由于有嵌套,读去角色数据要放到生成结束----
            for (int i = 0; i < m_charCreator.Count; i++)
            {
                // Each id was found or spawned in the pass above. The first character whose Load
                // fails stops the whole load with false, and a wrong '$' marker is only logged.
                DynamicCharactor actor = FindCharactor(m_charCreator[i]);
                //读去角色数据
                if (!actor.Load(br))
                {
                    return false;
                }

                char f = br.ReadChar();
                if (f != '$')
                {
                    DevDebug.LogError("DynamicCharactorMgr Load Failed $ check");
                }
            }

            return true;
        }

        public void Reset()
        {
            // Reset is the same as Dispose: pooled characters are disposed, then the base class
            // clears the roster.
            Dispose();
        }



        #region Callback Functions

        private void _AddActorCallBack(DynamicCharactor actor)
        {
            // The character is placed in the scene before the spawn event is raised, so event
            // handlers see it already added.
            actor.OnAddToSecne(null);

            //通知事件
            //触发角色出生事件
            LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_SPAWN, actor, null);
        }

        private void _RmoveActorCallBack(DynamicCharactor actor)
        {
            // Runs from UpdateRemove before the character is disposed.
            actor.OnRemoveFromScene(null);
        }

        #endregion

    }
}
