/*
 * Lists nearby rooms by name and lets the player create a room or pick one to join. Setup is lazy:
 * the first Show builds component references, wires the buttons and draws the room list, which
 * starts empty. Creating a room makes the local character the proxy host in NearFieldServer and
 * opens NearRoomPanel. A join click stores the chosen name and shows a loading panel; the
 * connection handlers compare peer names with that stored name before opening the room panel, and
 * connect, disconnect and join failure all hide the loading panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using selneRo;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.NearData;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using xGameUtility;
namespace selneRo.Project.UIScript
{
    public class NearPanel : NGUIBasePanel
    {
        /// <summary>
        /// 关闭按钮
        /// </summary>
        GameObject _exitButton;
        /// <summary>
        /// 创建按钮
        /// </summary>
        GameObject _createButton;
        /// <summary>
        /// 搜索按钮
        /// </summary>
        GameObject _searchButton;

        /// <summary>
        /// Row template loaded in InitComponent; one copy per entry in _roomList.
        /// </summary>
        GameObject _itemPrefab;
        /// <summary>
        /// 房间的列表
        /// </summary>
        Transform _itemRoot;
        /// <summary>
        /// 名称列表
        /// </summary>
        List<String> _roomList;



        /// <summary>
        /// Set by Initialize so that only the first Show runs setup.
        /// </summary>
        bool _init = false;

        /// <summary>
        /// Name from the last join click; OnConnected opens the room panel only when the connected
        /// peer has this name.
        /// </summary>
        string _joinName = string.Empty;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Initialize()
        {
            _init = true;

            // Created before UpdateRoomList reads it later in this method.
            _roomList = new List<String>();

            InitComponent();
            InitButtonMessage();
            UpdateRoomList();
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitComponent()
        {
            Transform transform = this.transform;

            _exitButton   = transform.Find("ComPanel/Buttons/ReturnButton").gameObject;
            _createButton = transform.Find("ComPanel/Buttons/CreateButton").gameObject;
            _searchButton = transform.Find("ComPanel/Buttons/SearchButton").gameObject;
            _itemRoot = transform.Find("ComPanel/RoomRoot");

            _itemPrefab = (GameObject)xGameUtility.FS.LoadUI("UIPrefab/Near/RoomItem", typeof(GameObject));
        }

        private void InitButtonMessage()
        {
            UIEventListener.Get(_exitButton).onClick = OnClickClose;
            UIEventListener.Get(_createButton).onClick = OnCreate;
            UIEventListener.Get(_searchButton).onClick = OnSearch;
        }
        /// <summary>
        /// Setup runs after base.Show and only once; later calls keep the existing rows.
        /// </summary>
        public override void Show()
        {
            base.Show();
            if(_init == false)
            {
                Initialize();
            }

        }

        void OnClickClose(GameObject go)
        {
        }

        void OnCreate(GameObject go)
        {
            // Own charId becomes the proxy host, which NearRoomPanel.UpdateHost compares with
            // UserData to show Start instead of Ready.
            TSingleton<NearFieldServer>.GetInstance().SetProxyCharId(TSingleton<UserData>.GetInstance().charId);
            TSingleton<NearFieldServer>.GetInstance().AddProxyNearCharInfo(TSingleton<UserData>.GetInstance().charName , TSingleton<UserData>.GetInstance().charHead);
            PlayerUIManager.UIManager.Instance.GetPanel<NearRoomPanel>("UIPrefab/Near/NearRoomPanel").Show();
        }
        void OnSearch(GameObject go) { }
        /// <summary>
        /// 更新房间列表
        /// </summary>
        private void UpdateRoomList()
        {
            UIHelper.PreparePrefab(_itemRoot, _roomList.Count, _itemPrefab);
            for(int i=0; i < _roomList.Count; i++)
            {
                // Stops drawing if PreparePrefab left fewer children than entries.
                if(_itemRoot.childCount <= i)
                {
                    break;
                }
                Transform itemTransform =_itemRoot.GetChild(i);
                // Zero-padded index, for example 7 becomes "0007", so row names sort in list
                // order.
                itemTransform.name = string.Format("{0:D4}", i);
                String name = _roomList[i];

                Transform nameTransform = itemTransform.FindChild("Name");
                nameTransform.GetComponent<UILabel>().text = name;

                Transform joinTransform = itemTransform.FindChild("JoinBtn");

                // Assigning onClick replaces the previous handler, so redrawing a reused row does
                // not stack handlers.
                UIEventListener.Get(joinTransform.gameObject).onClick = OnJoin;
            }
        }

        private void OnJoin(GameObject go)
        {
            // The room name is read back from the "Name" label under the button's parent, which is
            // the row.
            Transform parent = go.transform.parent;
            if (parent != null)
            {
                Transform nameTransform = parent.FindChild("Name");
				String name = nameTransform.GetComponent<UILabel>().text;
                _joinName = name;

                PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>("UIPrefab/CommonPrefab/LoadingPanel").Show();
            }
        }

        private void AddRoom(string name)
        {
            // A name already in the list is ignored, and no redraw happens.
            for(int i=0; i< _roomList.Count;i++)
            {
                if(_roomList[i] == name)
                {
                    return;
                }
            }
            _roomList.Add(name);
            UpdateRoomList();
        }
        private void OnJoinFailed(string name)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>("UIPrefab/CommonPrefab/LoadingPanel").Hide();
        }
        private void LostRoom(string name)
        {
            // Removes the first matching name; an absent name leaves the list unchanged, but the
            // list is still redrawn and the peer is still reported as disconnected.
            _roomList.Remove(name);
            UpdateRoomList();

            TSingleton<NearFieldManager>.GetInstance().on_PeerDisconnect(name);
        }
        private void OnConnected(string name)
        {
            // Only the room the player chose opens the room panel; every connection is still
            // forwarded to NearFieldManager.
            if(name == _joinName)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<NearRoomPanel>("UIPrefab/Near/NearRoomPanel").Show();
            }

            TSingleton<NearFieldManager>.GetInstance().on_PeerConnect(name);

            PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>("UIPrefab/CommonPrefab/LoadingPanel").Hide();
        }
        private void OnDisConnected(string name)
        {
            TSingleton<NearFieldManager>.GetInstance().on_PeerDisconnect(name);
            // Redraws from _roomList, which this method does not change.
            UpdateRoomList();

            PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>("UIPrefab/CommonPrefab/LoadingPanel").Hide();
        }
    }
}
