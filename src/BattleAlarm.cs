/*
 * Turns a battle HUD button into a two-mode control: a click toggles the shared static alarm type
 * between Attack and Defend, while holding the button past a short delay hides it and hands the
 * same finger to the joystick instance keyed "2". EasyTouch touch-down events record the latest
 * free finger's gesture in a static field. The delayed press coroutine replays that gesture into
 * the joystick. Touch-up either cancels a pending press or, once the joystick type is back to
 * Normal, restores the button. Awake must run first so the child icons, the start position and the
 * joystick anchor are cached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project;
using selneRo.Project.UIScript;
using selneRo.GameLogic.UILogic;
using xGameUtility;

public class BattleAlarm : MonoBehaviour
{
    private Transform transJoyPos;
    private Transform transAlarm;
    private GameObject objAlarm;

    private GameObject objAttack, objDefend;

    private UISprite uiTouchSprite;

    /// <summary>
    /// Shared by all instances and written by the static On_TouchDown handler; it holds the last
    /// touch not owned by joysticks "0" or "1", which _DelayPress later feeds to joystick "2".
    /// </summary>
    private static Gesture _lastGesture;

    Vector3 vecAlarmButtonInitPositon;  //报警按钮位置

    /// <summary>
    /// Static so the choice is shared across instances; clicks toggle it and _SetButtonState reads
    /// it to choose the joystick sprite.
    /// </summary>
    public static BattleAlarmType CurrrentAlarmType = BattleAlarmType.Attack;

    /// <summary>
    /// Seconds the button must stay pressed before the joystick opens; a release sooner stops the
    /// coroutine in On_TouchUp.
    /// </summary>
    private float fDelayTime = 0.1f;

    void Awake()
    {
        // An optional sibling component supplies the enabled flag and the joystick anchor before
        // the child lookups in _Init run.
        XDataBattleAlarm mono = this.GetComponent<XDataBattleAlarm>();
        if(mono != null)
        {
            this.enabled = mono.enabled;
            transJoyPos = mono.transJoyPos;
        }
        _Init();
    }

    void OnEnable()
    {
        // Touch-down stores the gesture to hand over; touch-up cancels a pending press or restores
        // the button.
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
    }

    void OnDestroy()
    {
        _RemoveListener();
    }

    //初始化
    private void _Init()
    {
        _InitComponent();
        _InitListener();
    }

    //获取组件
    private void _InitComponent()
    {
        transAlarm = transform;
        if (transAlarm != null)
        {
            objAlarm = transAlarm.gameObject;

            // Stored so On_TouchUp can put the button back where it started.
            vecAlarmButtonInitPositon = transAlarm.localPosition;

            // Both children are required, since Find returns null for a missing one and the
            // .gameObject access then throws.
            objAttack = transAlarm.Find("Attack").gameObject;
            objDefend = transAlarm.Find("Defend").gameObject;

            // A click toggles the alarm type, while NGUI's OnPress message on the same collider
            // drives the hold path.
            UIEventListener.Get(transAlarm.gameObject).onClick = OnClickAlarm;
        }

    }

    //初始化监听
    private void _InitListener()
    {
    }

    //移除监听
    private void _RemoveListener()
    {
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;

        EasyTouch.ClearEvent();
    }

    //设置临界按钮图标
    private void _SetAlarmIcon(BattleAlarmType type)
    {
        // Any other enum value leaves both icons as they were.
        if (type == BattleAlarmType.Attack)
        {
            objAttack.SetActive(true);
            objDefend.SetActive(false);
        }
        else if (type == BattleAlarmType.Defend)
        {
            objAttack.SetActive(false);
            objDefend.SetActive(true);
        }
    }

    /// <summary>
    /// NGUI sends this on both press and release, and only the press starts the delayed check. The
    /// coroutine is started by name so On_TouchUp can stop it with StopCoroutine("_DelayPress").
    /// </summary>
    private void OnPress(bool isPressed)
    {
        //防止快速误点
        if (isPressed)
        {
            StartCoroutine("_DelayPress", isPressed);
        }
    }

    IEnumerator _DelayPress(bool isPressed)
    {
        yield return new WaitForSeconds(fDelayTime);

        // If the joystick is already enabled, the hand-over has happened and nothing more is done.
        if (EasyJoystickNGUI.Instance("2").enabled)
        {
            yield break;
        }

        if (isPressed)
        {
            // Moving the type away from Normal also stops On_TouchDown from overwriting
            // _lastGesture while the joystick is in use.
            JoystickListener.CurrentJoyStickType = JoystickListener.JoyStickType.Alarm;

            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EVNET_SHOW_ALARM_JOY_STICK, true);

            _SetButtonState(true);

            EasyJoystickNGUI.Instance("2").enabled = true;
            EasyJoystickNGUI.Instance("2").isActivated = true;
            // Collider size in world units: for example, a 100×100 box under a lossyScale of 0.01
            // gives 1×1, which is passed as the joystick area.
            Vector3 size = Vector3.Scale((transform.collider as BoxCollider).size, transform.lossyScale);
            UIAtlas tmep = TSingleton<DynamicAtlas>.GetInstance().GetAtlas(UIDefine.BattleDynamicAtlas);
            EasyJoystickNGUI.Instance("2").SetCenterPosition(transJoyPos.position, size, 0, "Attack", tmep);
            // Replaying the stored gesture as start and then down lets the finger already on the
            // button drag the joystick without lifting.
            EasyJoystickNGUI.Instance("2").On_TouchStart(_lastGesture);
            EasyJoystickNGUI.Instance("2").On_TouchDown(_lastGesture);
        }
    }

    public static void On_TouchDown(Gesture gesture)
    {
        // A gesture is recorded only for fingers not already driving joysticks "0" or "1", and
        // only while the joystick type is Normal.
        if (EasyJoystickNGUI.Instance("0").joystickIndex != gesture.fingerIndex
            && EasyJoystickNGUI.Instance("1").joystickIndex != gesture.fingerIndex
            && JoystickListener.CurrentJoyStickType == JoystickListener.JoyStickType.Normal)
        {
            _lastGesture = gesture;
        }
    }

    public void On_TouchUp(Gesture gesture)
    {
        // The button returns only when the lifted finger is the one tracked by joystick "2" and
        // the type has been set back to Normal.
        if (EasyJoystickNGUI.Instance("2").joystickIndex == gesture.fingerIndex
            && JoystickListener.CurrentJoyStickType == JoystickListener.JoyStickType.Normal)
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EVNET_SHOW_ALARM_JOY_STICK, false);
            if (transAlarm != null)
            {
                transAlarm.localPosition = vecAlarmButtonInitPositon;
                objAlarm.SetActive(true);
            }
        }

        // This runs on every touch-up, whichever finger lifted, so a release inside fDelayTime
        // cancels the pending hand-over.
        StopCoroutine("_DelayPress");

    }

    //设置按钮状态
    private void _SetButtonState(bool bPress)
    {
        if (bPress)
        {
            objAlarm.SetActive(false);
            //控制虚拟摇杆贴图
            _SetJoyStickSprite(BattleAlarm.CurrrentAlarmType);
        }
    }

    //设置虚拟摇杆贴图
    private void _SetJoyStickSprite(BattleAlarmType type)
    {
        // Looked up once from the joystick's touch transform and then cached.
        if (uiTouchSprite == null)
        {
            uiTouchSprite = EasyJoystickNGUI.Instance("2").touchTransform.GetComponent<UISprite>();
        }

        if (uiTouchSprite != null)
        {
            if (type == BattleAlarmType.Attack)
            {
                uiTouchSprite.spriteName = "Attack";
            }
            else if (type == BattleAlarmType.Defend)
            {
                uiTouchSprite.spriteName = "Defend";
            }
        }
    }

    private void OnClickAlarm(GameObject go)
    {
        // Flips between the two values; any other value is left unchanged, and the icon refresh
        // still runs.
        if (CurrrentAlarmType == BattleAlarmType.Attack)
        {
            CurrrentAlarmType = BattleAlarmType.Defend;
        }
        else if (CurrrentAlarmType == BattleAlarmType.Defend)
        {
            CurrrentAlarmType = BattleAlarmType.Attack;
        }

        _SetAlarmIcon(CurrrentAlarmType);
    }
}
