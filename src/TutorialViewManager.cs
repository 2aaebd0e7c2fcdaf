/*
 * Sets up the tutorial battle HUD and its touch input. Awake registers a static instance,
 * instantiates the joystick, skill, tips and notice prefabs under this object, and attaches a
 * teach panel to the end-camera anchor. Start initializes the event and skill-press singletons,
 * subscribes to combat-end and shop-button events, starts a coroutine that slides the home button
 * in and out, and enables touch input after a one-second delay. The death and respawn handlers
 * toggle the joystick and the camera's bind controller, and while the main hero is dead, dragging
 * pans the camera. OnDestroy removes the subscriptions and disposes the singletons.
 */
using UnityEngine;
using System.Collections;
using PlayerUIManager;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.UILogic.BattleLogic;
using xGameEngine.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.UIScript;
using xGameUtility.Helper;
using xGameUtility;
using selneRo;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;


public class TutorialViewManager : MonoBehaviour
{
    /// <summary>
    /// Assigned only when no instance is registered yet, so a second manager leaves the first one
    /// in place.
    /// </summary>
    public static TutorialViewManager Instance { get; private set; }

    public UILabel battleGold;

    /// <summary>
    /// Static cache shared by all instances, filled lazily by SetActiveUIParticleCamera and cleared
    /// in OnDestroy.
    /// </summary>
    private static Camera mCachedUIParticleCamera;

    private TweenPosition homeButtonTwnPos;
    private float timeCount;
    /// <summary>
    /// True between the main hero's death and respawn; On_Drag pans the camera only while this is
    /// set.
    /// </summary>
    private bool m_ActorDead;
    private Transform m_CameraRoot;
    private Vector3 m_position = Vector3.zero;
    /// <summary>
    /// Fetched lazily from the camera root the first time a death or respawn of the main hero is
    /// handled.
    /// </summary>
    private selneRo.Project.Assets.Scripts.Utility.BindController m_BindController;
    void Awake()
    {
        Debug.Log("TutorialViewManager Awake");

        XDataTutorialViewManager XData = this.GetComponent<XDataTutorialViewManager>();
        if (XData != null)
        {
            this.enabled = XData.enabled;
            this.battleGold = XData.battleGold;
        }

        //保证当前场景只有一个TutorialViewManager
        if (Instance == null)
        {
            Instance = this;
        }

        InitComponent();
        GameObject home = GameObject.Find("UI Root (2D)/CameraEnd/Anchor");
        // The teach panel is attached only when both the anchor and the prefab are found.
        GameObject TeachPanel = FS.LoadUI("UIPrefab/MainInterface/TeachPanel", typeof(GameObject)) as GameObject;
        if (home != null && TeachPanel != null)
        {
            xGameObjectUtility.xGameAddChild(home, TeachPanel);
        }
    }

    // Use this for initialization
    void Start()
    {
        BvEventProcess.Instance.Init();
        SkillButtonPressEffect.Instance.init();
        // Combat end disables both joysticks.
        LevelEventManager.GetInstance().AddEventListener("level_event_combat_end", _OnBattleEnd);
        m_CameraRoot = GameObject.FindGameObjectWithTag("CameraRoot").transform;
        Transform homeButtonTf = transform.Find("BackHomeButton/BackHomeButtonRoot");
        if (null != homeButtonTf)
        {
            homeButtonTwnPos = homeButtonTf.GetComponent<TweenPosition>();
        }
        // The coroutine loops for the lifetime of this component.
        StartCoroutine(ListenHomeButtonCondition());
        UIEventManager.Instance.AddEventListener(UIEventDefine.ButtonEvent.ClickBattleShopButton, OnClickShopButton);
        // Touch setup is delayed by one second.
        StartCoroutine(DelayInitTouch(1));
    }

    void Update()
    {
        // Drives the UI event manager's timing from this component's frame updates.
        UIEventManager.Instance.Update(Time.time);
    }

    void InitComponent()
    {
        string[] prefabNames = new string[] {
             "Joysticks",
             "Skill",
             "TipsInfo",
             "BattleNoticePanel"
        };

        // Each panel is loaded from the fixed folder, added as a child of this object and renamed
        // to its bare prefab name.
        for (int index = 0; index < prefabNames.Length; index++)
        {
            string prefabPath = "UIPrefab/BattleView0613/" + prefabNames[index];
            GameObject prefab = FS.LoadUI(prefabPath, typeof(GameObject)) as GameObject;
            if (null != prefab)
            {
                GameObject panelGo = NGUITools.AddChild(this.gameObject, prefab);
                if (null != panelGo)
                {
                    panelGo.name = prefabNames[index];
                }
            }
        }
    }

    private void InitEasyTouch()
    {
        if (EasyJoystickNGUI.Instance("0") != null)
        {
            EasyJoystickNGUI.Instance("0").isActivated = true;
        }
        if (EasyJoystickNGUI.Instance("1") != null)
        {
            EasyJoystickNGUI.Instance("1").isActivated = true;
        }
        if (EasyTouch.instance != null)
        {
            EasyTouch.instance.easyTouchCamera = Camera.main;
            // In PVP the pick mask is rebuilt from zero: the enemy team's walk, building, soldier
            // and hero layers plus "Solider_3" and "Ground"; with an enemy team id of 2 that means
            // "Walk_2", "Building_2" and so on.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                EasyTouch.instance.pickableLayers = 0;
                EasyTouch.instance.pickableLayers |= 1 << LayerMask.NameToLayer("Walk_" + LevelInfoManager.GetInstance().EnmyTeamID.ToString());
                EasyTouch.instance.pickableLayers |= 1 << LayerMask.NameToLayer("Building_" + LevelInfoManager.GetInstance().EnmyTeamID.ToString());
                EasyTouch.instance.pickableLayers |= 1 << LayerMask.NameToLayer("Solider_" + LevelInfoManager.GetInstance().EnmyTeamID.ToString());
                EasyTouch.instance.pickableLayers |= 1 << LayerMask.NameToLayer("Hero_" + LevelInfoManager.GetInstance().EnmyTeamID.ToString());
                EasyTouch.instance.pickableLayers |= 1 << LayerMask.NameToLayer("Solider_3");
                EasyTouch.instance.pickableLayers |= 1 << LayerMask.NameToLayer("Ground");
            }
        }
        // The drag handler is added only after the delay; OnDestroy removes it.
        EasyTouch.On_Drag += new EasyTouch.DragHandler(On_Drag);
    }

    void OnDestroy()
    {
        Debug.Log("TutorialViewManager OnDestroy");
        UIEventManager.Instance.RemoveEventListener(UIEventDefine.ButtonEvent.ClickBattleShopButton, OnClickShopButton);
        SkillButtonPressEffect.Instance.Dispose();
        BvEventProcess.Instance.Dispose();
        mCachedUIParticleCamera = null;
        EasyTouch.On_Drag -= On_Drag;
        m_CameraRoot = null;
        m_BindController = null;
        // Clears pending resource load tasks when the HUD goes away.
        AbMgr.AbResMgr.Instance().ClearResLoadTask(true);
    }

    /// <summary>
    /// 防止战斗加载时触摸冲突
    /// </summary>
    /// <param name="fTime"></param>
    /// <returns></returns>
    IEnumerator DelayInitTouch(float fTime)
    {
        yield return new WaitForSeconds(fTime);
        InitEasyTouch();
    }

    private void OnClickShopButton(object param)
    {
        if (BvEventProcess.Instance.CurActiveHero == null)
        {
            return;
        }

        // The shop opens only when an active hero exists and its transform flag reads true.
        bool attrCanTransform = false;
        BvEventProcess.Instance.CurActiveHero.GetState(BvProcess.RES_HERETRANSFORMFLAG, out attrCanTransform);
        if (!attrCanTransform)
        {
            return;
        }
        
        BattleShopPanel panel = PlayerUIManager.UIManager.Instance.GetPanel<BattleShopPanel>(UIDefine.BattleShopPrefab);
        panel.Show();
    }



    IEnumerator ListenHomeButtonCondition()
    {
        // Every 0.2 seconds bit 0 of the hero's visible mask is checked; the tween plays forward
        // only from near its start (factor below 0.01) and in reverse only from near its end
        // (above 0.99), so a running slide is not restarted.
        int iMask = 0x00000001;
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            if (BvEventProcess.Instance.CurActiveHero != null && homeButtonTwnPos != null)
            {
                if ((BvEventProcess.Instance.CurActiveHero.mVisibleMask.Value & iMask) != 0)
                {
                    if (homeButtonTwnPos.tweenFactor < 0.01)
                    {
                        homeButtonTwnPos.PlayForward();
                    }
                }
                else
                {
                    if (homeButtonTwnPos.tweenFactor > 0.99)
                    {
                        homeButtonTwnPos.PlayReverse();
                    }
                }
            }
        }
    }

    public static void SetActiveUIParticleCamera(bool active)
    {
        // The cameras are searched only while the cache is empty; the last camera on the
        // "UI_Particle" layer is kept, and if none is found the search repeats on the next call.
        if (null == mCachedUIParticleCamera)
        {
            Camera[] cameraList = Camera.allCameras;
            foreach (var item in cameraList)
            {
                if (item.gameObject.layer == LayerMask.NameToLayer("UI_Particle"))
                {
                    mCachedUIParticleCamera = item;
                }
            }
        }
        if (mCachedUIParticleCamera != null)
        {
            mCachedUIParticleCamera.gameObject.SetActive(active);
        }
    }
    #region 
    /// <summary>
    /// 玩家死亡
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void _OnActorDead(object sender, System.EventArgs e)
    {
        DynamicCharactor dc = (sender as DynamicCharactor);
        if (dc == null)
        {
            return;
        }
        // Only the main hero's death is handled; other characters are ignored.
        if (dc.InstanceID == LevelInfoManager.GetInstance().GetMainHeroID())
        {
            m_ActorDead = true;
            if (m_CameraRoot != null && m_BindController == null)
            {
                m_BindController = m_CameraRoot.GetComponent<selneRo.Project.Assets.Scripts.Utility.BindController>();
            }
            // The bind controller is disabled only once the battle has started, while joystick "0"
            // is always disabled.
            if (LevelInfoManager.GetInstance().m_BattleStarted.Value)
            {
                m_BindController.enabled = false;
            }
            EasyJoystickNGUI.Instance("0").enabled = false;
        }
    }
    /// <summary>
    /// 玩家复活
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void _OnActorRespawn(object sender, System.EventArgs e)
    {
        DynamicCharactor dc = (sender as DynamicCharactor);
        if (dc == null)
        {
            return;
        }
        if (dc.InstanceID == LevelInfoManager.GetInstance().GetMainHeroID())
        {
            m_ActorDead = false;
            BattleShopPanel panel = PlayerUIManager.UIManager.Instance.GetPanelWithType<BattleShopPanel>();
            // Joystick "0" is re-enabled only if the shop panel is missing or hidden, so movement
            // stays blocked while the shop is open.
            if (panel == null || !panel.IsShow)
            {
                EasyJoystickNGUI.Instance("0").enabled = true;
            }
            if (m_CameraRoot != null && m_BindController == null)
            {
                m_BindController = m_CameraRoot.GetComponent<selneRo.Project.Assets.Scripts.Utility.BindController>();
            }
            m_BindController.enabled = true;
        }
    }
    /// <summary>
    /// 死亡后镜头跟随
    /// </summary>
    /// <param name="gesture"></param>
    private void On_Drag(Gesture gesture)
    {
        if (m_ActorDead)
        {
            // The camera moves by 0.1 units per pixel of horizontal drag, reversed for teams other
            // than 1, clamped to the range -45 to 45, with z fixed at -0.5; from x 40, a 100-pixel
            // drag on team 1 gives 50, which is clamped to 45.
            m_position = m_CameraRoot.position;
            if (LevelInfoManager.GetInstance().PlayerTeamID == 1)
            {
                m_position.x += gesture.deltaPosition.x * 0.1f;
            }
            else
            {
                m_position.x -= gesture.deltaPosition.x * 0.1f;
            }
            if (m_position.x > 45)
            {
                m_position.x = 45;
            }
            if (m_position.x < -45)
            {
                m_position.x = -45;
            }
            m_position.z = -0.5f;
            m_CameraRoot.position = m_position;
        }
    }
    /// <summary>
    /// 战役结束
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void _OnBattleEnd(object sender, System.EventArgs e)
    {
        // Both joysticks are disabled so input stops once combat ends.
        EasyJoystickNGUI.Instance("0").enabled = false;
        EasyJoystickNGUI.Instance("1").enabled = false;
    }
    #endregion
}
