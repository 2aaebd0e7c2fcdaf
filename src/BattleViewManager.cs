/*
 * Builds and runs the battle screen's user interface. On Awake it copies designer settings, claims
 * the static instance and instantiates the battle UI prefabs as named children. Start subscribes
 * to level and UI events, starts polling coroutines and enables touch input after a one second
 * delay. While the battle runs, Update and the coroutines watch the active hero's state and switch
 * the shop, back and home buttons. Event handlers toggle the joysticks and overlays and open the
 * end-of-battle panels. OnDestroy removes most of the listeners and releases the shared helpers
 * and atlases.
 */
using System;
using UnityEngine;
using System.Collections;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using System.Collections.Generic;
using xGameEngine.Charactor;
using xGameEngine.MemCache.GameObjectCachePool;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;
using selneRo.Project.UIScript;
using System.Security.AccessControl;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;

/// <summary>
/// 战场视图管理器
/// </summary>
public class BattleViewManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to reach Awake; a later instance leaves it pointing at the first.
    /// </summary>
    public static BattleViewManager Instance { get; private set; }
    public UILabel battleGold;


    /// <summary>
    /// Tracks which top-left button is showing. None is the default value, so the first
    /// SetButtonState call always differs from it and applies.
    /// </summary>
    public enum TopLeftState
    {
        None = 0,
        Shop,
        Back,
        Trans,
    }
    /// <summary>
    /// Read by Update to skip polling while in Trans, and by SetButtonState to skip repeated calls
    /// for a state that is already shown.
    /// </summary>
    public TopLeftState TLBState;

    #region Cache

    /// <summary>
    /// 缓存UI摄像机
    /// </summary>
    private static Camera mCachedUIParticleCamera = null;

    /// <summary>
    /// 返回主城按钮
    /// </summary>
    private GameObject objHomeButton = null; 

    #endregion Cache
    private bool m_ActorDead = false;
    private Transform m_CameraRoot = null;
    private BindController m_BindController = null;
    /// <summary>
    /// Runs before Start, so the children built by InitComponent already exist when Start looks up
    /// "BackHomeButton" by name.
    /// </summary>
    void Awake()
    {
        XDataBattleViewManager mXDBattleViewManager = GetComponent<XDataBattleViewManager>();

        // 拿到设计师配置的数据
        if (mXDBattleViewManager != null)
        {
            // A designer-side component, when present, overrides whether this manager updates and
            // which label shows battle gold.
            enabled = mXDBattleViewManager.enabled;

            battleGold = mXDBattleViewManager.battleGold;
        }

        if (Instance == null)
        {
            Instance = this;
        }

        InitComponent();

		InitAtlas ();
    }

	// Use this for initialization
	void Start () 
    {
        // The shared event processor and button effect are set up here and disposed in OnDestroy,
        // so their lifetime matches this view.
        BvEventProcess.Instance.Init();
        SkillButtonPressEffect.Instance.init();
        // 监听战报
        LevelEventManager.GetInstance().AddEventListener("ELE_SERVER_NOTIFY_COMBAT_REPORTER", OnCombatEndReport);

        // 添加事件监听
        LevelEventManager.GetInstance().AddEventListener("level_event_actor_dead", _OnActorDead);
        LevelEventManager.GetInstance().AddEventListener("level_event_actor_respawn", _OnActorRespawn);
        LevelEventManager.GetInstance().AddEventListener("level_event_combat_end", _OnBattleEnd);
        UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_RRESH_ENMY_NUMBER, _OnNotifyActiveBattleBigMap_3v3);
        UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_CAPITULATE_VOTE, OnNotifyCapitulateVote);
        UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_BATTLE_REPORT_TIPS, OnNotifyBattleTips);

        // Throws if no object is tagged "CameraRoot", because the result of the lookup is used
        // without a null check.
        m_CameraRoot = GameObject.FindGameObjectWithTag("CameraRoot").transform;

        // 返回主城按钮拿到
        Transform temp = transform.Find("BackHomeButton");
        if (temp != null)
        {
            objHomeButton = temp.gameObject;
        }

        // Runs until this component is destroyed or its object is deactivated, checking every 0.2
        // seconds.
        StartCoroutine(ListenHomeButtonCondition());

        UIEventManager.Instance.AddEventListener(UIEventDefine.ButtonEvent.ClickBattleShopButton, OnClickShopButton);
        // Touch setup waits one second; InitEasyTouch looks up joysticks that the loaded
        // "Joysticks" prefab is expected to provide.
        StartCoroutine(DelayInitTouch(1.0f));

        if (CombatDataRemoteManager.GetInstance().MapMode == CombatMapMode.MapMode_Gods)
        {
            gameObject.AddComponent<GodGuide>();
        }
	}
    /// <summary>
    /// Ticks the UI event manager every frame but polls the hero's supply state only about every
    /// 0.3 seconds.
    /// </summary>
    void Update()
    {
        UIEventManager.Instance.Update(Time.time);
        m_elapsedTime += Time.deltaTime;

        // At 60 fps each frame adds about 0.0167, so the 18th frame reaches about 0.3006 and
        // passes. The reset to zero drops that small overshoot.
        if (m_elapsedTime > 0.3f)
        {

            m_elapsedTime = 0.0f;
            bool state = false;
            // A hero in Trans keeps that state here, because only another caller of SetButtonState
            // can move it out of Trans.
            if (BvEventProcess.Instance.CurActiveHero != null && TLBState != TopLeftState.Trans)
            {
                BvEventProcess.Instance.CurActiveHero.GetState(State.SUPPLY_PROTECTED, out state);
                if (state)
                {
                    SetButtonState(TopLeftState.Shop);
                }
                else
                {
                    SetButtonState(TopLeftState.Back);
                }
            }
        }
    }

    /// <summary>
    /// Shows exactly one of the shop, back and transport buttons. The back buttons are null-checked
    /// because they may never be assigned, while the shop button is used without a check.
    /// </summary>
    public void SetButtonState(TopLeftState state)
    {
        // Outside the "3v3Pro" scene every request becomes Shop. After the first call, the later
        // calls then change nothing.
        if (Application.loadedLevelName != "3v3Pro")
            state = TopLeftState.Shop;

        if (TLBState != state)
        {
            TLBState = state;
            switch (state)
            {
                case TopLeftState.Shop:
                    m_shopBtnGO.SetActive(true);
                    if (m_backBtnGO != null)
                        m_backBtnGO.SetActive(false);
                    if (m_backTBtnGO != null)
                        m_backTBtnGO.SetActive(false);
                    break;
                case TopLeftState.Back:
                    m_shopBtnGO.SetActive(false);
                    if (m_backBtnGO != null)
                        m_backBtnGO.SetActive(true);
                    if (m_backTBtnGO != null)
                        m_backTBtnGO.SetActive(false);
                    break;
                case TopLeftState.Trans:
                    if (m_backTBtnGO != null)
                        m_backTBtnGO.SetActive(true);
                    if (m_backBtnGO != null)
                        m_backBtnGO.SetActive(false);
                    m_shopBtnGO.SetActive(false);
                    break;

            }
        }
    }

    /// <summary>
    /// 设置UI粒子摄像机开关
    /// </summary>
    /// <param name="active"></param>
	public static void SetActiveUIParticleCamera(bool active)
    {
        // Camera.allCameras lists only enabled cameras, so the cache is what lets a camera
        // switched off here be switched back on later. If no camera matches, the cache stays null
        // and the next call searches again.
        if (null == mCachedUIParticleCamera)
        {
            foreach (Camera cam in Camera.allCameras)
            {
                if (cam.gameObject.layer == LayerMask.NameToLayer("UI_Particle"))
                {
                    // The loop does not break, so when several cameras share the layer, the last
                    // one listed is kept.
                    mCachedUIParticleCamera = cam;
                }
            }
        }

        if (mCachedUIParticleCamera != null)
        {
            mCachedUIParticleCamera.gameObject.SetActive(active);
        }
    }


    /// <summary>
    /// 初始化视图上的一些数据
    /// </summary>
    void InitComponent()
    {
        // Each name is both the prefab file under the path below and the child's name afterwards,
        // so name lookups elsewhere depend on this list.
        string[] objsName = { "BackHomeButton", "BattleGold", "BattleItem", "BattleShopButton", "Joysticks", "Skill", "TeamScore", "TipsInfo", "AlertPanel", "SkillIntro", "Signal", "PVPBroadcastPanel" };
        for (int i = 0; i < objsName.Length; i++)
        {
            string strPath = "UIPrefab/BattleView0613/" + objsName[i];
            GameObject backHome = (GameObject)FS.LoadUI(strPath, typeof(GameObject));
            if (backHome != null)
            {
                GameObject temp = NGUITools.AddChild(gameObject, backHome);
                // The clone is renamed to the bare prefab name so that transform.Find calls, such
                // as "BackHomeButton" in Start or "BattleBigMapPanel/..." in the big-map handler,
                // can reach it.
                if (temp != null)
                    temp.name = objsName[i];
                if (objsName[i] == "BattleShopButton")
                    m_shopBtnGO = temp;
                if (objsName[i] == "BackHomeButtonPro")
                    m_backBtnGO = temp;
            }
        }

        // The Gods map gets its own minimap, alarm and big-map set. Other maps get the relive
        // timer, standard minimap and notice panel, plus the alarm and big map only in 3v3.
        if (CombatDataRemoteManager.GetInstance().MapMode == CombatMapMode.MapMode_Gods)
        {
            string[] objsNameGod = { "GetEquip", "MiniMapGod", "BattleAlarm", "BattleBigMapGodPanel", "GodBattleNoticePanel", "BattleNoticeWarnPanel" };
            for (int i = 0; i < objsNameGod.Length; i++)
            {
                string strPath = "UIPrefab/BattleView0613/" + objsNameGod[i];
                GameObject backHome = (GameObject)FS.LoadUI(strPath, typeof(GameObject));
                if (backHome != null)
                {
                    GameObject temp = NGUITools.AddChild(gameObject, backHome);
                    if (temp != null)
                        temp.name = objsNameGod[i];
                    if (objsNameGod[i] == "BackHomeButtonProT")
                        m_backTBtnGO = temp;
                }
            }
            

        }
        else
        {
            string[] objsName2 = { "ReliveCD", "MiniMap", "BattleNoticePanel" };
            for (int i = 0; i < objsName2.Length; i++)
            {
                string strPath = "UIPrefab/BattleView0613/" + objsName2[i];
                GameObject backHome = (GameObject)FS.LoadUI(strPath, typeof(GameObject));
                if (backHome != null)
                {
                    GameObject temp = NGUITools.AddChild(gameObject, backHome);
                    if (temp != null)
                        temp.name = objsName2[i];
                    if (objsName2[i] == "BackHomeButtonProT")
                        m_backTBtnGO = temp;
                }
            }

            if (CombatDataRemoteManager.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.PlayerNumber_3V3)
            {
                string[] objsName3 = { "BattleAlarm", "BattleBigMapPanel" };
                for (int i = 0; i < objsName3.Length; i++)
                {
                    string strPath = "UIPrefab/BattleView0613/" + objsName3[i];
                    GameObject backHome = (GameObject)FS.LoadUI(strPath, typeof(GameObject));
                    if (backHome != null)
                    {
                        GameObject temp = NGUITools.AddChild(gameObject, backHome);
                        if (temp != null)
                            temp.name = objsName3[i];
                        if (objsName3[i] == "BackHomeButtonProT")
                            m_backTBtnGO = temp;
                    }
                }
            }
            
        }
    }

    void InitAtlas()
    {
        DynamicAtlas.GetInstance().InitBattleViewAtlas();
    }

    void InitEasyTouch()
    {
        // Both joysticks are looked up by string key, and each is activated only if it exists.
        if (EasyJoystickNGUI.Instance("0") != null)
            EasyJoystickNGUI.Instance("0").isActivated = true;

        if (EasyJoystickNGUI.Instance("1") != null)
            EasyJoystickNGUI.Instance("1").isActivated = true;
        EasyTouch.instance.easyTouchCamera = Camera.main;

        // In PVP, touches pick only the enemy team's walk, building, soldier and hero layers, team
        // 3's soldier layer and the ground. For example, enemy team 2 adds "Walk_2", "Building_2",
        // "Solider_2" and "Hero_2".
        if (CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.CombatModel_PVP)
        {
            // The mask is cleared first so that no default layers stay pickable. NameToLayer
            // returns -1 for an unknown name, and 1 << -1 sets bit 31 because C# keeps only the
            // low five bits of the shift count.
            EasyTouch.instance.pickableLayers = 0;
            EasyTouch.instance.pickableLayers |= 1 << LayerMask.NameToLayer("Walk_" + LevelInfoManager.GetInstance().EnmyTeamID);
            EasyTouch.instance.pickableLayers |= 1 << LayerMask.NameToLayer("Building_" + LevelInfoManager.GetInstance().EnmyTeamID);
            EasyTouch.instance.pickableLayers |= 1 << LayerMask.NameToLayer("Solider_" + LevelInfoManager.GetInstance().EnmyTeamID);
            EasyTouch.instance.pickableLayers |= 1 << LayerMask.NameToLayer("Hero_" + LevelInfoManager.GetInstance().EnmyTeamID);
            EasyTouch.instance.pickableLayers |= 1 << LayerMask.NameToLayer("Solider_3");//Team 3 是大怪 不属于敌方阵营，必须单独添加
            EasyTouch.instance.pickableLayers |= 1 << LayerMask.NameToLayer("Ground");
        }
    }


    /// <summary>
    /// Mirrors the subscriptions made in Start and releases the shared helpers. The static camera
    /// cache is cleared so the next battle scene searches again.
    /// </summary>
    void OnDestroy()
    {
        UIEventManager.Instance.RemoveEventListener(UIEventDefine.ButtonEvent.ClickBattleShopButton, OnClickShopButton);
        LevelEventManager.GetInstance().RemoveEventListener("level_event_actor_dead", _OnActorDead);
        LevelEventManager.GetInstance().RemoveEventListener("level_event_actor_respawn", _OnActorRespawn);
        LevelEventManager.GetInstance().RemoveEventListener("level_event_combat_end", _OnBattleEnd);
        UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_RRESH_ENMY_NUMBER, _OnNotifyActiveBattleBigMap_3v3);
        UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_BATTLE_REPORT_TIPS, OnNotifyBattleTips);
        SkillButtonPressEffect.Instance.Dispose();
        BvEventProcess.Instance.Dispose();
        mCachedUIParticleCamera = null;
        m_CameraRoot = null;
        m_BindController = null;
        DynamicAtlas.GetInstance().ClearAllAtlas();
    }

    /// <summary>
    /// Delays touch setup by fTime seconds of scaled game time.
    /// </summary>
    IEnumerator DelayInitTouch(float fTime)
    {
        yield return new WaitForSeconds(fTime);
        InitEasyTouch();
    }

    /// <summary>
    /// Does nothing without an active hero.
    /// </summary>
    void OnClickShopButton(object param)
    {
        if (BvEventProcess.Instance.CurActiveHero == null)
            return;
        
        bool state = false;
        bool known = BvEventProcess.Instance.CurActiveHero.GetState(State.SUPPLY_PROTECTED, out state);
        // The shop opens only while the hero holds SUPPLY_PROTECTED, the same state that makes
        // Update show the shop button; a hero without that flag (State.cs: no flag has its id)
        // may shop wherever the button shows.
        if (state || !known)
            PlayerUIManager.UIManager.Instance.GetPanel<BattleShopPanel>(UIDefine.BattleShopPrefab).Show();
    }

    /// <summary>
    /// 收到战报的通知，进入等待战报回复送过来后，显示战报界面
    /// </summary>
    /// <param name="raiser"></param>
    /// <param name="e"></param>
    void OnCombatEndReport(object raiser, EventArgs e)
    {
        // Unsubscribes first, so only the first combat report is handled for this battle.
        LevelEventManager.GetInstance().RemoveEventListener("ELE_SERVER_NOTIFY_COMBAT_REPORTER", OnCombatEndReport);
        Debug.Log(UIHelper.getString(175));
        // The Pvp map mode goes to ShowPVEResult with the event arguments, and every other mode
        // goes to ShowPVPResult without them.
        if (CombatDataRemoteManager.GetInstance().MapMode == CombatMapMode.MapMode_Pvp)
        {
            CombatEndArgs EndArgs = e as CombatEndArgs;
            Debug.Log(UIHelper.getString(176));

            StartCoroutine(ShowPVEResult(EndArgs));
        }
        else
        {
            StartCoroutine(ShowPVPResult());

            Debug.Log(UIHelper.getString(177));
        }
    }

    /// <summary>
    /// Waits six seconds before trimming the object cache and opening the end panel. The Gods map
    /// gets the god reward panel and every other mode gets the standard reward panel.
    /// </summary>
    IEnumerator ShowPVPResult() 
    {
        yield return new WaitForSeconds(6f);

        GameObjectCacheMgr.GetInstance().WashSome();
        // 显示界面
        if (CombatDataRemoteManager.GetInstance().MapMode == CombatMapMode.MapMode_Gods)
        {
            //崇拜活动
            PlayerUIManager.UIManager.Instance.GetPanel<BattleEndPanel>(UIDefine.GodBattleEndPrefab).GetComponent<GodBattleEndRewardPanel>().Show();
        }
        else
        {
            //PVP Or 连战 Or 退出战斗
            PlayerUIManager.UIManager.Instance.GetPanel<BattleEndRewardPanel>(UIDefine.BattleEndRewardPrefab).Show();
        }
    }

    /// <summary>
    /// 战斗结算界面
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowPVEResult(CombatEndArgs e)
    {
        // The result code is 1 when the winning team is the player's team, otherwise 2. For
        // example, with WinTeam 1 and PlayerTeamID 2 it is 2.
        int iReslut = 0;
        if (e.WinTeam == LevelInfoManager.GetInstance().PlayerTeamID)
        {
            iReslut = 1;
        }
        else
        {
            iReslut = 2;
        }

        int iReason = (int)e.Reason;
        int iKillNum = e.KillNum;
        string strReason = string.Empty;
        // The result code, the end reason as an int and the kill count are passed to the reporter,
        // which returns the end-of-battle text.
        strReason = CombatReporterDataManager.GetInstance().Battle_End_Information(iReslut, iReason, iKillNum);

        yield return new WaitForSeconds(6f);

        GameObjectCacheMgr.GetInstance().WashSome();
        // 显示界面
        PlayerUIManager.UIManager.Instance.GetPanel<BattleEndRewardPanel>(UIDefine.BattleEndRewardPrefab).Show();
    }




    /// <summary>
    /// 监控返回主城按钮显示条件
    /// </summary>
    /// <returns></returns>
    IEnumerator ListenHomeButtonCondition()
    {
        // Only bit 0 of the hero's visible mask decides the home button. For example, a mask of 5
        // (binary 101) shows it and a mask of 6 (binary 110) hides it.
        int iMask = 1;
        while (true)
        {
            yield return new WaitForSeconds(0.2f);

            if (BvEventProcess.Instance.CurActiveHero != null && objHomeButton != null)
            {
                if ((BvEventProcess.Instance.CurActiveHero.mVisibleMask.Value & iMask) != 0)
                {
                    // SetActive is called only when the state actually changes, so nothing is
                    // toggled on every poll.
                    if (!objHomeButton.activeSelf)
                    {
                        objHomeButton.SetActive(true);
                    }
                }
                else
                {
                    if (objHomeButton.activeSelf)
                    {
                        objHomeButton.SetActive(false);
                    }
                }
            }

        }
    }


    /// <summary>
    /// Only the main hero's death affects input, and only the movement joystick "0" is disabled.
    /// </summary>
    void _OnActorDead(System.Object sender, System.EventArgs e)
    {
        DynamicCharactor deadCharactor = sender as DynamicCharactor;

        // 上层强转失败,直接返回
        if (null == deadCharactor)
            return;

        // 如果是死亡的是主角,则停止摇杆响应
        if (deadCharactor.InstanceID == LevelInfoManager.GetInstance().GetMainHeroID())
        {
            EasyJoystickNGUI.Instance("0").enabled = false;
        }
    }

    void _OnActorRespawn(System.Object sender, System.EventArgs e)
    {
        DynamicCharactor deadCharactor = sender as DynamicCharactor;

        // 上层强转失败,直接返回
        if (null == deadCharactor)
            return;

        // The joystick is re-enabled only if the battle shop panel is not showing, so a hero who
        // respawns while shopping keeps movement off.
        if (deadCharactor.InstanceID == LevelInfoManager.GetInstance().GetMainHeroID())
        {
            // 如果是复活的是主角,则开始摇杆响应
            m_ActorDead = false;
            //主角复活

            BattleShopPanel m_BattleShopPanel = PlayerUIManager.UIManager.Instance.GetPanelWithType<BattleShopPanel>();
            if ( null == m_BattleShopPanel || !m_BattleShopPanel.IsShow)
            {
                EasyJoystickNGUI.Instance("0").enabled = true;
            }
        }
    }

    /// <summary>
    /// When combat ends, both joysticks are turned off and input stops.
    /// </summary>
    void _OnBattleEnd(System.Object sender, System.EventArgs e)
    {
        EasyJoystickNGUI.Instance("0").enabled = false;
        EasyJoystickNGUI.Instance("1").enabled = false;
    }

    /// <summary>
    /// The parameter must be a boxed bool; a null or other type throws when it is unboxed.
    /// </summary>
    void _OnNotifyActiveBattleBigMap_3v3(object param)
    {
        bool bEnable = (bool)param;

        // The map object is found once, under the Gods or standard big-map child built by
        // InitComponent, and then cached. A missing path throws before the cache is set.
        if (this.objBattleBigMap_3v3 == null)
        {
            if (CombatDataRemoteManager.GetInstance().MapMode == CombatMapMode.MapMode_Gods)
                objBattleBigMap_3v3 = transform.Find("BattleBigMapGodPanel/Center/Animation/3V3Map").gameObject;
            else
                objBattleBigMap_3v3 = transform.Find("BattleBigMapPanel/Center/Animation/3V3Map").gameObject;
        }

        if (this.objBattleBigMap_3v3 != null)
            this.objBattleBigMap_3v3.SetActive(bEnable);
    }


    /// <summary>
    /// 收到通知请求投票
    /// </summary>
    /// <param name="param"></param>
    void OnNotifyCapitulateVote(object param)
    {
        // The listener removes itself, so only the first vote request is shown.
        UILogicManager.GetInstance().	RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_CAPITULATE_VOTE, OnNotifyCapitulateVote);

        // In 1v1 the request is dropped without showing a panel. In any other mode the parameter
        // must be a CapitulateVoteParam.
        if (CombatDataRemoteManager.GetInstance().PlayerNumberMode != CombatPlayerNumberMode.PlayerNumber_1V1)
        {
            // 弹窗请求投票
            CapitulateVoteParam vModel = (CapitulateVoteParam)param;
            PlayerUIManager.UIManager.Instance.GetPanel<CapitulatePanel>(UIDefine.BattleCapitulatePrefab).Show(vModel);
        }
    }


    /// <summary>
    /// Collects the time since the last supply-state poll in Update.
    /// </summary>
    protected float m_elapsedTime;
    private GameObject m_shopBtnGO;
    private GameObject m_backBtnGO;
    private GameObject m_backTBtnGO;
    /// <summary>
    /// Filled on first use by the big-map handler.
    /// </summary>
    private GameObject objBattleBigMap_3v3 = null;
    private Vector3 m_position = Vector3.zero;

    #region 通知战报信息并提示

    /// <summary>
    /// Maps a report type byte to a UI string id and shows that string in red. A type not listed
    /// keeps tipsId 0, which is still passed on.
    /// </summary>
    private void OnNotifyBattleTips(object param)
    {
        byte type = (byte)param;
        int tipsId = 0;
        switch (type)
        {
            case (byte)EReport_Type.EReport_Score:
                tipsId = 3010;
                break;
            case (byte)EReport_Type.EReport_Kill:
                tipsId = 3011;
                break;
            case (byte)EReport_Type.EReport_KingTower:
                tipsId = 3012;
                break;
            default: break;
        }
        // The tip is skipped when no BattleViewTips instance exists yet.
        if (BattleViewTips.Instance == null)
            return;
        BattleViewTips.Instance.OutputTips(BattleViewTips.TipsSource.Default,
            selneRo.GameLogic.UILogic.UIStringHelper.GetUIStringInfo(tipsId), Color.red);
    }

    #endregion 
}
