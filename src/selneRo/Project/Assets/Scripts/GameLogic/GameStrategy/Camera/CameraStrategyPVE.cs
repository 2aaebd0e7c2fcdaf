/*
 * Runs the battle camera from level events. Awake subscribes the handlers on the LevelEventManager
 * singleton and adds the binding, shake and drawer components; OnDestroy removes the same
 * subscriptions. At battle start, a path chosen by combat model and map mode leads to
 * _WaitForStartAnimation, which sets m_bStartAnimed, starts combat and focuses the main hero;
 * focus requests are ignored until that flag is set. Skill casts by the player's active actor play
 * per-skill camera clips. While the followed actor is dead, damage to the player's team rotates
 * focus between teammates under time limits. At battle end the camera turns to the losing base and
 * later plays the closing clip.
 */
using AbMgr;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using selneRo.GameLogic.Monos;
using selneRo.GameLogic.Others.SceneMgr;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.OB;
using selneRo.Project.Assets.Scripts.Utility;
using xGameData.Charactor;
using xGameEngine.Audio;
using xGameEngine.Charactor;
using xGameEngine.FX;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Camera
{
    public class CameraStrategyPVE : MonoBehaviour
    {
        /// <summary>
        /// Camera follow helper added in Awake; gets the follow target through SetTempRoot, the
        /// enemy target through EnemyRoot, and pausing through StopMove.
        /// </summary>
        private BindController m_bindController;
        private CameraShake m_ShakeController;
        /// <summary>
        /// Animation on the main camera, set in Start. Every camera CrossFade in this class goes
        /// through it.
        /// </summary>
        private Animation m_animation;
        /// <summary>
        /// State of the skill camera clip that _WaitForAnimation is watching; cleared once the clip
        /// passes its exit ratio.
        /// </summary>
        private AnimationState m_curAnim;
        /// <summary>
        /// Animation on this object; when it is null, _OnBattleStart skips every intro path and
        /// only opens the battle.
        /// </summary>
        private Animation m_rootAnim;
        private CameraController m_cameraCtrl;
        private GameObject m_endCameraGo;
        private GameObject m_fogCameraGo;
        /// <summary>
        /// Gate for _OnSetFocusToActor: no focus change is applied until the start sequence sets
        /// this.
        /// </summary>
        private bool m_bStartAnimed;
        /// <summary>
        /// Tracks the near/far pose so _OnCameraFar and _OnCameraNear only cross-fade when the pose
        /// actually changes.
        /// </summary>
        private bool m_bCamerNear = true;
        /// <summary>
        /// Last actor chosen by DeadAutoCamera; the same actor is never picked twice in a row.
        /// </summary>
        private int m_lastCameraIntanceID;
        /// <summary>
        /// Time.time of the last automatic switch, used by DeadChangeCamera's 5 s minimum and 8 s
        /// rotation thresholds.
        /// </summary>
        private float m_lastChangeCameraTime;

        /// <summary>
        /// Instance IDs already shown during automatic rotation; DeadAutoCamera clears it at a size
        /// cap that depends on map mode.
        /// </summary>
        private List<int> m_CameraInatanceIDList = new List<int>();
        /// <summary>
        /// The followed actor, set when the player's active actor changes or, lazily, in
        /// DeadAutoCamera from the main hero master ID.
        /// </summary>
        private DynamicCharactor m_Master;

        /// <summary>
        /// Set when a focus request arrives with null args while m_Master is alive; it blocks
        /// automatic switching until m_Master dies.
        /// </summary>
        private bool m_DeadCameraLock;

        private void Awake()
        {
            // Each listener added here has a matching RemoveEventListener in OnDestroy, so the
            // singleton keeps no handlers of a destroyed camera.
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDead);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_CAMERA_FOCUS_ACTOR, _OnSetFocusToActor);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, _OnActorUseSkillSuccess);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTIVE_ACTOR_CHANGED, _OnActiveActorChanged);

            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACOTR_RESPAWN, _OnRespawnActor);

            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_CAMERA_ENEMY_ROOT, _OnSetEnemyRoot);

            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_CAMERA_SHAKE, _OnShakeCamera);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_CAMERA_UP, _OnCameraFar);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_CAMERA_DOWN, _OnCameraNear);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_CAMERA_STOPMOVE, _OnStopMoveCamera);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_COMBATANMI_START, _OnBattleStart);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_COMBAT_END, _OnBattleEnd);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_SERVER_NOTIFY_COMBAT_REPORTER, _OnCombatEndReport);

            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamage);
            // Both components are created here rather than in Start so event handlers can use them
            // as soon as the object is awake.
            m_bindController = gameObject.AddComponent<BindController>();
            m_ShakeController = gameObject.AddComponent<CameraShake>();

            SceneMgrDrawer drawer = gameObject.AddComponent<SceneMgrDrawer>();
            // Added by type name string rather than by generic type.
            gameObject.AddComponent("OutLog");

            // The shake moves only along the vertical axis and does not rotate.
            m_ShakeController.shakeAmount = new Vector3(0, 1, 0);
            m_ShakeController.rotationAmount = new Vector3(0, 0, 0);
            m_ShakeController.speed = 60;

            m_bStartAnimed = false;
        }

        /// <summary>
        /// Returns null before Start has run or when no object tagged MainCamera exists.
        /// </summary>
        public CameraController GetCameraCtrl()
        {
            return m_cameraCtrl;
        }

        private void Start()
        {
            // A CameraController is added to the tagged main camera, and its Animation is kept for
            // all later camera clips.
            GameObject mainCameraGo = GameObject.FindGameObjectWithTag("MainCamera");
            if (mainCameraGo != null)
            {
                m_cameraCtrl = mainCameraGo.AddComponent<CameraController>();
                m_animation = mainCameraGo.gameObject.animation;
            }

            m_endCameraGo = GameObject.FindGameObjectWithTag("EndCamera");
            if (m_endCameraGo != null)
            {
                // The end camera is found and hidden at startup.
                m_endCameraGo.SetActive(false);
            }

            m_fogCameraGo = GameObject.FindGameObjectWithTag("Fow");
            // Animation of this object's own GameObject, used for the intro clips cameraroot_0 and
            // cameraroot_1.
            m_rootAnim = animation;
        }

        private void OnDestroy()
        {
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDead);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_CAMERA_FOCUS_ACTOR, _OnSetFocusToActor);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, _OnActorUseSkillSuccess);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTIVE_ACTOR_CHANGED, _OnActiveActorChanged);

            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACOTR_RESPAWN, _OnRespawnActor);

            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_CAMERA_ENEMY_ROOT, _OnSetEnemyRoot);

            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_COMBATANMI_START, _OnBattleStart);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_COMBAT_END, _OnBattleEnd);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_SERVER_NOTIFY_COMBAT_REPORTER, _OnCombatEndReport);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_CAMERA_SHAKE, _OnShakeCamera);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_CAMERA_UP, _OnCameraFar);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_CAMERA_DOWN, _OnCameraNear);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_CAMERA_STOPMOVE, _OnStopMoveCamera);

            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamage);
        }

        void _OnBattleStart(object sender, EventArgs e)
        {
            // Clears the asset loading cache at the start of each battle.
            AbMgr.AbResMgr.CacheLoadingDic_Clear();
            
            var map = TSingleton<CombatDataRemoteManager>.GetInstance().MapMode;

            if (m_rootAnim != null)
            {
                bool bAnimMode = true;
                // Under the PVP combat model with BReset set, the intro is skipped: focus is
                // enabled at once, the battle is marked started and opened, and checkpoint or
                // trial maps open their wall immediately.
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
                {
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().BReset == true)
                    {
                        m_bStartAnimed = true;
                        StartCoroutine(_WaitForStartAnimation(0));

                        TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value = true;
                        TSingleton<LevelInfoManager>.GetInstance().BattleOpened = true;
                        if (map == CombatMapMode.CheckPoint || map == CombatMapMode.TrailHard || map == CombatMapMode.TrailOrdinary || map == CombatMapMode.TrailSupper)
                        {
                            StartCoroutine(_WaitForOpenWall(0));
                        }
                    }
                    else if (map == CombatMapMode.CheckPoint || map == CombatMapMode.TrailOrdinary || map == CombatMapMode.TrailHard || map == CombatMapMode.TrailSupper)
                    {
                        // Checkpoint and trial maps without reset: BattleOpened is left to
                        // _WaitForOpenWall. That happens at once for TrailSupper and TrailHard,
                        // and after 10 s for the other maps.
                        m_bStartAnimed = true;
                        StartCoroutine(_WaitForStartAnimation(0));
                        TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value = true;

                        if (map == CombatMapMode.TrailSupper || map == CombatMapMode.TrailHard)
                        {
                            StartCoroutine(_WaitForOpenWall(0));
                        }
                        else
                        {
                            StartCoroutine(_WaitForOpenWall(10));
                        }
                    }
                    else
                    {
                        // Other PVP maps play an intro clip chosen by side, and the start sequence
                        // waits for that clip's length. Team 1 and observers get cameraroot_1;
                        // every other team gets cameraroot_0.
                        TSingleton<LevelInfoManager>.GetInstance().BattleOpened = true;
                        if (TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID == 1 || TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode)
                        {
                            m_rootAnim.Play("cameraroot_1");
                            StartCoroutine(_WaitForStartAnimation(m_rootAnim["cameraroot_1"].length));
                        }
                        else
                        {
                            m_rootAnim.Play("cameraroot_0");
                            StartCoroutine(_WaitForStartAnimation(m_rootAnim["cameraroot_0"].length));
                        }
                    }
                }
                else if (map == CombatMapMode.AreaCombat)
                {
                    // AreaCombat always uses the cameraroot_0 intro and waits its full length
                    // before starting.
                    m_rootAnim.Play("cameraroot_0");
                    StartCoroutine(_WaitForStartAnimation(m_rootAnim["cameraroot_0"].length));
                    TSingleton<LevelInfoManager>.GetInstance().BattleOpened = true;
                }
                else if (Application.loadedLevelName == "Teaching")
                {
                    // In the Teaching scene, the start sequence waits a fixed 5 s, but only when
                    // the parent transform carries an Animation. Without it, no start coroutine is
                    // launched from this branch.
                    var titleGo = transform.parent;
                    if (titleGo != null)
                    {
                        var rootAction = titleGo.animation;
                        if (rootAction != null)
                        {

                            var time = 5.0f;

                            StartCoroutine(_WaitForStartAnimation(time));
                        }
                    } 
                    

                    TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode = false;
                    TSingleton<LevelInfoManager>.GetInstance().BattleOpened = true;
                   
                }
                else if (map == CombatMapMode.FirstGuide)
                {
                    // FirstGuide starts with no delay and turns observer mode off.
                    StartCoroutine(_WaitForStartAnimation(0));
                    TSingleton<LevelInfoManager>.GetInstance().BattleOpened = true;
                    TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode = false;
                   
                }
                else
                {
                    // All remaining maps start with no delay.
                    StartCoroutine(_WaitForStartAnimation(0));
                    TSingleton<LevelInfoManager>.GetInstance().BattleOpened = true;
                }
            }
            else
            {
                // Without a root Animation only the focus gate and BattleOpened are set.
                // _WaitForStartAnimation does not run, so no combat start event or initial focus
                // comes from here.
                m_bStartAnimed = true;
                TSingleton<LevelInfoManager>.GetInstance().BattleOpened = true;
            }
        }

        void _OnBattleEnd(object sender, EventArgs e)
        {
            // Clears BReset so the next battle start does not take the reset path.
            TSingleton<CombatDataRemoteManager>.GetInstance().BReset = false;

            // 战斗结束，我们摄像机不再迫近自己的角色。
            // 镜头慢慢的朝着对手摆去。。。
            List<DynamicCharactor> baseList = new List<DynamicCharactor>();
            // Collects combat bases whose team is not the winning team, taking WinTeam as already
            // set when this event fires.
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((charactor) =>
            {
                if (charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.COMBAT_BASE &&
                        charactor.TeamID != TSingleton<LevelInfoManager>.GetInstance().WinTeam.Value)
                    return true;

                return false;
            }, baseList);

            if (baseList.Count > 0)
            {
                // Focuses the first such base with null args, so this still needs m_bStartAnimed
                // and may set m_DeadCameraLock.
                _OnSetFocusToActor(baseList[0], null);
                // Re-enables following and lifts any StopMove pause so the camera can travel to
                // the base.
                m_bindController.enabled = true;
                m_bindController.StopMove = false;
            }
            else
                DevDebug.LogError("not find base");


            // Hides the shared HP bar root once the battle is over.
            HPRoot.go.SetActive(false);


        }

        void _OnCombatEndReport(object sender, EventArgs e)
        {
            // In observer mode the combat end event is raised again with the stored WinTeam.
            // Otherwise the report decides the winner only while WinTeam is still 0.
            if (e != null)
            {
                CombatReporterData data = e as CombatReporterData;
                if (data != null)
                {
                    if (TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode)
                    {
                        CombatEndArgs arg = TEventArgs<CombatEndArgs>.AutoCreate();
                        arg.WinTeam = TSingleton<LevelInfoManager>.GetInstance().WinTeam.Value;
                        TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_END, null, arg);
                    }
                    else if (TSingleton<LevelInfoManager>.GetInstance().WinTeam.Value == 0)
                    {

                        // A report value of 1 under key 1007 makes the player's team the winner;
                        // any other value makes the enemy team the winner. For example, winTag 1
                        // with PlayerTeamID 2 gives WinTeam 2.
                        int winTag = data.GetValue(1007);
                        int win = 0;
                        if (winTag == 1)
                        {
                            win = TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID;

                        }
                        else
                        {
                            win = TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID;
                        }

                        CombatEndArgs arg = TEventArgs<CombatEndArgs>.AutoCreate();
                        arg.WinTeam = win;
                        // WinTeam is stored before the event is raised, so _OnBattleEnd's base
                        // filter already sees the winner.
                        TSingleton<LevelInfoManager>.GetInstance().WinTeam.Value = win;
                        TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_END, null, arg);
                    }
                }
            }

            // The end sequence starts even when the report is missing or of another type.
            StartCoroutine(_WaitForMoveEnd());
        }

        IEnumerator _WaitForMoveEnd()
        {
            // After 2 s, a victory sound plays only on PVP maps and only when the player's team
            // won.
            yield return new WaitForSeconds(2);

            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.PVP)
            {
                if (TSingleton<LevelInfoManager>.GetInstance().WinTeam.Value == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                {
                    TSingleton<AudioController>.GetInstance().PlayAudio(3811);
                }

            }

            // About 6 s after the report, the fog camera is destroyed and the main camera plays
            // camera_end.
            yield return new WaitForSeconds(4);
            if (m_fogCameraGo != null)
            {
                DestroyObject(m_fogCameraGo);
                m_fogCameraGo = null;
            }


            m_animation.Play("camera_end");
        }

        void _OnRespawnActor(object sender, EventArgs param)
        {
            // Refocuses only when the respawned actor is the player's own main hero; every other
            // respawn leaves the camera alone.
            var chater = sender as DynamicCharactor;
            if (chater == null)
                return;

            if (chater.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.HERO)
                return;

            if (chater.TeamID != TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                return;

            if (chater.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                return;

            _OnSetFocusToActor(chater, null);
        }

        void _OnActorDead(object sender, EventArgs param)
        {
            selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.DeadEventArgs arg = param as selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.DeadEventArgs;
            if (arg == null)
                return;

            DynamicCharactor creature = sender as DynamicCharactor;
            if (creature == null)
                return;

            // When the followed actor dies, the last switch time is backdated by 2 s. The 5 s
            // minimum is then met 3 s later, and the 8 s rotation threshold 6 s later. The lock is
            // also lifted so automatic switching can start.
            if (m_Master == creature)
            {
                m_lastChangeCameraTime = Time.time - 2;
                m_DeadCameraLock = false;
            }
            // The enemy target is cleared on any actor's death, not only the followed one.
            m_bindController.EnemyRoot = null;
        }

     
        void _OnActiveActorChanged(object raiser, EventArgs e)
        {
            ActiveActorChangeArgs arg = e as ActiveActorChangeArgs;
            if (arg == null)
                return;

            if (arg.TeamID != TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                return;

            // Negative instance IDs are ignored, so no lookup is made for them.
            if (arg.ActorInstID < 0)
                return;

            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(arg.ActorInstID);
            if (actor != null)
            {
                // Focus runs before m_Master is replaced, so the lock check inside
                // _OnSetFocusToActor sees the previous master.
                _OnSetFocusToActor(actor, null);
                m_Master = actor;
            }
        }



        void _OnSetFocusToActor(object raiser, EventArgs e)
        {
            var actor = raiser as DynamicCharactor;
            if (actor == null)
                return;

            // Requests that arrive before the start sequence has finished are dropped, not queued.
            if (!m_bStartAnimed)
                return;

            // Null args mark a direct focus request; if the current master is alive, automatic
            // switching is locked. DeadAutoCamera passes a non-null EventArgs so that its own
            // switches do not lock.
            if (e == null && m_Master != null && m_Master.Alive.Value == true)
            {
                m_DeadCameraLock = true;
            }

            // Focus is applied only once battle init has reached 100 or in the SkillTest scene.
            // Otherwise nothing changes, not even the done event.
            var opened = TSingleton<LevelInfoManager>.GetInstance().m_BattleInitRate.Value >= 100;
            if (opened || Application.loadedLevelName == "SkillTest")
            {
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_FOCUS_ACTOR_DONE, raiser, null);

                // The camera binds to the actor's foot transform, with the main camera Animation
                // passed along.
                m_bindController.SetTempRoot(actor.findUserTransform(GlobalDefine.PLAYER_FOOT_NAME), 0, m_animation);
                if (TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode)
                {
                    m_animation.CrossFade("camera_ob", 0);
                }
                else
                {
                    // The clip name carries the team number, for example "camera_up2" for
                    // PlayerTeamID 2, and is blended over 0.75 s. Observers cut to camera_ob with
                    // no blend.
                    m_animation.CrossFade("camera_up" + TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID, 0.75f);
                }
            }
        }

        void _OnSetEnemyRoot(object raiser, EventArgs e)
        {
            DynamicCharactor enemy = raiser as DynamicCharactor;

            // A raiser that is not a DynamicCharactor, or a null one, clears the enemy target.
            if (enemy == null)
                m_bindController.EnemyRoot = null;
            else
                m_bindController.EnemyRoot = enemy.transform;
        }
        void _OnShakeCamera(object raiser, EventArgs e)
        {
            // The shake distance comes from the event args, then one shake is triggered.
            ShakeArgs args = e as ShakeArgs;
            m_ShakeController.distance = args.distance;
            m_ShakeController.DoShake();
        }
        void _OnStopMoveCamera(object raiser, EventArgs e)
        {
            StopCameraArgs args = e as StopCameraArgs;
            // Pauses or resumes camera following according to the args flag.
            m_bindController.StopMove = args.stop;

        }


        void _OnActorUseSkillSuccess(object sender, EventArgs e)
        {
            DynamicCharactor actor = sender as DynamicCharactor;
            if (actor == null)
                return;
            //玩家队伍才处理
            if (actor.TeamID != TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                return;

            TeamStatics staticInfo;
            // If the team statistics cannot be read, the event is ignored.
            if (!TSingleton<LevelInfoManager>.GetInstance().GetTeamStatics(actor.TeamID, out staticInfo))
                return;

            if (actor.InstanceID != staticInfo.ActiveActorID)
                return;

            UseSkillSuccessArgs arg = e as UseSkillSuccessArgs;
            // Skill ID 0 and missing args produce no camera change, and neither does a skill with
            // no camera data.
            if (arg == null || arg.SkillID == 0)
                return;

            CameraActionData data = TSingleton<CameraActionDataManager>.GetInstance().GetData(arg.SkillID);
            if (data != null)
            {
                m_animation.CrossFade(data.Animation, data.CrossFadeTime);
                // The state is stored so _WaitForAnimation can watch this clip's progress.
                m_curAnim = m_animation[data.Animation];

                // Any watcher from an earlier skill is stopped by name first, so only the newest
                // clip returns the camera. The name-based start is what lets StopCoroutine find
                // it.
                StopCoroutine("_WaitForAnimation");
                StartCoroutine("_WaitForAnimation", data.ExitRatio);

                if (Application.loadedLevelName != "Teaching")
                {
                    // The FOV change is skipped in the Teaching scene; team ID and black time are
                    // still passed to the controller.
                    m_cameraCtrl.SetTargetFOV(data.TargetFOV, data.FOVTime, data.FOVPeriod, data.FOVExitTime);
                }

                m_cameraCtrl.PlayerTeamID = TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID;

                m_cameraCtrl.BlackTime = data.BlackTime;
            }
        }

        void _OnCameraFar(object sender, EventArgs e)
        {
            // Only switches from near to far; repeated far events do nothing. Team 1 uses
            // cameraroot_far1 and every other team uses cameraroot_far2.
            if (m_bCamerNear)
            {
                if (TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID == 1)
                {
                    m_animation.CrossFade("cameraroot_far1", 0.75f);
                }
                else
                {
                    m_animation.CrossFade("cameraroot_far2", 0.75f);
                }
                m_bCamerNear = false;
            }
        }

        void _OnCameraNear(object sender, EventArgs e)
        {
            // Mirror of _OnCameraFar: only switches from far to near, choosing the clip by team.
            if (!m_bCamerNear)
            {
                if (TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID == 1)
                {
                    m_animation.CrossFade("cameraroot_near1", 0.75f);
                }
                else
                {
                    m_animation.CrossFade("cameraroot_near2", 0.75f);
                }
                m_bCamerNear = true;
            }

        }


        /// <summary>
        /// Acts only for team 1, choosing cameraroot_new7 when near and cameraroot_new6 when far;
        /// other teams get no change.
        /// </summary>
        void _OnCameraShake(object sender, EventArgs e)
        {
            if (TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID == 1)
            {
                if (m_bCamerNear)
                {
                    m_animation.CrossFade("cameraroot_new7", 0.75f);
                }
                else
                {
                    m_animation.CrossFade("cameraroot_new6", 0.75f);
                }

            }

        }

        protected void _OnDamage(object sender, EventArgs param)
        {
            var hit = param as DamageInfo;
            if (hit == null)
                return;

            // Events whose args are not DamageInfo are ignored.
            DeadChangeCamera(hit);
        }


        void DeadChangeCamera(DamageInfo info)
        {
            // Automatic switching is off while locked, that is, after a direct focus while the
            // master was alive.
            if (m_DeadCameraLock)
                return;

            var team = TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID;
            // Only damage taken by the player's own team is considered.
            if (team != info.iDefencerTeamID)
                return;

            // Switches are at least 5 s apart. Past 8 s, focus first rotates to an unvisited
            // living hero. The damaged defender, if it is a hero, is then tried as well; when both
            // apply, the defender wins unless it was the hero just picked. Example: last switch at
            // 10, now 20: the gap of 10 triggers rotation.
            if (Time.time - m_lastChangeCameraTime < 5f)
                return;

            if (Time.time - m_lastChangeCameraTime > 8f)
            {
                DeadTurnCamera(info);
            }

            // Looks up the defending actor from the damage info.
            var damager = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (!CharactorHelper.IsValid(damager))
                return;

            if (damager.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.HERO)
                return;

            DeadAutoCamera(damager);
        }

        void DeadTurnCamera(DamageInfo info)
        {
            var heros = new List<DynamicCharactor>();
            // Fills the list with the player team's heroes.
            DynamicCharactorMgr.GetInstance().getTypeActorByFilter_Team(heros,
                TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID,
                CharactorDataDefine.EACTORROLETYPE.HERO);

            // Picks the first living hero not yet in the visited list; if every living hero is
            // listed, nothing changes.
            for (int i = 0; i < heros.Count; i++)
            {
                if (heros[i] == null)
                    continue;

                if (!heros[i].Alive.Value)
                    continue;

                if (m_CameraInatanceIDList.Contains(heros[i].InstanceID))
                    continue;

                DeadAutoCamera(heros[i]);
                return;
            }
        }

        void DeadAutoCamera(DynamicCharactor damac)
        {
            // When no actor has been followed yet, the main hero master becomes the master.
            if (m_Master == null)
            {
                m_Master = DynamicCharactorMgr.GetInstance().FindCharactor(
                    TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID());
            }

            if (!CharactorHelper.IsValid(m_Master))
                return;

            if (!CharactorHelper.IsValid(damac))
                return;

            // Automatic focus applies only while the master is dead.
            if (m_Master.Alive.Value)
                return;

            if (damac.InstanceID == m_lastCameraIntanceID)
                return;

            // The visited-list cap depends on enum order: maps above CheckPoint allow 5, PVP
            // through CheckPoint allow 3, and the rest allow 2. The list is cleared on reaching
            // the cap before the new ID is added, so with cap 3 and 3 entries it restarts with 1.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode > CombatMapMode.CheckPoint)
            {
                if (m_CameraInatanceIDList.Count >= 5)
                    m_CameraInatanceIDList.Clear();
            }
            else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode >= CombatMapMode.PVP)
            {
                if (m_CameraInatanceIDList.Count >= 3)
                    m_CameraInatanceIDList.Clear();
            }
            else
            {
                if (m_CameraInatanceIDList.Count >= 2)
                    m_CameraInatanceIDList.Clear();
            }

            m_lastCameraIntanceID = damac.InstanceID;
            if (!m_CameraInatanceIDList.Contains(m_lastCameraIntanceID))
            {
                m_CameraInatanceIDList.Add(m_lastCameraIntanceID);
            }
            // Records the switch time for DeadChangeCamera's limits.
            m_lastChangeCameraTime = Time.time;

            // Non-null args keep this focus from setting m_DeadCameraLock.
            _OnSetFocusToActor(damac, new EventArgs());
        }

        #region Private Methods
        IEnumerator _WaitForAnimation(float fRatio)
        {
            if (m_curAnim == null)
                yield break;

            // Polls each frame until the clip passes the exit ratio; for example, 0.8 returns
            // after 80% of its length. The clip is then rewound and the camera blends back to
            // "camera_up", which has no team suffix.
            while (m_curAnim.normalizedTime < fRatio)
            {
                yield return null;
            }
            m_curAnim.normalizedTime = 0;
            m_animation.CrossFade("camera_up", 0.75f);
            m_curAnim = null;
        }

        IEnumerator _WaitForStartAnimation(float fTime)
        {
            yield return new WaitForSeconds(fTime);

            // In Teaching, the sequence also waits each frame until camera movement is allowed.
            if (Application.loadedLevelName == "Teaching")
            {
                while (!TSingleton<LevelInfoManager>.GetInstance().CanMoveCamera)
                {
                    yield return 0;
                }
            }

            // Set before the focus calls below, since _OnSetFocusToActor drops requests while it
            // is false.
            m_bStartAnimed = true;
            int iFocusTeam = TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID;
            // Observers follow the attacking camp instead of the player's team.
            if (TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode)
                iFocusTeam = (int)CharactorCampType.AtkCamp;

            // FirstGuide starts the scene manager directly instead of raising combat start.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.FirstGuide)
            {
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_START, null, null);
            }
            else
            {
                TSingleton<SceneMgr>.GetInstance().BeginStart();
            }

            // set camera focus to the first teammates
            List<DynamicCharactor> teammates = new List<DynamicCharactor>();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor charator) =>
            {
                return charator.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HERO && charator.TeamID == iFocusTeam;
            }, teammates);

            DynamicCharactor actor = null;
            for (int i = 0; i < teammates.Count; i++)
            {
                // Observers focus the first listed hero; players focus only their main hero. Each
                // focus also starts the scene manager.
                if (TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode)
                {
                    if (i == 0)
                    {
                        _OnSetFocusToActor(teammates[i], null);
                        actor = teammates[i];
                        TSingleton<SceneMgr>.GetInstance().BeginStart();
                    }
                }
                else if (teammates[i].InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                {
                    _OnSetFocusToActor(teammates[i], null);
                    actor = teammates[i];
                    TSingleton<SceneMgr>.GetInstance().BeginStart();
                }
            }

            yield return new WaitForSeconds(1.0f);             //延时保证音频能播放

            // The appearance voice plays for the focused hero, except on FirstGuide.
            if (actor != null && TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.FirstGuide)
            {
                TSingleton<AudioController>.GetInstance().PlayAudio(actor.GetVoice(VoiceType.Appear));
            }

            // On maps ordered below CheckPoint, effect 10013 is attached to each focused-team hero
            // except on FirstGuide. IsMian is set when the hero belongs to the main hero master.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode < CombatMapMode.CheckPoint)
            {
                for (var i = 0; i < teammates.Count; i++)
                {

                    if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.FirstGuide)
                    {
                        FXParam fxParam = TPoolClass<FXParam>.AutoCreate();
                        fxParam.targetTrans = teammates[i].transform;
                        fxParam.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                        fxParam.onAttachToParent = teammates[i].GetAttachSfxHandler();
                        fxParam.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID()==teammates[i].OwnerID;

                        float playTime;
                        TSingleton<FXController>.GetInstance().PlayEffect(10013, fxParam, out playTime);
                    }
                }
            }
        }

        IEnumerator _WaitForOpenWall(float fTime)
        {
            // After the delay, the battle opens unless a recorded battle is being played back and
            // the recording says it was not opened.
            yield return new WaitForSeconds(fTime);
            bool bOpen = true;
            if (TSingleton<OBRecordSystem>.GetInstance().CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Play))
            {
                bOpen = TSingleton<OBRecordSystem>.GetInstance().CheckBattleOpen();
            }

            if (bOpen)
            {

                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_OPEN, null, null);

                // The combat open event is raised first, and BattleOpened is set 2 s later.
                yield return new WaitForSeconds(2.0f);

                TSingleton<LevelInfoManager>.GetInstance().BattleOpened = true;
            }
        }

        #endregion
    }
}
