/*
 * Runs the character info screen, which has left-menu pages for data, heroes and friends plus
 * logout and return buttons. On the first Show it finds the buttons by path and wires their
 * clicks, then every show selects the data page. SetState swaps pages by hiding the panel for
 * CurrentPage and showing the new one, each fetched from the UI manager by prefab. The logout
 * button's visibility, label and click behaviour depend on keys looked up per channel id in the
 * channel config. Return closes the rename panel if it is open, lets the friends page handle it,
 * or switches the game to the common loading state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Main profile panel: switches the data, hero and friends sub-pages and shows logout or user
    /// centre depending on the channel config.
    /// </summary>
    public class CharInfoMainPanel : NGUIBasePanel
    {
        /// <summary>
        /// Guards _Init so the button lookups and click wiring happen only on the first Show.
        /// </summary>
        private bool _bInit = false;

        /// <summary>
        /// Page whose panel is currently shown; it starts at the enum's default value, and SetState
        /// compares against it so reselecting the open page does nothing.
        /// </summary>
        private CharInfoPage CurrentPage;

        private GameObject _btnData;
        private GameObject _btnHero;
        private GameObject _btnReturn;
        private GameObject _btnLogOut;
        private GameObject btnFriend;

        /// <summary>
        /// Highlight components for the left menu, built in Awake; it stays null when there is no
        /// XData component, and _SetMenuItemState allows for that.
        /// </summary>
        private List<CommonHighLight> mMenuItemsList;

        /// <summary>
        /// True while the head-change panel is open through ChangeToModifyPanel; Hide reads it to
        /// close that panel together with this one.
        /// </summary>
        private bool _isOpendModifyPanel = false;


        /// <summary>
        /// Each menu entry from the XData component gets a CommonHighLight; list order matches the
        /// indices passed to _SetMenuItemState (0 data, 1 hero, 2 friends, 3 logout).
        /// </summary>
        protected override void Awake()
        {
            XDataCharInfoMainPanel xdata = GetComponent<XDataCharInfoMainPanel>();
            if (xdata != null)
            {
                this.enabled = xdata.enabled;
                int itemCount = xdata.MenuItemsList.Count;
                mMenuItemsList = new List<CommonHighLight>();
                for (int i = 0; i < itemCount; i++)
                {
                    CommonHighLight ftab = xdata.MenuItemsList[i].gameObject.GetComponent<CommonHighLight>();
                    // A CommonHighLight is added where a menu object lacks one, so every entry has
                    // a highlight that _SetMenuItemState can set.
                    if (ftab == null) { ftab = xdata.MenuItemsList[i].gameObject.AddComponent<CommonHighLight>(); }
                    mMenuItemsList.Add(ftab);
                }
            }
            base.Awake();
        }

        public override void Show()
        {
            base.Show();
            // _Init runs synchronously before the coroutine starts, so the button fields are
            // already set when _InitWhenShow selects the data page.
            if (!_bInit)
                _Init();
            // Every show reselects the data page through _InitWhenShow.
            StartCoroutine("_InitWhenShow");
        }
        /// <summary>
        /// The channel id is compared as a string against the ShowLogout and ShowUserCenter keys;
        /// _btnLogOut must already be found, so this runs only after the lookup in _InitComponent.
        /// </summary>
        private void SetLogoutBtn()
        {
            int channeId = ThirdPtfMgr.Instance.GetChannelType();
            if (selneRo.Project.Assets.Scripts.DataManager.ChannelConfigDataMgr.ChannelConfigDataMgr.GetInstance().IsInDict("ShowLogout", channeId.ToString())
                || selneRo.Project.Assets.Scripts.DataManager.ChannelConfigDataMgr.ChannelConfigDataMgr.GetInstance().IsInDict("ShowUserCenter", channeId.ToString()))
            {
                _btnLogOut.SetActive(true);
            }

            else
            {
                _btnLogOut.SetActive(false);
            }
        }

        /// <summary>
        /// Setting None hides the current sub-page, so the next Show counts as a page change and
        /// reopens the data page.
        /// </summary>
        public override bool Hide()
        {
            SetState(CharInfoPage.None);
            // The head-change panel is closed too, so it is not left open over the hidden screen.
            if (_isOpendModifyPanel) { _ExitModifyPanel(); }

            return base.Hide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        private void _Init()
        {           
            _InitComponent();
            _bInit = true;
        }

        private void _InitComponent()
        {
            // All children are found by fixed prefab paths; renaming one makes Find return null,
            // and reading .gameObject then throws.
            Transform tr = this.transform;
            _btnData = tr.Find("Left/Button_Data").gameObject;
            // The data, hero, friend and logout buttons share SelectMenuItem, which tells them
            // apart by comparing object references.
            UIEventListener.Get(_btnData).onClick = SelectMenuItem;
            _btnHero = tr.Find("Left/Button_Hero").gameObject;
            UIEventListener.Get(_btnHero).onClick = SelectMenuItem;
            btnFriend = tr.Find("Left/Button_Friend").gameObject;
            UIEventListener.Get(btnFriend).onClick = SelectMenuItem;
            _btnLogOut = tr.Find("Left/Button_Cancel").gameObject;
            UIEventListener.Get(_btnLogOut).onClick = SelectMenuItem;
            _btnReturn = tr.Find("Right/Button_Return").gameObject;
            UIEventListener.Get(_btnReturn).onClick = _OnClickReturn;

            SetLogoutBtn();

            // The button is shown if either ShowLogout or ShowUserCenter is set; with
            // ShowUserCenter its label text becomes string 291.
            int channeId = ThirdPtfMgr.Instance.GetChannelType();
            if (selneRo.Project.Assets.Scripts.DataManager.ChannelConfigDataMgr.ChannelConfigDataMgr.GetInstance().IsInDict("ShowLogout", channeId.ToString())
                || selneRo.Project.Assets.Scripts.DataManager.ChannelConfigDataMgr.ChannelConfigDataMgr.GetInstance().IsInDict("ShowUserCenter", channeId.ToString()))
            {
                _btnLogOut.SetActive(true);

                if (selneRo.Project.Assets.Scripts.DataManager.ChannelConfigDataMgr.ChannelConfigDataMgr.GetInstance().IsInDict("ShowUserCenter", channeId.ToString()))
                {
                    // Both the Selected and UnSelected label variants are set, so the text matches
                    // whichever state the button shows.
                    UILabel label1 = tr.Find("Left/Button_Cancel/Selected/Label_ch").GetComponent<UILabel>();
                    if (label1) { label1.text = UIHelper.getString(291); }

                    UILabel label2 = tr.Find("Left/Button_Cancel/UnSelected/Label_ch").GetComponent<UILabel>();
                    if (label2) { label2.text = UIHelper.getString(291); }
                }
            }
        }

        /// <summary>
        /// Used as a callback for the message box opened in _OnClickLogOut, so it runs from that
        /// prompt and not from the click itself.
        /// </summary>
        private void LogOut()
        {
            int channeId = ThirdPtfMgr.Instance.GetChannelType();

            // Channels listed under NoLogoutFun log out through the game manager instead of the
            // platform SDK; the honor value resets either way.
            if (!selneRo.Project.Assets.Scripts.DataManager.ChannelConfigDataMgr.ChannelConfigDataMgr.GetInstance().IsInDict("NoLogoutFun", channeId.ToString()))
            {
                ThirdPtfMgr.Instance.LogOut();
            }
            else
            {
                GameLogic.GameStrategy.GameManager.GetInstance().UserLogOut();
            }

            PlayerRankManager.CurrentHonorValue = 0;
        }


        /// <summary>
        /// Passed as the second callback to the prompt; it has no body, so that path leaves the
        /// session and screen as they are.
        /// </summary>
        private void CancelLogOut()
        {
        }

        private void _OnClickLogOut(GameObject go)
        {
            Debug.Log("_OnClickLogOut");
            int channeId = ThirdPtfMgr.Instance.GetChannelType();
            
            // ShowLogout asks for confirmation first; ShowUserCenter calls the platform logout
            // directly; with neither key, the click does nothing.
            if (selneRo.Project.Assets.Scripts.DataManager.ChannelConfigDataMgr.ChannelConfigDataMgr.GetInstance().IsInDict("ShowLogout", channeId.ToString()))
            {
                string mcp_String = UIHelper.getString(292);

                // The message box receives LogOut and CancelLogOut as its two actions, so logout
                // is left to the prompt's answer.
                PlayerUIManager.UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).
                ShowMessage(mcp_String, LogOut, CancelLogOut, MessageTipType.Default);
            }

                // 对于渠道切换，只需要退出登录
            else if (selneRo.Project.Assets.Scripts.DataManager.ChannelConfigDataMgr.ChannelConfigDataMgr.GetInstance().IsInDict("ShowUserCenter", channeId.ToString()))
            {
                ThirdPtfMgr.Instance.LogOut();
            }
        }

        private void _OnClickReturn(GameObject go)
        {

            // With the rename panel open, Return goes back to the data page and does not leave the
            // screen.
            ChangeNamePanel cnp = PlayerUIManager.UIManager.Instance.GetPanelWithType<ChangeNamePanel>();
            if (null != cnp && cnp.IsActive)
            {
                _ChangeNameToDataPanel();
                return;
            }

            switch (CurrentPage)
            {
                case CharInfoPage.Data:
                    {
                    }
                    break;
                case CharInfoPage.Hero:
                    {
                    }
                    break;
                case CharInfoPage.Friends:
                    {

                        PlayerUIManager.UIManager.Instance.GetPanel<FriendsPanel>(string.Empty).OnReturnFriendsPanel();
                     }
                    // The friends page handles Return on its own and does not change game state;
                    // the data and hero pages fall through to the loading state.
                    return;
            }
            GameStateManager.GetInstance().ChangeState(selneRo.Project.Assets.Scripts.GameStates.GameState.LOADING_COMMON);
        }

        /// <summary>
        /// Each branch switches the page first and then marks the matching highlight, using the
        /// list order set up in Awake.
        /// </summary>
        private void SelectMenuItem(GameObject go)
        {
            
            if (go == _btnData)
            {
                SetState(CharInfoPage.Data);
                // Clicking Hero while on Data calls SetState(Hero), which hides the data panel and
                // shows the hero panel, then marks highlight entry 1.
                _SetMenuItemState(0);
            }
            else if (go == _btnHero)
            {
                SetState(CharInfoPage.Hero);
                _SetMenuItemState(1);

            }
            else if (go == btnFriend)
            {
                SetState(CharInfoPage.Friends);
                _SetMenuItemState(2);
            }
            else if ((go = _btnLogOut))
            {
                _OnClickLogOut(go);
                _SetMenuItemState(3);
            }
        }

        /// <summary>
        /// Started by name from Show so it can be stopped by name; it ends by selecting the data
        /// page as a click on the data button would.
        /// </summary>
        private IEnumerator _InitWhenShow()
        {
            if (!_bInit)
                yield return new WaitForEndOfFrame();

            _ClickFirstItem();
           
        }
        private void _ClickFirstItem()
        {
            SelectMenuItem(_btnData);
        }

        /// <summary>
        /// Only the chosen entry's IsSelected is set and other entries are left alone; an index
        /// past the list, such as 3 with three entries, is ignored.
        /// </summary>
        private void _SetMenuItemState(int index)
        {
            if (mMenuItemsList != null)
            {
                if (mMenuItemsList.Count > index && index >= 0)
                { mMenuItemsList[index].IsSelected  = true; }
            }
        }

        /// <summary>
        /// 设置页面状态
        /// </summary>
        /// <param name="page"></param>
        public void SetState(CharInfoPage page)
        {
            // Returning early keeps the open page from being hidden and shown again; going from
            // Data to Hero calls _OnExit(Data) and then _OnEnter(Hero).
            if (CurrentPage == page)
                return;

            _OnExit(CurrentPage);
            _OnEnter(page);
            // CurrentPage changes last, after both panels have been switched.
            CurrentPage = page;
        }

        private void _OnEnter(CharInfoPage state)
        {
            switch ((CharInfoPage)state)
            {
                // None opens no panel; Hide uses it to close the current page without opening
                // another.
                case CharInfoPage.None:
                    break;
                case CharInfoPage.Data:
                    PlayerUIManager.UIManager.Instance.GetPanel<CharInfoDataPanel>(UIDefine.CharInfoDataPrefab).Show();
                    break;
                case CharInfoPage.Hero:
                    PlayerUIManager.UIManager.Instance.GetPanel<CharInfoHeroPanel>(UIDefine.HeroPanelPrefab).Show();  
                                    break;
                case CharInfoPage.Friends:
                    PlayerUIManager.UIManager.Instance.GetPanel<FriendsPanel>(UIDefine.FriendsPrefab).Show();  
                                   break;
                
            }
        }

        /// <summary>
        /// None has no case here, so leaving None, as on the first Show after Hide, hides nothing.
        /// </summary>
        private void _OnExit(CharInfoPage state)
        {
            switch ((CharInfoPage)state)
            {
                case CharInfoPage.Data:
                    PlayerUIManager.UIManager.Instance.GetPanel<CharInfoDataPanel>(UIDefine.CharInfoDataPrefab).Hide();
                    break;
                case CharInfoPage.Hero:
                    PlayerUIManager.UIManager.Instance.GetPanel<CharInfoHeroPanel>(UIDefine.HeroPanelPrefab).Hide();  
                                    break;
                case CharInfoPage.Friends:
                    PlayerUIManager.UIManager.Instance.GetPanel<FriendsPanel>(UIDefine.FriendsPrefab).Hide();  
                                break;
            }
        }

        /// <summary>
        /// The head-change panel is fetched by prefab from the UI manager and shown over this
        /// screen.
        /// </summary>
        private void _ShowModifyPanel()
        {
            PlayerUIManager.UIManager.Instance.GetPanel<ChangeHeadPanel>(UIDefine.ChangeHeadPrefab).Show();
        }

        private void _HideModifyPanel()
        {
            PlayerUIManager.UIManager.Instance.GetPanel<ChangeHeadPanel>(UIDefine.ChangeHeadPrefab).Hide();
        }

        //切换到修改名字面板
        public void DataToChangeNamePanel()
        {
            PlayerUIManager.UIManager.Instance.GetPanel<ChangeNamePanel>(UIDefine.ChangeNamePrefab).Show();
            PlayerUIManager.UIManager.Instance.GetPanel<CharInfoDataPanel>(UIDefine.CharInfoDataPrefab).Hide();
        }

        //切换到Data界面
        private void _ChangeNameToDataPanel()
        {
            PlayerUIManager.UIManager.Instance.GetPanel<ChangeNamePanel>(UIDefine.ChangeNamePrefab).Hide();
            PlayerUIManager.UIManager.Instance.GetPanel<CharInfoDataPanel>(UIDefine.CharInfoDataPrefab).Show();
        }

        /// <summary>
        /// The flag is set so that a later Hide of this screen also closes the head-change panel.
        /// </summary>
        public void ChangeToModifyPanel()
        {
            _ShowModifyPanel();
            _isOpendModifyPanel = true;
        }
        public void ModifyToDataInfo()
        {
            _isOpendModifyPanel = false;
            _ExitModifyPanel();
        }
        /// <summary>
        /// Clears the flag before hiding, so Hide will not try to close the panel a second time.
        /// </summary>
        public void _ExitModifyPanel()
        {
            _isOpendModifyPanel = false;
            _HideModifyPanel();
        }
        /// <summary>
        /// Each panel is looked up by type and hidden only when the UI manager has it and it is
        /// active.
        /// </summary>
        private void _ClearPanel()
        {
            ChangeHeadPanel me = PlayerUIManager.UIManager.Instance.GetPanelWithType<ChangeHeadPanel>();
            if (null != me && me.IsActive)
            { me.Hide(); }
            
            ChangeNamePanel nameP = PlayerUIManager.UIManager.Instance.GetPanelWithType<ChangeNamePanel>();
            if (null != nameP && nameP.IsActive)
            { nameP.Hide(); }
        }

    }
}
