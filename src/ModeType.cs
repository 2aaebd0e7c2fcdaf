/*
 * Drives one selectable game-mode entry on a mode panel. Awake copies the entry's map mode, team
 * mode, background and lock object from a sibling XDataModeType component. It then loads an
 * optional background, wires an extra click collider and computes the lock state. ShowState asks
 * UILuaManager how many more battles this map/team pair needs, greys the background and shows the
 * lock while that number is above zero, and may pop a one-time unlock message. A click, gated by
 * the parent ModePanel, is routed by mode to a handler that either shows a tip with the remaining
 * count or writes the chosen modes into CombatDataRemoteManager and raises the game-start event.
 */
using UnityEngine;

using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using Object = UnityEngine.Object;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.UIScript;
using selneRo.Project.Helper;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using AbMgr;



public class ModeType : MonoBehaviour
{
	/// <summary>
	/// Mode identity copied from XDataModeType in Awake; ShowState, OnSelectMode, the background
	/// loader and the collider hookup all branch on this map/team pair.
	/// </summary>
	private CombatMapMode            mMapMode;
    private CombatTeamMode           mTeamMode;
    private CombatPlayerNumberMode   mPlayerNumMode;
    private UITexture                mBackground;
    private GameObject               mLockObject;
	
    /// <summary>
    /// Shared by every ModeType instance and only ever set to true, so each unlock message appears
    /// at most once, no matter which entry triggers it.
    /// </summary>
    private static bool mIsOpen_1v1 = false;
    private static bool mIsOpen_2v2 = false;
	private static bool mIsOpen_3v3 = false;
	private static bool mIsOpen_Room = false;
    private static bool mIsOpen_God = false;
    
    /// <summary>
    /// Parent panel found in InitComponent; when present it can veto clicks through IsCanClickMode,
    /// and when absent clicks are never blocked.
    /// </summary>
    private ModePanel mModePanel;

    /// <summary>
    /// Player battle count read once in InitComponent; later ShowState calls reuse this cached
    /// value rather than reading UserData again.
    /// </summary>
    private int mBattleTime;
    /// <summary>
    /// Battles still required to unlock this mode; zero means unlocked, and the 1V1, 2V2, 3V3, 4V4
    /// and room handlers refuse while it is above zero.
    /// </summary>
    private int mNeedBattleTime;
	private Transform mTrans;
	
	void Awake()
	{
		// If the data component is missing, the fields keep their defaults (enum zero values and
		// nulls), and Init still runs.
		XDataModeType data = gameObject.GetComponent<XDataModeType>();
		if (null != data)
		{
			enabled = data.enabled;
			
			mMapMode          = data.mapMode;
            mTeamMode         = data.teamMode;
            mPlayerNumMode    = data.playerNumMode;
            mBackground       = data.background;
            mLockObject       = data.lockObject;
		}
		
		Init();
	}
	
	private void Init()
	{
		InitComponent();
	}
	
	void InitComponent()
	{
		mTrans = transform;
        // Searches upward from this object, so the entry must sit under a ModePanel for the click
        // gate in OnClick to apply.
        mModePanel = NGUITools.FindInParents<ModePanel>(gameObject);

        // ShowState must run after mBattleTime is cached, because it passes that count to the
        // unlock query.
        DynamicLoad3V3Background();
        ExtraButtonEvent();

		mBattleTime = TSingleton<UserData>.GetInstance().charBattleTimes;
        ShowState();
	}
	
	/// <summary>
	/// Reached through NGUI's click message on this object and also through the Collider child
	/// listener set in ExtraButtonEvent.
	/// </summary>
	void OnClick()
	{
        if (null != mModePanel)
        {
            // When the panel reports it cannot accept a mode click, the click is dropped before
            // any mode handler runs.
            if (false == mModePanel.IsCanClickMode())
            {
                return;
            }
        }

        OnSelectMode();
	}
	
	/// <summary>
    /// 显示玩法的状态
    /// </summary>
    public void ShowState()
    {
        // Example: a return of 5 greys the background, shows the lock object and skips the unlock
        // message; a return of 0 clears both and may trigger a message.
        mNeedBattleTime = TSingleton<UILuaManager>.GetInstance().BattleTimesForUnLockMode((int)mMapMode, (int)mTeamMode, mBattleTime);

        if (null != mBackground)
        {
            mBackground.Gary = mNeedBattleTime > 0 ? true : false;
        }
        if (null != mLockObject)
        {
            NGUITools.SetActive(mLockObject, (mNeedBattleTime > 0 ? true : false));
        }

        string msg = string.Empty;
        // Messages only appear while the panel's isLockWarn flag is set and this mode is already
        // unlocked; each branch sets its static flag so the same message never repeats.
        if (ModePanel.isLockWarn && mNeedBattleTime == 0)
        {
            if (mMapMode == CombatMapMode.CMM_1V1 && mTeamMode == CombatTeamMode.CTM_3V3)
            {
                if (false == mIsOpen_1v1)
                {
                    msg = UIStringHelper.GetUIStringInfo(3005);
                    mIsOpen_1v1 = true;
                }
            }
            else if (mMapMode == CombatMapMode.CMM_2V2 && mTeamMode == CombatTeamMode.CTM_3V3)
            {
                if (false == mIsOpen_2v2)
                {
                    msg = UIStringHelper.GetUIStringInfo(3006);
                    mIsOpen_2v2 = true;
                }
            }
            else if (mMapMode == CombatMapMode.CMM_3V3 && mTeamMode == CombatTeamMode.CTM_3V3)
            {
                if (false == mIsOpen_3v3)
                {
                    msg = UIStringHelper.GetUIStringInfo(3007);
                    mIsOpen_3v3 = true;
                }
            }
            else if (mTeamMode == CombatTeamMode.CTM_ROOM)
            {
                if (false == mIsOpen_Room)
                {
                    msg = UIStringHelper.GetUIStringInfo(3008);
                    mIsOpen_Room = true;
                }
            }
            else if (mMapMode == CombatMapMode.CMM_4V4 && false == mIsOpen_God)
            {
                msg = UIStringHelper.GetUIStringInfo(3014);
                mIsOpen_God = true;
            }

            // msg stays empty when no branch fired, so no message panel is opened.
            if (string.Empty != msg)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(msg, MessageTipType.Long);
            }
        }
    }

    /// <summary>
    /// 动态加载3v3背景图
    /// </summary>
    void DynamicLoad3V3Background()
    {
        // Only the 3V3 map in 3V3 team mode gets a runtime-loaded background, and only when a
        // background texture exists.
        if (mMapMode == CombatMapMode.CMM_3V3 && mTeamMode == CombatTeamMode.CTM_3V3 && null != mBackground)
        {
            string path = string.Format("UpdateUITexture/ModePanel/img_3v3");

            // In asset-bundle builds the folder bundle is loaded through a callback that assigns
            // the texture only if the bundle is non-null; otherwise the same loader is called
            // directly with no bundle.
            if (FS.IS_AB)
            {
                string folder = "UpdateUITexture/ModePanel";
                AbResMgr.Instance().LoadCacheAb(folder, (AssetBundle ab) =>
                {
                    if (null != ab)
                    {
                        Texture2D tmpTex = (Texture2D)FS.LoadFromAssetBundle(ab, path);

                        mBackground.mainTexture = tmpTex;
                    }
                });
            }
            else
            {
                Texture2D tmpTex = (Texture2D)FS.LoadFromAssetBundle(null, path);

                mBackground.mainTexture = tmpTex;
            }
        }
    }

    /// <summary>
    /// 对玩法项额外机动事件的处理
    /// </summary>
    void ExtraButtonEvent()
    {
        // For the 4V4 map in 3V3 team mode, a child named Collider, if found, gets a click
        // listener that calls OnClick, so its clicks pass the same panel gate.
        if (mMapMode == CombatMapMode.CMM_4V4 && mTeamMode == CombatTeamMode.CTM_3V3 && null != mTrans)
        {
            Transform col = mTrans.Find("Collider");
            if (null != col)
            {
                UIEventListener.Get(col.gameObject).onClick = delegate(GameObject go) {
                    OnClick();
                };
            }
        }
    }

    /// <summary>
    /// 选择某一具体的模式
    /// </summary>
	void OnSelectMode()
	{
        // Order matters: PVE matches on map mode alone and is checked first, while the random-test
        // and room branches match on team mode alone after the specific pairs. A combination
        // matching no branch does nothing.
        if (mMapMode == CombatMapMode.CMM_PVE)
        {
            OnSelectPVE();
        }
        else if (mMapMode == CombatMapMode.CMM_1V1 && mTeamMode == CombatTeamMode.CTM_3V3)
        {
            OnSelect1V1();
        }
        else if (mMapMode == CombatMapMode.CMM_2V2 && mTeamMode == CombatTeamMode.CTM_3V3)
        {
            OnSelect2V2();
        }
        else if (mMapMode == CombatMapMode.CMM_3V3 && mTeamMode == CombatTeamMode.CTM_3V3)
        {
            OnSelect3V3();
        }
        else if (mMapMode == CombatMapMode.CMM_4V4 && mTeamMode == CombatTeamMode.CTM_3V3)
        {
            OnSelectGod();
        }
        else if (mTeamMode == CombatTeamMode.CTM_RANDOM_TEST)
        {
            OnSelectTianTi();
        }
        else if (mTeamMode == CombatTeamMode.CTM_ROOM)
        {
            OnSelectRoom();
        }
	}
	
	void OnSelectPVE()
	{
		// PVE has no lock check and sets only map and player-number modes, leaving TeamMode as
		// previously stored.
		TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.CMM_PVE;
		TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPN_1C1;
        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EUILogicEvent_GameStartLoadMode, null);
	}

    void OnSelect1V1()
    {
        // While locked, the remaining count is passed as the first format argument of the tip, and
        // the mode is not selected.
        if (mNeedBattleTime > 0)
        {
            string tip = UIStringHelper.GetUIStringInfo(1020);
            tip = string.Format(tip, mNeedBattleTime);
            PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(tip, MessageTipType.Long);
            return;
        }

        // The combat manager's mode fields are written before the start event is raised, so they
        // are already in place when the event fires; IsStartGroup2v2 is cleared here too.
        TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.CMM_1V1;
        TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode = CombatTeamMode.CTM_3V3;
        TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPN_1C1;
        TSingleton<GroupInviteDataMgr>.GetInstance().IsStartGroup2v2 = false;
        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EUILogicEvent_GameStartLoadMode, null);
    }

    void OnSelect2V2()
    {
        if (mNeedBattleTime > 0)
        {
            string tip = UIStringHelper.GetUIStringInfo(1021);
            tip = string.Format(tip, mNeedBattleTime);
            PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(tip, MessageTipType.Long);
            return;
        }

        // Same flow as OnSelect1V1, with the 2V2 map and CPN_2C2.
        TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.CMM_2V2;
        TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode = CombatTeamMode.CTM_3V3;
        TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPN_2C2;
        TSingleton<GroupInviteDataMgr>.GetInstance().IsStartGroup2v2 = false;
        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EUILogicEvent_GameStartLoadMode, null);
    }
	
	void OnSelect3V3()
	{
        if (mNeedBattleTime > 0)
        {
            string tip = UIStringHelper.GetUIStringInfo(1022);
            tip = string.Format(tip, mNeedBattleTime);
            PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(tip, MessageTipType.Long);
            return;
        }

		// Same flow, with the 3V3 map and CPN_3C3.
		TSingleton<CombatDataRemoteManager>.GetInstance().MapMode         = CombatMapMode.CMM_3V3;
		TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode        = CombatTeamMode.CTM_3V3;
		TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPN_3C3;
        TSingleton<GroupInviteDataMgr>.GetInstance().IsStartGroup2v2 = false;
        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EUILogicEvent_GameStartLoadMode, null);
	}

    void OnSelectGod()
    {
        if (mNeedBattleTime > 0)
        {
            string tip = UIStringHelper.GetUIStringInfo(1022);
            tip = string.Format(tip, mNeedBattleTime);
            PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(tip, MessageTipType.Long);
            return;
        }

        // Unlike the 1V1 to 3V3 handlers, this one leaves IsStartGroup2v2 untouched.
        TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.CMM_4V4;
        TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode = CombatTeamMode.CTM_3V3;
        TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPN_3C3;
        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EUILogicEvent_GameStartLoadMode, null);
    }

	/// <summary>
	/// The random-test team mode is never entered from here; it only shows a fixed tip.
	/// </summary>
	void OnSelectTianTi()
	{
		string tip = UIStringHelper.GetUIStringInfo(30);
		PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(tip, MessageTipType.Long);
	}

    void OnSelectRoom()
    {
        if (mNeedBattleTime > 0)
        {
            string tip = UIStringHelper.GetUIStringInfo(1023);
            tip = string.Format(tip, mNeedBattleTime);
            PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(tip, MessageTipType.Long);
            return;
        }

        // Room mode switches game state directly instead of setting combat modes and raising the
        // start event.
        TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.GST_CustomRoom);
    }
}
