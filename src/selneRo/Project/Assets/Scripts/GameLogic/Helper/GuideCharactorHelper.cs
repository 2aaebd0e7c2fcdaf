/*
 * Static helpers that drive a tutorial level. CreateHero tears down the current level state when
 * the team already has a hero, then spawns the requested one. ResetGuideStep records the step,
 * sets a skill cooldown for the skill steps, resets every character through ResetRole, and
 * restarts the main hero's passive Reactor. GuideEndSet restores the audio volumes. m_actor holds
 * the main hero found by the most recent lookup, m_dummyfootGO caches a foot dummy, and m_listTmp
 * is a reused buffer. ChangeSkillCd and ResetGuideStep need the main hero to exist.
 */
using System.Collections.Generic;
using UnityEngine;
using React;
using xGameEngine.Audio;
using xGameUtility;
using xGameUtility.Generic.DataComponet;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using Actor = selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using ReactorType = React.Reactor.ReactorType;
namespace selneRo.Project.Assets.Scripts.GameLogic.Helper
{
    public class GuideCharactorHelper
    {
        protected static DynamicCharactor m_actor = null;  // 英雄本身
        protected static GameObject m_dummyfootGO = null;
        protected static List<DynamicCharactor> m_listTmp = new List<DynamicCharactor>();
        
        /// <summary>
        /// 创建新英雄
        /// </summary>
        /// <param name="ID">英雄ID</param>
        /// <param name="spawnpoint">创建站点</param>
        /// <param name="respawnpoint">重生站点</param>
        /// <param name="TeamID">阵营ID</param>
        /// <param name="aiStr">AI名称</param>
        public static void CreateHero(int ID, int spawnpoint, int respawnpoint, int TeamID, string aiStr)
        {
            int heroId = ID;

            //摧毁地方玩家并创建新玩家
            int nowMainId = TSingleton<LevelInfoManager>.GetInstance().GetTeamActiveHeroID(TeamID);

            if (nowMainId != 0)
            {
                DynamicCharactor baseCharactor = DynamicCharactorMgr.GetInstance().FindCharactor(nowMainId);
                if (baseCharactor != null)
                {
                    // The whole level state is cleared, not only the old hero: the actor creator
                    // is reset, the current level is set to 0, and all characters, AI characters
                    // and buff actions are disposed.
                    CharactorHelper.RestActorCreator();
                    TSingleton<LevelInfoManager>.GetInstance().ChangeCurrentLevel(0, null);
                    // 从英雄管理器里面清除掉全部英雄
                    DynamicCharactorMgr.GetInstance().Dispose();
                    AICharactorManger.GetInstance().Dispose();
                    // 清除所有需要移除的事件
                    TSingleton<CharactorBuffActionMgr>.GetInstance().Dispose();
                }
            }

            //检查教学英雄的合法性


            xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData data = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(heroId);
            // An id with no data is logged and replaced by 214 for spawning.
            if (data == null)
            {
                DevDebug.Log("The Hero ID Error , " + heroId);
                heroId = 214;
            }
            //更改本地角色缓存
            if (TeamID == 1)
            {
                // Team 1 stores the requested ID here, not the fallback.
                TSingleton<UserData>.GetInstance().selectedheroList[0] = ID;
            }

            // Receives respawnpoint, then spawnpoint twice; a null result returns before the
            // team's active hero is changed.
            DynamicCharactor player = CharactorHelper.AddRole(heroId, respawnpoint, spawnpoint, spawnpoint, TeamID, aiStr);
            if (player == null)
            {
                DevDebug.LogError(string.Format("excute add player action failed, {0} {1}", heroId, 0));
                return;
            }
            //更改队伍激活英雄ID
            TSingleton<LevelInfoManager>.GetInstance().SetTeamActiveHeroID(player.TeamID, player.InstanceID);
            //设置事件为切换英雄
            if (nowMainId != 0)  //有存在过的第一位英雄，那么需要给出相应的切换事件
            {
                // Raised only when a previous hero existed; LastInstID is sent as 0.
                ActiveActorChangeArgs arg = TEventArgs<ActiveActorChangeArgs>.AutoCreate();
                arg.TeamID = player.TeamID;
                arg.ActorInstID = player.InstanceID;
                arg.LastInstID = 0;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTIVE_ACTOR_CHANGED, null, arg);
            }

            if (player.TeamID == 1)
            {
                // The camera focuses only on team 1's hero.
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_FOCUS_ACTOR, player, null);
            }

            TeamStatics team = null;
            GameObject spawnobj = null;

            // A failed lookup is only logged, and spawnobj must resolve whenever team statics are
            // found, because its position is read next.
            if (!TSingleton<LevelInfoManager>.GetInstance().GetSpawnObject(respawnpoint, out spawnobj))
            {
                DevDebug.LogError("Get dest point falied "+respawnpoint);
            }
            if (TSingleton<LevelInfoManager>.GetInstance().GetTeamStatics(player.TeamID, out team))
            {
                team.m_campLoc = spawnobj.transform.position;
            }

            DecorateDataGroup currencydata = player.DynamicData;
            // The value under key 2541 is set to 10000 whatever it held before.
            currencydata.ModifyCurrentValue(2541, (int AddMoney) =>
            {
                return 10000;
            });
            player.RotateMove(Quaternion.identity, true);
        }

        /// <summary>
        /// 重置出生点与生命值
        /// </summary>
        public static void ResetRole(int spawnpoint, GuidePlayerStep step)
        {
            // The shared buffer is cleared so that characters from an earlier call are not
            // processed again.
            m_listTmp.Clear();
            DynamicCharactorMgr mgr = DynamicCharactorMgr.GetInstance();
            // The filter accepts every non-null character, so the loop covers all of them.
            mgr.GetActorByFilterFun((actor) => { return actor != null; }, m_listTmp);
            for (int i = 0;i<m_listTmp.Count;i++)
            {
                // Keys 2301, 2101 and 2201 each rise by 10000 on every character.
                m_listTmp[i].DynamicData.ModifyCurrentValue(2301, (int iCurrent) =>
                {
                    return iCurrent + 10000;
                });
                m_listTmp[i].DynamicData.ModifyCurrentValue(2101, (int iCurrent) =>
                {
                    return iCurrent + 10000;
                });
                m_listTmp[i].DynamicData.ModifyCurrentValue(2201, (int iCurrent) =>
                {
                    return iCurrent + 10000;
                });
                GameObject spawnobj = null;
            
                // Looked up once per character; a failure returns at once, leaving later
                // characters untouched and the volumes unset for this call.
                if (!TSingleton<LevelInfoManager>.GetInstance().GetSpawnObject(spawnpoint, out spawnobj)||(spawnobj==null))
                {
                    DevDebug.LogError("Get dest point falied " + spawnpoint);
                    return;
                }
                // The main hero goes back to the spawn point facing identity, cannot be damaged or
                // selected, and loses its current enemy.
                if (m_listTmp[i].InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                {
                    m_listTmp[i].transform.position = spawnobj.transform.position;
                    m_listTmp[i].RotateMove(Quaternion.identity, true);

                    m_listTmp[i].SetState((int)ActorStateMachine.ActorState.AS_CANNOT_DAMAGE, true);
                    m_listTmp[i].SetState((int)ActorStateMachine.ActorState.AS_UNSELECTTARGET, true);
                    //清除敌人
                    m_listTmp[i].ChangeCurrentEnemy(null, true, false);

                    // The foot dummy is taken from the first main hero seen and reused on later
                    // calls.
                    if (m_dummyfootGO == null)
                    {
                        m_dummyfootGO = m_listTmp[i].transform.FindChild("Dummy_root/Dummy_foot").gameObject;
                    }
                    // Hides every child whose name contains "skillplane".
                    for (int k = 0; k < m_dummyfootGO.transform.childCount; k++)
                    {
                        if (m_dummyfootGO.transform.GetChild(k).gameObject.name.Contains("skillplane"))
                        {
                            m_dummyfootGO.transform.GetChild(k).gameObject.SetActive(false);
                        }
                    }
                    // One event object is raised twice for skill 1, first with operation 0 and
                    // then with operation 4.
                    ButtonControllEvent evt = TEventArgs<ButtonControllEvent>.AutoCreate();
                    evt.SkillIndex = 1;
                    evt.OperationType = 0;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_BUTTONINPUT_CONTEOLL, m_listTmp[i], evt);
                    evt.SkillIndex = 1;
                    evt.OperationType = 4;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_BUTTONINPUT_CONTEOLL, m_listTmp[i], evt);
                    ActorActionStatus _desiredState = ActorActionStatus.AS_IDLE;
                    // Requests the idle action, marked as coming from the server.
                    ChangeActionArgs arg = TEventArgs<ChangeActionArgs>.AutoCreate();
                    arg.actionStatus = (int)_desiredState;
                    arg.source = RequestSource.RS_SERVER;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_listTmp[i], arg);
                }
                else
                {
                    // The other characters with RoleID 211 move to x=2 in the Guide_ChangeTarget
                    // step and to x=20 otherwise, keeping y and z.
                    if (m_listTmp[i].staticData.RoleID == 211)
                    {
                        if (step != GuidePlayerStep.Guide_ChangeTarget)
                        {
                            m_listTmp[i].transform.position = new Vector3(20f, m_listTmp[i].transform.position.y, m_listTmp[i].transform.position.z);
                        }
                        else
                        {
                            m_listTmp[i].transform.position = new Vector3(2f, m_listTmp[i].transform.position.y, m_listTmp[i].transform.position.z);
                        }
                    }
                }
                // These run inside the loop, so all five volumes are set to 1 once per character.
                TSingleton<AudioController>.GetInstance().ActorVolume = 1f;
                TSingleton<AudioController>.GetInstance().AudioVolume = 1f;
                TSingleton<AudioController>.GetInstance().GlobalVolume = 1f;
                TSingleton<AudioController>.GetInstance().SoundVolume = 1f;
                TSingleton<AudioController>.GetInstance().SystemVolume = 1f;
            }
        }

        /// <summary>
        /// 改变技能CD
        /// </summary>
        public static void ChangeSkillCd(int index, float time)
        {
            // Refreshes m_actor to the main hero and dereferences it directly; a missing skill
            // model leaves the cooldown unchanged.
            m_actor = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID());
            Actor.HeroSkillModel model = m_actor.GetSkillModelByIndex(index);
            if (model != null)
            {
                model.cdTime = time;
            }
        }

        /// <summary>
        /// 检查教学的启动条件
        /// </summary>
        public static bool CheckCanGuideStart()
        {
            // The result only reports whether a main hero exists now, and m_actor keeps the lookup
            // for later calls.
            m_actor = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID());
            if (m_actor == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 重置新的引导步骤
        /// </summary>
        /// <param name="Respwan">重生站点ID</param>
        /// <param name="skillindex">触发技能索引</param>
        /// <param name="Cdtime">技能CD</param>
        /// <param name="step">当前要到达的步骤</param>
        public static void ResetGuideStep(int Respwan, int skillindex, float Cdtime, GuidePlayerStep step)
        {
            m_actor = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID());
            if (m_actor != null)
            {
                // The step is stored before the roles are reset; the cooldown change applies only
                // to the UseSkill and CancelSkill steps.
                TSingleton<UserData>.GetInstance().GuideStep = step;

                if (step == GuidePlayerStep.Guide_UseSkill||step == GuidePlayerStep.Guide_CancelSkill)
                {
                    ChangeSkillCd(skillindex, Cdtime);
                }

                GameObject obj = null;
                // ResetRole runs before the passive Reactor is restarted.
                ResetRole(Respwan,step);

                // The callback keeps the last non-null GameObject it receives; obj and an
                // RT_PASSIVE Reactor on it are both required, as each is dereferenced.
                m_actor.ImplGameObjectFunction((GameObject gameObj) =>
                {
                    if (gameObj != null)
                    {
                        obj = gameObj;
                    }
                });

                Reactor[] reactorArray = obj.GetComponents<Reactor>();
                Reactor passiveSkill = null;
                for (int i = 0; i < reactorArray.Length; i++)
                {
                    if (reactorArray[i].type == ReactorType.RT_PASSIVE)
                    {
                        passiveSkill = reactorArray[i];
                        break;
                    }
                }
                // Restarts the passive Reactor's behaviour, enables it, and logs the name of its
                // reactable.
                passiveSkill.RestBehaviour(true);
                passiveSkill.enabled = true;
                DevDebug.Log(passiveSkill.reactable.name);
            }
        }

        /// <summary>
        /// Sets the same five volumes to 1 that ResetRole sets.
        /// </summary>
        public static void GuideEndSet()
        {
            TSingleton<AudioController>.GetInstance().ActorVolume = 1f;
            TSingleton<AudioController>.GetInstance().AudioVolume = 1f;
            TSingleton<AudioController>.GetInstance().GlobalVolume = 1f;
            TSingleton<AudioController>.GetInstance().SoundVolume = 1f;
            TSingleton<AudioController>.GetInstance().SystemVolume = 1f;
        }
    }
}
