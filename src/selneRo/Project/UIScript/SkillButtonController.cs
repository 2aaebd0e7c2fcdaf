/*
 * Builds the skill button component on a button object and rebuilds it when the player's active
 * actor changes. Awake copies UI references from an XDataSkillButtonController on the same object
 * and makes sure the level, slider and tween objects carry the needed components. InitSkill then
 * chooses the button type from the first selected hero's skill. The skill index comes from the
 * GameObject's name, and skills whose level-1 data allows more than one use get a TimoSkillButton,
 * the rest a NormalSkillButton. AddSkillButton hands either one the same UI references through
 * InitParams.
 */
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using DynamicCharactorData = xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData;

namespace selneRo.Project.UIScript
{
    public class SkillButtonController : MonoBehaviour {
        public UISprite skillIcon;
        public ShowSkillLevel_UI skillLevel_UI;
        public GameObject invokeEffect;
        public SliderControl skillCDSlider;
        public UIAlpha buttonAlpha;
        public TweenChildrenAlpha tweenAlpha;

        /// <summary>
        /// Parsed from the GameObject's name by int.TryParse, so a name that is not a whole number
        /// gives index 0.
        /// </summary>
        private int skillIndex;

        private void Awake()
        {
            XDataSkillButtonController data = GetComponent<XDataSkillButtonController>();
            if (data != null)
            {
                // This controller takes on the enabled state of the data component.
                enabled = data.enabled;

                skillIcon = data.skillIcon;

                if (data.skillLevel_UI != null)
                {
                    //why add a component on another object instead of add component to this object directly?

                    //1, do't find the reason why the editor can't save prefab properly
                    //2, show the valid UI object display the "XData" object is in UI hierarchy map, in fact, it 
                    //   is not useful, just for tell us which one is valid.
                    skillLevel_UI = data.skillLevel_UI.gameObject.GetComponent<ShowSkillLevel_UI>();
                    if (skillLevel_UI == null)
                    {
                        // The level, slider and tween references may point at objects that lack
                        // the script the button needs, so the script is added on that object and
                        // reused on later loads.
                        skillLevel_UI = data.skillLevel_UI.gameObject.AddComponent<ShowSkillLevel_UI>();
                    }
                }

                invokeEffect = data.invokeEffect;

                if (data.skillCDSlider != null)
                {
                    skillCDSlider = data.skillCDSlider.gameObject.GetComponent<SliderControl>();
                    if (skillCDSlider == null)
                    {
                        skillCDSlider = data.skillCDSlider.gameObject.AddComponent<SliderControl>();
                    }
                }

                buttonAlpha = data.buttonAlpha;

                if (data.tweenAlpha != null)
                {
                    tweenAlpha = data.tweenAlpha.gameObject.GetComponent<TweenChildrenAlpha>();
                    if (tweenAlpha == null)
                    {
                        tweenAlpha = data.tweenAlpha.gameObject.AddComponent<TweenChildrenAlpha>();
                    }
                }
            }

            InitSkill();

            // Removing before adding keeps the handler from being registered twice for this
            // controller.
            LevelEventManager.GetInstance().RemoveEventListener("level_event_active_actor", _OnActiveActorChanged);
            LevelEventManager.GetInstance().AddEventListener("level_event_active_actor", _OnActiveActorChanged);
        }

        private void OnDestroy()
        {
            LevelEventManager.GetInstance().RemoveEventListener("level_event_active_actor", _OnActiveActorChanged);
        }

        /// <summary>
        /// Acts only on ActiveActorChangeArgs for the player's team with a non-negative actor id;
        /// other events return without change.
        /// </summary>
        private void _OnActiveActorChanged(System.Object raiser, System.EventArgs e)
        {
            ActiveActorChangeArgs args = e as ActiveActorChangeArgs;
            if (args == null) return;

            if (args.TeamID != LevelInfoManager.GetInstance().PlayerTeamID) return;
            if (args.ActorInstID < 0) return;

            DynamicCharactor cur = DynamicCharactorMgr.GetInstance().FindCharactor(args.ActorInstID);
            if (cur != null)
            {
                int.TryParse(gameObject.name, out skillIndex);

                DynamicCharactorData heroData =
                                DynamicCharactorDataMgr.GetInstance().GetData(cur.staticData.RoleID);
                if (heroData == null)
                {
                    Debug.LogError(string.Format("Failed to get actor data , role id = {0}", cur.staticData.RoleID));
                    return;
                }
                if (heroData.ExtraDataCount < skillIndex + 1)
                {
                    Debug.LogError(string.Format("actor {0} : skill count error, skill count = {1}", cur.staticData.RoleID,
                                        heroData.ExtraDataCount));
                    return;
                }
                int skillID = heroData.GetExtraDataByIndex(skillIndex);
                // Level-1 data decides the button type. If it is missing, the old button
                // components are kept as they are.
                xGameData.Skill.SkillLevel skillLevelModel = SkillDataManager.GetInstance().GetSkillLevelModel(skillID, 1);
                if (skillLevelModel != null)
                {
                    // Unity's Destroy takes effect at the end of the frame, and each old button's
                    // OnDestroy removes its own subscriptions.
                    foreach (NormalSkillButton oldButton in GetComponents<NormalSkillButton>())
                    {
                        Destroy(oldButton);
                    }
                    if (skillLevelModel.MaxUseTimes > 1)
                    {
                        // Every accepted event replaces the earlier button components with a new
                        // one, and InitParams runs only once per component.
                        AddSkillButton<TimoSkillButton>();
                    }
                    else
                    {
                        AddSkillButton<NormalSkillButton>();
                    }
                }
            }
        }

        /// <summary>
        /// Does the same lookup as the active-actor handler, but for the first selected hero and
        /// without removing existing buttons.
        /// </summary>
        public void InitSkill()
        {
            int.TryParse(gameObject.name, out skillIndex);

            DynamicCharactorData heroData =
                        DynamicCharactorDataMgr.GetInstance().GetData(UserData.GetInstance().selectedheroList[0]);
            if (heroData == null)
            {
                Debug.LogError(string.Format("Failed to get actor data , role id = {0}", UserData.GetInstance().selectedheroList[0]));
                return;
            }
            if (heroData.ExtraDataCount < skillIndex + 1)
            {
                Debug.LogError(string.Format("actor {0} : skill count error, skill count = {1}", UserData.GetInstance().selectedheroList[0],
                                    heroData.ExtraDataCount));
                return;
            }
            int skillID = heroData.GetExtraDataByIndex(skillIndex);
            
            xGameData.Skill.SkillLevel skillLevelModel = SkillDataManager.GetInstance().GetSkillLevelModel(skillID, 1);
        	if (skillLevelModel != null)
        	{
        		if(skillLevelModel.MaxUseTimes > 1)
        		{
        			AddSkillButton<TimoSkillButton>();
        		}
        		else
        		{
        			AddSkillButton<NormalSkillButton>();
        		}
        	}
        }
    
        /// <summary>
        /// Unity calls Awake inside AddComponent but defers Start, so InitParams fills the
        /// references before the new button's Start reads them.
        /// </summary>
        private void AddSkillButton<T>() where T : NormalSkillButton
        {
            T button = gameObject.AddComponent<T>();
            if (null == button) return;

            SkillButtonParam btnParam = new SkillButtonParam();
            btnParam.skillIndex = skillIndex;
            btnParam.skillIcon = skillIcon;
            btnParam.skillLevel_UI = skillLevel_UI;
            btnParam.invokeEffect = invokeEffect;
            btnParam.skillCDSlider = skillCDSlider;
            btnParam.buttonAlpha = buttonAlpha;
            btnParam.tweenAlpha = tweenAlpha;
            button.InitParams(btnParam);
        }
        
    }
}
