/*
 * Debug panel that reads two numbers from input fields, sends both to the store hero-level
 * manager's GM level-up call, and spawns the first number as team 1's hero. Init wires Btn1 to
 * OnClickOK, which drives the whole flow. OnClickOK parses the fields, sends the level-up notice
 * and calls CreateHero. CreateHero tears down an existing team 1 actor and the character, AI and
 * buff managers, adds the new hero through CharactorHelper.AddRole, registers it as the active
 * hero, raises level events and raises its XP, HP and MP by 10000 each.
 */
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using System.Reflection;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Camera;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using selneRo.GameLogic.Store.StoreHeroLevelMgr;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// test level relevant process
    /// </summary>
    public class TestLevelPanel : NGUIBasePanel
    {
        /// <summary>
        /// Raw text of Input_1 as read by OnClickOK.
        /// </summary>
        private string hero_1 = string.Empty ;

        /// <summary>
        /// Raw text of Input_2; its parsed value goes only to the GM level-up call, never to
        /// CreateHero.
        /// </summary>
        private string hero_2 = string.Empty ;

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

            // Btn1 drives the spawn flow; Btn2 is bound to a handler with an empty body.
            UIHelper.Register(GetObj("Btn1")).onClick = OnClickOK;
            UIHelper.Register(GetObj("Btn2")).onClick = OnClickCancel;
        }

        /// <summary>
        /// ok button click callback
        /// </summary>
        /// <param name="go"></param>
        private void OnClickOK(GameObject go)
        {
           
            hero_1 = GetObj("Input_1").GetComponent<UIInput>().value;
            hero_2 = GetObj("Input_2").GetComponent<UIInput>().value;

            int id1 = 0;
            int id2 = 0;

            // TryParse writes 0 for non-numeric text, so an entry like "abc" passes the emptiness
            // check below and is sent on as 0.
            int.TryParse(hero_1, out id1);
            int.TryParse(hero_2, out id2);

           
            // Only blank fields are rejected; both must be filled even though only the first id is
            // spawned.
            if (hero_1 == string.Empty || hero_2 == string.Empty)
            {
                Debug.LogError("Input Error");
                return;
            }

            // The level-up notice goes out before the hero is created, with the first field's id
            // as the first argument.
            TSingleton<StoreHeroLevelInfoManager>.GetInstance().GMNotifyHeroLevelUp(id1, id2);
            // Team 1 always gets control mode 1 and spawn point 3 inside CreateHero.
            this.CreateHero(id1, 1);
               
            // The fields are cleared only when the emptiness check passed, so a rejected entry
            // stays in place for editing.
            GetObj("Input_1").GetComponent<UIInput>().value=string.Empty;
            GetObj("Input_2").GetComponent<UIInput>().value=string.Empty;
        }

        /// <summary>
        /// cancel button click callback
        /// </summary>
        /// <param name="go"></param>
        private void OnClickCancel(GameObject go)
        {
           
        }



        /// <summary>
        /// Sets up level 1 on the object tagged GameController: fills the first selected-hero slot
        /// with ID if it is still 0, switches the level, attaches the game strategy matching the
        /// combat model, then initializes the combat strategy. The camera strategy goes on this
        /// panel's own object, and the PVE camera is added in both branches.
        /// </summary>
        private void _InitLevel(int ID)
        {
            if (UserData.GetInstance().selectedheroList[0] == 0)
            {
                UserData.GetInstance().selectedheroList[0] = ID;
            }

            GameObject go = GameObject.FindGameObjectWithTag("GameController");
            if (null == go)
            {
                return;
            }

            // A failed level switch stops setup before any strategy component is added.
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
        /// create hero
        /// </summary>
        /// <param name="ID">hero id</param>
        /// <param name="TeamID">team id</param>
        private void CreateHero(int ID, int TeamID)
        {
            int id = ID;
        
            // 0 means the team has no active hero yet, so nothing is torn down.
            int lastActorInstID = TSingleton<LevelInfoManager>.GetInstance().GetTeamActiveHeroID(TeamID);
            if (lastActorInstID != 0)
            {
                DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(lastActorInstID);
                if (null != actor)
                {
                    // With a live previous actor, this panel's coroutines stop, the actor creator
                    // is reset, the level is switched to 0 with no controller object, and the
                    // character, AI and buff managers are disposed before the new hero is added.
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
                // An id without character data falls back to 211 so a hero is still spawned; the
                // log keeps the rejected id.
                id = 211;
                
            }

            int controlMode = 0;
            int spawnID = 0;
            // Team 1 spawns at point 3 with control mode 1; any other team uses point 4 and
            // control mode 2.
            if (TeamID == 1)
            {
                controlMode = 1;
                spawnID = 3;
            }
            else
            {
                controlMode = 2;
                spawnID = 4;
            }
            if (TeamID == 1)
            {
                // Records team 1's hero in the user's first selected-hero slot, using ID as passed
                // in.
                UserData.GetInstance().selectedheroList[0] = ID;
            
            }

            DynamicCharactor charactor = CharactorHelper.AddRole(id, spawnID,controlMode,TeamID);
            if (null == charactor)
            {
                // Logs the failure and stops here, since the lines below use charactor.
                Debug.LogError(string.Format("excute add player action failed, {0} {1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name));
                return;
            }

            // set team current hero
            TSingleton<LevelInfoManager>.GetInstance().SetTeamActiveHeroID(charactor.TeamID, charactor.InstanceID);

            // The active-actor event is raised only when a previous hero was replaced, and
            // LastInstID is sent as 0.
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

            // Each lambda maps the current value to the new one, e.g. a hero with 500 HP ends with
            // 10500; XP and MP gain 10000 the same way.
            charactor.DynamicData.ModifyCurrentValue((int)xGameData.Charactor.CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEXP, (int iCurrent) => { return iCurrent + 10000; });
            charactor.DynamicData.ModifyCurrentValue((int)xGameData.Charactor.CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEHP, (int iCurrent) => { return iCurrent + 10000; });
            charactor.DynamicData.ModifyCurrentValue((int)xGameData.Charactor.CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEMP, (int iCurrent) => { return iCurrent + 10000; });
        }
    }
}
