/*
 * Drives the nearby-play room screen. It fills up to two member slots from ZapyaAndroid's member
 * list, lets a guest toggle and broadcast its ready flag, and lets the host start once every slot
 * is ready. While the panel is shown, its handlers sit in the NearDataRev singleton's callback
 * fields. Most events just rebuild the slots, while stop or leave events swap back to LocalPanel.
 * Awake pulls references from XDataLocalRoomPanel before base setup, and Hide clears both the
 * visual state and the callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.UIScript;
using xGameUtility;
using selneRo.DataManager.UIString;

public class LocalRoomPanel : NGUIBasePanel
{
    public LocalPlayerItem_UI[] PlayItems;
    /// <summary>
    /// Game time of the last accepted start request, used to ignore further host taps within five
    /// seconds of it.
    /// </summary>
    private float m_lastCreateTime;

    public GameObject ReadyBtn;
    public GameObject ReturnBtn;
    private int _curNearIconId;
    private int _curNearServerId;
    /// <summary>
    /// Label inside readyButton: the host sees UIStringDataManager entry 43, and a guest sees
    /// string 145 or 324 depending on its ready flag.
    /// </summary>
    private UILabel lbReadyOrStart;
    /// <summary>
    /// Panel-level status label, switched between strings 322 and 325 by the guest's ready flag.
    /// </summary>
    private UILabel lbStateDesc;
    public LocalRoomPanel():base()
    { 
    }

    /// <summary>
    /// Wires each button only when UIHelper.CheckComponent accepts it, then caches the two labels
    /// by child path.
    /// </summary>
    protected override void Initialize()
    {
        if(UIHelper.CheckComponent(ReadyBtn))
        {
            UIEventListener.Get(ReadyBtn).onClick = OnReady;
        }

        if (UIHelper.CheckComponent(ReturnBtn))
        {
            UIEventListener.Get(ReturnBtn).onClick = OnReturn;
        }

        _InitComponent();
    }

    private void _InitComponent()
    {
        Transform transMyRoot = transform;
        // Paths are relative to this panel, so a missing child makes Find return null and the
        // GetComponent call throw.
        lbReadyOrStart = transMyRoot.Find("readyButton/Label").GetComponent<UILabel>();

        lbStateDesc = transMyRoot.Find("Label").GetComponent<UILabel>();
    }

    protected override void OnDestroy() 
	{
        // Clearing here keeps the NearDataRev singleton from invoking handlers on a destroyed
        // panel.
        _removeListener();
        base.OnDestroy();
    }

    /// <summary>
    /// Each callback field is assigned rather than added to, so this replaces whatever handler was
    /// there before.
    /// </summary>
    void _initListener()
    {
        NearDataRev.Instance.on_UpdateHotspotList = on_UpdateHotspotList;
        NearDataRev.Instance.on_startGroupDone = on_startGroupDone;
        NearDataRev.Instance.on_stopGroupDone = on_stopGroupDone;
        NearDataRev.Instance.on_joinGroupDone = on_joinGroupDone;
        NearDataRev.Instance.on_leaveGroupDone = on_leaveGroupDone;
        NearDataRev.Instance.on_DmUserList = on_DmUserList;
        NearDataRev.Instance.on_JoinFailed = on_JoinFailed;
        NearDataRev.Instance.on_userQuitHotspot = on_userQuitHotspot;
        NearDataRev.Instance.on_ReceiveGroupMessage = on_ReceiveGroupMessage;
    }

    /// <summary>
    /// Setting a field to null drops the current handler no matter who installed it; this runs only
    /// from Hide and OnDestroy.
    /// </summary>
    void _removeListener()
    {
        NearDataRev.Instance.on_UpdateHotspotList = null;
        NearDataRev.Instance.on_startGroupDone = null;
        NearDataRev.Instance.on_stopGroupDone = null;
        NearDataRev.Instance.on_joinGroupDone = null;
        NearDataRev.Instance.on_leaveGroupDone = null;
        NearDataRev.Instance.on_DmUserList = null;
        NearDataRev.Instance.on_JoinFailed = null;
        NearDataRev.Instance.on_userQuitHotspot = null;
        NearDataRev.Instance.on_ReceiveGroupMessage = null;
    }

    public override void Show()
    {
        _initListener();

        UpdateUI();
        base.Show();

        bool isHost = ZapyaAndroid.Instance.bHost;

        if (lbReadyOrStart)
        {
            UIStringData contentString = null;

            UIStringDataManager.GetInstance().GetData(43, ref contentString);

            // Host text comes from entry 43, while guests get UIHelper string 145, the same text
            // ResetState restores.
            lbReadyOrStart.text= string.Format("{0}", isHost ? contentString.Content : UIHelper.getString(145));
        }
    }

	public override bool Hide()
	{
		// Resets first so the next Show starts from unready labels and reset slots, then detaches
		// from NearDataRev.
		ResetState();
		_removeListener();

		return base.Hide();
	}

	private void UpdateUI()
    {
        UpdateNearInfo(ZapyaAndroid.Instance.getMembers());
    }

    /// <summary>
    /// Hides slots past the member count, then fills slots from the front; a null list leaves every
    /// slot as it was.
    /// </summary>
    private void UpdateNearInfo(List<Summoner> nears)
    {
        int uuId = UserData.GetInstance().accountId;
        Debug.Log("UpdateNearInfo: uuId=" + uuId);

        bool isHost = ZapyaAndroid.Instance.bHost;
        
        if (nears != null)
        {
            Debug.Log("NearChar Count" + nears.Count);

            if (nears.Count < PlayItems.Length)
            {
                // Example: 1 member and 3 slots hides slots 1 and 2, leaving slot 0 for the
                // member.
                for (int i = nears.Count; i <  PlayItems.Length; i++)
                {
                    PlayItems[i].gameObject.SetActive(false);
                }
            }

            // Filling stops after two members, even when more members or slots exist.
            for (int j = 0; j < nears.Count && j < 2; j++)
            {
                Summoner near = nears[j];
                PlayItems[j].gameObject.SetActive(true);
                PlayItems[j].UpdateShow(near);
            }
        }
    }

    void on_UpdateHotspotList(string name)
    {

    }

    void on_startGroupDone(string name)
    {
    }

    /// <summary>
    /// A stopped group and a left group end the same way: this panel hides (resetting and
    /// detaching) and LocalPanel is shown.
    /// </summary>
    void on_stopGroupDone(string name)
    {
        Hide();
        PlayerUIManager.UIManager.Instance.GetPanel<LocalPanel>(UIDefine.LocalPrefab).Show();
    }

    /// <summary>
    /// Join, user list, quit and group message events all just re-read the member list into the
    /// slots.
    /// </summary>
    void on_joinGroupDone(string name)
    {
        UpdateUI();
    }

    void on_leaveGroupDone(string name)
    {
        Hide();
        PlayerUIManager.UIManager.Instance.GetPanel<LocalPanel>(UIDefine.LocalPrefab).Show();
    }

    void on_DmUserList(string name)
    {
        UpdateUI();
    }

    void on_JoinFailed(string name)
    {

    }

    void on_userQuitHotspot(string mac)
    {
        UpdateUI();
    }

    void on_ReceiveGroupMessage(string name)
    {
        UpdateUI();
    }

    void OnDisConnected(string name)
    {

    }

    /// <summary>
    /// Restores every slot and the ready button to the not-ready look: a fixed sprite colour,
    /// button string 145 and status string 322. These match what OnReady sets when a guest clears
    /// its flag.
    /// </summary>
    private void ResetState()
    {
        for (int i = 0; i < PlayItems.Length; i++ )
        {
            PlayItems[i].ResetPlayerItemInfo();
        }
        UISprite sp = ReadyBtn.GetComponent<UISprite>();
        if (sp)
        {
            sp.color = new Color(1f, 0.3f, 0.19f);
        }
        UILabel label = ReadyBtn.transform.FindChild("Label").GetComponent<UILabel>();
        if (label)
        {
            label.text = UIHelper.getString(145);
        }
        UILabel label2 = transform.FindChild("Label").GetComponent<UILabel>();
        if (label2)
        {
            label2.text = UIHelper.getString(322);
        }
        
    }

    /// <summary>
    /// The host removes the hotspot, while a guest only leaves it. Either way the slots are hidden
    /// and the game returns to GameState.Main before this panel hides.
    /// </summary>
    private void OnReturn(GameObject go)
    {
        if (ZapyaAndroid.Instance.bHost)
        {
            ZapyaAndroid.Instance.RemoveHotspot();
        }
        else
        {
            ZapyaAndroid.Instance.LeaveHotspot();
        }

        for (int i = 0; i < PlayItems.Length; i++)
        {
            PlayItems[i].gameObject.SetActive(false);
        }
        GameStateManager.GetInstance().ChangeState(GameState.Main);
        Hide();
    }

    private void OnReady(GameObject go)
    {
        //本机是否为房主，如果是房主则显示开始游戏
        if (ZapyaAndroid.Instance.bHost)
        {
            // The host can start only when _IsAllPlayerReady passes; otherwise a MessageOKPanel
            // shows string 323.
            if (_IsAllPlayerReady())
            {
                // Debounce example: with the last start at 10s, a tap at 13s returns (15 > 13),
                // while a tap at 16s is accepted and records 16.
                if (m_lastCreateTime + 5 > Time.time)
                {
                    Debug.Log("chongfu " + Time.time);
                    return;
                }

                m_lastCreateTime = Time.time;
            
                ZapyaAndroid.Instance.startPay(true);
            }
            else
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(323), MessageTipType.Default);
            }
        }
        else//用户发送准备好了的广播通知房主
        {
            // The guest flips its own Summoner flag locally, broadcasts the new value, swaps both
            // labels to match and refreshes the slots.
            Summoner mySummoner = ZapyaAndroid.Instance.getMySummoner();
            bool bIsReady = !mySummoner.IsReady;
            mySummoner.IsReady = bIsReady;
            ZapyaAndroid.Instance.SendIsReadyMsg(bIsReady);
            lbReadyOrStart.text = bIsReady?UIHelper.getString(324): UIHelper.getString(145);
            lbStateDesc.text = bIsReady ? UIHelper.getString(325) : UIHelper.getString(322);
            UpdateUI();
        }
    }

    void ClosePlayer(GameObject go)
    {
        if(CombatDataRemoteManager.GetInstance().MapMode == CombatMapMode.CombatMapNear)
        {
        }
        CombatDataRemoteManager.GetInstance().MapMode = CombatMapMode.CombatMapNear;
        string name = go.transform.parent.FindChild("name").GetComponent<UILabel>().text;

        Debug.Log("the name is:\t"+name);
        if (name != null)
        {

            Debug.Log("123");
        }

    }


    /// <summary>
    /// Fails at once when there are fewer slots than m_MaxPlayer. Otherwise each slot must be
    /// active, hold a player, and have that player ready. Example: 2 slots, m_MaxPlayer 2 and a
    /// hidden second slot give false.
    /// </summary>
    bool _IsAllPlayerReady()
    {
        bool bReady = true;

        if (PlayItems.Length < ZapyaAndroid.Instance.m_MaxPlayer)
        {
            return false;
        }

        for (int i = 0; i < PlayItems.Length; i++)
        {
            if (!PlayItems[i].gameObject.activeSelf || PlayItems[i].currentPlayer == null || !PlayItems[i].currentPlayer.IsReady)
            {
                bReady = false;
                break;
            }
        }

        return bReady;
    }

    /// <summary>
    /// Copies serialized references from XDataLocalRoomPanel, when that component is attached,
    /// before base.Awake runs.
    /// </summary>
    protected override void Awake()
    {
        XDataLocalRoomPanel xData = GetComponent<XDataLocalRoomPanel>();
        if (xData != null)
        {
            enabled = xData.enabled;
            PlayItems = new LocalPlayerItem_UI[xData.PlayItems.Length];
            for (int i = 0; i < xData.PlayItems.Length; i++)
            {
                // A null entry leaves a null slot; other slots reuse their existing
                // LocalPlayerItem_UI or get one added.
                if (xData.PlayItems[i] != null)
                {
                    PlayItems[i] = xData.PlayItems[i].gameObject.GetComponent<LocalPlayerItem_UI>();
                    if (PlayItems[i] == null)
                    {
                        PlayItems[i] = xData.PlayItems[i].gameObject.AddComponent<LocalPlayerItem_UI>();
                    }
                }
            }
            ReadyBtn = xData.ReadyBtn;
            ReturnBtn = xData.ReturnBtn;
        }

        base.Awake();
    }
}
