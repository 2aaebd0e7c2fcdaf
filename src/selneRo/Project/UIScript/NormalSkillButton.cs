/*
 * Drives one battle skill button's look from the live state of the active hero's skill. A
 * controller hands it its UI pieces through InitParams. Start then sets the icon, the level
 * display and the starting alpha from the first selected hero's data, and waits for the
 * battle-start flag. Once that flag is true, the button binds to the active hero's skill model at
 * mSkillIndex and subscribes to level, charge, cooldown, resource, can-use-state and skill-ID
 * changes. Most of these handlers feed TryChangeCanUseState, which sets the alpha, the fade tween
 * and the click animation, and OnDestroy removes every subscription.
 */
using UnityEngine;
using System.Collections;
using xGameUtility;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.UILogic.BattleLogic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript;
using DynamicCharactorData = xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Subclasses can hook in through Awake, OnSetSkillModel and OnSkillCDTimeChange, and can call
    /// TryChangeCanUseState.
    /// </summary>
    public class NormalSkillButton : MonoBehaviour {
        private int mSkillIndex;
        public int SkillIndex { get { return mSkillIndex; } }
        protected UISprite skillIcon;
        protected ShowSkillLevel_UI skillLevel_UI;
        protected GameObject invokeEffect;
        protected SliderControl skillCDSlider;
        protected UIAlpha buttonAlpha;
        protected TweenChildrenAlpha tweenAlpha;

        /// <summary>
        /// Guards InitParams so the UI references are assigned only once per component; later calls
        /// are ignored.
        /// </summary>
        private bool mInitParam = false;
        private DynamicCharactor mRelatedHero;
        protected HeroSkillModel mCurSkillModel;
        /// <summary>
        /// Kept only so RemoveCDEvent can dispose the cooldown subscription that RegisterCDEvent
        /// created.
        /// </summary>
        private SkillCDListener mCachedSkillCDListener;

        protected virtual void Awake()
        {
        }

        public virtual void InitParams(SkillButtonParam param)
        {
            // A null param leaves every UI field unset, and a second call cannot replace
            // references that handlers may already be using.
            if (mInitParam || param == null) return;

            mInitParam = true;

            mSkillIndex = param.skillIndex;
            skillIcon = param.skillIcon;
            skillLevel_UI = param.skillLevel_UI;
            invokeEffect = param.invokeEffect;
            skillCDSlider = param.skillCDSlider;
            buttonAlpha = param.buttonAlpha;
            tweenAlpha = param.tweenAlpha;

            CheckComponent();
        }

        private void CheckComponent()
        {
            UIHelper.CheckComponent(skillIcon);
            UIHelper.CheckComponent(skillLevel_UI);
            UIHelper.CheckComponent(invokeEffect);
            UIHelper.CheckComponent(skillCDSlider);
            UIHelper.CheckComponent(buttonAlpha);
            UIHelper.CheckComponent(tweenAlpha);
        }

        /// <summary>
        /// The controller calls InitParams right after AddComponent, and Unity runs Start later, so
        /// the UI fields read here are already filled.
        /// </summary>
        private void Start() 
        {
            InitAtlas();
            InitButton();

            LevelInfoManager inst = TSingleton<LevelInfoManager>.GetInstance();
            inst.m_BattleStarted.AddListener(OnBattleStartStateChanged);
            // A button added in a running battle (the active hero changed) binds at once.
            OnBattleStartStateChanged(inst.m_BattleStarted.Value, false);
            
        }

        /// <summary>
        /// Only a true value binds anything. The listener is removed first so binding happens at
        /// most once, and if there is no active hero at that moment the button stays unbound for
        /// good.
        /// </summary>
        private void OnBattleStartStateChanged(bool cur, bool last)
        {
            if (cur)
            {
                LevelInfoManager inst = TSingleton<LevelInfoManager>.GetInstance();

                inst.m_BattleStarted.RemoveListener(OnBattleStartStateChanged);

                mRelatedHero = BvEventProcess.Instance.CurActiveHero;
                if (mRelatedHero != null)
                {
                    mCurSkillModel = mRelatedHero.GetSkillModelByIndex(mSkillIndex);

                    InitEvent();

                    OnSetSkillModel();
                }
            }
        }

        //extra setting besides of event's initialize, called just after InitEvent when the battle starts
        protected virtual void OnSetSkillModel()
        {

        }

        /// <summary>
        /// The IsCanUse listener is added only for HoldFinish skills, but RemoveEvent removes it
        /// for every release type. The other subscriptions are made for all skills.
        /// </summary>
        private void InitEvent()
        {
            if (mCurSkillModel == null) return;

            if (mCurSkillModel.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.HoldFinish)
            {
                RegisterIsCanUseEvent();
            }
            RegisterLevelEvent();
            RegisterInvokeStateEvent();
            RegisterCDEvent();
            RegisterConsumeChangeEvent();
            RegisterCanUseSkillEvent();
            RegisterSkillIDChangeEvent();
        }

        private void RemoveEvent()
        {
            RemoveIsCanUseEvent();
            RemoveLevelEvent();
            RemoveInvokeStateEvent();
            RemoveCDEvent();
            RemoveConsumeChangeEvent();
            RemoveCanUseSkillEvent();
            RemoveSkillIDChangeEvent();
        }

        /// <summary>
        /// The battle-start listener is removed here as well, because the battle may never have
        /// started. When no skill model was bound, no skill events exist to remove.
        /// </summary>
        private void OnDestroy()
        {
            TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.RemoveListener(OnBattleStartStateChanged);
            if (mCurSkillModel == null) return;
            RemoveEvent();
        }

        /// <summary>
        /// Slots 3 and 4 keep whatever atlas their sprite already has; every other slot switches to
        /// the battle dynamic atlas.
        /// </summary>
        private void InitAtlas()
        {
            if (skillIcon && mSkillIndex != 3 && mSkillIndex != 4)
            {
                skillIcon.atlas = DynamicAtlas.GetInstance().GetAtlas(UIDefine.BattleDynamicAtlas);
            }
        }

        /// <summary>
        /// Reads the skill from the first entry of selectedheroList, not from the active hero used
        /// later in battle. Any early return also skips setting the slider format at the end.
        /// </summary>
        private void InitButton()
        {
            DynamicCharactorData heroData =
                        DynamicCharactorDataMgr.GetInstance().GetData(UserData.GetInstance().selectedheroList[0]);
            if (heroData == null)
            {
                Debug.LogError(string.Format("Failed to get actor data , role id = {0}", UserData.GetInstance().selectedheroList[0]));
                return;
            }
            // The index must fit the hero's skill list. For example, index 2 needs ExtraDataCount
            // of at least 3, so a count of 2 logs the error and stops here.
            if (heroData.ExtraDataCount < mSkillIndex + 1)
            {
                Debug.LogError(string.Format("actor {0} : skill count error, skill count = {1}", UserData.GetInstance().selectedheroList[0],
                                    heroData.ExtraDataCount));
                return;
            }
            int skillID = heroData.GetExtraDataByIndex(mSkillIndex);
            if (skillID < 0)
            {
                return;
            }
            SkillModel skillModel = SkillDataManager.GetInstance().GetSkillModel(skillID);
            if (skillModel != null)
            {
                if (skillIcon != null)
                {
                    skillIcon.spriteName = skillModel.Icon;
                }
                if (skillLevel_UI != null)
                {
                    skillLevel_UI.SkillLevel = skillModel.BasicLevel;
                    skillLevel_UI.InitMaxLevel(skillModel.MaxLevel);
                }

                // A skill that starts learned (BasicLevel above 0) shows at 0.7 alpha; an
                // unlearned one is dimmed to 0.2.
                if (skillModel.BasicLevel > 0)
                {
                    StartCoroutine(_InitButtonAlpha(0.7f));
                }
                else
                {
                    StartCoroutine(_InitButtonAlpha(0.2f));
                }
                
            }

            //skillCDSlider
            skillCDSlider.Format = "{0}";
        }

        /// <summary>
        /// Yielding 0 resumes on the next frame, so the alpha is applied one frame after Start
        /// rather than inside it.
        /// </summary>
        private IEnumerator _InitButtonAlpha(float alpha)
        {
            yield return 0;
            buttonAlpha.alpha = alpha;
        }

        /// <summary>
        /// Both flags start true. The disabled mask is removed only when both resource checks pass,
        /// and TryChangeCanUseState refuses to enable while either one is false.
        /// </summary>
        private bool consum1_Enough = true;
        private bool consum2_Enough = true;

        #region HoldToRelease event Handler
        private void RegisterIsCanUseEvent()
        {
            mCurSkillModel.IsCanUse.AddListener(OnSkillIsCanUseChange);
        }

        private void RemoveIsCanUseEvent()
        {
            mCurSkillModel.IsCanUse.RemoveListener(OnSkillIsCanUseChange);
        }

        private void OnSkillIsCanUseChange(bool cur, bool last)
        {
            TryChangeCanUseState(cur);
        }
        #endregion

        #region SkillLevel event handler
        private void RegisterLevelEvent()
        {
            mCurSkillModel.level.AddListener(OnSkillLevelChange);
        }

        private void RemoveLevelEvent()
        {
            mCurSkillModel.level.RemoveListener(OnSkillLevelChange);
        }

        /// <summary>
        /// Besides updating the level label, a move to level 1 from any other level tries to enable
        /// the button, since level 0 blocks it in TryChangeCanUseState.
        /// </summary>
        private void OnSkillLevelChange(int cur, int last)
        {
            if (skillLevel_UI != null)
            {
                skillLevel_UI.SkillLevel = cur;
            }

            if(cur == 1 && cur != last)
            {
                TryChangeCanUseState(true);
            }

            if (mCurSkillModel == null)
            {
                return;
            }
        }
        #endregion

        #region Invoke state event handler
        /// <summary>
        /// Only ChargeToRelease skills report active-state changes; the invoke effect is shown
        /// while the skill is active and hidden otherwise.
        /// </summary>
        private void RegisterInvokeStateEvent()
        {
            if (mCurSkillModel.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.ChargeToRelease)
            {
                mCurSkillModel.AddActiveChangedListener(OnSkillInvokeStateChange);
            }
        }

        private void RemoveInvokeStateEvent()
        {
            if (mCurSkillModel.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.ChargeToRelease)
            {
                mCurSkillModel.RemoveChangedListener(OnSkillInvokeStateChange);
            }
        }

        private void OnSkillInvokeStateChange(bool cur, bool last)
        {
            if (cur != last)
            {
                if (cur)
                {
                    if (invokeEffect != null)
                    {
                        invokeEffect.SetActive(true);
                    }
                }
                else
                {
                    if (invokeEffect != null)
                    {
                        invokeEffect.SetActive(false);
                    }
                }
            }
        }
        #endregion

        #region CD event handler
        private void RegisterCDEvent()
        {
           // The listener object reports (current, total) cooldown times to OnSkillCDTimeChange
           // until RemoveCDEvent disposes it.
           mCachedSkillCDListener = new SkillCDListener(mRelatedHero, mCurSkillModel, OnSkillCDTimeChange);
        }

        private void RemoveCDEvent()
        {
            if(mCachedSkillCDListener != null)
                mCachedSkillCDListener.Dispose();
        }

        /// <summary>
        /// The cooldown slider is shown and the icon grayed only while time remains and the skill
        /// cannot be cancelled. When the time reaches zero, or the skill turns cancellable, the
        /// slider is hidden and the button is re-enabled. A positive time on a cancellable skill
        /// changes nothing. For example, (3.5, 10) shows the slider with Power 3.5 and MaxPower 10
        /// and disables the button once; a following (0, 10) hides it and calls
        /// TryChangeCanUseState(true).
        /// </summary>
        protected virtual void OnSkillCDTimeChange(float curCDTime, float totalCDTime)
        {
            if (mCurSkillModel == null)
            {
                return;
            }
            if (curCDTime > 0 && !mCurSkillModel.IsCanCancel.Value)
            {
                // The activeSelf check keeps the gray-out and disable steps to the first tick of a
                // cooldown, not every update.
                if (!skillCDSlider.gameObject.activeSelf)
                {
                    skillCDSlider.gameObject.SetActive(true);
                    if (skillIcon != null)
                    {
                        skillIcon.Gary = true;
                    }
                    TryChangeCanUseState(false);
                }
                if (curCDTime != skillCDSlider.Power)
                {
                    skillCDSlider.Power = curCDTime;
                }
                if (totalCDTime != skillCDSlider.MaxPower)
                {
                    skillCDSlider.MaxPower = totalCDTime;
                }
            }
            else if (curCDTime <= 0)
            {
                if (skillCDSlider.gameObject.activeSelf || mCurSkillModel.IsCanCancel.Value)
                {
                    skillCDSlider.gameObject.SetActive(false);
                    if (skillIcon != null)
                    {
                        skillIcon.Gary = false;
                    }
                    TryChangeCanUseState(true);
                }
            }
        }            
        #endregion

        #region Consume event handler for Consumable skill
        /// <summary>
        /// Level-1 skill data decides which hero values to watch, and a cost is watched only when
        /// its value is above zero. RemoveConsumeChangeEvent instead removes both consume types
        /// read from the current LevelModel.
        /// </summary>
        private void RegisterConsumeChangeEvent()
        {
            if (mRelatedHero == null || mCurSkillModel == null) return;

            int skillLevel = 1;
            //skill level
            SkillLevel curLevelModel = SkillDataManager.GetInstance().GetSkillLevelModel(
                mCurSkillModel.ID, skillLevel);

            if (curLevelModel != null)
            {
                if (curLevelModel.ConsumValue1 > 0)
                {
                    mRelatedHero.DynamicData.AddDataChangeListener(curLevelModel.ConsumType1, OnConsum1Change);
                }
                if (curLevelModel.ConsumValue2 > 0)
                {
                    mRelatedHero.DynamicData.AddDataChangeListener(curLevelModel.ConsumType2, OnConsum2Change);
                }
            }
        }

        private void RemoveConsumeChangeEvent()
        {
            if (mRelatedHero != null && mCurSkillModel != null && mRelatedHero.DynamicData != null && mCurSkillModel.LevelModel != null)
            {
                mRelatedHero.DynamicData.RemoveDataChangeListener(mCurSkillModel.LevelModel.ConsumType1, OnConsum1Change);
                mRelatedHero.DynamicData.RemoveDataChangeListener(mCurSkillModel.LevelModel.ConsumType2, OnConsum2Change);
            }
        }

        /// <summary>
        /// Compares the watched value with the current level's cost. For example, with cost 30 a
        /// value of 20 clears consum1_Enough and adds the mask, and a later value of 40 removes the
        /// mask only if consum2_Enough is still true. Updates are ignored below level 1.
        /// </summary>
        void OnConsum1Change(int curValue, int lastValue)
        {
            if (mCurSkillModel == null || mCurSkillModel.level.Value < 1) return;

            if (curValue < mCurSkillModel.LevelModel.ConsumValue1)
            {
                consum1_Enough = false;
                AddUnableUseSkillMask();
            }
            else
            {
                consum1_Enough = true;

                if(consum2_Enough)
                {
                    RemoveUnableUseSkillMask();
                }
            }
        }

        void OnConsum2Change(int curValue, int lastValue)
        {
            if (mCurSkillModel.level.Value < 1) return;

            if (curValue < mCurSkillModel.LevelModel.ConsumValue2)
            {
                consum2_Enough = false;
                AddUnableUseSkillMask();
            }
            else
            {
                consum2_Enough = true;

                if(consum1_Enough)
                {
                    RemoveUnableUseSkillMask();
                }
            }
        }

        /// <summary>
        /// Non-null while the disabled mask is shown, so at most one mask exists at a time.
        /// </summary>
        GameObject disableSkillMask;
        void AddUnableUseSkillMask()
        {
            if (disableSkillMask != null)
                return;

            // Instantiates the mask prefab under this button and asks it to copy the current icon;
            // DontRequireReceiver keeps this silent if the prefab has no UpdateIcon handler.
            disableSkillMask = NGUITools.AddChild(gameObject,xGameUtility.FS.LoadUI("UIPrefab/DisableSkillMask", typeof(GameObject)) as GameObject);
            if(disableSkillMask != null && skillIcon != null)
                disableSkillMask.SendMessage("UpdateIcon",skillIcon.spriteName,SendMessageOptions.DontRequireReceiver);

            TryChangeCanUseState(false);
        }

        /// <summary>
        /// Re-enabling is attempted only when a mask was actually present, and TryChangeCanUseState
        /// can still refuse it.
        /// </summary>
        void RemoveUnableUseSkillMask()
        {
            if (disableSkillMask != null)
            {
                GameObject.Destroy(disableSkillMask);

                TryChangeCanUseState(true);
            }
        }
        #endregion
    
        #region CanUseSkill change
        void RegisterCanUseSkillEvent()
        {
            mRelatedHero.AddStateChangeListener(CharactorState.CanUseSkill, OnSkillCanUseStateChange);
        }

        void RemoveCanUseSkillEvent()
        {
            if (mRelatedHero != null)
            {
                mRelatedHero.RemoveStateChangeListener(CharactorState.CanUseSkill, OnSkillCanUseStateChange);
            }
        }

        void OnSkillCanUseStateChange(bool cur, bool last)
        {
            TryChangeCanUseState(cur);
        }
        #endregion

        /// <summary>
        /// With true, the button is enabled only if it passes every check in order: the skill is
        /// learned; it is not in an uncancellable cooldown whose release time has run out; both
        /// resource flags are set; CheckConsum passes, and a failure here adds the mask instead;
        /// and the hero's CanUseSkill state is true. It then replays the fade tween, except for
        /// assist skills, and any click animation. With false, the tween is stopped and the alpha
        /// forced to 0.2, but only when buttonAlpha is set.
        /// </summary>
        protected void TryChangeCanUseState(bool canUse)
        {
            if (mCurSkillModel == null)
            {
                return;
            }

            if (canUse)
            {
                if (mCurSkillModel.level.Value < 1 ||
                    (
                    mCurSkillModel.cdTime > 0 && !mCurSkillModel.IsCanCancel.Value &&
                        (mCurSkillModel.CurReleaseTime.Value <= 0)
                    ) ||
                    !consum1_Enough || !consum2_Enough)
                {
                    return;
                }

                if(!UseHeroSkillHelper.CheckConsum(mCurSkillModel, mRelatedHero))
                {
                    AddUnableUseSkillMask();
                    return;
                }

                if (mRelatedHero == null)
                {
                    return;
                }
                bool res = false;
                mRelatedHero.GetState(CharactorState.CanUseSkill, out res);
                if (!res)
                {
                    return;
                }
                if (mCurSkillModel.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.AssistSkill)
				{
                }
				else if (tweenAlpha != null)
                {
                    tweenAlpha.ResetToBeginning();
                    tweenAlpha.PlayForward();
                }

                ButtonClickAnim clickAnim = GetComponent<ButtonClickAnim>();
                if (clickAnim != null)
                {
                    clickAnim.PlayAnim();
                }
            }
            else
            {
                if (buttonAlpha != null)
                {
                    if (tweenAlpha != null)
                    {
                        tweenAlpha.enabled = false;
                    }
                    buttonAlpha.alpha = 0.2f;
                }
            }
        }

        /// <summary>
        /// A skill-ID change only swaps the icon sprite. The level, cooldown and consume bindings
        /// made for the earlier skill stay as they are.
        /// </summary>
        void RegisterSkillIDChangeEvent()
        {
            mCurSkillModel.AddIDChangeListener (OnSkillIDChange);
        }

        void RemoveSkillIDChangeEvent()
        {
            if (mCurSkillModel != null)
            {
                mCurSkillModel.RemoveIDChangeListener (OnSkillIDChange);
            }
        }

        void OnSkillIDChange(int cur, int last)
        {
            int skillID = cur;
            SkillModel skillModel = SkillDataManager.GetInstance().GetSkillModel(skillID);
            if (skillModel != null && skillIcon != null)
            {
                skillIcon.spriteName = skillModel.Icon;
            }
        }
    }
}
