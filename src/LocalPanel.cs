/*
 * Presents a lobby of nearby hotspot rooms that the player can create or join for a two-player
 * local match. Initialize starts the hotspot SDK and its scan, then wires the create, return and
 * room buttons. Show fixes the combat mode and registers the NearDataRev callbacks, and Hide and
 * OnDestroy clear them again. Each hotspot-list update rebuilds _roomList from the SDK's spot
 * list. Only when the names or their order changed does it lay them out two per row under
 * RoomScrollView and hide the surplus buttons. A join click sends the SSID from the button label,
 * and a finished group start or join swaps this panel for the room panel.
 */
using UnityEngine;
using selneRo.RemoteScript;
using System.Collections.Generic;
using System;
using selneRo.Project.UIScript;
using selneRo.Project.Helper;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using PlayerUIManager;
using selneRo.Project.Assets.Scripts.GameStates;
using xGameUtility;

public class LocalPanel : NGUIBasePanel
{
    #region data
    /// <summary>
    /// Time of the last accepted create or join click. OnCreateRoom and OnJoin both test and set
    /// it, so either action blocks the other for five seconds.
    /// </summary>
    private float m_lastCreateTime = 0;
    public string AnimSearchName;
    public string MoveUpName1;
    public string MoveUpName2;
    public Animation[] RowAnimations;
    public string[] AddAnimationNames;
    public Animation SearchLabelAnimation;
    public GameObject[] RoomList;
    public GameObject CreateRoom;
    public GameObject ReturnBtn;
    public UIScrollView RoomScrollView;
    /// <summary>
    /// Hotspot names in the order last laid out; compared with each new scan to decide whether any
    /// relayout is needed.
    /// </summary>
    private List<string> _roomList;
    /// <summary>
    /// Holds a copy of the previous _roomList; kept as a field and cleared at the start of each
    /// update.
    /// </summary>
    private List<string> tempList = new List<string>();
    /// <summary>
    /// SSID of the join in flight; empty means none, and OnJoin only sends a request while it is
    /// empty. HideAllRoom and every UpdateRoomList reset it.
    /// </summary>
    private string _joinName = string.Empty;
    private string hotInfo = string.Empty;
    #endregion

    protected override void Initialize()
    {
        // The SDK is initialized and scanning starts here, but the callbacks are only registered
        // in Show, so scan results arriving before Show reach no handler of this panel.
        ZapyaAndroid.Instance.InitSDK();
        ZapyaAndroid.Instance.Init();
        ZapyaAndroid.Instance.StartScanHotspots();
        _roomList = new List<string>();
        if (UIHelper.CheckComponent(CreateRoom))
        {
            UIEventListener.Get(CreateRoom).onClick = OnCreateRoom;
        }
        if (UIHelper.CheckComponent(ReturnBtn))
        {
            UIEventListener.Get(this.ReturnBtn).onClick = OnReturn;
        }
        #region 初始化房间列表
        // Null slots in RoomList are skipped; every other preset room button gets OnJoin.
        for (int i = 0; i < this.RoomList.Length; i++)
        {
            if (this.RoomList[i] != null)
            {
                UIEventListener.Get(this.RoomList[i]).onClick = this.OnJoin;
            }
        }
        #endregion
    }

    private void _initListener()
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

    private void _removeListener()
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

    protected override void OnDestroy()
    {
        _removeListener();
        base.OnDestroy();
    }

    #region 界面逻辑
    public override void Show()
    {
        // Local play from this panel is always set to the MOBA map with two players before the
        // listeners go live.
        TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.MAP_MOBA;
        TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.PLAYER_2;

        // Listeners are registered on every Show and cleared on Hide, so hotspot callbacks reach
        // this panel only while it is shown.
        _initListener();
        base.Show();
    }

    private void Update()
    {
        // Loops the search label animation by restarting it whenever it stops, but only after the
        // panel's own animation has finished.
        if (IsShow && !base.animation.isPlaying && !SearchLabelAnimation.isPlaying)
        {
            SearchLabelAnimation.Play();
        }
    }

    void OnCreateRoom(GameObject go)
    {
        // Drops clicks within five seconds of the last accepted create or join. For example, with
        // the last click at 10.0s, a click at 14.9s is dropped (15 > 14.9) and one at 15.0s
        // passes.
        if (m_lastCreateTime + 5 > Time.time)
        {
            Debug.Log("chongfu " + Time.time);
            return;
        }
        m_lastCreateTime = Time.time;
        ZapyaAndroid.Instance.CreateRoom(2);
    }

    void OnReturn(GameObject go)
    {
        // Stops the hotspot before changing the game state to battle preparation.
        ZapyaAndroid.Instance.RemoveHotspot();
        TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.BATTLE_PREPARE);
    }

    /// <summary>
    /// Deactivates every child of every row under the scroll view, while the rows stay active. It
    /// then forgets the shown list and any pending join, so any non-empty next scan counts as
    /// changed and is laid out again.
    /// </summary>
    void HideAllRoom()
    {
        Debug.Log("the RoomScrollView child count is:\t" + RoomScrollView.transform.childCount);
        for (int i = 0; i < RoomScrollView.transform.childCount; i++)
        {
            Transform t = RoomScrollView.transform.GetChild(i);
            for (int j = 0; j < t.childCount; j++)
            {
                GameObject go = t.GetChild(j).gameObject;
                go.SetActive(false);
            }
        }
        _roomList.Clear();
        _joinName = string.Empty;
    }

    /// <summary>
    /// Keeps the first roomCount children, counted across rows in child order, and deactivates the
    /// rest; it never activates anything. For example, with two buttons per row and roomCount 3,
    /// row 0 keeps both buttons, and row 1 keeps its first and hides its second.
    /// </summary>
    void _HideOtherRoom(int roomCount)
    {
        for (int i = 0; i < RoomScrollView.transform.childCount; i++)
        {
            Transform t = RoomScrollView.transform.GetChild(i);
            for (int j = 0; j < t.childCount; j++)
            {
                roomCount--;
                if (roomCount < 0)
                {
                    GameObject go = t.GetChild(j).gameObject;
                    go.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Clears the rows and any pending join, drops the listeners, and resets hotInfo before the
    /// base hides the panel.
    /// </summary>
    public override bool Hide()
    {
        HideAllRoom();
        _removeListener();
        hotInfo = string.Empty;
        return base.Hide();
    }

    void OnSearch(GameObject go)
    {
    }

    void JoinRoom(string name)
    {
        ZapyaAndroid.Instance.JoinHotspot(name);
    }
    #endregion

    private void UpdateRoomList()
    {
        // Saves the previous list, then rebuilds _roomList from the SDK's current hotspot names in
        // scan order.
        tempList.Clear();
        tempList.AddRange(_roomList);
        _roomList.Clear();
        List<HotspotInfo> _spotList = ZapyaAndroid.Instance._spotList;
        for (int i = 0; i < _spotList.Count; i++)
        {
            HotspotInfo info = _spotList[i];
            _roomList.Add(info.getHotName());
        }
        // Layout runs only when the name sequence changed; an identical scan leaves every button
        // and label untouched.
        if (!testEqualList(tempList, _roomList))
        {
            for (int i = 0; i < _roomList.Count; i++)
            {
                AddItem(_roomList[i], i);
            }
            // With no rooms, the panel's MoveUpName1 clip plays with false; when the first room
            // appears, AddItem plays the same clip with true.
            if (_roomList.Count <= 0)
            {
                UIAnimationHelper.Instance.PlayAnimation(base.animation, MoveUpName1, false);
            }
            // Hides buttons beyond the spot count, which equals _roomList.Count at this point.
            _HideOtherRoom(_spotList.Count);
        }
        // Any pending join is dropped on every list update, changed or not, so a new join click is
        // accepted afterwards once the cooldown allows.
        _joinName = string.Empty;
    }

    /// <summary>
    /// Element-wise comparison that depends on order: the same names in a different order count as
    /// different and trigger a relayout.
    /// </summary>
    private bool testEqualList(List<string> l1, List<string> l2)
    {
        if (l1.Count != l2.Count)
        {
            return false;
        }
        for (int i = 0; i < l1.Count; i++)
        {
            if (l1[i].CompareTo(l2[i]) != 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 添加房间GameObject 对象
    /// </summary>
    /// <param name="name">SSID</param>
    /// <param name="index">房间序号</param>
    private void AddItem(string name, int index)
    {
        Debug.Log("AddItem:name=" + name + ";index=" + index);

        // Rooms go two per row: the row is index / 2, even indices use the left button and odd
        // ones the right. For example, index 5 lands on row "2", right button. Row 0 is the
        // existing child "0", and later rows are cloned from it.
        int parentIndex = index / 2;
        if(parentIndex>0)
        {
            // Rows are looked up by name, so each row's name must stay equal to its index.
            GameObject itemTemple = RoomScrollView.transform.FindChild("0").gameObject;
            GameObject parentItem;
            if (RoomScrollView.transform.FindChild(parentIndex.ToString()))
            {
                parentItem = RoomScrollView.transform.FindChild(parentIndex.ToString()).gameObject;
            }
            else
            {
                parentItem = MonoBehaviour.Instantiate(itemTemple) as GameObject;
                parentItem.transform.parent = RoomScrollView.transform;
                parentItem.transform.localPosition = Vector3.zero;
                parentItem.transform.localScale = Vector3.one;
                parentItem.name = parentIndex.ToString();
            }


            GameObject theBtnObj = null;
            if (index % 2 == 0)
            {
                // Unlike the other branches, this one activates the row and queues AddAnimation1
                // on every layout, not only when the button was hidden.
                parentItem.SetActive(true);
                theBtnObj = parentItem.transform.FindChild("leftButton").gameObject;
                Debug.Log("newGo name =="+parentItem.name + "button object name ==" + theBtnObj.name+"button object  active =="+theBtnObj.activeInHierarchy);

                theBtnObj.SetActive(true);
                UIEventListener.Get(theBtnObj).onClick = this.OnJoin;
                parentItem.animation.PlayQueued("AddAnimation1");

                theBtnObj.transform.FindChild("1").GetComponent<UILabel>().text = name;
                // Restacks all rows downward at y = -(i * row 0 sprite height * 1.05); for
                // example, a height of 100 puts row 2 at y = -210. Every name from "0" to
                // childCount-1 must exist for this lookup.
                for (int i = RoomScrollView.transform.childCount-1; i>=0 ; i--)
                {
                    string pName = i.ToString();
                    GameObject go = RoomScrollView.transform.FindChild(pName).gameObject;
                    Vector3 v = Vector3.zero;
                    UISprite parentSprite = itemTemple.GetComponent<UISprite>();
                    v.y = i * parentSprite.height * 1.05f;
                    go.transform.localPosition = -v;
                }
            }
            else
            {
                string parentName = (parentIndex).ToString();
                // An odd index reuses the row built for its even neighbour; itemTemple is
                // reassigned to that row here.
                itemTemple = RoomScrollView.transform.FindChild(parentName).gameObject;

                if (itemTemple)
                {
                    theBtnObj = itemTemple.transform.FindChild("rightButton").gameObject;
                    // The add animation plays only if the button was hidden, so refreshing a
                    // visible label does not replay it; the click handler is set either way.
                    if (!theBtnObj.activeSelf)
                    {
                        theBtnObj.SetActive(true);
                        UIEventListener.Get(theBtnObj).onClick = this.OnJoin;
                        itemTemple.animation.PlayQueued("AddAnimation2");
                    }
                    UIEventListener.Get(theBtnObj).onClick = this.OnJoin;

                    theBtnObj.transform.FindChild("1").GetComponent<UILabel>().text = name;
                }
            }
        }
        else
        {
            GameObject itemTemple = RoomScrollView.transform.FindChild("0").gameObject;
            GameObject theBtnObj = null;
            if (index % 2 == 0)
            {
                int page = 0;
                itemTemple.name = page.ToString();
                theBtnObj = itemTemple.transform.FindChild("leftButton").gameObject;
                // Only when the first room appears does the panel's MoveUpName1 clip play, with
                // true and 1, along with the row's add clip.
                if (!theBtnObj.activeSelf)
                {
                    theBtnObj.SetActive(true);
                    UIEventListener.Get(theBtnObj).onClick = this.OnJoin;
                    itemTemple.animation.PlayQueued("AddAnimation1");
                    UIAnimationHelper.Instance.PlayAnimation(base.animation, MoveUpName1, true, 1);
                }

                // Labels are rewritten on every layout because the name at a slot can change while
                // its button stays visible.
                theBtnObj.transform.FindChild("1").GetComponent<UILabel>().text = name;
            }
            else
            {
                theBtnObj = itemTemple.transform.FindChild("rightButton").gameObject;
                if (!theBtnObj.activeSelf)
                {
                    theBtnObj.SetActive(true);
                    UIEventListener.Get(theBtnObj).onClick = this.OnJoin;
                    itemTemple.animation.PlayQueued("AddAnimation2");
                }
                theBtnObj.transform.FindChild("1").GetComponent<UILabel>().text = name;
            }
        }
    }

    void OnJoin(GameObject go)
    {
        // Uses the same five-second window and timestamp as OnCreateRoom.
        if (m_lastCreateTime + 5 > Time.time)
        {
            Debug.Log("OnJoin: chongfu " + Time.time);
            return;
        }
        m_lastCreateTime = Time.time;
        // The timestamp is set before the pending-join check, so a click ignored because a join is
        // pending still restarts the five-second window.
        Transform t = go.transform;
        if (t != null)
        {
            //加入按钮的SSID指定为按钮Label的文本
            string name = t.FindChild("1").GetComponent<UILabel>().text;
            //去重
            if (_joinName == string.Empty)
            {
                // Later clicks are ignored until HideAllRoom or UpdateRoomList clears _joinName.
                _joinName = name;
                Debug.Log("Request Join " + name);
                JoinRoom(_joinName);
            }
        }
    }

    private void OnJoinFailed(string name)
    {
        Debug.Log("OnJoinFailed\t" + name);
        _joinName = string.Empty;
        PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>("UIPrefab/CommonPrefab/LoadingPanel").Hide();
    }


    void LostRoom(string name)
    {
        Debug.Log("Lost room" + name);
        TSingleton<selneRo.Project.Assets.Scripts.RemoteScript.NearFieldManager>.GetInstance().on_PeerDisconnect(name);
        HideAllRoom();
        if (name.Contains(_joinName))
        {
            Debug.Log("LoadingPanel Hide");
            PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>("UIPrefab/CommonPrefab/LoadingPanel").Hide();
        }
        else
        {
            Debug.Log("lost room not eq join");
        }
    }

    private void OnConnected(string name)
    {
        Debug.Log("On Connected" + name);
        if (name == _joinName)
        {
            _joinName = string.Empty;
        }

        PlayerUIManager.UIManager.Instance.GetPanel<LocalRoomPanel>(UIDefine.LocalRoomPrefab).Show();
        this.Hide();
        PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>("UIPrefab/CommonPrefab/LoadingPanel").Hide();
    }

    private void OnDisConnected(string name)
    {
        PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>("UIPrefab/CommonPrefab/LoadingPanel").Hide();
        if (name != TSingleton<UserData>.GetInstance().charName)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(321),
                                                    MessageTipType.Default);
            TSingleton<selneRo.Project.Assets.Scripts.RemoteScript.NearFieldServer>.GetInstance().SetProxyCharId(0);
        }
    }

    /// <summary>
    /// The name argument is ignored; the list is always reread from the SDK.
    /// </summary>
    private void on_UpdateHotspotList(string name)
    {
        UpdateRoomList();
    }

    private void on_startGroupDone(string name)
    {
        // A finished group start and a finished group join both close this panel and open the room
        // panel.
        this.Hide();
        PlayerUIManager.UIManager.Instance.GetPanel<LocalRoomPanel>(UIDefine.LocalRoomPrefab).Show();
    }

    private void on_stopGroupDone(string name)
    {
    }

    private void on_joinGroupDone(string name)
    {
        this.Hide();
        PlayerUIManager.UIManager.Instance.GetPanel<LocalRoomPanel>(UIDefine.LocalRoomPrefab).Show();
    }

    private void on_leaveGroupDone(string name)
    {
    }

    private void on_DmUserList(string name)
    {
    }

    private void on_JoinFailed(string name)
    {
    }

    private void on_userQuitHotspot(string name)
    {
    }

    private void on_ReceiveGroupMessage(string name)
    {
    }

#region 编辑器
    protected override void Awake()
    {
        // Copies the inspector references and the enabled flag from an attached XDataLocalPanel
        // before base.Awake runs.
        this.eNUIPanel = ENUIPanel.EPanel_LocalPlayPanel;

        XDataLocalPanel info = this.GetComponent<XDataLocalPanel>();
        if (info != null)
        {
            this.enabled = info.enabled;
            AnimSearchName = info.AnimSearchName;
            MoveUpName1 = info.MoveUpName1;
            MoveUpName2 = info.MoveUpName2;
            RowAnimations = info.RowAnimations;
            AddAnimationNames = info.AddAnimationNames;
            SearchLabelAnimation = info.SearchLabelAnimation;
            RoomList = info.RoomList;
            CreateRoom = info.CreateRoom;
            ReturnBtn = info.ReturnBtn;
            RoomScrollView = info.RoomScrollView;
        }
        base.Awake();
    }
    #endregion
}
