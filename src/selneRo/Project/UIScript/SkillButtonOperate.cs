/*
 * Drives one battle skill button. When the player's team changes its active actor, it binds to
 * that hero's skill at the button's index and builds a button controller with a normal state and a
 * joystick-move state, which Update then ticks. The press, click and release handlers check
 * whether the skill can be used. They then request it at once, open a direction or area joystick,
 * show the press effect, or cancel an already active skill. An input-control event from the
 * current active hero replays these same handlers and sends synthetic joystick messages, so
 * scripted input follows the path of a real touch.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using System;
using xGameUtility.Helper;
using selneRo.Project.Assets.GameScripts.UIScript.BattleStage.SkillButtonObj;
using selneRo.Project.Assets.GameScripts.UIScript.BattleStage.SkillButtonObj.SkillButtonState;
using xGameUtility;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.GameLogic.SelectTarget;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;

namespace selneRo.Project.UIScript
{


    public class SkillButtonOperate: MonoBehaviour
    {
        /// <summary>
        /// Passed to JoystickListener.ShowSkillStick when a direction or area joystick opens; Awake
        /// may overwrite it from XDataSkillButtonOperate.
        /// </summary>
        public int joyAlign=0;
        /// <summary>
        /// Optional child that Show and Hide toggle together with the collider.
        /// </summary>
        public GameObject hideNode;
        DynamicCharactor relatedHero;
        HeroSkillModel mCurSkillModel;
        NormalSkillButton mSkillButton;
        /// <summary>
        /// Falls back to 0 while no NormalSkillButton has been fetched, so callers cannot tell that
        /// case from a real index of 0.
        /// </summary>
        public int skillIndex {
            get {
                if (mSkillButton != null)
                {
                    return mSkillButton.SkillIndex;
                }
                return 0;
            }
        }
        /// <summary>
        /// Created lazily on the first accepted active-actor event and never replaced afterwards;
        /// Update skips ticking while it is null.
        /// </summary>
        TBSkillButtonController Buttoncontroller;
        TControllerManager<SkillButtonOperate> m_controllerMgr = new TControllerManager<SkillButtonOperate>();
        public DynamicCharactor RelatedHero {
            get {
                return relatedHero;
            }
        }
        public HeroSkillModel CurSkillModel {
            get { 
                return mCurSkillModel;
            }
        }


        /// <summary>
        /// Enabling the collider lets the button take hits again; Hide disables it so the button
        /// ignores touches while hidden.
        /// </summary>
        public void Show() {
            collider.enabled = true;
            if (hideNode != null)
            {
                hideNode.SetActive(true);
            }
        }
        public void Hide() {
            collider.enabled = false;
            if (hideNode != null)
            {
                hideNode.SetActive(false);
            }
        }
        /// <summary>
        /// Settings from an optional XDataSkillButtonOperate on the same object override the
        /// serialized enabled flag, joyAlign and hideNode before event registration.
        /// </summary>
        void Awake() {
            XDataSkillButtonOperate data = GetComponent<XDataSkillButtonOperate>();
            if (data != null) {
                enabled=data.enabled;
                joyAlign = data.joyAlign;
                hideNode = data.hideNode;
            }
            InitSkill();
        }
        public void InitSkill() {
            // CheckComponent is only a check; every later use of mSkillButton assumes a
            // NormalSkillButton is on this same object.
            mSkillButton = GetComponent<NormalSkillButton>();
            UIHelper.CheckComponent(mSkillButton);
            LevelInfoManager.GetInstance().m_BattleStarted.AddListener(OnBattleStartStateChanged);
            // Removing each handler before adding it keeps a repeated InitSkill call from
            // registering the same handler twice.
            LevelEventManager.GetInstance().RemoveEventListener("level_event_actor_buttoninput_controll", _OnInputControllEvent);
            LevelEventManager.GetInstance().AddEventListener("level_event_actor_buttoninput_controll", _OnInputControllEvent);
            LevelEventManager.GetInstance().RemoveEventListener("level_event_active_actor", _OnActiveActorChanged);
            LevelEventManager.GetInstance().AddEventListener("level_event_active_actor", _OnActiveActorChanged);
        }


        /// <summary>
        /// Rebinds the button whenever the player's team switches its active actor; events for
        /// other teams and negative instance ids are ignored.
        /// </summary>
        void _OnActiveActorChanged(object raiser, System.EventArgs e)
        {
            var param = e as ActiveActorChangeArgs;
            if (null == param)
                return;

            if (param.TeamID != LevelInfoManager.GetInstance().PlayerTeamID)
                return;

            if (param.ActorInstID < 0)
                return;

            // The button component is fetched again here, so the event still works if it arrives
            // before Awake has run.
            mSkillButton = GetComponent<NormalSkillButton>();
            UIHelper.CheckComponent(mSkillButton);

            var actor =  DynamicCharactorMgr.GetInstance().FindCharactor(param.ActorInstID);

            if (actor != null)
            {
                relatedHero = actor;
                if (relatedHero != null)
                {
                    // The skill model is rebound on every actor change, but the controller below
                    // is built only once and keeps serving later heroes.
                    mCurSkillModel = relatedHero.GetSkillModelByIndex(mSkillButton.SkillIndex);
                    if (Buttoncontroller == null)
                    {
                        // The manager and the controller both need this component as context
                        // before the controller's states are added.
                        m_controllerMgr.Context = this;
                        Buttoncontroller = new TBSkillButtonController();
                        Buttoncontroller.Context = this;

                        // The states are registered only if the manager accepted the controller;
                        // otherwise the controller stays set but has no states.
                        if(AddController(Buttoncontroller))
                        {
                            SkillButtonNormalState skillButtonNormalState = new SkillButtonNormalState(this);
                            Buttoncontroller.AddState((int)FsmState.Normal, skillButtonNormalState);
                            SkillJoyStickstate skillJoyStickstate = new SkillJoyStickstate(this);
                            Buttoncontroller.AddState((int)FsmState.JoyStickMove, skillJoyStickstate);
                        }
                    }


                }
            }
        }

        /// <summary>
        /// Turns an external button-control event into the same calls a touch would make, but only
        /// for the current active hero and only on the button whose skill index matches the event.
        /// </summary>
        void _OnInputControllEvent(object sender, EventArgs param)
        {
            if (CurSkillModel == null || (BvEventProcess.Instance.CurActiveHero == null))
                return;

            var actor = sender as DynamicCharactor;
            if (null == actor)
                return;

            if (actor.InstanceID != BvEventProcess.Instance.CurActiveHero.InstanceID)
                return;

            var arg = param as ButtonControllEvent;
            if (null == arg)
                return;

            if (arg.SkillIndex == CurSkillModel.index)
            {
                // OnClick runs first for every operation type, so click-released skills fire
                // before any joystick simulation below.
                OnClick();
                // Type 0 sends a synthetic touch-down at a fixed position, releases the press, and
                // hides the skill joystick for this index.
                if (arg.OperationType == 0)
                {
                    var MgesturePress = TPoolClass<Gesture>.AutoCreate();
                    MgesturePress.fingerIndex = 1;
                    MgesturePress.position = new Vector2(300, 100);
                    JoystickListener.On_TouchDown(MgesturePress);
                    OnPress(false);
                    JoystickListener.HideSkillJoy(arg.SkillIndex);
                    TPoolClass<Gesture>.Recycle(MgesturePress);
                }
                else if (arg.OperationType == 1)
                {
                    var MgesturePress = TPoolClass<Gesture>.AutoCreate();
                    MgesturePress.fingerIndex = 1;
                    MgesturePress.position = new Vector2(300, 100);
                    JoystickListener.On_TouchDown(MgesturePress);
                    OnPress(true);
                    MovingJoystick move = default(MovingJoystick);
                    move.joystickName = "1" ;
                    float radian = 0;
                    move.joystickAxis = new Vector2(Mathf.Sin(radian), Mathf.Cos(radian));
                    move.joystickValue = new Vector2(0.1f, 0f);
                    move.joystick = null;

                    EasyJoystickNGUI.Instance("1").receiverGameObject.SendMessage("On_JoystickMove", move);
                    TPoolClass<Gesture>.Recycle(MgesturePress);
                }
                else if (arg.OperationType == 2)
                {
                    SkillButtonPressEffect.Instance.SetColor(false);
                }
                else if (arg.OperationType == 3)
                {
                    MovingJoystick move = default(MovingJoystick);
                    move.joystickName = "1";
                    // The angle is in degrees, and the axis is (sin, cos) of it. For example, 90
                    // gives (1, 0) and 180 gives about (0, -1).
                    float radian = arg.Angle * Mathf.PI / 180;
                    move.joystickAxis = new Vector2(Mathf.Sin(radian), Mathf.Cos(radian));
                    move.joystickValue = new Vector2(0.5f, 0f);
                    move.joystick = null;


                    EasyJoystickNGUI.Instance("1").receiverGameObject.SendMessage("On_JoystickMove", move);
                }
                else if (arg.OperationType == 4)
                {
                    MovingJoystick move = default(MovingJoystick);
                    move.joystickName = "1";
                    float radian = arg.Angle * Mathf.PI / 180;
                    move.joystickAxis = new Vector2(Mathf.Sin(radian), Mathf.Cos(radian));
                    move.joystickValue = new Vector2(0.5f, 0f);
                    move.joystick = null;
                    EasyJoystickNGUI.Instance("1").receiverGameObject.SendMessage("On_JoystickTouchUp", move);
                }
            }
        }

        void OnBattleStartStateChanged(bool cur, bool last)
        {

        }

        /// <summary>
        /// Unregisters the handlers added in InitSkill, so the singletons hold no callbacks to a
        /// destroyed component.
        /// </summary>
        void OnDestroy()
        {
            LevelInfoManager.GetInstance().m_BattleStarted.RemoveListener(OnBattleStartStateChanged);
            LevelEventManager.GetInstance().RemoveEventListener("level_event_actor_buttoninput_controll", _OnInputControllEvent);
            LevelEventManager.GetInstance().RemoveEventListener("level_event_active_actor", _OnActiveActorChanged);
        }

        /// <summary>
        /// The manager is ticked only after the controller exists, that is, after at least one
        /// active-actor event.
        /// </summary>
        void Update()
        {
            if (Buttoncontroller != null)
            {
                m_controllerMgr.Update(Time.deltaTime);
            }
        }
        bool AddController(IController<SkillButtonOperate> controller)
        {
            if (!m_controllerMgr.AddController(controller))
            {
                return false;
            }

            return true;
        }





        #region bvButton
        /// <summary>
        /// Press-down validates the skill and chooses what to show or open; release just hides the
        /// press effect.
        /// </summary>
        void OnPress(bool isPressed)
        {
            if (isPressed)
            {
                if (null == mCurSkillModel)
                    return;

                if (BvEventProcess.Instance.CurActiveHero == null)
                    return;

                // The maximum-distance indicator is shown only when the skill has a level model.
                if (mCurSkillModel.LevelModel != null)
                {
                    SkillButtonPressEffect.Instance.ShowMaxDis(mCurSkillModel.ID);
                }

                UseHeroSkillHelper.UseSkillCheck bCheck = UseHeroSkillHelper.CheckCanUseSkill(mCurSkillModel.ID, BvEventProcess.Instance.CurActiveHero);


                // When the check fails, a learned skill of the Start release type still enters the
                // joystick-move state. An Immediately skill goes to ReqUseSkill_Immediately, which
                // sends its request whatever the check result.
                if (bCheck != UseHeroSkillHelper.UseSkillCheck.Correct)
                {
                    if (mCurSkillModel.level.Value > 0 && mCurSkillModel.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.Start)
                    {

                        Buttoncontroller.ChangeState((int)FsmState.JoyStickMove);
                    }
                    else if (mCurSkillModel.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.Immediately)
                    {
                        ReqUseSkill_Immediately();
                    }
                    return;
                }


                // On a passing check, CurCancle skills show the effect only while inactive, and
                // RawUp and TargetJoyValue skills show it and fire later in OnClick.
                // RawSelectAngle and RawSelectAreaUp skills open the selection joystick.
                if (mCurSkillModel.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.CurCancle)
                {
                    if (!mCurSkillModel.Active)
                    {
                        SkillButtonPressEffect.Instance.ShowEffect(mCurSkillModel.ID);
                        SkillButtonPressEffect.Instance.SetColor(true);
                    }
                }

                else if (mCurSkillModel.Model.OprationType == SkillModelDefine.ESkillOperationType.RawUp
                    ||
                    mCurSkillModel.Model.OprationType == SkillModelDefine.ESkillOperationType.TargetJoyValue)
                {
                    SkillButtonPressEffect.Instance.ShowEffect(mCurSkillModel.ID);
                    SkillButtonPressEffect.Instance.SetColor(true);
                }
                else if (mCurSkillModel.Model.OprationType == SkillModelDefine.ESkillOperationType.RawSelectAngle)
                {
                    ReqUseSkill_WithChooseDirection();
                }
                else if (mCurSkillModel.Model.OprationType == SkillModelDefine.ESkillOperationType.RawSelectAreaUp)
                {
                    ReqUseSkill_WithChooseArea();
                }
            }
            else
            {
                OnRelease();
            }

        }

        void OnRelease()
        {
            SkillButtonPressEffect.Instance.HideEffect();
        }
        /// <summary>
        /// CurCancle skills toggle here: an inactive one is requested and an active one is
        /// cancelled. RawUp and TargetJoyValue skills are requested, and other operation types do
        /// nothing on click.
        /// </summary>
        void OnClick()
        {

            if (null == mCurSkillModel)
                return;
            if (mCurSkillModel.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.CurCancle)
            {
                if (!mCurSkillModel.Active)
                {
                    ReqUseSkill_Immediately();
                }
                else
                {
                    CancelInvokeSkill();
                }
            }
            else if (mCurSkillModel.Model.OprationType == SkillModelDefine.ESkillOperationType.RawUp
                    ||
                mCurSkillModel.Model.OprationType == SkillModelDefine.ESkillOperationType.TargetJoyValue)
            {
                ReqUseSkill_Immediately();
            }

        }

        /// <summary>
        /// Checks the skill against relatedHero, builds a SkillParam and sends the request, or
        /// shows an error tip for a failed check.
        /// </summary>
        void ReqUseSkill_Immediately()
        {

            if (null == mCurSkillModel || relatedHero == null)
                return;
            UseHeroSkillHelper.UseSkillCheck result = UseHeroSkillHelper.UseSkillCheck.Other;
            // With IntelligentUseSkill on, a TargetJoyValue skill may also retarget through
            // TargetSkillOp before the request is built.
            if (GlobalDefine.IntelligentUseSkill)
            {
                result = UseHeroSkillHelper.CheckCanUseSkill(mCurSkillModel.ID, relatedHero);

                if (mCurSkillModel.Model != null)
                {
                    if (mCurSkillModel.Model.OprationType == SkillModelDefine.ESkillOperationType.TargetJoyValue)
                    {
                        TargetSkillOp(mCurSkillModel.ID, relatedHero);
                    }
                }
            }
            else
            {
                result = UseHeroSkillHelper.CheckCanUseSkill(mCurSkillModel.ID, relatedHero);
            }

            // A passing skill at index 4 targets the active hero's CurrentTransmits and is
            // requested for the active hero's team, unlike the self-targeted path below.
            if (mCurSkillModel.index == 4 && result == UseHeroSkillHelper.UseSkillCheck.Correct)
            {
                SkillParam param = SkillParam.AutoCreate();
                param.raiser = BvEventProcess.Instance.CurActiveHero;
                param.listTarget.Add(BvEventProcess.Instance.CurActiveHero.CurrentTransmits);
                Debug.Log(BvEventProcess.Instance.CurActiveHero.CurrentTransmits.staticData.Name);
                UseHeroSkillHelper.RequestUseSkill(BvEventProcess.Instance.CurActiveHero.TeamID, mCurSkillModel.ID, param);
            }
            else if (result == UseHeroSkillHelper.UseSkillCheck.Correct || ((mCurSkillModel.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.Immediately) && result != UseHeroSkillHelper.UseSkillCheck.Correct))
            {
                SkillParam param = null;
                param = new SkillParam();

                param.loc = relatedHero.transform.position;
                param.raiser = relatedHero;
                param.listTarget.Add(relatedHero);
                param.Targetloc = relatedHero.transform.position;
                // For these two operation types, the hero's Skilltransform is snapped to the
                // hero's position and rotation before the request.
                if (mCurSkillModel.Model.OprationType == SkillModelDefine.ESkillOperationType.RawUp
                    || mCurSkillModel.Model.OprationType == SkillModelDefine.ESkillOperationType.TargetJoyValue
                    )
                {
                    relatedHero.Skilltransform.position = relatedHero.transform.position;
                    relatedHero.Skilltransform.rotation = relatedHero.transform.rotation;

                }
                UseHeroSkillHelper.RequestUseSkill(relatedHero.TeamID, mCurSkillModel.ID, param);
            }
            else
            {
                if (BattleViewTips.Instance == null)
                    return;
                switch (result)
                {
                    case UseHeroSkillHelper.UseSkillCheck.CD_NO:
                        BattleViewTips.Instance.OutputTips(BattleViewTips.TipsSource.UseSkillError, UIHelper.getString(258), Color.red);
                        break;
                    case UseHeroSkillHelper.UseSkillCheck.MP_NO_ENOUGH:
                        BattleViewTips.Instance.OutputTips(BattleViewTips.TipsSource.UseSkillError, UIHelper.getString(259), Color.red);
                        break;
                    case UseHeroSkillHelper.UseSkillCheck.MP_NO:
                        BattleViewTips.Instance.OutputTips(BattleViewTips.TipsSource.UseSkillError, UIHelper.getString(260), Color.red);
                        break;
                    case UseHeroSkillHelper.UseSkillCheck.StateLimit:
                        BattleViewTips.Instance.OutputTips(BattleViewTips.TipsSource.UseSkillError, UIHelper.getString(261), Color.red);
                        break;
                }

            }
        }

        /// <summary>
        /// Retargets only for intelligent skills whose owner's current enemy has the BOSS role
        /// type, calling TryChangeTarget with 0 as its second argument.
        /// </summary>
        void TargetSkillOp(int id, DynamicCharactor actor)
        {
            if (actor == null || actor.staticData == null)
                return;

            if (!SelectTargetHelper.IsIntelligentSkill(id))
                return;

            if (actor.CurrentEnemy != null &&
                actor.CurrentEnemy.staticData != null &&
                actor.CurrentEnemy.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.BOSS)
                SelectTargetHelper.TryChangeTarget(id, 0, actor);
        }

        /// <summary>
        /// The joystick is sized from the button's world-space box: local BoxCollider size times
        /// lossyScale. For example, (100, 100, 0) at scale 0.01 gives (1, 1, 0). The collider must
        /// be a BoxCollider, or the cast throws.
        /// </summary>
        void ReqUseSkill_WithChooseDirection()
        {
            if (null == mCurSkillModel)
                return;
            
            Vector3 scale = Vector3.Scale(((BoxCollider)transform.collider).size, transform.lossyScale);
            

            JoystickListener.ShowSkillStick(mCurSkillModel.ID, transform.position, scale, joyAlign, gameObject);
        }

        /// <summary>
        /// Makes the same ShowSkillStick call as the direction case; only the operation type that
        /// routes here differs.
        /// </summary>
        void ReqUseSkill_WithChooseArea()
        {
            if (null == mCurSkillModel)
                return;
            
            Vector3 scale = Vector3.Scale(((BoxCollider)transform.collider).size, transform.lossyScale);


            JoystickListener.ShowSkillStick(mCurSkillModel.ID, transform.position, scale, joyAlign, gameObject);
        }

        /// <summary>
        /// Asks for the active CurCancle skill to be cancelled, and does nothing until both a hero
        /// and a skill model are bound.
        /// </summary>
        void CancelInvokeSkill()
        {

            if (null == relatedHero || null == mCurSkillModel)
                return;

            UseHeroSkillHelper.RequestCancleSkill(relatedHero, mCurSkillModel.ID);
        }
        #endregion
    }
}
