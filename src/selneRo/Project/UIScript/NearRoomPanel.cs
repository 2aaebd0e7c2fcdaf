/*
 * Draws one seat per character in NearFieldServer's list and switches between host and guest
 * controls. The host is whoever NearFieldServer reports as proxy character ID: when it equals the
 * local charId the Start button shows, otherwise Ready shows. The first Show sets up components
 * and subscribes to list changes, and every Show redraws the host state and seats. The
 * subscription lasts until OnDestroy, but UpdateNearInfo returns without drawing while the panel
 * is hidden. Closing resets the proxy ID to 0 before hiding.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using selneRo;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager.NearData;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
namespace selneRo.Project.UIScript
{
    public class NearRoomPanel : NGUIBasePanel
    {
        /// <summary>
        /// Set by Initialize so that only the first Show runs setup.
        /// </summary>
        bool _init = false;

        /// <summary>
        /// 关闭按钮
        /// </summary>
        GameObject _exitButton;
        /// <summary>
        /// 准备开始
        /// </summary>
        GameObject _startButton;

        GameObject _readyButton;

        /// <summary>
        /// Starts hidden in InitComponent.
        /// </summary>
        GameObject _cancelReadyButton;

        GameObject _itemPrefab;

        /// <summary>
        /// Parent of the seat rows; child i shows character i of the list.
        /// </summary>
        Transform _itemRoot;

        protected override void Awake()
        {
            base.Awake();
        }
        public override void Show()
        {
            base.Show();
            if (_init == false)
            {
                Initialize();
            }

            // Runs on every Show, so seats and buttons match the server state even after updates
            // skipped while hidden.
            UpdateHost();
            UpdateNearInfo(TSingleton<NearFieldServer>.GetInstance().GetNearCharList());
        }

        public override bool Hide()
        {
            return base.Hide();
        }

        protected override void Initialize()
        {
            _init = true;
            // Buttons are wired after the references they use have been found; InitOther then
            // draws the seats once.
            InitComponent();
            InitButtonMessage();
            InitListeners();
            InitOther();
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitComponent()
        {
            Transform transform = this.transform;

            _exitButton          = transform.Find("ComPanel/CommonButtons/CloseButton").gameObject;
            _startButton         = transform.Find("ComPanel/CommonButtons/StartButton").gameObject;
            _readyButton         = transform.Find("ComPanel/CommonButtons/ReadyButton").gameObject;
            _cancelReadyButton   = transform.Find("ComPanel/CommonButtons/CancelReadyButton").gameObject;
            _cancelReadyButton.SetActive(false);
            _itemRoot = transform.Find("ComPanel/RoomSeat");
            _itemPrefab = (GameObject)xGameUtility.FS.LoadUI("UIPrefab/Near/NearSlot", typeof(GameObject));
        }

        private void InitButtonMessage()
        {
            UIEventListener.Get(_exitButton).onClick = OnClickClose;
            UIEventListener.Get(_startButton).onClick = OnClickStart;
            UIEventListener.Get(_readyButton).onClick = OnClickReady;
            UIEventListener.Get(_cancelReadyButton).onClick = OnClickCancelReady;
        }

       void InitListeners()
        {
            TSingleton<NearFieldServer>.GetInstance().AddNearListChangedCallback(UpdateNearInfo);
        }

        void RemoveListeners()
        {
            TSingleton<NearFieldServer>.GetInstance().RemoveNearListChangedCallback(UpdateNearInfo);
        }

        void InitOther()
        {
            UpdateNearInfo(TSingleton<NearFieldServer>.GetInstance().GetNearCharList());
        }

        void UpdateNearInfo(IList<NearCharInfo> nears)
        {
            Debug.Log("NearChar Count" + nears.Count);
            // While hidden, nothing is drawn; Show redraws from the current list.
            if (IsShow == false)
                return;
            // Becomes true if the current proxy host is still among the listed characters.
            bool exist = false; 
            UIHelper.PreparePrefab(_itemRoot, nears.Count, _itemPrefab);
            for (int i = 0; i < nears.Count; i++)
            {
                if(_itemRoot.childCount <= i)
                {
                    break;
                }
                //name
                Transform itemTransform = _itemRoot.GetChild(i);
                // Zero-padded index, for example 3 becomes "0003".
                itemTransform.name = string.Format("{0:D4}", i);
                Transform nameTransform = itemTransform.FindChild("Name");
                nameTransform.GetComponent<UILabel>().text = nears[i].charName;
                //icon
                CharData char_data = null;
                // A head ID missing from ChatIconDic leaves a reused row with its previous sprite.
                TSingleton<CharManager>.GetInstance().ChatIconDic.TryGetValue(nears[i].headId, out char_data);
                if(char_data != null)
                {
                    Transform charIconTransform = itemTransform.FindChild("CharIcon");
                    charIconTransform.GetComponent<UISprite>().spriteName = char_data.icon;
                }
                //status
                if(nears[i].ready)
                {
                    itemTransform.FindChild("State").GetComponent<UILabel>().text = UIHelper.getString(145);
                }
                else
                {
                    itemTransform.FindChild("State").GetComponent<UILabel>().text = UIHelper.getString(346);
                }
                if(TSingleton<NearFieldServer>.GetInstance().GetProxyCharId() == nears[i].charId)
                {
                    exist = true;
                }
            }
            // If the host has left the list, for example proxy 42 is gone while the list holds the
            // local character, the local character becomes the proxy and the buttons switch to
            // host mode. A proxy ID of 0 means no room is open, so nothing changes.
            if (!exist && TSingleton<NearFieldServer>.GetInstance().GetProxyCharId() != 0)
            {
                TSingleton<NearFieldServer>.GetInstance().SetProxyCharId(TSingleton<UserData>.GetInstance().charId);
                UpdateHost();
            }
        }
        /// <summary>
        /// 更新自己身份
        /// </summary>
        void UpdateHost()
        {
            if(TSingleton<NearFieldServer>.GetInstance().GetProxyCharId() == TSingleton<UserData>.GetInstance().charId)
            {
                _readyButton.SetActive(false);
                _startButton.SetActive(true);
            }
            else
            {
                _startButton.SetActive(false);
                _readyButton.SetActive(true);
            }
        }
        protected override void OnDestroy()
        {
            RemoveListeners();
            base.OnDestroy();
        }
        void OnClickClose(GameObject go)
        {
            // Resetting to 0 stops UpdateNearInfo from reassigning the host while the panel is
            // closed.
            TSingleton<NearFieldServer>.GetInstance().SetProxyCharId(0);


            Hide();
        }

        void OnClickStart(GameObject go)
        {
            // The host marks itself ready directly through SetReady before starting, while guests
            // go through SendReady.
            TSingleton<NearFieldServer>.GetInstance().SetReady(TSingleton<UserData>.GetInstance().charId, true);
            TSingleton<NearFieldServer>.GetInstance().StartGame();
        }

        void OnClickReady(GameObject go)
        {
            // Guests report readiness with SendReady; the seat labels change when NearFieldServer
            // sends the updated list.
            TSingleton<NearFieldServer>.GetInstance().SendReady(true);
        }

        void OnClickCancelReady(GameObject go)
        {
            TSingleton<NearFieldServer>.GetInstance().SendReady(false);
        }
     
     
    }
}
