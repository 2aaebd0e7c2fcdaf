/*
 * Runs a touch-driven dash button with a cooldown bar. Awake reads scale, skill index and the bar
 * from an XDataBlinkCD component, then subscribes to the EasyTouch touch-down, drag and touch-up
 * events. Touch-down shows the bar while joystick "0" is active, and touch-up hides it. A drag by
 * the joystick finger fires the dash if the cooldown has run out, the stick is nearly fully
 * deflected and the swipe is fast and roughly along the stick. The dash turns the hero toward the
 * swipe, relative to the camera, and requests the summoner effect. cdtime is counted down every
 * frame and drives the bar.
 */
using System;
using UnityEngine;
using System.Collections;
using xGameUtility;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using SkillParam = selneRo.Project.Assets.Scripts.DataManager.SkillParam;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.UIScript;
using xGameEngine.Charactor;

public class BlinkCD : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// Applied to the "Content" child in _InitComponent.
    /// </summary>
    Vector3 mLocalScale;

    int BlinkSkillIndex;

    selneRo.Project.Assets.Scripts.Utility.SliderControl CDSlider;

    /// <summary>
    /// Remaining cooldown in seconds. It is set to maxCD on a dash and lowered every frame, and a
    /// dash is allowed only once it drops below zero.
    /// </summary>
    float cdtime;

    /// <summary>
    /// Static, so every instance shares the camera transform, which is looked up from Camera.main
    /// only once.
    /// </summary>
    static Transform _CameraCacheTransform;
    static Transform _playerCacheTransform;
    private Gesture _lastGesture;

    private Transform transJoyStick0_AreaSprite;

    #endregion

    #region Attribute
    //冷却最大时间
    float maxCD = 10;
    /// <summary>
    /// Compared against the length of gesture.deltaPosition, the finger's movement since the
    /// previous drag event.
    /// </summary>
    public float MinDelta = 30;

    #endregion

    #region MonoScript

    void Awake()
    {
        XDataBlinkCD mXData = GetComponent<XDataBlinkCD>();

        if (mXData != null)
        {
            enabled = mXData.enabled;

            mLocalScale = mXData.LocalScale;
            BlinkSkillIndex = mXData.BlindSkillIndex;

            CDSlider = mXData.CDSlider.gameObject.GetComponent<SliderControl>();

            // A SliderControl is added, and its maximum set to maxCD, only when the slider object
            // has none of its own.
            if (CDSlider == null)
            {
                CDSlider = mXData.CDSlider.gameObject.AddComponent<SliderControl>();
                CDSlider.SetMaxPower(maxCD);
            }
        }

        // Runs after the fields are copied, because _Init ends with Hide, which uses CDSlider.
        _Init();
    }
    #endregion

    void Update()
    {
        // cdtime keeps falling below zero between dashes, and the bar receives that value every
        // frame.
        cdtime -= Time.deltaTime;
        CDSlider.Power = cdtime;
    }

    public void Show()
    {
        StartCoroutine(delayShow());
    }

    /// <summary>
    /// Showing is delayed to the end of the frame. Hide's StopAllCoroutines cancels a pending show,
    /// so a touch that starts and ends in the same frame leaves the bar hidden.
    /// </summary>
    IEnumerator delayShow()
    {
        yield return new WaitForEndOfFrame();
        CDSlider.gameObject.SetActive(true);
    }

    public void Hide()
    {
        CDSlider.gameObject.SetActive(false);
        StopAllCoroutines();
    }

    void OnDestroy()
    {
        _RemoveListener();
    }

    #region Init Function
    void _Init()
    {
        _InitComponent();
        _InitListener();
        // The bar starts hidden until the next qualifying touch-down.
        Hide();
    }

    void _InitComponent()
    {
        Transform mTransform = transform;

        Transform mContentTransform = mTransform.Find("Content");

        mContentTransform.localScale = mLocalScale;
    }

    void _InitListener()
    {
        // These are static events, so _RemoveListener in OnDestroy must undo these subscriptions
        // or the handlers outlive this object.
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_Drag += On_Drag;
    }

    void _RemoveListener()
    {
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_Drag -= On_Drag;
    }

    #endregion
    void On_TouchDown(Gesture gesture)
    {
        // The bar is shown only while joystick "0" is enabled, activated and virtual.
        if (EasyJoystickNGUI.Instance("0").enabled &&
            EasyJoystickNGUI.Instance("0").isActivated &&
            EasyJoystickNGUI.Instance("0").virtualJoystick)
        {
            // 设置使用技能区域
            if (null == transJoyStick0_AreaSprite )
            {
                transJoyStick0_AreaSprite = EasyJoystickNGUI.Instance("0").areaTransform;
            }

            if (transJoyStick0_AreaSprite != null)
            {
                // Moves the widget onto the joystick area so the bar appears where the stick is.
                transform.localPosition = transJoyStick0_AreaSprite.localPosition;
            }
            Show();
        }
    }

    void On_Drag( Gesture gesture )
    {
        // 设置使用技能区域
        if (null == transJoyStick0_AreaSprite)
        {
            transJoyStick0_AreaSprite = EasyJoystickNGUI.Instance("0").areaTransform;
        }

        if (transJoyStick0_AreaSprite != null)
        {
            transform.localPosition = transJoyStick0_AreaSprite.localPosition;
        }

        // A dash needs an expired cooldown, a virtual joystick, and a drag by the same finger that
        // drives the stick.
        if (cdtime < 0 &&
            EasyJoystickNGUI.Instance("0").virtualJoystick &&
            gesture.fingerIndex == EasyJoystickNGUI.Instance("0").joystickIndex)
        {
            //读取摇杆手输入
            Vector2 joystickValue = EasyJoystickNGUI.Instance("0").JoystickValue;
           
            //判断摇杆的值是否够大
            if (joystickValue.magnitude >0.98f && gesture.deltaPosition.magnitude > MinDelta)
            {

                //判断玩家手势输入与战神冲刺方向
                if (Vector3.Angle(EasyJoystickNGUI.Instance("0").JoystickValue.normalized, gesture.deltaPosition) < 100f)
                {
                // Cooldown starts only once the hero lookup succeeds, so a failed lookup keeps the
                // dash.
                int heroID = TSingleton<LevelInfoManager>.GetInstance().GetTeamActiveHeroID(TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID);
                var mainPlayer = DynamicCharactorMgr.GetInstance().FindCharactor(heroID);
                if (mainPlayer == null)
                {
                    return;
                }
                cdtime = maxCD;

                //判断摄像机是否存在
                if (_CameraCacheTransform == null)
                {
                    _CameraCacheTransform = Camera.main.transform;
                }

                Vector3 cameraForwad = _CameraCacheTransform.forward;
                // Flattening the camera's forward vector keeps the rotation horizontal, so
                // screen-up maps to the camera's ground heading. For a camera facing +X, a swipe
                // of (0, 50) gives inputDir (0, 0, 50), which becomes targetDir (50, 0, 0), and
                // the hero faces +X.
                cameraForwad.y = 0;
                Quaternion rotationOffSet = Quaternion.FromToRotation(Vector3.forward, cameraForwad);

                Vector3 inputDir = new Vector3(gesture.deltaPosition.x,0,gesture.deltaPosition.y);
                Vector3 targetDir = rotationOffSet * inputDir;
                mainPlayer.transform.forward = targetDir.normalized;

                // The hero is both the raiser and the only target of the effect.
                SkillParam skillParam = SkillParam.AutoCreate();
                skillParam.raiser = mainPlayer;
                skillParam.listTarget.Add(mainPlayer);

                UseHeroSkillHelper.RequestUseSummonerEffect(1, 1501, skillParam);
                }
            }

        }
    }

    /// <summary>
    /// Any touch release hides the bar, whichever finger lifts.
    /// </summary>
    void On_TouchUp(Gesture gesture)
    {
        Hide();
    }
}
