/*
 * Debug panel that spawns one hero each for teams 1 and 2 from six input fields (hero, weapon and
 * skin id per side) and starts a test combat. OnClickOK, bound to Btn1, parses the fields into
 * shared int fields, sets the test map mode and starts the _PreLoadData coroutine. With asset
 * bundles in use, that coroutine queues both heroes, both weapons and the common assets on the
 * battle preload task and waits frame by frame until it finishes. StartCreateHero then spawns both
 * heroes through CreateHero, which attaches weapon models via initWeapon, re-initializes the skill
 * buttons under the 2D UI root, raises combat start and hides the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager;
using System.Reflection;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Camera;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using xGameEngine.MemCache.GameObjectCachePool;
using selneRo.DataManager.WeaponData;
using selneRo.GameLogic.Others.Precache;
using AbMgr;
namespace selneRo.Project.UIScript
{ 

    /// <summary>
    /// test level relevant process
    /// </summary>
    public class TestSkillPanel : NGUIBasePanel
    {
        /// <summary>
        /// Raw text of the six inputs, read in OnClickOK; hero_1 and hero_2 are read again in
        /// StartCreateHero.
        /// </summary>
        private string hero_1 = string.Empty;

        private string hero_2 = string.Empty;

        private string weapon_1 = string.Empty;

        private string weapon_2 = string.Empty;

        private string model_1 = string.Empty;

        private string model_2 = string.Empty;



        /// <summary>
        /// Parsed ids carried from OnClickOK across the frames the preload coroutine waits, into
        /// setPreLoadData and CreateHero; model1 is written as team 1's skin.
        /// </summary>
        private int heroid1 = 0;
        private int heroid2 = 0;
        private int weapon1 = 0;
        private int weapon2 = 0;
        private int model1 = 0;
        private int model2=0;

        private List<CombatTeamInfo> mTeamList = new List<CombatTeamInfo>();

        /// <summary>
        /// awake
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// start
        /// </summary>
        void Start()
        {
            Init();
        }

        /// <summary>
        /// initializer, local init
        /// </summary>
        public override void Init()
        {
            // Btn1 starts the parse, preload and spawn sequence; Btn2 is bound to a handler with
            // an empty body.
            UIHelper.Register(GetObj("Btn1")).onClick = OnClickOK;
            UIHelper.Register(GetObj("Btn2")).onClick = OnClickCancel;

            
        }
        /// <summary>
        /// Runs once preloading is done. It re-reads the hero fields, which OnClickOK left filled,
        /// and parses them again into heroid1 and heroid2; the weapon ids keep the values from
        /// OnClickOK's parse.
        /// </summary>
        private void StartCreateHero()
        {
            hero_1 = GetObj("Input_1").GetComponent<UIInput>().value;
            hero_2 = GetObj("Input_2").GetComponent<UIInput>().value;
            // A new array holds three zeros, and the same array is passed to both heroes.
            int[] skillids = new int[3];


            int.TryParse(hero_1, out heroid1);
            int.TryParse(hero_2, out heroid2);
            if (hero_1 != string.Empty && hero_2 != string.Empty)
            {
                // Team 1 is created first, then team 2; each call checks only its own team's
                // active hero before spawning.
                CreateHero(heroid1, 1, skillids, weapon1);
                CreateHero(heroid2, 2, skillids, weapon2);
            
               
                // The inputs are cleared once both spawns have been attempted.
                GetObj("Input_1").GetComponent<UIInput>().value = string.Empty;
                GetObj("Input_2").GetComponent<UIInput>().value = string.Empty;

                
                // The skill UI is found by the root object's name and initialized after both
                // heroes exist, across three component types; without that root the skill
                // components are left alone.
                GameObject UIGameObject = GameObject.Find("UI Root (2D)");
                if (UIGameObject != null)
                {
                    SkillButtonController[] skillButtons = UIGameObject.GetComponentsInChildren<SkillButtonController>();
                    foreach (var sb in skillButtons)
                    {
                        sb.InitSkill();
                    }

                    BvSkillLevelUp[] SkillLevelUp = UIGameObject.GetComponentsInChildren<BvSkillLevelUp>();
                    foreach (var sb in SkillLevelUp)
                    {
                        sb.InitSkill();
                    }

                    SkillButtonOperate[] SkillButtonOperate = UIGameObject.GetComponentsInChildren<SkillButtonOperate>();
                    foreach (var sb in SkillButtonOperate)
                    {
                        sb.InitSkill();
                    }
                }
               

                // Combat start is raised only after the heroes and skill UI are set up, and the
                // panel then hides itself.
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent("level_event_combat_start", null, null);
                Hide();
            }
            else
            {
                Debug.LogError("input error!");
            }
        }
        /// <summary>
        /// Queues each hero's and each weapon's assets on the given task, then the shared assets;
        /// ids of 0 from empty fields are passed through unchanged.
        /// </summary>
        private void setPreLoadData(AbResLoadTask pTask)
        {
            PrecacheHelper.setPreLoadDataHero(pTask, heroid1);
            PrecacheHelper.setPreLoadDataHero(pTask, heroid2);

            PrecacheHelper.preloadHeroWeapon(pTask, weapon1);
            PrecacheHelper.preloadHeroWeapon(pTask, weapon2);

           PrecacheHelper.setPreLoadDataCommon(pTask);
            
        }

        private IEnumerator _PreLoadData()
        {
            // Without asset bundles nothing is preloaded, and the heroes are created in the same
            // frame the coroutine starts.
            if (FS.IS_AB)
            {
                AbResLoadTask pTask = AbResMgr.Instance().m_BattlePreLoadTask;
                setPreLoadData(pTask);

                float timeStart = Time.time;
                // Time.time is sampled before beginPreLoad, so the log shows the total wait in
                // seconds, e.g. 2.5 for a start at 10.0 and a finish at 12.5.
                pTask.beginPreLoad();

                // Yielding null resumes once per frame, polling the task's main-finished flag
                // without blocking the game loop.
                while (!pTask._mainFinished)
                {
                    yield return null;
                }
                Debug.Log("pve load all ab use time:"+(Time.time - timeStart));

            }
            StartCreateHero();
        }


        /// <summary>
        /// ok button click callback
        /// </summary>
        /// <param name="go"></param>
        private void OnClickOK(GameObject go)
        {

            // All six fields are read and parsed on every click; an empty or non-numeric weapon or
            // skin field parses to 0.
            hero_1 = GetObj("Input_1").GetComponent<UIInput>().value;
            hero_2 = GetObj("Input_2").GetComponent<UIInput>().value;
            weapon_1 = GetObj("Input_3").GetComponent<UIInput>().value;
            weapon_2 = GetObj("Input_4").GetComponent<UIInput>().value;
            model_1 = GetObj("Input_5").GetComponent<UIInput>().value;
            model_2 = GetObj("Input_6").GetComponent<UIInput>().value;
            heroid1 = 0;
            heroid2 = 0;
            int[] skillids = new int[3];


            int.TryParse(hero_1, out heroid1);
            int.TryParse(hero_2, out heroid2);
            // An empty weapon field gives 0, not -1, so CreateHero still calls initWeapon with 0.
            int.TryParse(weapon_1, out weapon1);
            int.TryParse(weapon_2, out weapon2);
            int.TryParse(model_1, out model1);
            int.TryParse(model_2, out model2);

            // Only the hero fields are required; weapon and skin fields may be left empty.
            if (hero_1 == string.Empty || hero_2 == string.Empty)
            {
                Debug.LogError("Input Error");
                return;
            }

            // Puts the combat data manager into the test map mode before the preload coroutine
            // starts.
            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.CombatMapMode_Test;
            StartCoroutine(_PreLoadData());
        }

        /// <summary>
        /// cancel button click callback
        /// </summary>
        /// <param name="go"></param>
        private void OnClickCancel(GameObject go)
        {

        }



        /// <summary>
        /// Sets up level 1 on the GameController-tagged object. If the first selected-hero slot is
        /// empty, it fills the slot with ID and the skin slot with model1. It then adds the PVE or
        /// PVP game strategy by combat model, plus a PVE camera strategy on this panel's object in
        /// both cases, and initializes the combat strategy.
        /// </summary>
        private void _InitLevel(int ID)
        {
            if (UserData.GetInstance().selectedheroList[0] == 0)
            {
                UserData.GetInstance().selectedheroList[0] = ID;
                UserData.GetInstance().selectedheroListskin[0] = model1;
            }

            GameObject go = GameObject.FindGameObjectWithTag("GameController");
            if (null == go)
            {
                return;
            }

            if (!TSingleton<LevelInfoManager>.GetInstance().ChangeCurrentLevel(1, go))
            {
                return;
            }

            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.CombatModel_PVE)
            {
                go.AddComponent<GameStrategyPVE>();
                gameObject.AddComponent<CameraStrategyPVE>();
            }
            else
            {
                go.AddComponent<GameStrategyPVP>();
                gameObject.AddComponent<CameraStrategyPVE>();
            }

            TSingleton<CombatStrategy>.GetInstance().InitStrategy();
        }

        /// <summary>
        /// Attaches up to two weapon models. Each non-empty Model1 or Model2 path is fetched from
        /// the object cache and parented to the character transform named by Dummy1 or Dummy2, at
        /// its origin with unit scale. Missing weapon data leaves the character unchanged, and a
        /// model is attached only when both it and its target transform were found.
        /// </summary>
        private void initWeapon(DynamicCharactor charactor, int weaponId)
        {
            WeaponData data = TSingleton<WeaponeDataManager>.GetInstance().GetDataByID(weaponId);
            if (data != null)
            {

                if (data.Model1 != string.Empty)
                {
                    GameObject wang = TSingleton<GameObjectCacheMgr>.GetInstance().GetObject(data.Model1, Vector3.zero
                                    , true) as GameObject;
                    Transform wing_links = charactor.findUserTransform(data.Dummy1);

                    if (wing_links != null && wang != null)
                    {
                        wang.transform.parent = wing_links;
                        wang.transform.localPosition = Vector3.zero;
                        wang.transform.rotation = new Quaternion(0, 0, 0, 0);
                        wang.transform.localScale = Vector3.one;
                    }
                }
                if (data.Model2 != string.Empty)
                {
                    GameObject wang = TSingleton<GameObjectCacheMgr>.GetInstance().GetObject(data.Model2, Vector3.zero
                                    , true) as GameObject;
                    Transform wing_links = charactor.findUserTransform(data.Dummy2);

                    if (wing_links != null && wang != null)
                    {
                        wang.transform.parent = wing_links;
                        wang.transform.localPosition = Vector3.zero;
                        wang.transform.rotation = new Quaternion(0, 0, 0, 0);
                        wang.transform.localScale = Vector3.one;
                    }
                }
              

            }
        }


        /// <summary>
        /// create hero
        /// </summary>
        /// <param name="ID">hero id</param>
        /// <param name="skillid">[0]host skill][1]left skill][2] right skill</param>
        private void CreateHero(int ID, int TeamID, int[] skillid,int weaponId = -1)
        {
            // Same sequence for both teams: reset the level if the team's previous hero is live,
            // resolve the id, spawn, attach the weapon, register and announce the hero, set the
            // camp location, then set money and invisibility.
            int id = ID;

            // A nonzero id with a live actor triggers a full reset: coroutines stop, the actor
            // creator is reset, the level is switched to 0, and the character, AI and buff
            // managers are disposed before spawning.
            int lastActorInstID = TSingleton<LevelInfoManager>.GetInstance().GetTeamActiveHeroID(TeamID);
            if (lastActorInstID != 0)
            {
                DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(lastActorInstID);
                if (null != actor)
                {
                    StopAllCoroutines();
                    CharactorHelper.RestActorCreator();


                    TSingleton<LevelInfoManager>.GetInstance().ChangeCurrentLevel(0, null);
                    DynamicCharactorMgr.GetInstance().Dispose();
                    AICharactorManger.GetInstance().Dispose();
                    TSingleton<CharactorBuffActionMgr>.GetInstance().Dispose();
                }
            }

            DynamicCharactorData heroData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(id);
            if (null == heroData)
            {
                Debug.Log("The Hero ID Error , " + id);
                // Unknown hero ids fall back to 211; the log keeps the original id.
                id = 211;

            }

            int controlMode = 0;
            int spawnID = 0;
            // Team 1 uses control mode 1 and spawn point 3; every other team uses 2 and 4.
            if (TeamID == 1)
            {
                controlMode = 1;
                spawnID =3;
            }
            else
            {
                controlMode = 2;
                spawnID = 4;
            }
            if (TeamID == 1)
            {
                UserData.GetInstance().selectedheroList[0] = ID;
                // Only team 1 writes its hero ID and the model1 skin into the user's first slots.
                UserData.GetInstance().selectedheroListskin[0] = model1;
            }

            DynamicCharactor charactor = CharactorHelper.AddRole(id, spawnID, controlMode, TeamID);
            if (null == charactor)
            {
                Debug.LogError(string.Format("excute add player action failed, {0} {1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name));
                return;
            }
            else if (weaponId != -1)
            {
                // The default of -1 skips weapons, but StartCreateHero passes the parsed weapon
                // ids explicitly, so a value of 0 still reaches initWeapon.
                initWeapon(charactor, weaponId);
            }

            // set team current hero
            TSingleton<LevelInfoManager>.GetInstance().SetTeamActiveHeroID(charactor.TeamID, charactor.InstanceID);

            // The active-actor event fires only when a previous hero was replaced, with LastInstID
            // set to 0.
            if (lastActorInstID != 0)
            {// raise change actiive actor evenets
                ActiveActorChangeArgs args = new ActiveActorChangeArgs();
                args.TeamID = charactor.TeamID;
                args.ActorInstID = charactor.InstanceID;
                args.LastInstID = 0;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelDefine.EventTypeToName(LevelEventType.LEVEVT_ACTIVEACTOR), null, args);
            }
            // Only the player's team pulls the camera onto the new hero.
            if (charactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
            {
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelDefine.EventTypeToName(LevelEventType.LEVEVT_FOCUSCAMERA), charactor, null);
            }

            TeamStatics staticsItem = null;
            GameObject gObject = null;
            // The spawn object's position becomes the team's camp location when team statistics
            // exist for it; a missing spawn object is only logged.
            if (!TSingleton<LevelInfoManager>.GetInstance().GetSpawnObject(spawnID, out gObject))
            {
                Debug.LogError("Get dest point falied " + spawnID);
            }
            if (TSingleton<LevelInfoManager>.GetInstance().GetTeamStatics(charactor.TeamID, out staticsItem))
            {
                staticsItem.m_campLoc = gObject.transform.position;
            }

            // The lambda ignores the current value, so money is set to exactly 10000, e.g. 250
            // becomes 10000, not 10250.
            charactor.DynamicData.ModifyCurrentValue((int)xGameData.Charactor.CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEMONEY, (int AddMoney) => { return 10000; });
            // Every hero created here is switched into the invisible state as its last setup step.
            charactor.SetState(CSType.CS_InvisibleState, true );
        }
    }
}
