/*
 * Runs the add-friend screen as a small state machine over three child pages: the search-type page
 * with the player's own id and QR code, an account input page, and a page showing one found player
 * with add and cancel buttons. Show initialises once and then moves to SearchType, and SetState
 * hides the page of the old state and shows the new one. Searches, add requests and QR-scan adds
 * go out as UI logic events, and replies come back through listeners registered in _Init and
 * removed in OnDestroy. Stepping back from SearchType to None raises StateChanged so the owner can
 * switch to the friends list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.RemoteScript.Struct.SocialSend;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.RemoteScript;
using selneRo.DataManager.HonorData;

/// <summary>
/// Panel for adding friends.
/// </summary>
namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Script about AddFriendsPanel.
    /// </summary>
    public class AddFriendsPanel : NGUIBasePanel
    {
        /// <summary>
        /// FriendsUI state.
        /// </summary>
        public delegate void FriendsStateHandler();

        /// <summary>
        /// The UI state of AddFriendsPanel
        /// </summary>
        public enum PanelUIState
        {
            None,
            SearchType,
            InputAccount,
            AddPanel
        }

        /// <summary>
        /// Set by _Init so child lookups and listener registration happen only on the first Show. A
        /// second registration would deliver each reply twice.
        /// </summary>
        private bool _bInit = false;

        UITexture TextureCode = null;

        private PanelUIState CurrentUIState = PanelUIState.None;
        private GameObject _objSearchTypePanel = null;
        private GameObject _objInputAccountPanel = null;
        private GameObject _objAddPanel = null;

        // SearchTypePanel
        private UILabel _CharId = null;

        // Input
        private UITexture _texIcon = null;
        private UILabel _lbCharName = null;
        private UILabel _lbCharHonor = null;
        private UITexture _texHeadFrame = null;
        private GameObject _objInfo = null;
        private UILabel _lbInputName = null;
        private UIInput _input = null;

        /// <summary>
        /// The first search result, kept for the add button and for the icon download callback.
        /// </summary>
        private FriendData _curFriendData = null;

        /// <summary>
        /// Read by StateChanged subscribers. It is set only when entering None with at least one
        /// subscriber.
        /// </summary>
        public FriendsUIState NextState { get; private set; }
        public event FriendsStateHandler StateChanged;

        private Animation _anim = null;

        /// <summary>
        /// Called when operation is Active
        /// </summary>
        protected override void Awake()
        {
            XDataAddFriendsPanel dataScript = this.GetComponent<XDataAddFriendsPanel>();
            if (dataScript != null)
            {
                enabled = dataScript.enabled;
            }
            base.Awake();
        }

        /// <summary>
        /// Called when operation is show off.
        /// </summary>
        public override void Show()
        {
            base.Show();

            // _Init runs on the first Show only. Later shows just reset the state and the own-id
            // label.
            if (!_bInit)
            {
                _Init();
            }

            _InitWhenShow();
        }

        /// <summary>
        /// Inits the when show.
        /// </summary>
        private void _InitWhenShow()
        {
            SetState(PanelUIState.SearchType);

            if (this._CharId != null)
            {
                // Shows the player's own character id followed by the server id text from
                // UIStringHelper.
                _CharId.text = string.Format("{0}{1}", UserData.GetInstance().charId, UIStringHelper.ServerIDString(UserData.GetInstance().serverId));
            }
        }

        /// <summary>
        /// Called when operation of hide
        /// </summary>
        public override bool Hide()
        {
            return base.Hide();
        }

        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        protected override void OnDestroy()
        {
            // Unregisters the handlers added in _InitListener before the base teardown.
            _Remove();
            base.OnDestroy();
        }

        /// <summary>
        /// Init this instance.
        /// </summary>
        private void _Init()
        {
            _InitComponent();
            _InitListener();

            _bInit = true;
        }

        private void _InitTextureCode()
        {
            if (TextureCode != null)
            {
                // The QR text is the game flag, the character id, a comma and the server id, the
                // same layout _DecodeQRCoderImgResult parses from scanned codes. For character 123
                // on server 7, the text ends in "123,7".
                string strTag = QRCoder.GetGameFlag();
                string strTex = strTag + UserData.GetInstance().charId.ToString() + "," + UserData.GetInstance().serverId;
                // CreateQRImage produces an image the size of the texture's width and returns its
                // file path. An empty path leaves the texture as it is.
                string strQRImgPath = QRCoder.CreateQRImage(strTex, TextureCode.width);
                if( strQRImgPath != string.Empty )
                {
                    // The texture is created square from the widget width. LoadImage then replaces
                    // its contents and size with those of the image file.
                    Texture2D tex = new Texture2D(TextureCode.width, TextureCode.width);
                    byte[] buffer = File.ReadAllBytes(strQRImgPath);
                    tex.LoadImage(buffer);

                    if (tex != null)
                    {
                        TextureCode.mainTexture = tex;
                    }
                }
            }
        }

        /// <summary>
        /// Inits the component.
        /// </summary>
        private void _InitComponent()
        {
            Transform trans = this.transform;
            // Each child page is found by a fixed name, set up, then deactivated, so only SetState
            // makes a page visible.
            _objSearchTypePanel = trans.Find("SearchTypePanel").gameObject;
            if (_objSearchTypePanel != null)
            {
                Transform childTrans = _objSearchTypePanel.transform;
                TextureCode = childTrans.Find("Texture_Code").GetComponent<UITexture>();
                GameObject btnSweep = childTrans.Find("Button_Sweep").gameObject;
                if (btnSweep != null)
                {
                    UIEventListener.Get(btnSweep).onClick = this._OnClickSweep;
                }
                GameObject btnInputAccount = childTrans.Find("Button_InputAccount").gameObject;
                Debug.Log("btnInputAccount =" + (btnInputAccount == null));
                if (btnInputAccount != null)
                {
                    UIEventListener.Get(btnInputAccount).onClick = this._OnClickInputAccount;
                }
                _CharId = childTrans.Find("Label_Account").GetComponent<UILabel>();
                _InitTextureCode();

                _objSearchTypePanel.SetActive(false);
            }

            _objInputAccountPanel = trans.Find("InputAccountPanel").gameObject;
            if (_objInputAccountPanel != null)
            {
                Transform childTrans = _objInputAccountPanel.transform;
                _input = childTrans.Find("Input").GetComponent<UIInput>();
                _lbInputName = childTrans.Find("Input/Label_Name").GetComponent<UILabel>();
                if (_lbInputName != null)
                {
                    _lbInputName.text = string.Empty;
                }
                
                if (_input)
                {
                    // The number pad matches _IsFitInputFormat, which accepts digits only.
                    _input.keyboardType = UIInput.KeyboardType.NumberPad;
                    var eventdele = new EventDelegate();
                    // NGUI resolves this delegate by method name, so _OnSubmitInput must keep this
                    // exact name.
                    eventdele.Set(this, "_OnSubmitInput");
                    _input.onSubmit.Add(eventdele);
                }

                _objInputAccountPanel.SetActive(false);
            }

            _objAddPanel = trans.Find("AddPanel").gameObject;
            if (_objAddPanel != null)
            {
                Transform childTrans = _objAddPanel.transform;

                _texIcon = childTrans.Find("Texture_Icon").GetComponent<UITexture>();
                _lbCharName = childTrans.Find("Label_Name").GetComponent<UILabel>();
                _lbCharHonor = childTrans.Find("Label_Honor").GetComponent<UILabel>();
                _texHeadFrame = childTrans.Find("HeadFrame").GetComponent<UITexture>();
                

                GameObject btnAdd = childTrans.Find("AddButton").gameObject;
                GameObject btnCancel = childTrans.Find("CancelButton").gameObject;
                UIEventListener.Get(btnAdd).onClick = this._OnClickAddButton;
                UIEventListener.Get(btnCancel).onClick = this._OnClickCancelButton;

                _objAddPanel.SetActive(false);
            }

            // Within this panel, Label_Info is only activated, by _AddFriends when the friend list
            // is full.
            _objInfo = trans.Find("Label_Info").gameObject;
        }

        /// <summary>
        /// Inits the listener.
        /// </summary>
        private void _InitListener()
        {
            // Friends Part
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_SEARCHLISTUPDATE, _OnNotifySearchListUpdated);
            // Each handler added here must be removed with the same delegate in _Remove.
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_SEARCH_ADDFRIENDRESULT, this._OnNotifyAddFriendResult);

            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_SWEEP_ADDFRIEND_RESULT, _OnNotifySweepAddFriendResult);
        }

        /// <summary>
        /// Removes the listener.
        /// </summary>
        private void _Remove()
        {
            // Friends Part
            UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_SEARCHLISTUPDATE, _OnNotifySearchListUpdated);
            UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_SEARCH_ADDFRIENDRESULT, this._OnNotifyAddFriendResult);

            UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_SWEEP_ADDFRIEND_RESULT, _OnNotifySweepAddFriendResult);
        }

        /// <summary>
        /// Sets the state.
        /// </summary>
        /// <param name="type">Type.</param>
        public void SetState(PanelUIState type)
        {
            PanelUIState nextState = type;
            // Re-entering the current state does nothing, so a panel is never shown or hidden
            // twice. CurrentUIState starts at None, so the first SetState(SearchType) in
            // _InitWhenShow shows the panel _InitComponent left inactive.
            if (CurrentUIState == nextState)
            {
                return;
            }

            _OnExit(CurrentUIState);
            _OnEnter(nextState);
            CurrentUIState = nextState;
        }

        /// <summary>
        /// Returns this instance.
        /// </summary>
        public void OnReturn()
        {
            // Steps back one page: AddPanel goes to InputAccount, InputAccount to SearchType, and
            // SearchType to None, which hands control back through StateChanged. In None this does
            // nothing.
            switch(CurrentUIState)
            {
                case PanelUIState.SearchType:
                    SetState(PanelUIState.None);
                    break;
                case PanelUIState.InputAccount:
                    SetState(PanelUIState.SearchType);
                    break;
                case PanelUIState.AddPanel:
                    SetState(PanelUIState.InputAccount);
                    break;
            }
        }
            
        /// <summary>
        /// Raises the enter event.
        /// </summary>
        /// <param name="state">State.</param>
        private void _OnEnter(PanelUIState state)
        {
            switch (state)
            {
                case PanelUIState.None:{
                        // Entering None shows no page. The page that was open has already been
                        // hidden by _OnExit, and with no subscriber NextState is left unchanged.
                        if (StateChanged != null)
                        {
                            NextState = FriendsUIState.MyFriends;
                            StateChanged();
                        }
                    }
                    break;
                case PanelUIState.SearchType:{
                        if (_objSearchTypePanel != null)
                        {
                            _objSearchTypePanel.SetActive(true);
                        }
                    }
                    break;
                case PanelUIState.InputAccount:{
                        if (_objInputAccountPanel != null)
                        {
                            _objInputAccountPanel.SetActive(true);
                        }
                    }
                    break;
                case PanelUIState.AddPanel:{
                        if (_objAddPanel != null)
                        {
                            _objAddPanel.SetActive(true);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Raises the exit event.
        /// </summary>
        /// <param name="state">State.</param>
        private void _OnExit(PanelUIState state)
        {
            // None has no case, so leaving it hides nothing.
            switch (state)
            {
                case PanelUIState.SearchType:{
                        if (_objSearchTypePanel != null)
                        {
                            _objSearchTypePanel.SetActive(false);
                        }
                    }
                    break;
                case PanelUIState.InputAccount:{
                        if (_objInputAccountPanel != null)
                        {
                            _objInputAccountPanel.SetActive(false);
                        }
                    }
                    break;
                case PanelUIState.AddPanel:{
                        if (_objAddPanel != null)
                        {
                            _objAddPanel.SetActive(false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Determines whether this instance is fit input format the specified strInput.
        /// </summary>
        /// <returns><c>true</c> if this instance is fit input format the specified strInput; otherwise, <c>false</c>.</returns>
        /// <param name="strInput">String input.</param>
        private bool _IsFitInputFormat(string strInput)
        {
            // Accepts only a string of at least three ASCII digits whose last three digits, read
            // as the server id, lie between 1 and 999. For "12345007" the suffix gives 7 and
            // passes; "12000" gives 0 and fails; "12a45" stops at the letter and fails; strings
            // shorter than three characters fail.
            bool bResult = false;
            int nLen = strInput.Length;
            int nPos = 0;
            for (; nPos < nLen; nPos++)
            {
                if( strInput[nPos] > 57 || strInput[nPos] < 48 )
                {
                    bResult = false;
                    break;
                }
            }
            // nPos reaches nLen only when the loop found no non-digit.
            if( nPos >= nLen && nLen >= 3 )
            {
                int nServerId = 0;
                // TryParse leaves 0 on failure, which the range test rejects. After the digit
                // check, three characters always parse.
                int.TryParse(strInput.Substring(nLen-3, 3), out nServerId);
                if( nServerId > 0 && nServerId < 1000)
                {
                    bResult = true;
                }
                else
                {
                    bResult = false;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Inputs the format eorror tips.
        /// </summary>
        /// <returns>The format eorror tips.</returns>
        /// <param name="strInput">String input.</param>
        private string _InputFormatEorrorTips(string strInput)
        {
            string strContent = string.Empty;
            // Any non-digit picks the first message and stops. Digits-only input that still fails,
            // such as "12" or "12000", gets the second message. Valid input returns an empty
            // string.
            if (!_IsFitInputFormat(strInput))
            {
                int nLen = strInput.Length;
                for (int nPos = 0; nPos < nLen; nPos++)
                {
                    // 纯字母
                    if (strInput[nPos] > 57 || strInput[nPos] < 48)
                    {
                        strContent = UIHelper.getString(ERROR_CODE.INPUTFROMATEWORROR1);
                        break;
                    }
                    // 字母加数字
                    else
                    {
                        strContent = UIHelper.getString(ERROR_CODE.INPUTFROMATEWORROR2);
                    }
                }
            }
            return strContent;
        }

        /// <summary>
        /// Raises the notify search list updated event.
        /// 服务器返回搜索结果了,进行回调监听
        /// </summary>
        /// <param name="param">Parameter.</param>
        private void _OnNotifySearchListUpdated(object param)
        {
            // Replies arriving while the panel is inactive are dropped.
            if (!this.gameObject.activeInHierarchy)
            {
                return;
            }

            // A non-null parameter is a message to show, and confirming it runs _RepeatInputName,
            // which returns to SearchType. Null means the search list was refreshed.
            if (param != null)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(param.ToString(), _RepeatInputName, MessageTipType.Default);
            }
            else
            {
                // 更新
                _UpdateSearchResultList();
                // The found player's details are filled in first, and only then is AddPanel made
                // visible.
                SetState(PanelUIState.AddPanel);
            }

        }

        /// <summary>
        /// Repeats the name of the input.
        /// </summary>
        private void _RepeatInputName()
        {
            SetState(PanelUIState.SearchType);
        }

        /// <summary>
        /// Raises the click sweep event.
        /// </summary>
        /// <param name="go">Go.</param>
        private void _OnClickSweep(GameObject go)
        {
            Debug.Log("sweep");
            // The scan result is routed back by the two names passed here, so they must stay in
            // step with this panel and with _DecodeQRCoderImgResult.
            QRCoder.SetRetMsg("AddFriendsPanel", "_DecodeQRCoderImgResult");
            bool result = QRCoder.OpenQRCoder();
            if( result == false )
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(ERROR_CODE.OPENQRCODERERROR), MessageTipType.Default);
            }
        }

        /// <summary>
        /// Raises the click input account event.
        /// </summary>
        /// <param name="go">Go.</param>
        private void _OnClickInputAccount(GameObject go)
        {
            // Clears both the label and the input value before focusing, so the previous search
            // text does not carry over.
            SetState(PanelUIState.InputAccount);
            if( _lbInputName != null)
            {
                _lbInputName.text = string.Empty;
                _input.value = string.Empty;
                _input.isSelected = true;
            }
        }

        /// <summary>
        /// Raises the submit input event.
        /// </summary>
        private void _OnSubmitInput()
        {
            Debug.Log("_OnSubmitInput:" + _lbInputName.text);
            // 检验输入合法性
            if (_IsFitInputFormat(_lbInputName.text))
            {
                // The raw text is sent with EVENT_BEGINSEARCHACCOUNT, and the answer arrives
                // through _OnNotifySearchListUpdated.
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EVENT_BEGINSEARCHACCOUNT, _lbInputName.text);
            }
            else
            {
                string strTips = _InputFormatEorrorTips(_lbInputName.text);
                // Confirming the error returns to SearchType, not to the input page.
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(strTips, _RepeatInputName, MessageTipType.Default);
            }
        }

        /// <summary>
        /// Updates the search result list.
        /// </summary>
        private void _UpdateSearchResultList()
        {
            // Only the first entry is shown. A null or empty list returns early and keeps the
            // previous _curFriendData and widgets.
            List<FriendData> searchFriends = FriendSystem.Instance.SearchList;
            if (searchFriends == null)
            {
                return;
            }
            if (searchFriends.Count <= 0)
            {
                return;
            }

            _curFriendData = searchFriends[0];
            if (_texIcon != null)
            {
                CharData charData;
                CharManager.GetInstance().ChatIconDic.TryGetValue(_curFriendData.CharIcon, out charData);

                Debug.Log("UserData.GetInstance().charHead:" + _curFriendData.CharIcon);

                int nServerID = _curFriendData.BelongServerID;
                Texture2D summonerIcon = PlayerUIManager.UIManager.Instance.GetSummonerIcon(nServerID,_curFriendData.CharIcon.ToString());
                if (null != summonerIcon)
                {
                    _texIcon.mainTexture = summonerIcon;
                }
                else
                {
                    // A cache miss starts a download, and _OnHttpDownloadComplete sets the texture
                    // later from _curFriendData.
                    SummonerIconMgr.GetInstance().requestGetSummonerIcon(nServerID, _curFriendData.CharIcon.ToString() + ".jpg", _OnHttpDownloadComplete);
                }
            }

            if (_lbCharName != null)
            {
                _lbCharName.text = string.Format("{0}", _curFriendData.FriendName);
            }
            if (_lbCharHonor != null)
            {
                PlayerHonorData levelData = PlayerHonorDataManager.GetInstance().GetLevelDataByHonorValue(_curFriendData.HonorValue);
                if (levelData == null)
                {
                    return;
                }

                string strHonorName = levelData.Title;
                _lbCharHonor.text = string.Format("{0}", strHonorName);
            }

            if (_texHeadFrame)
            {
                _texHeadFrame.mainTexture = TextureResMgr.Instance.GetShapeFrameTex(_curFriendData.HeadFrame);
            }
            
        }

        /// <summary>
        /// Raises the click add button event.
        /// </summary>
        /// <param name="go">Go.</param>
        private void _OnClickAddButton(GameObject go)
        {
            // Uses the player from the last successful search. The page then returns to
            // InputAccount whether or not a request was sent.
            _AddFriends(_curFriendData.CharID,_curFriendData.BelongServerID);

            SetState(PanelUIState.InputAccount);
        }

        /// <summary>
        /// Adds the friends.
        /// </summary>
        /// <param name="charId">Char identifier.</param>
        /// <param name="serverId">Server identifier.</param>
        private void _AddFriends(int charId,int serverId)
        {
            int nMaxFriends = 50;
            // The cap comes from the global parameters, and if that lookup fails nothing is sent.
            // With a cap of 50, a list of 50 friends shows Label_Info instead of sending the
            // request.
            if( LevelInfoManager.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_FRIENDS_DEFAULT_MAXFRIENDSCOUNT, out nMaxFriends) )
            {
                if (FriendSystem.Instance.FriendList.Count < nMaxFriends)
                {
                    UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EVENT_BEGINADDFRIEND, new FriendSystem.PlayerID(charId, serverId));
                }
                else
                {
                    // 找到Info显示
                    if (_objInfo != null)
                    {
                        if (!_objInfo.activeSelf)
                        {
                            _objInfo.SetActive(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises the click cancel button event.
        /// </summary>
        /// <param name="go">Go.</param>
        private void _OnClickCancelButton(GameObject go)
        {
            SetState(PanelUIState.InputAccount);
        }

        /// <summary>
        /// Raises the notify add friend result event.
        /// </summary>
        /// <param name="param">Parameter.</param>
        private void _OnNotifyAddFriendResult(object param)
        {
            if (!this.gameObject.activeInHierarchy)
            {
                return;
            }
            
            // The parameter is an error code boxed as int, and 0 means the request was sent. Any
            // other code is looked up in ErrorManager and shown only if it has a description.
            int nErrorCode = (int)param;
            if( nErrorCode == 0 )
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(ERROR_CODE.SENDSUCCESS), MessageTipType.Default);
            }
            else
            {
                ErrorData errorData = null;
                ErrorManager.GetInstance().GetData(nErrorCode, out errorData);
                if( errorData != null )
                {
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(errorData.ErrorDesc, MessageTipType.Default);
                }
            }
        }

        /// <summary>
        /// Raises the notify sweep add friend result event.
        /// </summary>
        /// <param name="param">Parameter.</param>
        private void _OnNotifySweepAddFriendResult(object param)
        {
            // Only a zero code, meaning success, shows a message. Other codes are not displayed by
            // this panel.
            int nErrorCode = (int)param;
            if( nErrorCode == 0 )
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(ERROR_CODE.SWEEPSENDFRIENDSUCCESS), MessageTipType.Default);
            }
        }

        /// <summary>
        /// Raises the decode Q R coder image result event.
        /// </summary>
        /// <param name="strCode">String get code.</param>
        private void _DecodeQRCoderImgResult(string strCode)
        {
            string strTag = QRCoder.GetGameFlag();
            // The game flag marks codes made by _InitTextureCode. Text before it is skipped, and
            // the rest is split on commas into character id and server id. For scanned text ending
            // in the flag and "123,7", sumId becomes 123 and serverId 7, narrowed to short.
            int nPos = strCode.IndexOf(strTag);
            if( nPos == -1)
            {
                // 无该游戏二维码
                Debug.Log(UIHelper.getString(ERROR_CODE.QRCODEISWORROR));
            }
            else
            {
                string strParam = strCode.Substring(nPos + strTag.Length);
                string[] aryParam = strParam.Split(new char[]{','});
                int nCharId = System.Convert.ToInt32(aryParam[0]);
                SweepAddFriendSend.AddFriendData data = new SweepAddFriendSend.AddFriendData();
                data.serverId = (short)System.Convert.ToInt32(aryParam[1]);
                data.sumId = nCharId;
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EVENT_SWEEP_ADDFRIEND, data);
            }
        }

        private void _OnHttpDownloadComplete(object param)
        {
            if (_texIcon != null)
            {
                // Reads the current _curFriendData, so if a newer search replaced it before the
                // download finished, that player's icon is shown. If it is still not cached, the
                // old texture stays.
                int nServerID = _curFriendData.BelongServerID;
                Texture2D summonerIcon = PlayerUIManager.UIManager.Instance.GetSummonerIcon(nServerID, _curFriendData.CharIcon.ToString());
                if (null != summonerIcon)
                {
                    _texIcon.mainTexture = summonerIcon;
                }
            }

        }
    }
}
