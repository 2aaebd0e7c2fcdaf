/*
 * Controls the hero selection screen. Show hides the content root and starts
 * UIHelper.WaitPanel<MatchWaitPanel> with _Show as the callback; _Show reveals the root, sets the
 * return button and shows the inscription page. In Room mode, Show also starts a heartbeat loop.
 * Initialize wires the return button and subscribes to the local seat's confirm state and to UI
 * logic events; OnDestroy removes them. Confirming opens the avatar panel for the first selected
 * hero. A group exit or an idle status while in SelectHero switches to Respawn and disposes the
 * combat server. Losing the combat socket raises an error report whose callback exits and
 * reconnects. Hide stops coroutines, hides the avatar panel and clears pending resource loads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;


using selneRo.Project.UIScript;

namespace selneRo.Project.UIScript
{
public class SelectHeroPanel : NGUIBasePanel
{
	public GameObject objHideRoot;
	public GameObject objReturnBtn;
	public ChooseInscriptionPage GemPag;
    public float playSoundTime;

	private Transform mCachedTrans;

	public override void Show()
	{
		// The root stays hidden until _Show runs from the wait callback.
		objHideRoot.SetActive(false);

		base.Show ();

		StartCoroutine(UIHelper.WaitPanel<MatchWaitPanel>(_Show));

		if(TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.Room)
		{
			// The loop never ends by itself. It runs until Hide calls StopAllCoroutines or this
			// object stops running coroutines.
			StartCoroutine(SendCombatHeart(TSingleton<RemoteManager>.GetInstance().HEARTNEEDTIME));
		}
	}

	private void _Show()
	{
		objHideRoot.SetActive(true);

		InitWhenShow();
	}

	void  InitWhenShow ()
	{
		InitReturnButton();

		if (GemPag != null)
		{
			GemPag.Show();
		}
	}

	public override bool Hide()
	{
		// Stops both the heartbeat and any pending start-sound coroutine, so neither outlives the
		// screen.
		StopAllCoroutines();

		SelectHeroAvatarPanel heroSkinPanel = PlayerUIManager.UIManager.Instance.GetPanelWithType<SelectHeroAvatarPanel>();
		if (heroSkinPanel != null)
		{
			heroSkinPanel.Hide();
		}
		
		AbMgr.AbResMgr.Instance().ClearResLoadTask(true);
		
        return base.Hide();
    }
	
	protected override void Awake()
	{
        XDataSelectHeroPanel UIData = GetComponent<XDataSelectHeroPanel>();
        if (UIData != null)
        {
            enabled = UIData.enabled;
            this.objHideRoot = UIData.objHideRoot;
            this.objReturnBtn = UIData.objReturnBtn;
            // Falls back to adding ChooseInscriptionPage when the referenced object lacks one.
            // This keeps GemPag non-null whenever the data component exists.
            this.GemPag = UIData.GemPag.gameObject.GetComponent<ChooseInscriptionPage>();
            this.playSoundTime = UIData.playSoundTime;
            if (this.GemPag == null)
            {
                this.GemPag = UIData.GemPag.gameObject.AddComponent<ChooseInscriptionPage>();
            }
         }
        base.Awake();
	}

	protected override void Initialize()
	{
		base.Initialize();

		// The order matters: InitComponent hides the root before listeners can react. ExtraInit
		// currently does nothing.
		InitComponent();
		InitButtonEvent();
		InitListeners();
		ExtraInit();
	}

	private void InitComponent()
	{
		mCachedTrans = transform;
		objHideRoot.SetActive(false);
	}

	private void InitButtonEvent()
	{
		UIEventListener.Get(objReturnBtn).onClick = OnClickReturn;
	}

	private void InitListeners()
	{
		InitSelfConfirmStateListener();
		InitDisconnectEvent();

		TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EUILogic_OnSelectedHeroSuccess, _OnSelectedHeroSuccess);
		TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EUILogic_NotifyConfirmSelectHeroResult, _OnNotifyConfirmSelectHeroResult);
		TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EUILogic_NotifyGroupExitMatch, _OnNotifyGroupExitMatch);
		TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EUILogic_NotifyPlayerStatus, _OnNotifyPlayerStatus);
	}

	private void RemoveListeners()
	{
		RemoveSelfConfirmStateListener();
		RemoveDisconnectEvent();

		TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EUILogic_OnSelectedHeroSuccess, _OnSelectedHeroSuccess);
		TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EUILogic_NotifyConfirmSelectHeroResult, _OnNotifyConfirmSelectHeroResult);
		TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EUILogic_NotifyGroupExitMatch, _OnNotifyGroupExitMatch);
		TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EUILogic_NotifyPlayerStatus, _OnNotifyPlayerStatus);
	}

	private void ExtraInit()
	{
		
	}
	
	protected override void OnDestroy()
	{
		RemoveListeners();
		
		base.OnDestroy();
	}
	
	private void InitSelfConfirmStateListener()
	{
		// Friend seat 0 is used as the local player's seat. If that seat does not exist when
		// Initialize runs, no listener is attached, and confirm changes are never seen here.
		SeatInfo selfSeatInfo = TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.GetSeatInfo(TeamType.Friend, 0);

		if (null != selfSeatInfo)
		{
			selfSeatInfo.ConfirmState.AddListener(OnSelfConfirmStateChanged);
		}
	}
	
	private void RemoveSelfConfirmStateListener()
	{
		SeatInfo selfSeatInfo = TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.GetSeatInfo(TeamType.Friend, 0);
		
		if (null != selfSeatInfo)
		{
			selfSeatInfo.ConfirmState.RemoveListener(OnSelfConfirmStateChanged);
		}
	}

	private void OnSelfConfirmStateChanged(bool cur, bool last)
	{
		// Only a change to confirmed acts here. Leaving the confirmed state does nothing, so the
		// return button stays hidden. The avatar panel receives the first entry of
		// selectedheroList.
		if (cur)
		{
			PlayerUIManager.UIManager.Instance.GetPanel<SelectHeroAvatarPanel>(UIDefine.SelectHeroAvatarPrb).Show(TSingleton<UserData>.GetInstance().selectedheroList[0]);

			ShowReturnButton(false);
		}
	}
	
	private void InitReturnButton ()    
	{
		// The return button is shown only in Match mode and is hidden for every other combat
		// model.
		if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.Match)
		{
			ShowReturnButton(true);
		}
		else
		{
			ShowReturnButton(false);
		}
	}
	
	private void OnClickReturn(GameObject go)
	{
		// Opens a confirm dialog with text 421 and passes ExitPage as its callback.
		PlayerUIManager.UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).ShowMessage(UIHelper.getString(421), this.ExitPage, MessageTipType.Default);
	}
	
	private void ShowReturnButton(bool show)
	{
		if (objReturnBtn)
		{
			objReturnBtn.SetActive(show);
		}
	}
	
	private void _OnNotifyGroupExitMatch(System.Object param)
	{
        Debug.Log("_OnNotifyGroupExitMatch");
        // Acts only while the state is SelectHero. The change to Respawn then makes any repeated
        // notice a no-op.
        if (TSingleton<GameStateManager>.GetInstance().CurrentState == GameState.SelectHero)
        {
        	PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(1044), MessageTipType.Default);
			TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.Respawn);

			// 战斗结束时断开连接
			TSingleton<RemoteManager>.GetInstance().DisposeCombatServer();
        }
	}

	private void _OnNotifyPlayerStatus(System.Object param)
	{
		// The payload must be a boxed int; any other type throws on unboxing. Only status 0 is
		// handled.
		int status = (int)param;

		// 收到状态 idle 时返回房间或游戏大厅
		if (0 == status)
		{
            Debug.Log("ExitSelectHero");
            if (TSingleton<GameStateManager>.GetInstance().CurrentState == GameState.SelectHero)
            {
				TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.Respawn);

				// 战斗结束时断开连接
				TSingleton<RemoteManager>.GetInstance().DisposeCombatServer();
            }
		}
	}
	
	private void InitDisconnectEvent()
	{
		TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EUILogic_NotifyPlayerReconnect, _OnNotifySocketDisconnect);
		// Reconnect and disconnect notices share one handler. It checks the socket type carried in
		// the payload.
		TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EUILogic_NotifyPlayerDisconnect, _OnNotifySocketDisconnect);
	}
	
	private void RemoveDisconnectEvent()
	{
		TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EUILogic_NotifyPlayerReconnect, _OnNotifySocketDisconnect);
		TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EUILogic_NotifyPlayerDisconnect, _OnNotifySocketDisconnect);
	}
	
	private void _OnNotifySocketDisconnect(System.Object param)
	{
		// Reports only when all three hold: the panel is active, the game is not at login, and the
		// socket is the combat one.
		if (IsActive 
            && TSingleton<GameStateManager>.GetInstance().CurrentState !=  GameState.GameLogin
            && (SocketManagerType)param == SocketManagerType.Combat)
		{
			MessageCallBackParam cbParam = new MessageCallBackParam();
			cbParam.message = UIHelper.getString(419);
			cbParam.callback = OkCallBack;
			
			TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EUILogic_ErrorReport, cbParam);
		}
	}
	
	private void OkCallBack()
	{
		// Leaves selection and drops combat data before asking to reconnect to the game server.
		ExitPage();
		
		TSingleton<RemoteManager>.GetInstance().ReConnectGameServer();
	}
	
	private void _OnSelectedHeroSuccess(System.Object param)
	{
        _OnFinalCountDownStart();
	}
	
	private void _OnNotifyConfirmSelectHeroResult(System.Object param)
	{
        _OnFinalCountDownStart();
	}

    private void _OnFinalCountDownStart()
    {
        // Stopping by name matches the name-based start below. Each success or confirm notice
        // therefore restarts the timer, and the latest one sets when the sound plays.
        StopCoroutine("_PlayStartSound");
        StartCoroutine("_PlayStartSound");
    }


    IEnumerator _PlayStartSound()
    {
        // The sound plays playSoundTime seconds before the final countdown ends. For example, with
        // FinalCountTime 10 and playSoundTime 3, it waits 7 seconds, stops current audio and plays
        // sound 1103. If playSoundTime is at least the countdown, there is effectively no wait.
        yield return new WaitForSeconds(TSingleton<SelectHeroSystem>.GetInstance().TimeMgr.FinalCountTime-playSoundTime);
        xGameEngine.Audio.AudioController.GetInstance().StopAudioSound();
        xGameEngine.Audio.AudioController.GetInstance().PlayAudio(1103);
    }
	
	private void ExitPage()
	{
		// Quits selection first, then disposes the combat data manager.
		TSingleton<SelectHeroSystem>.GetInstance().QuitSelectHero();

		TSingleton<CombatDataRemoteManager>.GetInstance().Dispose();
	}

	/// <summary>
	/// 战斗连接心跳
	/// </summary>
	IEnumerator SendCombatHeart(float fTime)
	{
		// The wait comes before each send, so the first beat goes out fTime seconds after Show.
		while(true)
		{
			yield return new WaitForSeconds(fTime);
			
			TSingleton<RemoteManager>.GetInstance().SendCombatHert();
		}
	}
}
}
