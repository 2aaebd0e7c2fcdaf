/*
 * Drives a feedback panel with four tabs: a suggestion page, a bug page, a reply page and a
 * settings page. At Start it asks the UserSuggestSystem singleton for option config and question
 * history, subscribes to its data, commit and new-notice events, and fills up to four option
 * labels per type, caching each option's ID by slot. Tab clicks go through ChangeToPage, which
 * runs OnExitState for the old page and then OnEnterState for the new one. The commit button
 * gathers the ticked option IDs and typed text for the current page and sends them. That page's
 * inputs are cleared only when the commit-success event comes back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.GameLogic.Others.UserSuggestSystem;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.GameStates;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class UserSuggestPanel : NGUIBasePanel
    {
        /// <summary>
        /// Values map to tabs by order: a tab whose GameObject name parses to n opens page n + 1,
        /// so "0" is Suggest and "3" is Setting. SetHighLight uses value − 1 as the index into
        /// tabHighLights, and None (0) means no page is shown.
        /// </summary>
        public enum PageType
        {
            None,
            Suggest,
            Bug,
            Reply,
            Setting,
        }

        /// <summary>
        /// Option slots per type; GetSelectedOptions loops to these counts, so the toggle arrays
        /// and cached ID arrays need at least this many entries.
        /// </summary>
        private const int SuggestNum = 4;
        private const int BugNum = 4;
        private const int SubPageNum = 2;//建议和bug记录
        /// <summary>
        /// Upper limit for the typed text as measured by UIHelper.GetStringByteCount; longer input
        /// is rejected in OnClickCommit before anything is sent.
        /// </summary>
        private const int MaxInputByteCount = 200;

        #region UI Define
        /// <summary>
        /// Labels are filled by UpdateSuggestData in slot order; Awake may replace these arrays
        /// with the ones held by XDataUserSuggestPanel.
        /// </summary>
        public UILabel[] lbSuggests = new UILabel[UserSuggestPanel.SuggestNum];
        public UILabel[] lbBugs = new UILabel[UserSuggestPanel.BugNum];

        /// <summary>
        /// Toggle i selects the ID cached in the same slot of mCachedSuggestIDs or mCachedBugIDs.
        /// </summary>
        public UIToggle[] suggestCheckMarks = new UIToggle[UserSuggestPanel.SuggestNum];
        public UIToggle[] bugCheckMarks = new UIToggle[UserSuggestPanel.BugNum];

        public UIInput suggestInput;
        public UIInput bugInput;

        public GameObject objBg1;
        public GameObject objContacts;
        /// <summary>
        /// 功能子页面
        /// </summary>
        public GameObject objSuggestPage;//建议页
        public GameObject objBugPage;//bug页
        public GameObject objReplyPage;//回复
        public GameObject objSettingPage;//设置

        /// <summary>
        /// Red point on the reply tab, driven by the HasNewNotice listener.
        /// </summary>
        public GameObject objReplyRedPoint;

        /// <summary>
        /// 功能页面高亮
        /// </summary>
        public List<UIItemHighLight> tabHighLights = new List<UIItemHighLight>();

        public GameObject objTab_Suggest;
        public GameObject objTab_Bug;
        public GameObject objTab_Reply;
        public GameObject objTab_Setting;

        public GameObject objCommitButton = null;
        public GameObject objReturnButton = null;

        #endregion

        /// <summary>
        /// ChangeToPage compares against this to skip repeated clicks and passes it to OnExitState.
        /// The Suggest branch of ChangeToPage never stores Suggest here.
        /// </summary>
        private PageType mCurShowPage = PageType.None;

        /// <summary>
        /// Written by UpdateSuggestData; slots past the current list length keep whatever ID they
        /// held before, which is 0 until data arrives.
        /// </summary>
        private uint[] mCachedSuggestIDs = new uint[UserSuggestPanel.SuggestNum];//缓存建议配置ID
        private uint[] mCachedBugIDs = new uint[UserSuggestPanel.BugNum]; //缓存bug配置ID

        /// <summary>
        /// Tells OnNotifyCommitSuccess which page to clear. If two commits of different types are
        /// sent before a reply, only the page of the later one is reset.
        /// </summary>
        private SuggestType mLastCommitType = SuggestType.Suggest;

        public override void Show()
        {
            base.Show();
            // Because Hide leaves mCurShowPage at None, this switch always passes ChangeToPage's
            // same-page check on reopen.
            this.ChangeToPage(PageType.Setting);
        }

        public override bool Hide()
        {
            // Switching to None runs OnExitState for the open page, so its objects are hidden
            // before the panel itself goes.
            this.ChangeToPage(PageType.None);

            return base.Hide();
        }

        /// <summary>
        /// All four tabs share OnClickTab, which tells them apart by GameObject name rather than by
        /// the field they came from.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            //建议反馈、Bug反馈、回复
            UIEventListener.Get(objTab_Suggest).onClick = OnClickTab;
            UIEventListener.Get(objTab_Bug).onClick = OnClickTab;
            UIEventListener.Get(objTab_Reply).onClick = OnClickTab;
            //设置
            UIEventListener.Get(objTab_Setting).onClick = OnClickTab;

            UIEventListener.Get(objCommitButton).onClick = OnClickCommit;
            UIEventListener.Get(objReturnButton).onClick = OnClickReturn;
        }

        void Start()
        {
            // The requests go out before listeners are attached. UpdateSuggestData right after
            // fills labels from whatever list the system already holds, and the
            // NotifyAboutSuggestionData event refills them later.
            TSingleton<UserSuggestSystem>.GetInstance().RequestSuggestionConfig();
            TSingleton<UserSuggestSystem>.GetInstance().FirstRequestQuestionHistory();
            this.InitEvent();
            this.UpdateSuggestData();
        }

        private void InitEvent()
        {
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NotifyAboutSuggestionData, OnNotifySuggestDataUpdated);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NotifyAboutSuggestionCommited, OnNotifyCommitSuccess);

            // HasNewNotice calls back with the new and previous value. RemoveEvent detaches the
            // same three handlers.
            TSingleton<UserSuggestSystem>.GetInstance().HasNewNotice.AddListener(OnNewNoticeRedPointChanged);
        }

        private void RemoveEvent()
        {
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NotifyAboutSuggestionData, OnNotifySuggestDataUpdated);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NotifyAboutSuggestionCommited, OnNotifyCommitSuccess);

            TSingleton<UserSuggestSystem>.GetInstance().HasNewNotice.RemoveListener(OnNewNoticeRedPointChanged);
        }

        protected override void OnDestroy()
        {
            // Unsubscribing here stops the singletons from calling into a destroyed panel.
            this.RemoveEvent();

            base.OnDestroy();
        }

        private void UpdateSuggestData()
        {
            UpdateSuggestData(SuggestType.Suggest);
            UpdateSuggestData(SuggestType.Bug);
        }

        /// <summary>
        /// 更新建议/bug相关配置信息
        /// </summary>
        /// <param name="suggestType"></param>
        private void UpdateSuggestData(SuggestType suggestType)
        {
            //对于当前的suggestType
            UILabel[] lbList = suggestType == SuggestType.Suggest ? this.lbSuggests : this.lbBugs;
            // Both arrays are chosen by the same test, so labels and IDs of one type stay paired
            // slot by slot.
            uint[] IDs = suggestType == SuggestType.Suggest ? this.mCachedSuggestIDs : this.mCachedBugIDs;
            
            //从数据管理器中获取当前关于选项的数据
            List<SuggestData> suggestDatas = TSingleton<UserSuggestSystem>.GetInstance().GetSuggestList(suggestType);
            // With no list yet, labels and cached IDs are left as they were.
            if (suggestDatas == null)
            {
                return;
            }

            // Every label slot is written. For example, with two entries and four labels, slots 0
            // and 1 get the content and slots 2 and 3 are blanked.
            for (int subIndex = 0; subIndex < lbList.Length; subIndex++)
            {
                if (suggestDatas.Count > subIndex)
                {
                    lbList[subIndex].text = suggestDatas[subIndex].Content;
                }
                else
                {
                    lbList[subIndex].text = string.Empty;
                }
                
            }

            // At most IDs.Length entries are copied. In the two-entry example, IDs[2] and IDs[3]
            // are not touched and keep their earlier values.
            for (int dataIndex = 0; dataIndex < suggestDatas.Count; dataIndex++)
            {
                if (IDs.Length <= dataIndex)
                {
                    break;
                }
                IDs[dataIndex] = (uint)suggestDatas[dataIndex].ID;
            }
        }

        /// <summary>
        /// Any data notification refreshes both types; the parameter is not read.
        /// </summary>
        private void OnNotifySuggestDataUpdated(System.Object param)
        {
            this.UpdateSuggestData();
        }

        private void OnNotifyCommitSuccess(System.Object param)
        {
            // Clears the page of the last commit, not necessarily the page now on screen.
            this.ResetPageContent(this.mLastCommitType);
        }

        /// <summary>
        /// Unticks every toggle and empties the input for one type; any other SuggestType value
        /// changes nothing.
        /// </summary>
        private void ResetPageContent(SuggestType pageType)
        {
            if (pageType == SuggestType.Suggest)
            {
                for (int markIndex = 0; markIndex < this.suggestCheckMarks.Length; markIndex++)
                {
                    this.suggestCheckMarks[markIndex].value = false;
                }

                this.suggestInput.value = string.Empty;
            }
            else if (pageType == SuggestType.Bug)
            {
                for (int markIndex = 0; markIndex < this.bugCheckMarks.Length; markIndex++)
                {
                    this.bugCheckMarks[markIndex].value = false;
                }

                this.bugInput.value = string.Empty;
            }
        }

        #region 回复页 小红点
        /// <summary>
        /// Only the new value is used: the red point is active while cur is true, and a missing
        /// object is ignored.
        /// </summary>
        private void OnNewNoticeRedPointChanged(bool cur, bool last)
        {
            if (this.objReplyRedPoint)
            {
                this.objReplyRedPoint.SetActive(cur);
            }
        }
        #endregion

        #region 交互
        private void OnClickTab(GameObject go)
        {
            int pageIndex;
            // A tab name that is not an integer is ignored.
            if (!int.TryParse(go.name, out pageIndex))
            {
                return;
            }

            // Name "1" becomes 2, which is Bug. A name such as "4" gives 5, which no case in
            // OnEnterState or OnExitState handles.
            int pageType = pageIndex + 1;

            this.ChangeToPage((PageType)pageType);
        }

        private void OnClickCommit(GameObject go)
        {
            SuggestType suggestType;
            // Only the Suggest and Bug pages can commit; on any other page the button does
            // nothing.
            switch (this.mCurShowPage)
            {
                case PageType.Suggest:
                    suggestType = SuggestType.Suggest;
                    break;
                case PageType.Bug:
                    suggestType = SuggestType.Bug;
                    break;
                default:
                    return;
            }

            //对于当前的suggestType
            //获取选中的反馈内容
            List<uint> questionIDs = this.GetSelectedOptions(suggestType);
            //获取输入的反馈内容
            string input = this.GetInputText(suggestType);

            // At least one ticked option or some text is required; otherwise a localized message
            // is shown and nothing is sent.
            if (questionIDs.Count == 0 && string.IsNullOrEmpty(input))
            {//都没有输入
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(428), MessageTipType.Default);
                return;
            }

            // Text whose byte count exceeds 200 is rejected. The message built here puts the
            // literal 100 between two localized strings.
            if (UIHelper.GetStringByteCount(input) > MaxInputByteCount)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(string.Format("{0}\n{1}{2}", UIHelper.getString(429), 100, UIHelper.getString(430)), MessageTipType.Default);
                return;
            }

            // Recorded before sending, so the success callback resets this page.
            this.mLastCommitType = suggestType;

            TSingleton<UserSuggestSystem>.GetInstance().CommitSuggestion(suggestType, questionIDs, input);
        }


        private void OnClickReturn(GameObject go)
        {
            // Leaves the panel by switching the game state, not by calling Hide.
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.GameState_Single);
        }

        #endregion

        #region 页签切换
        /// <summary>
        /// 切换页签
        /// </summary>
        /// <param name="pageType"></param>
        private void ChangeToPage(PageType pageType)
        {
            // Suggest is handled before the same-page test. Each click calls OnEnterState for it
            // but skips OnExitState, the mCurShowPage update and SetHighLight, so the page shown
            // before stays current.
            if(pageType == PageType.Suggest)
            {
                OnEnterState(pageType);
                return;
            }

            // Clicking the tab that is already open does nothing.
            if (pageType == this.mCurShowPage)
            {//同一个页签
                return;
            }

            // Exit runs before mCurShowPage is overwritten, because it needs the old value to know
            // what to hide.
            this.OnExitState(this.mCurShowPage);

            this.OnEnterState(pageType);

            this.mCurShowPage = pageType;

            //设置tabHighLight
            this.SetHighLight(pageType);
        }

        /// <summary>
        /// 进入对应页签的界面
        /// </summary>
        private void OnEnterState(PageType pageType)
        {
            switch (pageType)
            {
                case PageType.None:
                    break;
                case PageType.Suggest:
				// Opens the platform help through ThirdPtfMgr, then sets objSuggestPage inactive.
				ThirdPtfMgr.Instance.ShowHelp();
					if (objSuggestPage)
					{
						objSuggestPage.SetActive(false);
					}
                    break;
                case PageType.Bug:
                    if (objBugPage)
                    {
                        objBugPage.SetActive(true);
                    }
                    // The Bug page shares objBg1, which OnExitState hides again for both Suggest
                    // and Bug.
                    if (objBg1)
                    {
                        objBg1.SetActive(true);
                    }
                    break;
                case PageType.Reply:
                    if (objReplyPage)
                    {
                        objReplyPage.SetActive(true);
                    }

                    // Opening the reply page marks notices as read in UserSuggestSystem.
                    TSingleton<UserSuggestSystem>.GetInstance().MarkNoticeAsRead();
                    break;
                case PageType.Setting:
                    if (objSettingPage)
                    {
                        objSettingPage.SetActive(true);
                    }
                    if (objContacts)
                    {
                        // objContacts is hidden while Setting is open.
                        objContacts.SetActive(false);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 退出对应页签的界面
        /// </summary>
        /// <param name="pageType"></param>
        private void OnExitState(PageType pageType)
        {
            switch (pageType)
            {
                case PageType.None:
                    break;
                case PageType.Suggest:
                    if (objSuggestPage)
                    {
                        objSuggestPage.SetActive(false);
                    }
                    if (objBg1)
                    {
                        objBg1.SetActive(false);
                    }
                    break;
                case PageType.Bug:
                    if (objBugPage)
                    {
                        objBugPage.SetActive(false);
                    }
                    if (objBg1)
                    {
                        objBg1.SetActive(false);
                    }
                    break;
                case PageType.Reply:
                    if (objReplyPage)
                    {
                        objReplyPage.SetActive(false);
                    }
                    break;
                case PageType.Setting:
                    if (objSettingPage)
                    {
                        objSettingPage.SetActive(false);
                    }
                    // The channel type from ThirdPtfMgr decides whether objContacts comes back.
                    // For other channel IDs it stays hidden after the Setting page closes.
                    int id = ThirdPtfMgr.Instance.GetChannelType();
                    if (id == 1106 || id == 1001)
                    {
                        if (objContacts)
                        {
                            objContacts.SetActive(true);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// 获取对应选项的勾选状态
        /// </summary>
        private List<uint> GetSelectedOptions(SuggestType suggestType)
        {
            // Returns an empty list when nothing is ticked or the type is neither Suggest nor Bug.
            List<uint> selectedIDList = new List<uint>();

            if (suggestType == SuggestType.Suggest)
            {
                for (int subIndex = 0; subIndex < UserSuggestPanel.SuggestNum; subIndex++)
                {
                    if (this.suggestCheckMarks[subIndex].value)
                    {
                        // Toggle slot i adds the ID cached in slot i, so the list keeps slot
                        // order.
                        selectedIDList.Add(this.mCachedSuggestIDs[subIndex]);
                    }
                }
            }
            else if (suggestType == SuggestType.Bug)
            {
                for (int subIndex = 0; subIndex < UserSuggestPanel.BugNum; subIndex++)
                {
                    if (this.bugCheckMarks[subIndex].value)
                    {
                        selectedIDList.Add(this.mCachedBugIDs[subIndex]);
                    }
                }
            }

            return selectedIDList;
        }

        /// <summary>
        /// 获取玩家输入的文字
        /// </summary>
        private string GetInputText(SuggestType suggestType)
        {
            if (suggestType == SuggestType.Suggest)
            {
                return this.suggestInput.value;
            }
            else if (suggestType == SuggestType.Bug)
            {
                return this.bugInput.value;
            }

            // Other types give an empty string.
            return string.Empty;
        }


        #region 其它

        private void SetHighLight(PageType pageType)
        {
            // Page value minus one: Bug (2) lights index 1. None gives −1 and is skipped, as are
            // indices past the list and null entries.
            int index = (int)(pageType) - 1;
            if(index >= 0 && this.tabHighLights.Count > index && this.tabHighLights[index] != null)
            {
                // Only the new tab is set here; no other entry is cleared.
                this.tabHighLights[index].IsSelected = true;
            }
        }

        protected override void Awake()
        {
            // When an XDataUserSuggestPanel sits on the same object, its scene references are
            // copied before base.Awake runs. Without it, the inspector-assigned fields stay.
            XDataUserSuggestPanel data = GetComponent<XDataUserSuggestPanel>();
            if (data != null)
            {
                enabled = data.enabled;
                lbSuggests = data.lbSuggests;
                lbBugs = data.lbBugs;
                suggestCheckMarks = data.suggestCheckMarks;
                bugCheckMarks = data.bugCheckMarks;
                suggestInput = data.suggestInput;
                bugInput = data.bugInput;
                objBg1 = data.objBg1;
                objContacts = data.objContacts;
                objSuggestPage = data.objSuggestPage;
                objBugPage = data.objBugPage;
                objReplyPage = data.objReplyPage;
                objSettingPage = data.objSettingPage;
                objReplyRedPoint = data.objReplyRedPoint;
                objTab_Suggest = data.objTab_Suggest;
                objTab_Bug = data.objTab_Bug;
                objTab_Reply = data.objTab_Reply;
                objTab_Setting = data.objTab_Setting;
                objCommitButton = data.objCommitButton;
                objReturnButton = data.objReturnButton;

                // The highlight list is rebuilt only when the data list has entries. Order is
                // kept, since SetHighLight indexes it by page.
                if (data.tabHighLights != null && data.tabHighLights.Count > 0)
                {
                    int highLightCount = data.tabHighLights.Count;
                    //初始化容器
                    tabHighLights = new List<UIItemHighLight>();

                    for (int i = 0; i < highLightCount; i++)
                    {
                        // Each entry's GameObject gets a UIItemHighLight, added if missing, so the
                        // rebuilt list holds one component per source entry.
                        UIItemHighLight curParent = data.tabHighLights[i].gameObject.GetComponent<UIItemHighLight>();
                        if (curParent == null)
                        {
                            curParent = data.tabHighLights[i].gameObject.AddComponent<UIItemHighLight>();
                        }
                        tabHighLights.Add(curParent);
                    }
                }
            }
            base.Awake();
        }
        #endregion
    }

}
