#region 文件信息
/**
 * JoystickListener.cs
 * 系统鼠标摇杆、技能触发监听
 * 
 * 当前版本: 1.0
 * 创建时间: 2015/8/29 星期六 20:02:11
 * 
 */
#endregion


using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.GameLogic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.GameLogic.UILogic;
using xGameData.Charactor;
using xGameData.Skill;
using static xGameData.Skill.SkillModelDefine;

using xGameEngine.Charactor;

using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev;
using xGameUtility;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;
using ESkillReleaseType = xGameData.Skill.SkillModelDefine.ESkillReleaseType;


namespace selneRo.Project.UIScript
{
    /// <summary>
    /// 双头的中间摇杆监听接收处理
    /// </summary>
    public class JoystickListener : MonoBehaviour
    {
        /// <summary>
        /// Magnitude limit for the stick's joystickValue. Past it, stick "1" tints the selection
        /// effect with SetColor(false) and shows a warning tip. Releasing sticks "1" or "2" beyond
        /// it does not request the skill or summoner effect. The value is static, so all instances
        /// share it. Awake resets it to 0.98 outside the "Teaching" level.
        /// </summary>
        static float deadDistance = 0.98f;

        public float SkillMoveFirstMinAngle; //第一次移动是视情况进入拖动状态需要的最小角度
        /// <summary>
        /// Copied from XDataJoystickListener in Awake. This is how far the stick-"1" magnitude must
        /// move from the first recorded move before aiming switches to drag mode. For example, with
        /// a first magnitude of 0.2 and a limit of 0.3, dragging starts once the magnitude reaches
        /// 0.5.
        /// </summary>
        public float SkillMoveFirstMinDist;//第一次移动是视情况进入拖动状态需要的最小距离

        /// <summary>
        /// Finger distance recorded when a two-finger touch starts. On_TouchDown2Fingers sets it to
        /// -1 while stick "0" or "1" is a virtual joystick, which makes On_TouchUp2Fingers skip the
        /// pinch check.
        /// </summary>
        float twofingerDragStartDist;
        /// <summary>
        /// Skill set by ShowSkillJoy or ShowSkillStick, and only after all their checks pass. It is
        /// static, so the move and release handlers of any instance read the same skill.
        /// </summary>
        private static SkillModel curSkillModel;
        /// <summary>
        /// Button that opened stick "1". When that stick is released, the button is sent
        /// ReqUseSkill_Immediately (inside the dead distance) and then Show.
        /// </summary>
        private static GameObject curUseSkillButton;
        /// <summary>
        /// Lazily filled from Camera.main. UnsubscribeEvent clears it, so the next use fetches the
        /// camera again.
        /// </summary>
        private static Transform _CameraCacheTransform;
        private static Transform _playerCacheTransform;

        /// <summary>
        /// Last touch-down gesture whose finger matches stick "1"'s joystickIndex. Showing the
        /// stick replays it as start and down, so the finger already on the skill button drives the
        /// stick without lifting. Awake clears it.
        /// </summary>
        private static Gesture _lastGesture;

        static public void HideSkillJoy(int Num)
        {
            // The instance is looked up by the number's text, so 1 selects stick "1".
            EasyJoystickNGUI.Instance(Num.ToString()).enabled = false;
        }

        static public void ShowSkillJoy(int skillID, Vector3 position, Vector3 scale, int align, GameObject callButton)
        {
            // Only one skill stick at a time. While stick "1" is enabled, a second skill press is
            // ignored.
            if (EasyJoystickNGUI.Instance("1").enabled)
                return;

            if (BvEventProcess.Instance.CurActiveHero == null)
                return;

            SkillModel tmpSkillModel = SkillDataManager.GetInstance().GetSkillModel(skillID);

            if (tmpSkillModel == null)
                return;

            // Stored only after the hero and skill checks pass, so a rejected call keeps the
            // previous skill and button.
            curSkillModel = tmpSkillModel;
            curUseSkillButton = callButton;
            EasyJoystickNGUI.Instance("1").enabled = true;

            UIAtlas atlas = DynamicAtlas.GetInstance().GetAtlas(UIDefine.BattleDynamicAtlas);

            EasyJoystickNGUI.Instance("1").SetCenterPosition(position, scale, align, curSkillModel.Icon, atlas);

            if (_CameraCacheTransform == null)
            {
                _CameraCacheTransform = Camera.main.transform;
            }

            Vector3 _angle = _CameraCacheTransform.forward;
            _angle.y = 0;
            _angle.z = -_angle.z;

            // Hands the remembered touch to the stick so it behaves as if the touch began on it.
            EasyJoystickNGUI.Instance("1").On_TouchStart(_lastGesture);
            EasyJoystickNGUI.Instance("1").On_TouchDown(_lastGesture);
        }

        //显示摇杆(和直接使用技能,还是有点区别,让玩家操作摇杆选择技能的释放方向。)
        static public void ShowSkillStick(int skillID, Vector3 position, Vector3 scale, int align, GameObject callButton)
        {
            // Same guards as ShowSkillJoy. Unlike ShowSkillJoy, this also shows the selection
            // effect and aims it before enabling stick "1".
            if (EasyJoystickNGUI.Instance("1").enabled)
                return;

            if (BvEventProcess.Instance.CurActiveHero == null)
                return;

            SkillModel tmpSkillModel = SkillDataManager.GetInstance().GetSkillModel(skillID);

            if (tmpSkillModel == null)
                return;

            curSkillModel = tmpSkillModel;
            curUseSkillButton = callButton;

            //播放技能选择动画
            SkillButtonPressEffect.Instance.ShowEffect(skillID);
            // True marks the in-range look. The move handler flips it to false once the stick
            // passes deadDistance.
            SkillButtonPressEffect.Instance.SetColor(true);

            if (SkillButtonPressEffect.Instance.m_skillSelEffect != null)
            {
                // Copies the effect's pose to the hero's Skilltransform first. Skilltransform
                // carries the cast rotation and position, so it starts matching the effect before
                // any aiming changes it.
                BvEventProcess.Instance.CurActiveHero.Skilltransform.rotation = SkillButtonPressEffect.Instance.m_skillSelEffect.transform.rotation;
                BvEventProcess.Instance.CurActiveHero.Skilltransform.position = SkillButtonPressEffect.Instance.m_skillSelEffect.transform.position;
            }

            //  方向性智能技能选择逻辑:
            //  1.释放范围内存在敌人,则智能选择靠近的敌人释放  下一个默认组合键
            //  2.释放范围内不存在敌人,且下一个默认组合键不存在时:
            //      1.指向性技能:保持圈的大小(保持不出现技能无法使用的现象)
            //      2.影响性技能:按一定算法影响荧光圈的大小
            if (GlobalDefine.IntelligentUseSkill)
            {
                // Both branches run IntelligentUseSkill. In the else branch, the effect's
                // RotationFreezePos is enabled with the hero's skill rotation only if CurrentEnemy
                // is still null afterwards.
                if (BvEventProcess.Instance.CurActiveHero.CurrentEnemy != null)
                {
                    IntelligentUseSkill(curSkillModel.ID);
                }
                else
                {
                    IntelligentUseSkill(curSkillModel.ID);

                    //技能没有指定到任何目标---》让圈自动旋转
                    if (BvEventProcess.Instance.CurActiveHero.CurrentEnemy == null)
                    {
                        // Kept in the static SkillEffectScript so the first real drag on stick "1"
                        // can find it, turn it off and reset the effect's rotation.
                        SkillEffectScript = SkillButtonPressEffect.Instance.m_skillSelEffect.GetComponent<RotationFreezePos>();
                        if (SkillEffectScript != null)
                        {
                            SkillEffectScript.enabled = true;
                            SkillEffectScript.m_rotation = BvEventProcess.Instance.CurActiveHero.Skilltransform.rotation;
                        }
                    }
                }
            }

            EasyJoystickNGUI.Instance("1").enabled = true;

            UIAtlas atlas = DynamicAtlas.GetInstance().GetAtlas(UIDefine.BattleDynamicAtlas);

            EasyJoystickNGUI.Instance("1").SetCenterPosition(position, scale, align, curSkillModel.Icon, atlas);

            if (_CameraCacheTransform == null)
            {
                _CameraCacheTransform = Camera.main.transform;
            }

            if (_playerCacheTransform == null)
            {
                // Resolved once from the player team's active hero ID. The cache is dropped again
                // in UnsubscribeEvent.
                int playerHeroID = LevelInfoManager.GetInstance().GetTeamActiveHeroID(LevelInfoManager.GetInstance().PlayerTeamID);
                DynamicCharactor cha = DynamicCharactorMgr.GetInstance().FindCharactor(playerHeroID);

                _playerCacheTransform = cha.transform;
            }

            Vector3 _angle = _CameraCacheTransform.forward;
            _angle.y = 0;
            _angle.z = -_angle.z;

            // The touch is replayed only when a matching touch-down was recorded for stick "1".
            if (_lastGesture != null)
            {
                EasyJoystickNGUI.Instance("1").On_TouchStart(_lastGesture);
                EasyJoystickNGUI.Instance("1").On_TouchDown(_lastGesture);
            }

            if (callButton != null)
            {
                // The calling button is hidden while the stick is up. On_JoystickTouchUp sends
                // Show to it again on release.
                callButton.SendMessage("Hide", SendMessageOptions.DontRequireReceiver);
            }
        }

        // 方向性智能偏移逻辑:
        // 1、如果圈内范围内存在敌人选择靠近的敌人来朝向，且第二默认组合键不存在将圈智能调整到靠近的敌人位置
        // 2、如果圈范围内不存在敌人，如果第二默认存在则以第二默认组合键作为朝向
        // 3、如果第二默认不存在则则让特效圈进行自动旋转效果
        static private void IntelligentUseSkill(int id)
        {
            // Skills that SelectTargetHelper does not mark as intelligent only turn toward the
            // current enemy. Intelligent ones branch on OprationType: Effect also moves the
            // circle, Dir only rotates, and any other type just turns.
            if (!selneRo.GameLogic.SelectTarget.SelectTargetHelper.IsIntelligentSkill(id))
            {
                SkillOp();
                return;
            }

            if (curSkillModel.OprationType == ESkillOperationType.ESkillOperationType_Effect)
            {
                MouseSkillOp(id);
            }
            else if (curSkillModel.OprationType == ESkillOperationType.ESkillOperationType_Dir)
            {
                DirSkillOp(id);
            }
            else
            {
                SkillOp();
            }
        }

        /// <summary>
        /// 技能的朝向选择
        /// </summary>
        private static bool SkillOp()
        {
            // With no enemy it returns false and leaves the rotation the caller set. MouseSkillOp
            // stops there and does not move the circle.
            if (BvEventProcess.Instance.CurActiveHero.CurrentEnemy == null)
            { return false; }

            Vector3 _angle = BvEventProcess.Instance.CurActiveHero.CurrentEnemy.transform.position -
                BvEventProcess.Instance.CurActiveHero.transform.position;

            // The height difference is dropped so only yaw is used. For example, an enemy at
            // (3,2,4) from a hero at the origin gives (3,0,4), which is about 36.9 degrees of yaw.
            _angle = new Vector3(_angle.x, 0, _angle.z);

            Quaternion _rotation = Quaternion.FromToRotation(Vector3.forward, _angle);

            BvEventProcess.Instance.CurActiveHero.Skilltransform.rotation = _rotation;

            SkillButtonPressEffect.Instance.m_skillSelEffect.transform.rotation = _rotation;

            // Stored in the shared static field. Enabling RotationFreezePos with this rotation
            // keeps the effect aimed at the enemy until a drag disables it.
            SkillEffectScript = SkillButtonPressEffect.Instance.m_skillSelEffect.GetComponent<RotationFreezePos>();

            if (SkillEffectScript != null)
            {
                SkillEffectScript.enabled = true;
                SkillEffectScript.m_rotation = BvEventProcess.Instance.CurActiveHero.Skilltransform.rotation;
            }

            return true;
        }

        private static void MouseSkillOp(int id)
        {
            DynamicCharactor target = BvEventProcess.Instance.CurActiveHero.CurrentEnemy;
            // Targets are re-picked when there is no enemy or the enemy's static RoleType is HOST.
            // Then SkillOp turns toward whatever enemy is current.
            if (target == null || target.staticData != null && target.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_HOST)
            {
                //目标无效则重新选择目标
                //跟CheckSkillOperation的区别在于,CheckSkillOperation会根据Continuous值来检测并选择目标
                selneRo.GameLogic.SelectTarget.SelectTargetHelper.TryChangeTarget(id, 0, BvEventProcess.Instance.CurActiveHero);
            }

            //修改技能朝向
            if (!SkillOp())
            { return; }

            if (curSkillModel.OprationType == ESkillOperationType.ESkillOperationType_Effect)
            {
                // Moves the circle out by the rate SelectTargetHelper computes for this skill and
                // hero.
                SkillButtonPressEffect.Instance.ChangePostion(selneRo.GameLogic.SelectTarget.SelectTargetHelper.GetSkillShowRate(id, BvEventProcess.Instance.CurActiveHero));
            }

            // Runs after ChangePostion, so the cast point taken from the effect's first child is
            // the moved circle position.
            BvEventProcess.Instance.CurActiveHero.Skilltransform.position = SkillButtonPressEffect.Instance.m_skillSelEffect.transform.GetChild(0).position;
        }

        private static void DirSkillOp(int id)
        {
            DynamicCharactor target = BvEventProcess.Instance.CurActiveHero.CurrentEnemy;
            // Same re-targeting rule as MouseSkillOp, but only the rotation changes and the circle
            // position is left as it was.
            if (target == null || target.staticData != null && target.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_HOST)
            {
                //目标无效则重新选择目标
                //跟CheckSkillOperation的区别在于,CheckSkillOperation会根据Continuous值来检测并选择目标
                selneRo.GameLogic.SelectTarget.SelectTargetHelper.TryChangeTarget(id, 0, BvEventProcess.Instance.CurActiveHero);
            }

            //修改技能朝向
            SkillOp();
        }

        /// <summary>
        /// Handlers are attached to EasyTouch's static events. The two-finger pinch handlers are
        /// added only in the "3v3Pro" level.
        /// </summary>
        void OnEnable()
        {
            //点击事件处理
            EasyTouch.On_SimpleTap += On_SimpleTap;
            EasyTouch.On_TouchDown += On_TouchDown;

            EasyTouch.On_Swipe += On_Swipe;

            //moba2
            if (Application.loadedLevelName == "3v3Pro")
            {
                EasyTouch.On_TouchStart2Fingers += On_TouchStart2Fingers;
                EasyTouch.On_TouchDown2Fingers += On_TouchDown2Fingers;
                EasyTouch.On_TouchUp2Fingers += On_TouchUp2Fingers;
            }
        }

        private void OnDisable()
        {
            // OnDisable and OnDestroy both unsubscribe. Removing a handler that is no longer
            // attached is a no-op for C# events, so the second call does no harm.
            UnsubscribeEvent();
        }

        private void OnDestroy()
        {
            UnsubscribeEvent();
        }

        private void UnsubscribeEvent()
        {
            Debug.Log(".....................UnsubscribeEvent................");

            //点击事件处理
            EasyTouch.On_SimpleTap -= On_SimpleTap;
            EasyTouch.On_TouchDown -= On_TouchDown;

            //moba2
            if (Application.loadedLevelName == "3v3Pro")
            {
                EasyTouch.On_TouchStart2Fingers -= On_TouchStart2Fingers;
                EasyTouch.On_TouchDown2Fingers -= On_TouchDown2Fingers;
                EasyTouch.On_TouchUp2Fingers -= On_TouchUp2Fingers;
            }

            // Dropping the static caches makes the next handler re-read Camera.main and the active
            // hero's transform.
            _CameraCacheTransform = null;
            _playerCacheTransform = null;
        }

        //监听画圈
        void On_Swipe(Gesture gesture)
        {
        }

        /// <summary>
        /// 摇杆是在up那一帧触发，技能需要在down那一帧触发
        /// </summary>
        public static void On_TouchDown(Gesture gesture)
        {
            // Only the finger that stick "1" owns is remembered, so touches on other sticks or the
            // screen never replace it.
            if ((EasyJoystickNGUI.Instance("1").joystickIndex == gesture.fingerIndex))
            {
                _lastGesture = gesture;
            }
        }


        void On_JoystickMove(MovingJoystick move)
        {
            // Stick "2" in Alarm mode raises RequestUseAlarm with the raw axis and stops.
            // Otherwise it aims through MoveEye and falls through, where the remaining branches
            // act only on sticks "0" and "1".
            if (move.joystickName == "2")
            {
                if (CurrentJoyStickType == JoyStickType.Alarm)
                {
                    Vector2 vec2 = new Vector2(move.joystickAxis.x, move.joystickAxis.y);

                    UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.RequestUseAlarm, vec2);
                    return;
                }
                else
                {
                    MoveEye(move);
                }
            }


            //在攻击时不能移动
            if (move.joystickName == "0" && !MoveAttackRule.MoveCanInterruptAttack(BvEventProcess.Instance.CurActiveHero) && DefaultSettingDefine.DefaultSetting_IsMoveAttack)
            {
                return;
            }

            if (_CameraCacheTransform == null)
            {
                _CameraCacheTransform = Camera.main.transform;
            }

            if (BvEventProcess.Instance.CurActiveHero == null)
            {
                return;
            }

            // Rotates the stick axis by the camera's flattened yaw so that pushing up moves away
            // from the camera. For example, a camera forward of (1,0,0) gives a yaw of 90 degrees;
            // an axis of (0,1) then becomes moveVal (1,0,0), and atan2(1,0) gives 90 degrees.
            Vector3 norTargetForward = _CameraCacheTransform.forward;
            norTargetForward.y = 0;

            Quaternion rotation = Quaternion.FromToRotation(Vector3.forward, norTargetForward);

            Vector3 triggerVal = new Vector3(move.joystickAxis.x, 0, move.joystickAxis.y);

            Vector3 moveVal = rotation * triggerVal;

            float moveValAngle = Mathf.Atan2(moveVal.x, moveVal.z);

            // Converts radians to degrees (180/π).
            moveValAngle *= 57.29578f;

            //转向
            if (move.joystickName == "0" || (move.joystickName == "1" &&
                curSkillModel != null && curSkillModel.ReleaseType == ESkillReleaseType.ESkillReleaseType_Direction))
            {
                //触发行走动画

                JoystickMoveArgs arg = TEventArgs<JoystickMoveArgs>.AutoCreate();
                arg.angle = moveValAngle;
                if (move.joystickName == "1" && curSkillModel != null)
                {
                    arg.joysticktype = curSkillModel.ID;
                }
                int.TryParse(move.joystickName, out arg.joystickNum);
                LevelEventManager.GetInstance().RaiseEvent("ELE_JOYSTICK_MOVE", null, arg);
                // The args object goes back to the pool straight after RaiseEvent, so listeners
                // must not keep it.
                TEventArgs<JoystickMoveArgs>.Recycle(arg);
            }

            if (move.joystickName == "1")
            {
                // The first move on stick "1" only records its angle and magnitude and returns, so
                // the auto-aim set by ShowSkillStick stays in place.
                if (!_bSetedFirst)
                {
                    SkillMoveFirstAngle = moveValAngle;
                    SkillMoveFirstDist = move.joystickValue.magnitude;
                    _bSetedFirst = true;
                    return;
                }
                else
                {
                    //第一次移动如果移动不够阈值则仍然认为是在选择技能目标要释放的方向
                    //否则即视为拖动施法方向
                    //修复性技能不能拖动施法
                    if (!_bSkillMoving)
                    {
                        // Drag mode starts once the magnitude has moved SkillMoveFirstMinDist from
                        // the first value. Skills whose type is neither Dir nor Effect enter it
                        // immediately. Until then every move returns early.
                        if (Mathf.Abs(move.joystickValue.magnitude - SkillMoveFirstDist) >= SkillMoveFirstMinDist ||
                            curSkillModel != null && curSkillModel.OprationType != ESkillOperationType.ESkillOperationType_Dir &&
                                curSkillModel.OprationType != ESkillOperationType.ESkillOperationType_Effect)
                        {
                            if (SkillEffectScript != null)
                            {
                                SkillEffectScript = SkillButtonPressEffect.Instance.m_skillSelEffect.GetComponent<RotationFreezePos>();
                            }

                            if (SkillEffectScript != null)
                            {
                                // Entering drag mode resets the effect's rotation to identity and
                                // turns off RotationFreezePos. The static reference is then set to
                                // null, so this happens only once per press.
                                SkillButtonPressEffect.Instance.m_skillSelEffect.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                                SkillEffectScript.enabled = false;

                                SkillEffectScript = null;
                            }

                            _bSkillMoving = true;
                        }
                        else
                        {
                            return;
                        }
                    }

                    if (move.joystickName == "1")
                    {
                        if (SkillButtonPressEffect.Instance.m_skillSelEffect != null && SkillButtonPressEffect.Instance.m_skillSelEffect.activeSelf)
                        {

                            if (move.joystickValue.magnitude > deadDistance)
                            {
                                SkillButtonPressEffect.Instance.SetColor(false);
                                // _lastWarningShow limits the out-of-range tip to once every 3
                                // seconds of Time.time.
                                if (Time.time - _lastWarningShow > 3)
                                {
                                    _lastWarningShow = Time.time;
                                    BattleViewTips.Instance.OutputTips(global::BattleViewTips.TipsSource.UseSkillError, UIHelper.getString(1144), Color.red);

                                }
                            }
                            else
                            {
                                SkillButtonPressEffect.Instance.SetColor(true);
                            }

                            SkillButtonPressEffect.Instance.m_skillSelEffect.transform.rotation = Quaternion.Euler(new Vector3(0f, moveValAngle, 0f));

                            if (SkillButtonPressEffect.Instance.IsShowOnMiniMap(curSkillModel.ID))
                            {
                                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.On_SkillMove, moveValAngle);
                            }

                            // The hero's Skilltransform follows the effect: its rotation, and the
                            // position of the effect's first child.
                            BvEventProcess.Instance.CurActiveHero.Skilltransform.rotation = SkillButtonPressEffect.Instance.m_skillSelEffect.transform.rotation;
                            BvEventProcess.Instance.CurActiveHero.Skilltransform.position = SkillButtonPressEffect.Instance.m_skillSelEffect.transform.GetChild(0).position;

                            // For Effect skills, and for the one Dir skill ID named here, the
                            // circle distance tracks the stick magnitude.
                            if (curSkillModel.OprationType == ESkillOperationType.ESkillOperationType_Effect ||
                                (curSkillModel.OprationType == ESkillOperationType.ESkillOperationType_Dir && curSkillModel.ID == 21404))//长枪盾回力特殊点
                            {
                                SkillButtonPressEffect.Instance.ChangePostion(move.joystickValue.magnitude);
                            }

                        }
                    }



                }
            }


        }

        void On_JoystickMoveEnd(MovingJoystick move)
        {
            // Without an active hero, no stop event is raised. Otherwise the stick number is
            // parsed from the name.
            if (BvEventProcess.Instance.CurActiveHero == null)
                return;

            //触发停止动画
            JoystickMoveArgs arg = TEventArgs<JoystickMoveArgs>.AutoCreate();
            int.TryParse(move.joystickName, out arg.joystickNum);
            LevelEventManager.GetInstance().RaiseEvent("ELE_JOYSTICK_MOVE_END", null, arg);
            TEventArgs<JoystickMoveArgs>.Recycle(arg);
        }


        void On_SimpleTap(Gesture gesture)
        {
            // A tap already consumed by the UI clears the flag and is ignored, so the flag covers
            // exactly one tap.
            if (UICamera.UsedTouch)
            {
                UICamera.UsedTouch = false;
                return;
            }


            if (BvEventProcess.Instance.CurActiveHero == null)
                return;

            if (gesture.pickObject != null)
            {
                // The part after the first '_' in the picked object's name is read as an instance
                // ID, so "Hero_1025" gives 1025. int.Parse throws if that part isn't a number.
                string[] splitEar = gesture.pickObject.name.Split('_');

                int controllerId = 0;

                if (splitEar.Length > 1)
                {
                    controllerId = int.Parse(splitEar[1]);
                }

                //便于以后可能优化使用物体上的ContrllerInstanceId来判断是否点击英雄
                if (controllerId > 0 && controllerId != BvEventProcess.Instance.CurActiveHero.InstanceID)
                {
                    selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.CharactorTargetArg arg = new selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.CharactorTargetArg();
                    arg.TargetInstanceID = controllerId;

                    LevelEventManager.GetInstance().RaiseEvent(
                        "actor_event_change_target",
                        BvEventProcess.Instance.CurActiveHero,
                        arg);
                }
            }
        }

        void On_JoystickTouchUp(MovingJoystick move)
        {
            // Releasing stick "1" requests the skill only within deadDistance. It always re-shows
            // the button, hides the stick and effect, and raises move-end.
            if (move.joystickName == "1")
            {
                if (curUseSkillButton != null)
                {
                    if (move.joystickValue.magnitude <= deadDistance)
                    {
                        curUseSkillButton.SendMessage("ReqUseSkill_Immediately", SendMessageOptions.DontRequireReceiver);
                    }
                    curUseSkillButton.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
                }

                HideSkillStick();

                SkillButtonPressEffect.Instance.HideEffect();

                On_JoystickMoveEnd(move);

                //摇杆使用技能失效后,方向箭头不会消失的bug
                _bSkillMoving = false;
                _bSetedFirst = false;
            }

            if (move.joystickName == "2")
            {
                // Stick "2" in Alarm mode posts a minimap alarm with the axis and the current
                // alarm type. Otherwise, within deadDistance, it uses summoner effect slot 1 and,
                // if the hero is alive, requests an item at the Skilltransform point.
                if (CurrentJoyStickType == JoyStickType.Alarm)
                {
                    MiniMapWarnData data = new MiniMapWarnData(move.joystickAxis.x, move.joystickAxis.y, (int)BattleAlarm.CurrrentAlarmType);
                    UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.RequestMiniMapAlarm, data);
                }
                else
                {
                    if (move.joystickValue.magnitude <= deadDistance)
                    {
                        SkillParam skillParam = SkillParam.AutoCreate();
                        skillParam.raiser = BvEventProcess.Instance.CurActiveHero;

                        skillParam.listTarget.Add(BvEventProcess.Instance.CurActiveHero);

                        //使用遥控技能
                        selneRo.Project.Assets.Scripts.GameLogic.Skill.UseHeroSkillHelper.RequestUseSummonerEffect(1, 6100401, skillParam);

                        if (BvEventProcess.Instance.CurActiveHero != null
                            && BvEventProcess.Instance.CurActiveHero.Alive.Value)
                        {
                            // The position is scaled by 100 and truncated to short. For example, x
                            // = 12.345 gives 1234; only coordinates within about ±327 units fit in
                            // a short.
                            short castPointX = (short)(BvEventProcess.Instance.CurActiveHero.Skilltransform.position.x * 100f);
                            short castPointZ = (short)(BvEventProcess.Instance.CurActiveHero.Skilltransform.position.z * 100f);

                            //添加回眼消息
                            selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat.CombatStrategy.GetInstance().EventProcesser.
                                RequestUseItem(BvEventProcess.Instance.CurActiveHero, 2, BattleEye.EyeIndex, castPointX, castPointZ);

                        }

                        //隐藏按键
                        SkillButtonPressEffect.Instance.HideEffect();

                    }

                    //隐藏按键显示
                    SkillButtonPressEffect.Instance.HideEffect();
                }

                // Stick "2" is disabled on every release, in either mode.
                EasyJoystickNGUI.Instance("2").enabled = false;
            }
        }

        void On_DragStart(Gesture gesture)
        {
        }


        void On_DragEnd(Gesture gesture)
        {
            // A downward swipe longer than 300 by a finger that belongs to neither stick "0" nor
            // stick "1" uses summoner effect slot 2 on the player's active hero.
            if (gesture.swipeLength > 300 &&
                gesture.fingerIndex != EasyJoystickNGUI.Instance("0").joystickIndex &&
                gesture.fingerIndex != EasyJoystickNGUI.Instance("1").joystickIndex && gesture.swipe == EasyTouch.SwipeType.Down)
            {
                int activeHeroId = LevelInfoManager.GetInstance().GetTeamActiveHeroID(LevelInfoManager.GetInstance().PlayerTeamID);
                DynamicCharactor player = DynamicCharactorMgr.GetInstance().FindCharactor(activeHeroId);

                SkillParam skill_param = SkillParam.AutoCreate();
                skill_param.raiser = player;
                skill_param.listTarget.Add(player);
                selneRo.Project.Assets.Scripts.GameLogic.Skill.UseHeroSkillHelper.RequestUseSummonerEffect(2, 1030000, skill_param);
            }

        }

        void On_TouchStart2Fingers(Gesture gesture)
        {
            twofingerDragStartDist = gesture.twoFingerDistance;
        }

        void On_TouchDown2Fingers(Gesture gesture)
        {

            if (EasyJoystickNGUI.Instance("0").virtualJoystick ||
                EasyJoystickNGUI.Instance("1").virtualJoystick)
            {
                // -1 marks this two-finger touch as not a pinch, because a virtual stick is in
                // use.
                twofingerDragStartDist = -1;
            }
        }



        void On_TouchUp2Fingers(Gesture gesture)
        {


            // A change of more than 100 in finger distance counts as a pinch. For example, a start
            // of 200 and an end of 350 spreads the fingers and raises camera_down, while pinching
            // in raises camera_up.
            if (twofingerDragStartDist > 0)
            {
                if (Mathf.Abs(gesture.twoFingerDistance - twofingerDragStartDist) > 100)
                {

                    if (gesture.twoFingerDistance > twofingerDragStartDist)
                    {
                        LevelEventManager.GetInstance().RaiseEvent("level_event_camera_down", null, null);
                    }
                    else
                    {
                        LevelEventManager.GetInstance().RaiseEvent("level_event_camera_up", null, null);
                    }

                }

            }


        }




        //回眼摇杆--------------------------------------------------------------------

        private void MoveEye(MovingJoystick move)
        {
            // Uses the same camera-relative angle as On_JoystickMove, but drives the effect only
            // while it is active.
            if (_CameraCacheTransform == null)
            {
                _CameraCacheTransform = Camera.main.transform;
            }

            if (BvEventProcess.Instance.CurActiveHero == null)
            {
                return;
            }

            Vector3 norTargetForward = _CameraCacheTransform.forward;
            norTargetForward.y = 0;

            Quaternion rotation = Quaternion.FromToRotation(Vector3.forward, norTargetForward);

            Vector3 triggerVal = new Vector3(move.joystickAxis.x, 0, move.joystickAxis.y);

            Vector3 moveVal = rotation * triggerVal;

            float moveValAngle = Mathf.Atan2(moveVal.x, moveVal.z);

            moveValAngle *= 57.29578f;




            //有技能被选中，则直接设定枪口方向
            if (SkillButtonPressEffect.Instance.m_skillSelEffect != null && SkillButtonPressEffect.Instance.m_skillSelEffect.activeSelf)
            {
                // The eye stick tints the effect as out of range past a magnitude of 9 rather than
                // deadDistance, then places the eye circle by the magnitude.
                if (move.joystickValue.magnitude > 9)
                {
                    SkillButtonPressEffect.Instance.SetColor(false);
                }
                else
                {
                    SkillButtonPressEffect.Instance.SetColor(true);
                }


                SkillButtonPressEffect.Instance.m_skillSelEffect.transform.rotation = Quaternion.Euler(new Vector3(0f, moveValAngle, 0f));

                if (BvEventProcess.Instance.CurActiveHero != null)
                {
                    BvEventProcess.Instance.CurActiveHero.Skilltransform.rotation = SkillButtonPressEffect.Instance.m_skillSelEffect.transform.rotation;
                    BvEventProcess.Instance.CurActiveHero.Skilltransform.position = SkillButtonPressEffect.Instance.m_skillSelEffect.transform.GetChild(0).position;
                }

                SkillButtonPressEffect.Instance.ChangeEyePostion(move.joystickValue.magnitude);
            }
        }

        private void HideSkillStick()
        {
            EasyJoystickNGUI.Instance("1").enabled = false;
        }




        public static void ChangeSkillDeadDistance(float dis)
        {
            // Takes effect only in the "Teaching" level. In every other level, Awake puts the
            // value back to 0.98.
            if (Application.loadedLevelName == "Teaching")
            {
                deadDistance = dis;
            }
        }

        /// <summary>
        /// 当前摇杆类别(雷达和回眼)
        /// </summary>
        public static JoyStickType CurrentJoyStickType = JoyStickType.Alarm;

        /// <summary>
        /// 摇杆类别枚举(雷达和回眼)
        /// </summary>
        public enum JoyStickType
        {
            Alarm,
            Eye,
            /// <summary>
            /// No special joystick: the move stick.
            /// </summary>
            Normal,
        }



        void Awake()
        {
            // Settings come from an XDataJoystickListener on the same object when one exists,
            // including whether this component stays enabled.
            XDataJoystickListener xdata = base.GetComponent<XDataJoystickListener>();
            if (xdata != null)
            {
                this.enabled = xdata.enabled;
                SkillMoveFirstMinAngle = xdata.SkillMoveFirstMinAngle;
                SkillMoveFirstMinDist = xdata.SkillMoveFirstMinDist;
            }

            if (Application.loadedLevelName != "Teaching")
            {
                deadDistance = 0.98f;
            }
            // Cleared so a gesture left from an earlier scene is never replayed into a new stick.
            _lastGesture = null;
        }

        //点射位置(第一次移动不足无法说明拖动视为选择释放方向还是拖动释放)
        float SkillMoveFirstAngle;
        /// <summary>
        /// Magnitude at the first stick-"1" move. The drag check measures distance from it.
        /// </summary>
        float SkillMoveFirstDist;
        //是否触发了点射状态
        bool _bSkillMoving = false;
        //是否是第一次移动
        bool _bSetedFirst = false;

        /// <summary>
        /// Shared RotationFreezePos on the selection effect. It is null once dragging has begun.
        /// </summary>
        private static RotationFreezePos SkillEffectScript;

        /// <summary>
        /// Time.time of the last out-of-range tip. It starts at 0.
        /// </summary>
        private float _lastWarningShow;
    }
}
