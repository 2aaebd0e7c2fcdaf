/*
 * Provides a singleton set of helpers for a battle tutorial. It tracks the tutorial stage through
 * a notifier, spawns or replaces heroes and soldiers through CharactorHelper, and attaches weapon
 * models. It also kills or hides leftover actors and answers checks such as whether all monsters
 * or all enemies are dead. The step, init and coroutine members are virtual hooks whose bodies
 * here are empty, return 0 or only wait, so a subclass can supply per-step behaviour. The player's
 * actor stored by SetCharactor is shared state that most helpers read, and CreateSoldier,
 * _ResetSKillCD and ArriveTowerPos dereference it directly, so SetCharactor must run before them.
 * Every scan over all characters reuses the single list mListActor and clears it before filling
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using xGameData;
using selneRo.GameLogic.Store;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameEngine.Audio;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using Actor = selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using ActionFSM = selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;


namespace selneRo.GameLogic.BattleTeachSystem
{
	/*
	 * 说明：战斗引导系统
	 * 包括：步数，召唤引导NPC，播放语音等等
	 * 
	 * 注意：点击不可视的collider，会触发charactorgameobject挂载的脚本函数
	 * 
	 */

    public class BattleTeachSys:TSingleton<BattleTeachSys>,IDisposable
    {
        public int currentStep = 0;
        public int heroID = 211;
        
        /// <summary>
        /// Stage values are spaced apart (200, 300, 400, 500, 970, 1000) rather than consecutive,
        /// so adding 1 to a stage does not give the next stage.
        /// </summary>
        public enum BattleTeachType
        {
            None = 0,
            Start = 200,
            BattleBaseOp= 300,
            BattleAdvanceOp= 400,
            BattleNormalOp = 500,
            BattleTPButton = 970,
            BattleBackHomeButton = 1000,
        }

        /// <summary>
        /// Role id that CreateSoldier passes to _CreateCharactor for every soldier it spawns.
        /// </summary>
        private const int SOLDIER_ROLE_ID = 31001;
        /// <summary>
        /// The three soldiers from _CreateThreeSoldierForUseSkill; _ClearUnusedActor later sends a
        /// death request to whichever of them are still alive.
        /// </summary>
        private DynamicCharactor actor1 = null;
        private DynamicCharactor actor2 = null;
        private DynamicCharactor actor3 = null;
        /// <summary>
        /// The player's actor as given to SetCharactor; it is the reference point for soldier
        /// facing, tower distance, experience, level, attack state and skill cooldown resets.
        /// </summary>
        private DynamicCharactor mMyActor = null;

        #region Notify Object
        /// <summary>
        /// Current tutorial stage, starting at None; SetBattleTeachState writes it through Value
        /// rather than replacing the notifier object, so anything holding this notifier keeps the
        /// same instance.
        /// </summary>
        public TSimpleNotifier<BattleTeachType> CurBattleTeachState = new TSimpleNotifier<BattleTeachType>(BattleTeachType.None);
        #endregion

        public int[] HeroPlayerIdArr = new int[]{214,422,501};
        public int[] HeroEnemyIdArr = new int[] { 420, 485, 305 };
		/// <summary>
		/// Scratch list shared by _CheckAllSoldierIsDead, _CheckAllCharactorIsDead and
		/// InvisiableHero; each clears it before GetAllCharactors refills it, so entries from an
		/// earlier scan never carry over.
		/// </summary>
		private List<DynamicCharactor> mListActor = new List<DynamicCharactor>();
		
		//当前步骤达到条件要给予的奖励
		public List<selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev.TeachRewardData> currStepArawdList = new List<selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev.TeachRewardData>();

        /// <summary>
        /// NOOB
        /// </summary>
        public void SetBattleTeachState(BattleTeachType mBattleTeachState)
        {
            CurBattleTeachState.Value = mBattleTeachState;
        }

         /// <summary>
         /// The base versions of the step methods return 0 or do nothing, so without an override no
         /// step is tracked or finished.
         /// </summary>
         public virtual int GetCurrentStep()
         {
             return 0;
         }
         
         public virtual void AutoSetFinishStep()
         {
         	
         }

        public virtual void Dispose()
        {

        }

        public virtual void Update()
        {
			
        }

		public virtual void Init()
        {
        }
        public virtual void InitBattleInfo()
        {
          
        }

        /*
         * 功能：完成当前步骤
         */
        public virtual void SetFinishStep()
        {
        }
        public virtual void SetFinishStep(int Step)
        {
        }
        public virtual void SelectCurrentStep(int Step)
        {
        }

        /// <summary>
        /// 得到指定位置坐标信息
        /// </summary>
        /// <returns></returns>
        public virtual Vector3 GetSoliderPosition()
        {
            return Vector3.zero;
        }
		
		
        /// <summary>
        /// 延时后隐藏精锐部队
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator _ClearUnusedHero(float time)
        {
            // The base coroutine only waits the given seconds and then ends; it hides nothing.
            yield return new WaitForSeconds(time);
        }
        /// <summary>
        /// 回到大厅
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator _ReturnHall(float time)
        {
            // Like _ClearUnusedHero, the base version only waits and performs no return to the
            // hall.
            yield return new WaitForSeconds(time);
        }
		
        #region 引导NPC
        /// <summary>
        /// 展示奖励英雄
        /// </summary>
        public void ShowHero()
        {

            // At least two reward entries are needed because the hero to show is read from index
            // 1; with fewer, the method returns and leaves the list as it is.
            if (TSingleton<BattleTeachSys>.GetInstance().currStepArawdList.Count < 2)
            {
                return;
            }

            int displayHeroID = TSingleton<BattleTeachSys>.GetInstance().currStepArawdList[1].ItemID;
            // The hero id from the second reward entry is handed to the time-limited item manager
            // as an acquired item.
            GameLogic.Store.TimeLimitItemMgr.GetInstance().RaiseAcquireItem(displayHeroID);
            // Clearing after the acquire call means a second ShowHero call does nothing until the
            // reward list is filled again.
            TSingleton<BattleTeachSys>.GetInstance().currStepArawdList.Clear();
        }
		
        /// <summary>
        /// 播放导师语音
        /// </summary>
        /// <param name="audioId"></param>
        public void _PlayTeachAudio(int audioId)
        {
            // Stops the current sound first so the new voice line does not overlap the one already
            // playing.
            TSingleton<AudioController>.GetInstance().StopAudioSound();
            TSingleton<AudioController>.GetInstance().PlayAudio(audioId);
        }

        /// <summary>
        /// 设置主角
        /// </summary>
        /// <param name="actor"></param>
        public void SetCharactor(DynamicCharactor actor)
        {
            mMyActor = actor;
        }


        /// <summary>
        /// 创建英雄
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="SpawnPoint"></param>
        /// <param name="RespawnPoint"></param>
        /// <param name="TeamId"></param>
        /// <param name="Ai"></param>
        /// <param name="defaultID"></param>
        /// <returns></returns>
        public DynamicCharactor _CreateHero(int Id, int SpawnPoint, int RespawnPoint, int TeamId, string Ai,int defaultID)
        {
            int heroID = Id;
            // The team's current active hero instance; 0 is treated as no previous hero, which
            // skips both the teardown and the change event.
            int lastHead = LevelInfoManager.GetInstance().GetTeamActiveHeroID(TeamId);
            if (lastHead != 0)//移除之前的
            {
                DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(lastHead);
                if (charactor != null)
                {
                    // When the previous hero still exists, the whole battle setup is torn down
                    // before the new hero is added: the actor creator is reset, the level is
                    // switched to 0, and the character, AI and buff managers are disposed.
                    CharactorHelper.RestActorCreator();
                    LevelInfoManager.GetInstance().ChangeCurrentLevel(0, null);
                    DynamicCharactorMgr.GetInstance().Dispose();
                    AICharactorManger.GetInstance().Dispose();
                    CharactorBuffActionMgr.GetInstance().Dispose();
                }
            }
            //检查英雄ID
            xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData data = DynamicCharactorDataMgr.GetInstance().GetData(heroID);
            // An Id with no character data falls back to defaultID, e.g. an unknown Id with
            // defaultID 5 spawns hero 5.
            if (data == null)
            {
                Debug.Log("The Hero ID Error , " + heroID);
                heroID = defaultID;
            }
            if (TeamId == 1)
            {
                // For team 1, the first selected-hero slot is always set to defaultID, even when
                // Id was valid and a different hero is spawned.
                UserData.GetInstance().selectedheroList[0] = defaultID;
            }
           
            DynamicCharactor actor = CharactorHelper.AddRole(heroID, RespawnPoint, SpawnPoint, SpawnPoint, TeamId, Ai);
            if (actor == null)
            {
                // Null is returned when AddRole fails, before any team state, event or camp
                // location is updated.
                Debug.LogError(string.Format("excute add player action failed, {0} {1}", heroID, 0));
                return null;
            }
            // actor is non-null from here on.
            LevelInfoManager.GetInstance().SetTeamActiveHeroID(actor.TeamID, actor.InstanceID);

            //如果新建的英雄和之前存在的不一样时,通知切换
            Debug.Log("TeachCreateHero...."+lastHead);
            // The change event is raised only when a previous hero existed, and its LastInstID is
            // sent as 0 rather than the old instance id.
            if (lastHead != 0)
            {
                ActiveActorChangeArgs targs = new ActiveActorChangeArgs();
                targs.TeamID = actor.TeamID;
                targs.ActorInstID = actor.InstanceID;
                targs.LastInstID = 0;
                LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTIVE_ACTOR_CHANGED, null, targs);
            }

            //重新记录一次角色生成位置
            TeamStatics tm = null;
            GameObject go = null;
            // A missing respawn object is only logged; go stays null, the camp location is left
            // unchanged, and the hero is still returned.
            if(!LevelInfoManager.GetInstance().GetSpawnObject(RespawnPoint,out go))
            {
                Debug.LogError("Get dest point falied " + RespawnPoint);
            }
            if (go != null && LevelInfoManager.GetInstance().GetTeamStatics(actor.TeamID, out tm))
            {
                // Records the respawn point's world position as the team's camp location.
                tm.m_campLoc = go.transform.position;
            }
            // Resets the rotation to identity, so the hero ignores the spawn point's orientation.
            actor.transform.rotation = Quaternion.identity; 

            return actor;
        }
        /// <summary>
        /// 创建士兵
        /// </summary>
        /// <param name="RoleId"></param>
        /// <param name="RespawnPoint"></param>
        /// <param name="SpawnPoint"></param>
        /// <param name="TeamId"></param>
        /// <param name="Hp"></param>
        /// <returns></returns>
        public DynamicCharactor _CreateCharactor(int RoleId, int RespawnPoint, int SpawnPoint, int TeamId, int Hp)
        {
            // Spawns the role and passes Hp to ModifyCurrentValue for the HP attribute; returns
            // null when AddRole fails.
            DynamicCharactor mActor = CharactorHelper.AddRole(RoleId, RespawnPoint, SpawnPoint, TeamId);
            if (mActor != null)
            {
                mActor.DynamicData.ModifyCurrentValue((int)CharactorDataDefine.CHARACTOR_EXT_ATTR.CEA_HP, Hp);
                return mActor;
            }
            return null;
        }

        /// <summary>
        /// 初始化武器
        /// </summary>
        /// <param name="weaponId"></param>
        public void _InitWeapon(DynamicCharactor charactor,int weaponId)
        {
            // An unknown weapon id does nothing. Each of the two model slots is attached only when
            // its model name is not empty and both the cached object and the dummy transform named
            // by Dummy1 or Dummy2 are found.
            WeaponData mWeaponData = WeaponeDataManager.GetInstance().GetDataByID(weaponId);
            if (mWeaponData != null)
            {
                if (mWeaponData.Model1 != string.Empty)
                {
                    ////Attach Weapon 1
                    GameObject weapon1 = GameObjectCacheMgr.GetInstance().GetObject(mWeaponData.Model1, Vector3.zero) as GameObject;
                    Transform link = charactor.findUserTransform(mWeaponData.Dummy1);
                    if (link != null && weapon1 != null)
                    {
                        // Parents the weapon to the dummy transform, zeroes its local offset and
                        // sets its scale to 1 so it sits on the attach point.
                        weapon1.transform.parent = link;
                        weapon1.transform.localPosition = Vector3.zero;
                        weapon1.transform.rotation = new Quaternion(0, 0, 0, 0);
                        weapon1.transform.localScale = Vector3.one;
                    }
                }
                if (mWeaponData.Model2 != string.Empty)
                {
                    ////Attach Weapon 2
                    GameObject weapon2 = GameObjectCacheMgr.GetInstance().GetObject(mWeaponData.Model2, Vector3.zero) as GameObject;
                    Transform link = charactor.findUserTransform(mWeaponData.Dummy2);
                    if (link != null && weapon2 != null)
                    {
                        weapon2.transform.parent = link;
                        weapon2.transform.localPosition = Vector3.zero;
                        weapon2.transform.rotation = new Quaternion(0, 0, 0, 0);
                        weapon2.transform.localScale = Vector3.one;
                    }
                }
            }
        }
        /// <summary>
        /// 创建三个士兵使用技能
        /// </summary>
        /// <param name="RespawnPoint1"></param>
        /// <param name="RespawnPoint2"></param>
        /// <param name="RespawnPoint3"></param>
        public void _CreateThreeSoldierForUseSkill(int RespawnPoint1, int RespawnPoint2, int RespawnPoint3)
        {
            // All three soldiers join team 2 with CS_APPEAR_ANI off; a failed spawn is only
            // logged, and that field stays null while the other soldiers remain.
            actor1 = CreateSoldier(RespawnPoint1, 2, false);
            actor2 = CreateSoldier(RespawnPoint2, 2, false);
            actor3 = CreateSoldier(RespawnPoint3, 2, false);
            if (actor1 == null || actor2 == null || actor3 == null)
            {
                Debug.LogError("The actor Create Error!!!");
            }
            
        }
        //创建士兵
        public DynamicCharactor CreateSoldier(int RespawnPoint,int teamID,bool bState)
        {
            // Each soldier uses SOLDIER_ROLE_ID, the same point for both spawn and respawn, and an
            // HP value of 30, then turns toward the player's actor.
            DynamicCharactor mActor = _CreateCharactor(SOLDIER_ROLE_ID, RespawnPoint, RespawnPoint, teamID,30);
            if (mActor != null)
            {
                mActor.transform.LookAt(mMyActor.transform.position);
                _SetCharactorState(mActor, bState);
            }
            return mActor;
        }

        /// <summary>
        /// 清除多余的角色
        /// </summary>
        public void _ClearUnusedActor()
        {
             // A single args object, set to the dead status with the server as request source, is
             // shared by all three death requests.
             ChangeActionArgs actionArgs = TEventArgs<ChangeActionArgs>.AutoCreate();
             actionArgs.actionStatus = (int)EMACTION_STATUS.EMAS_DEAD;
             actionArgs.source = ActionFSM.RequestSource.RS_SERVER;

             // Only soldiers that exist and are still alive get the request, so dead ones are not
             // asked to die again.
             if (actor1 != null && actor1.Alive.Value)
             {
                 LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, actor1, actionArgs);
             }
             if (actor2 != null && actor2.Alive.Value)
             {
                 LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, actor2, actionArgs);
             }
             if (actor3 != null && actor3.Alive.Value)
             {
                 LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, actor3, actionArgs);
             }
        }
       
        /// <summary>
        /// 重置英雄位置
        /// </summary>
        public void RestHeroPosition(DynamicCharactor actor)
        {
            // A null or dead actor is left as it is. A live one is moved to a fixed point, set
            // idle, given 100 as its HP value and has buff 2110111 removed, with its own instance
            // id passed for both id arguments.
            if (actor != null && actor.Alive.Value)
            {
                actor.transform.position = new Vector3(-3f, 0.02f, -2.65f);
                actor.SetState((int)CHARACTOR_STATE.CS_IDLE, true);
                actor.DynamicData.ModifyCurrentValue((int)CharactorDataDefine.CHARACTOR_EXT_ATTR.CEA_HP, 100);
                actor.BuffMgr.RemoveBuff(actor.InstanceID, 2110111, actor.InstanceID);
            }
        }
        /// <summary>
        /// 角色自由状态，行动
        /// </summary>
        /// <param name="actor"></param>
        /// <param name="bSet"></param>
        public void _SetCharactorState(DynamicCharactor actor,bool bSet)
        {
            if (actor != null)
            {
                // bSet switches the CS_APPEAR_ANI state; SetSoldierState passes its canMove flag
                // here.
                actor.SetState((int)CHARACTOR_STATE.CS_APPEAR_ANI, bSet);
            }
            
        }
        /// <summary>
        /// 强制复位技能CD
        /// </summary>
        /// <param name="skillInDex"></param>
        public void _ResetSKillCD(int skillInDex)
        {
            // An index with no skill model is ignored, and only a positive cooldown is set to 0.
            Actor.HeroSkillModel skillModel = mMyActor.GetSkillModelByIndex(skillInDex);
            if (skillModel != null)
            {
                if (skillModel.cdTime > 0)
                {
                    skillModel.cdTime = 0;
                }
            }
        }
        #endregion
			
        #region BattleTeach
        /// <summary>
        /// 拉扯士兵，根据英雄位置
        /// </summary>
        /// <param name="battleActor"></param>
        public void SetSoldierState(DynamicCharactor mActor, Vector3 pos, int offsetX, int offsetZ, Vector3 lookPos, bool canMove = true)
        {
            if (mActor != null)
            {
                _SetCharactorState(mActor, canMove);

                // Places the soldier at pos shifted by offsetX and offsetZ while keeping its own
                // height, then faces lookPos; e.g. pos (10, 0, 5) with offsets 2 and -1 puts it at
                // (12, y, 4).
                SetPrefabPos(mActor.gameObject, new Vector3(pos.x + offsetX, mActor.transform.position.y, pos.z + offsetZ));
                mActor.transform.LookAt(lookPos);
            }
        }
        /// <summary>
        /// 是否所有的士兵都死亡了
        /// </summary>
        /// <returns></returns>
        public bool _CheckAllSoldierIsDead()
        {
            // Returns false at the first live monster of any team; an empty roster counts as all
            // dead and returns true.
            mListActor.Clear();
            selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().GetAllCharactors(mListActor);
            for (int i = 0, icount = mListActor.Count; i < icount; i++)
            {
                DynamicCharactor charactor = mListActor[i];
                if (charactor != null && charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EAT_MONSTER
                && charactor.Alive.Value)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 是否所有的角色都死亡了
        /// </summary>
        /// <returns></returns>
        public bool _CheckAllCharactorIsDead()
        {
            mListActor.Clear();
            selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().GetAllCharactors(mListActor);
            for (int i = 0, icount = mListActor.Count; i < icount; i++)
            {
                DynamicCharactor charactor = mListActor[i];
                // Unlike _CheckAllSoldierIsDead, only enemy-camp characters count, and heroes are
                // checked as well as monsters.
                if (charactor != null && charactor.TeamID == (int)CAMP_TYPE.CT_ENEMY )
                {
                    if (charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EAT_MONSTER
                        || charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EAT_HERO)
                    {
                      
                        // The first live enemy monster or hero returns false; if there is none,
                        // including an empty roster, the result is true.
                        if (charactor.Alive.Value)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 设置游戏物体状态
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="bState"></param>
        public void SetObjState(GameObject obj, bool bState)
        {
            if (obj)
            {
                obj.SetActive(bState);
            }
        }

        /// <summary>
        /// 设置物体位置
        /// </summary>
        /// <param name="objPrefab"></param>
        /// <param name="pos"></param>
        public void SetPrefabPos(GameObject objPrefab, Vector3 pos)
        {
            if (objPrefab)
            {
                objPrefab.transform.position = pos;
            }
        }

        /// <summary>
        /// 设置经验加成
        /// </summary>
        /// <param name="expNum"></param>
        public void SetExp(int expNum)
        {
            int lastExp = 0;
            if (mMyActor != null)
            {
                // Adds expNum to the current EXP value, e.g. 120 held plus 30 writes 150; if the
                // value cannot be read, nothing changes.
                if (mMyActor.DynamicData.GetValue((int)xGameData.Charactor.CharactorDataDefine.CHARACTOR_EXT_ATTR.CEA_EXP, out lastExp))
                {
                    mMyActor.DynamicData.ModifyCurrentValue((int)xGameData.Charactor.CharactorDataDefine.CHARACTOR_EXT_ATTR.CEA_EXP, expNum + lastExp);
                }
            }
        }
        /// <summary>
        /// 设置英雄等级
        /// </summary>
        /// <param name="level"></param>
        public void SetHeroLevel(int level)
        {
            if (mMyActor != null)
            {
                // Passes level to ModifyCurrentValue for the level attribute; does nothing when no
                // player actor is set.
                mMyActor.DynamicData.ModifyCurrentValue((int)xGameData.Charactor.CharactorDataDefine.CHARACTOR_EXT_ATTR.CEA_LEVEL, level);
            }
        }
        /// <summary>
        /// 设置普通攻击
        /// </summary>
        /// <param name="bState"></param>
        public void SetNormalAttackState(bool bState)
        {
            if (mMyActor != null)
            {
                // Switches the player actor's CS_ATTACK state on or off; does nothing when no
                // player actor is set.
                mMyActor.SetState((int)CHARACTOR_STATE.CS_ATTACK, bState);
            }
        }
        /// <summary>
        /// 根据INSTANCEID返回物体位置
        /// </summary>
        /// <returns></returns>
        public Vector3 GetTowerPosByInstanceID(int instanceId)
        {
            // Returns Vector3.zero when the instance is not found, which cannot be told apart from
            // a real position at the origin.
            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(instanceId);
            if (actor != null)
            {
                if (actor.transform != null)
                {
                    return actor.transform.position;
                }
            }
            return Vector3.zero;
        }

        public bool ArriveTowerPos(int instanceId, int miniDistance)
        {
            float fDistance = 0f;
            
            // Distance is measured from the player's actor; an instance that is not found is
            // measured to the origin.
            fDistance = Vector3.Distance(mMyActor.transform.position, GetTowerPosByInstanceID(instanceId));

            // Only a distance strictly less than miniDistance counts as arrived, e.g. 4.9 against
            // 5 is true and 5.0 is false.
            if (fDistance < miniDistance)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 隐藏玩家
        /// </summary>
        public void InvisiableHero()
        {
            // Deactivates the GameObject of every hero-type character on every team; monsters and
            // other role types stay active.
            mListActor.Clear();
            selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().GetAllCharactors(mListActor);
            for (int i = 0, icount = mListActor.Count; i < icount; i++)
            {
                DynamicCharactor charactor = mListActor[i];
                if (charactor != null && charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EAT_HERO)
                {
                    charactor.gameObject.SetActive(false);
                }
            }
        }
        #endregion
    }
   
   
}
