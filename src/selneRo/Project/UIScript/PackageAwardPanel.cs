/*
 * Drives a tabbed reward panel that shows one page object at a time, highlights the matching tab
 * and keeps three red dots in step with reward-availability events from the PackageAwardSystem
 * singleton. Awake first copies scene references from an XDataPackageAwardPanel component.
 * Initialize then hides the pages and wires the close button, the tab buttons and the availability
 * listeners, and OnDestroy removes those listeners. Every page change, whether from Show, Hide or
 * a tab click, goes through ChangeToPage, which exits the current page, enters the new one and
 * records it in mCurShowPage.
 */
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.Others;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.Project.UIScript
{
    public class PackageAwardPanel : NGUIBasePanel
    {
        /// <summary>
        /// Values double as tab identifiers: a tab button named "3" selects DailyAward, and the
        /// value minus one indexes tagHighLights. None (0) means no page is shown and is the
        /// starting state.
        /// </summary>
        public enum PageType
        {
            None,

            AccumulateAward,
            ChargeAward,
            DailyAward,
            Activity,
            ActivationCode,
        }

        /// <summary>
        /// 最大标签数
        /// </summary>
        private const int PageCount = 5;

        /// <summary>
        /// 累积奖励页面
        /// </summary>
        public GameObject objAccumulateAwardPage;

        /// <summary>
        /// 每日奖励页面
        /// </summary>
        public GameObject objDailyAwardPage;

        /// <summary>
        /// 活动奖励页面
        /// </summary>
        public GameObject objActivityPage;

        /// <summary>
        /// 激活码奖励页面
        /// </summary>
        public GameObject objActivationCodePage;

        /// <summary>
        /// Page object for ChargeAward, shown by OnEnterState and hidden by OnExitState like the
        /// other pages.
        /// </summary>
        public GameObject objChargeAwardPage;

        /// <summary>
        /// Tab highlight components indexed by page value minus one, so AccumulateAward is at 0 and
        /// ActivationCode at 4; Awake fills it from the data component and SetHighLight selects
        /// entries from it.
        /// </summary>
        public UIItemHighLight[] tagHighLights = new UIItemHighLight[5];

        /// <summary>
        /// Played when entering any page except AccumulateAward and stopped when leaving one; both
        /// uses skip it when it is not assigned.
        /// </summary>
        public Animation switchPageAnim;
        public UIPanel animPanel;

        /// <summary>
        /// Shown while AccumulateAwardCanGet reports true; the other two red dots follow
        /// DailyAwardCanGet and ChargeAwardCanGet the same way.
        /// </summary>
        public GameObject objSevenAward_RedPoint;
        public GameObject objChargeAward_RedPoint;
        public GameObject objDailyAward_RedPoint;

        /// <summary>
        /// Starts as None, so the first ChangeToPage with a real page runs its enter step.
        /// </summary>
        private PageType mCurShowPage;

        /// <summary>
        /// After a Hide, mCurShowPage is None here, so AccumulateAward is entered again instead of
        /// being skipped as the current page. The state request comes after the page switch, and
        /// its results reach the red dots through the listeners added in InitEvent.
        /// </summary>
        public override void Show()
        {
            base.Show();
            ChangeToPage(PageType.AccumulateAward);
            TSingleton<PackageAwardSystem>.GetInstance().RequestPackageState();

        }

        /// <summary>
        /// Moving to None deactivates whichever page was open, so the next Show starts from no
        /// page.
        /// </summary>
        public override bool Hide()
        {
            ChangeToPage(PageType.None);
            return base.Hide();
        }

        protected override void Initialize()
        {
            base.Initialize();

            if (objAccumulateAwardPage)
            {
                objAccumulateAwardPage.SetActive(false);
            }

            if (objDailyAwardPage)
            {
                objDailyAwardPage.SetActive(false);
            }

            if (objActivityPage)
            {
                objActivityPage.SetActive(false);
            }

            if (objActivationCodePage)
            {
                objActivationCodePage.SetActive(false);
            }

            InitButtonEvent();
            InitEvent();
        }

        private void InitButtonEvent()
        {
            // Closing switches the game state to SystemMenu through the state manager rather than
            // hiding the panel directly.
            UIEventListener.Get(_cachedTransform.Find("ReturnButton/ReturnButton").gameObject).onClick = OnClickClose;

            Transform tabButtonList = _cachedTransform.Find("Menu/Menu");
            int buttonCount = tabButtonList.childCount;
            // Every child of Menu/Menu becomes a tab; OnClickPage tells them apart only by their
            // GameObject names.
            for (int i = 0; i < buttonCount; i++)
            {
                UIEventListener.Get(tabButtonList.GetChild(i).gameObject).onClick = OnClickPage;
            }
        }

        private void InitEvent()
        {
            // These three registrations must stay paired with the removals in RemoveEvent, which
            // OnDestroy calls before the base teardown.
            TSingleton<PackageAwardSystem>.GetInstance().AccumulateAwardCanGet.AddListener(OnChangeSevenAwardCanGetState);
            TSingleton<PackageAwardSystem>.GetInstance().DailyAwardCanGet.AddListener(OnChangeDailyAwardCanGetState);
            TSingleton<PackageAwardSystem>.GetInstance().ChargeAwardCanGet.AddListener(OnChangeChargeAwardCanGetState);
        }

        private void RemoveEvent()
        {
            TSingleton<PackageAwardSystem>.GetInstance().AccumulateAwardCanGet.RemoveListener(OnChangeSevenAwardCanGetState);
            TSingleton<PackageAwardSystem>.GetInstance().DailyAwardCanGet.RemoveListener(OnChangeDailyAwardCanGetState);
            TSingleton<PackageAwardSystem>.GetInstance().ChargeAwardCanGet.RemoveListener(OnChangeChargeAwardCanGetState);
        }

        protected override void OnDestroy()
        {
            RemoveEvent();

            base.OnDestroy();
        }

        private void OnClickPage(GameObject go)
        {
            int pageIndex = 0;
            // Tab names must be plain integers, and a name that does not parse is ignored. A
            // number outside PageType is still cast: "7" exits the current page, enters nothing
            // through the default case, becomes mCurShowPage and highlights no tab, since index 6
            // is past the array.
            if (!int.TryParse(go.name, out pageIndex))
            {
                return;
            }
            PageType newPage = (PageType)pageIndex;

            ChangeToPage(newPage);
        }

        private void OnClickClose(GameObject go)
        {
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.SystemMenu);
        }

        private void ChangeToPage(PageType pageType)
        {
            // Re-selecting the open tab does nothing, which also keeps the switch animation from
            // restarting.
            if (pageType == mCurShowPage)
            {
                return;
            }

            // Exit must run before mCurShowPage is overwritten, because it reads the old value to
            // know which page to hide.
            OnExitState(mCurShowPage);

            OnEnterState(pageType);

            mCurShowPage = pageType;

            SetHighLight(pageType);
        }

        private void SetHighLight(PackageAwardPanel.PageType pageType)
        {
            // AccumulateAward is 1, so subtracting one gives slot 0; None yields -1 and is
            // rejected by the range check.
            int tagIndex = (int)pageType - 1;
            if (tagIndex >= 0 && tagHighLights.Length > tagIndex && tagHighLights[tagIndex] != null)
            {
                tagHighLights[tagIndex].IsSelected = true;
            }
        }

        private void OnEnterState(PageType pageType)
        {
            switch (pageType)
            {
                case PageType.None:
                    break;

                case PageType.AccumulateAward:
                    // The first page appears at once, without the alpha drop or the switch
                    // animation.
                    objAccumulateAwardPage.SetActive(true);
                    break;
                case PageType.DailyAward:
                    objDailyAwardPage.SetActive(true);
                    if (animPanel)
                    {
                        // Panel alpha drops to 0.01 before the animation plays; the Activity,
                        // ActivationCode and ChargeAward cases repeat these same steps.
                        animPanel.alpha = 0.01f;
                    }
                    if (switchPageAnim)
                    {
                        switchPageAnim.Play();
                    }
                    break;
                case PageType.Activity:
                    objActivityPage.SetActive(true);
                    if (animPanel)
                    {
                        animPanel.alpha = 0.01f;
                    }
                    if (switchPageAnim)
                    {
                        switchPageAnim.Play();
                    }
                    break;
                case PageType.ActivationCode:
                    objActivationCodePage.SetActive(true);
                    if (animPanel)
                    {
                        animPanel.alpha = 0.01f;
                    }
                    if (switchPageAnim)
                    {
                        switchPageAnim.Play();
                    }
                    break;
                case PageType.ChargeAward:
                    objChargeAwardPage.SetActive(true);
                    if (animPanel)
                    {
                        animPanel.alpha = 0.01f;
                    }
                    if (switchPageAnim)
                    {
                        switchPageAnim.Play();
                    }
                    break;
                default:
                    break;
            }
        }

        private void OnExitState(PageType pageType)
        {
            switch (pageType)
            {
                case PageType.None:
                    break;

                case PageType.AccumulateAward:
                    objAccumulateAwardPage.SetActive(false);
                    break;
                case PageType.DailyAward:
                    objDailyAwardPage.SetActive(false);
                    if (switchPageAnim)
                    {
                        // Stops the animation that OnEnterState started for this page; the other
                        // animated pages do the same on exit.
                        switchPageAnim.Stop();
                    }
                    break;
                case PageType.Activity:
                    objActivityPage.SetActive(false);
                    if (switchPageAnim)
                    {
                        switchPageAnim.Stop();
                    }
                    break;
                case PageType.ActivationCode:
                    objActivationCodePage.SetActive(false);
                    if (switchPageAnim)
                    {
                        switchPageAnim.Stop();
                    }
                    break;
                case PageType.ChargeAward:
                    objChargeAwardPage.SetActive(false);
                    if (switchPageAnim)
                    {
                        switchPageAnim.Stop();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only the new state is used; the previous value passed by the event is ignored.
        /// </summary>
        private void OnChangeSevenAwardCanGetState(bool cur, bool last)
        {
            if (objSevenAward_RedPoint)
            {
                objSevenAward_RedPoint.SetActive(cur);
            }
        }

        private void OnChangeDailyAwardCanGetState(bool cur, bool last)
        {
            if (objDailyAward_RedPoint)
            {
                objDailyAward_RedPoint.SetActive(cur);
            }
        }

        private void OnChangeChargeAwardCanGetState(bool cur, bool last)
        {
            if (objChargeAward_RedPoint)
            {
                objChargeAward_RedPoint.SetActive(cur);
            }
        }

        protected override void Awake()
        {
            // References come from the XDataPackageAwardPanel on the same object, and without one
            // the fields keep their inspector values. All of this runs before base.Awake.
            XDataPackageAwardPanel objData = GetComponent<XDataPackageAwardPanel>();
            if (objData != null)
            {
                this.enabled = objData.enabled;

                objAccumulateAwardPage = objData.objAccumulateAwardPage;
                objDailyAwardPage = objData.objDailyAwardPage;
                objActivityPage = objData.objActivityPage;
                objActivationCodePage = objData.objActivationCodePage;
                objChargeAwardPage = objData.objChargeAwardPage;
                switchPageAnim = objData.switchPageAnim;
                animPanel = objData.animPanel;

                objSevenAward_RedPoint = objData.objSevenAward_RedPoint;
                objDailyAward_RedPoint = objData.objDailyAward_RedPoint;
                objChargeAward_RedPoint = objData.objChargeAward_RedPoint;

                if (objData.tagHighLights != null && objData.tagHighLights.Length > 0)
                {
                    int countHighLight = objData.tagHighLights.Length;
                    for (int i = 0; i < countHighLight; i++)
                    {
                        // Each tab gets a UIItemHighLight, added when missing, so SetHighLight has
                        // a component to select; source entry i is written to slot i of the
                        // five-slot array.
                        UIItemHighLight tag_highLight = objData.tagHighLights[i].gameObject.GetComponent<UIItemHighLight>();
                        if (tag_highLight == null)
                        {
                            tag_highLight = objData.tagHighLights[i].gameObject.AddComponent<UIItemHighLight>();
                        }

                        this.tagHighLights[i] = tag_highLight;

                        // Only the tab named "5", which OnClickPage maps to ActivationCode, goes
                        // on to the global-parameter check.
                        if (objData.tagHighLights[i].gameObject.name != "5")
                        {
                            continue;
                        }

                        int actionCodeOpenNum = 0;
                        // The activation-code tab is shown only when this global parameter equals
                        // 1; any other value hides it.
                        TSingleton<LevelInfoManager>.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_ACTIVATIONCODE, out actionCodeOpenNum);

                        //使用全局参数控制激活码是否开启
                        objData.tagHighLights[i].gameObject.SetActive(actionCodeOpenNum == 1);
                    }
                }
            }

            base.Awake();
        }
    }
}
