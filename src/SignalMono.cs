/*
 * Drives a connection-quality bar display and an FPS label, and shows a reconnect prompt when the
 * network times out. Start subscribes the handlers to a server-delay event and to UI logic events,
 * and OnDestroy removes that same set. Update computes FPS per interval and, while a heartbeat
 * reply is outstanding for more than a second, feeds the elapsed wait into UpdateDelay. The
 * timeout handlers set bReconnecting and show a message whose OK callback starts a reconnect plus
 * a 3-second loading wait that re-checks the timeout. The success handlers cancel that wait and
 * clear the flags.
 */
using UnityEngine;
using System.Collections;
using selneRo.GameLogic.UILogic;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using PlayerUIManager;
using selneRo.Project.UIScript;
using System.Text;

public class SignalMono : MonoBehaviour
{
	//连接状态条
	public UISprite[] signals;
	//连接状态条的颜色
	public Color color1 = new Color(0.0f, 0.811f, 0.1333f);
	//连接状态条的颜色2
	public Color color2 = new Color(0.0f, 0.811f, 0.1333f);
	//连接状态条的颜色3
	public Color color3 = new Color(0.8313f, 0.8549f, 0.2117f);
	//连接状态条的颜色4
	public Color color4 = new Color(0.87f, 0f, 0f);
	//毫秒为单位的显示
	public UILabel label;
	//刷新毫秒的间隔
	public float updateInterval = 0.5f;
	/// <summary>
	/// Start of the current FPS sampling window, in realtimeSinceStartup seconds.
	/// </summary>
	private float lastInterval;		// Last interval end time
	/// <summary>
	/// Stored in Time.time, which is scaled time, so it is only compared against Time.time in
	/// Update.
	/// </summary>
	private float lastSendTime;		// Heartbeat send time
	
	private int frames = 0;	// Frames over current interval
	//帧速
	private StringBuilder sb = new StringBuilder("FPS:", 16);
	private int fps;
	//fps显示
	public UILabel fpsLabel;
	
	/// <summary>
	/// True between a heartbeat-send event and the matching receive event.
	/// </summary>
	private bool waitPing;
	
	/// <summary>
	/// Set when a timeout prompt is shown and cleared on reconnect success; while set,
	/// OnConnectTimeOut shows no further prompt.
	/// </summary>
	private bool bReconnecting = false;
	void Start()
	{
		RemoteManager.GetInstance().ServerDelay.AddListener(UpdateDelay);
		UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NetWorkSendCHeart, OnSendCHeart);
		UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NetWorkRecevieCHeart, OnRevCHeart);
		UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NetWorkConnectTimeOut, OnGameTimeOut);
		UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NetWorkCombatConnectTimeOut, OnCombatTimeOut);
		UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.Net_ReconnectGameSuccess, _OnConnectGameSuccess);
		UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.Net_ReconnectionSuccess, _OnConnectCombatSuccess);
		UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NetWorkConnectCheckTimeOut, OnConnectTimeOut);
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	void Update()
	{
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval)
		{
			// The result is truncated; for example, 31 frames over 0.52 s gives 59.
			fps = (int)(frames / (timeNow - lastInterval));
			frames = 0;
			lastInterval = timeNow;
			// The first four characters are the "FPS:" prefix, so only the old number is removed
			// and the builder is reused.
			if(sb.Length > 4)
			{
				sb.Remove(4, sb.Length-4);
			}
			sb.Append(fps);
			fpsLabel.text = sb.ToString();
			RemoteManager.GetInstance().FPS = fps;
		}		
		if(waitPing)
		{
			float delayed = Time.time - lastSendTime;
			if(delayed > 1f)
			{
				int ms = ((int)(delayed * 1000f));
				// Integer division rounds down to a 50 ms step, so a 1.237 s wait gives 1237, then
				// 24, then 1200. The second argument is unused by UpdateDelay.
				UpdateDelay (ms/50 * 50, 0);
			}
		}
	}	
	/*
	 * 更新连接状态
	 */
	public void UpdateDelay(int cur, int last)
	{
		// Clamps the value so the label shows at most 3001.
		if(cur > 3001)
		{
			cur = 3001;
		}
		label.text = string.Empty + cur;
		// Each worse band lights one fewer bar: up to 30 lights all bars in color1, up to 120
		// lights all but the last, below 200 all but the last two, and below 1000 all but the last
		// three. With four bars and cur = 150, bars 0–1 take color3 and bars 2–3 are hidden.
		if (cur <= 30)
		{
			for(int i = 0; i < signals.Length; i++)
			{
				signals[i].enabled = true;
				signals[i].color = color1;
			}
		}
		else if(cur<=120)
		{
			for(int i = 0; i < signals.Length - 1; i++)
			{
				signals[i].enabled = true;
				signals[i].color = color2;
			}
			for(int i = signals.Length - 1; i < signals.Length; i++)
			{
				signals[i].enabled = false;
			}
		}
		else if (cur < 200)
		{
			
			for(int i = 0; i < signals.Length - 2; i++)
			{
				signals[i].enabled = true;
				signals[i].color = color3;
			}
			for(int i = signals.Length - 2; i < signals.Length; i++)
			{
				signals[i].enabled = false;
			}
		}
		else if (cur < 1000)
		{
			for(int i = 0; i < signals.Length - 3; i++)
			{
				signals[i].enabled = true;
				signals[i].color = color4;
			}
			for(int i = signals.Length - 3; i < signals.Length; i++)
			{
				signals[i].enabled = false;
			}
		}
		else
		{
			// At 1000 and above, only the last four bars are hidden; any earlier bars keep their
			// previous state.
			for(int i = signals.Length - 4; i < signals.Length; i++)
			{
				signals[i].enabled = false;
			}
		}
	}
	//发送心跳监听
	private void OnSendCHeart(object param)
	{
		waitPing = true;
		lastSendTime = Time.time;
	}
	//接收心跳监听
	private void OnRevCHeart(object param)
	{
		waitPing = false;
	}
	/// <summary>
	/// Ons the connect time out.
	/// </summary>
	/// <param name="param">Parameter.</param>
	private void OnConnectTimeOut(object param)
	{
		// Prompts only when no reconnect is already in progress, so repeated check timeouts do not
		// stack messages.
		if(!bReconnecting)
			OnGameTimeOut(null);
	}
	/*
	 * 游戏阶段连接服务器超时适配
	 */
	private void OnGameTimeOut(object param)
	{
		//确保游戏阶段
		if(LevelInfoManager.GetInstance().WinTeam.Value>0)
		{
			Debug.Log("OnGameTimeOut.....");
			// Blocks OnConnectTimeOut prompts until a success handler clears the flag.
			bReconnecting = true;
			MessageCallBackParam paramm = new MessageCallBackParam();
			paramm.message = UIHelper.getString(254);
			paramm.callback = OkCallBack;
			UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.ShowMessageColor, paramm);
		}
	}
	/// <summary>
	/// Ons the combat time out.
	/// </summary>
	/// <param name="param">Parameter.</param>
	private void OnCombatTimeOut(object param)
	{
		// Combat stage here means everything is loaded and WinTeam is still 0.
		if(LevelInfoManager.GetInstance().m_AllLoaded.Value&&LevelInfoManager.GetInstance().WinTeam.Value==0)
		{
			Debug.Log("OnCombatTimeOut.....");
			bReconnecting = true;
			MessageCallBackParam paramm = new MessageCallBackParam();
			paramm.message = UIHelper.getString(254);
			paramm.callback = OkCallBack;
			UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.ShowMessageColor, paramm);
		}
	}

	/// <summary>
	/// 游戏重连服务器成功，关闭菊花等显示
	/// </summary>
	/// <param name="param">Parameter.</param>
	private void _OnConnectGameSuccess(object param)
	{
		//确保游戏阶段
		if(LevelInfoManager.GetInstance().WinTeam.Value>0)
		{
			if(PlayerUIManager.UIManager.Instance.GetPanelWithType<LoadingGrayPanel>()!=null)
			{
				PlayerUIManager.UIManager.Instance.GetPanel<LoadingGrayPanel>(string.Empty).Hide();
				// Cancels a pending DelayHideLoading, so the timeout check is not re-run after a
				// successful reconnect.
				StopAllCoroutines();
			}
			bReconnecting = false;
			// The game-stage success clears both wait flags; the combat-stage success below clears
			// only BWaitCHeart.
			RemoteManager.GetInstance().BWaitCHeart = false;
			RemoteManager.GetInstance().BWaitHeart = false;
		}
	}
	/// <summary>
	/// 战斗阶段重连服务器成功，关闭菊花等显示
	/// </summary>
	/// <param name="param">Parameter.</param>
	private void _OnConnectCombatSuccess(object param)
	{
		//确保战斗阶段
		if(LevelInfoManager.GetInstance().m_AllLoaded.Value)
		{
			if(PlayerUIManager.UIManager.Instance.GetPanelWithType<LoadingGrayPanel>()!=null)
			{
				PlayerUIManager.UIManager.Instance.GetPanel<LoadingGrayPanel>(string.Empty).Hide();
				StopAllCoroutines();
			}
			bReconnecting = false;
			RemoteManager.GetInstance().BWaitCHeart = false;
		}
	}
	void OkCallBack() //点击确定，重新登录
	{
		// With no game socket the game server is reconnected directly; otherwise the remote
		// manager is disposed.
		if(RemoteManager.GetInstance().gameSocket==null)
		{
			RemoteManager.GetInstance().ReConnectGameServer();
		}
		else
		{
			RemoteManager.GetInstance().Dispose();
		}
		PlayerUIManager.UIManager.Instance.GetPanel<LoadingGrayPanel>(UIDefine.LoadingGrayPanel).Show();

		// After 3 s the loading panel is hidden and the timeout is re-checked, which prompts again
		// if still in that stage, unless a success handler stopped the coroutine first.
		StartCoroutine(DelayHideLoading(3f));
	}
	private IEnumerator DelayHideLoading(float t)
	{
		yield return new WaitForSeconds(t);
		PlayerUIManager.UIManager.Instance.GetPanel<LoadingGrayPanel>(string.Empty).Hide();
		// WinTeam above 0 goes to the game-stage check; otherwise the combat check runs, which
		// itself still requires m_AllLoaded.
		if(LevelInfoManager.GetInstance().WinTeam.Value>0)
			OnGameTimeOut(null);
		else
			OnCombatTimeOut(null);
	}

	void OnDestroy()
	{
		// Mirrors every subscription in Start, so no handler stays registered on the singletons
		// after this object is destroyed.
		RemoteManager.GetInstance().ServerDelay.RemoveListener(UpdateDelay);
		UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NetWorkSendCHeart, OnSendCHeart);
		UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NetWorkRecevieCHeart, OnRevCHeart);
		UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NetWorkConnectTimeOut, OnGameTimeOut);
		UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NetWorkCombatConnectTimeOut, OnCombatTimeOut);
		UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.Net_ReconnectGameSuccess, _OnConnectGameSuccess);
		UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.Net_ReconnectionSuccess, _OnConnectCombatSuccess);
		UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NetWorkConnectCheckTimeOut, OnConnectTimeOut);
	}
	void Awake()
	{
		// Awake runs before Start, so settings copied from an XDataSignalMono on the same object,
		// including its enabled state, are in place before the first Update.
		XDataSignalMono xDs = GetComponent<XDataSignalMono>();
		if (xDs)
		{
			this.enabled = xDs.enabled;
			signals = xDs.signals;
			color1 = xDs.color1;
			color2 = xDs.color2;
			color3 = xDs.color3;
			color4 = xDs.color4;
			label = xDs.label;
			updateInterval = xDs.updateInterval;
			fpsLabel = xDs.fpsLabel;
		}
	}
}
