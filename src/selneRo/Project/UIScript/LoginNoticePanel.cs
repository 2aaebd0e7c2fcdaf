/*
 * Shows a login notice message alongside the player's honour title, medal level and progress bar,
 * plus Facebook login and logout buttons. Awake copies widget references from the
 * XDataLoginNoticePanel component before base.Awake runs. Initialize sets
 * ThirdPtfMgr.bShowLoginNotice and wires the buttons, and Hide clears that flag again. Show fills
 * in the honour data, sets the text, picks the pivot and scroll reset from the wrapped line count,
 * and marks the static hasShow flag. ResetFbButton reads ThirdPtfMgr.bLoginFaceBook to decide
 * which Facebook button and tip are visible.
 */
using UnityEngine;
using xGameUtility;
using selneRo.DataManager.HonorData;
using selneRo.DataManager.UIString;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// 登陆公告/展示玩家荣耀信息界面
    /// </summary>
    public class LoginNoticePanel : NGUIBasePanel
    {
        /// <summary>
        /// 适应滚动容器的行数， 
        /// </summary>
        private const int FitScrollViewLineCount = 7;

        /// <summary>
        /// Filled from XDataLoginNoticePanel in Awake. Its wrapped line count drives both the pivot
        /// and the scroll reset in Show.
        /// </summary>
        public UILabel lbMsg;

        public GameObject objButtonOK;

        public UIScrollView scrollView;

        public UISlider Slider_Rank;

        public UILabel lbHonor;

        //fb登陆
        public GameObject objButtonFB;

        /// <summary>
        /// The button shown while logged in to Facebook. InitButton overwrites it only when the
        /// "Position/ButtonFBC" child exists.
        /// </summary>
        public GameObject objButtonFBC;

        public UILabel lbLoginFB;

        public GameObject objBgTip;

        private static bool hasShow = false;

        /// <summary>
        /// A read-only view of the static flag, so the answer is shared by every instance of the
        /// panel.
        /// </summary>
        public static bool hasShowLoginNotice
        {
            get
            {
                return hasShow;
            }
        }

        /// <summary>
        /// Message text is set before counting lines, since the pivot and scroll reset depend on
        /// the wrapped length.
        /// </summary>
        public void Show(string msg)
        {
            base.Show();

            // 设置荣耀信息
            _SetPlayerHonorInfo();

            lbMsg.text = msg;

            // Counted only after the text is assigned, because wrapping depends on the new
            // message.
            int lines = UIHelper.Label_TotalLineNum(lbMsg);

            // A single line is centred; multi-line text is left aligned.
            if (lines <= 1)
            {
                lbMsg.pivot = UIWidget.Pivot.Center;
            }
            else
            {
                lbMsg.pivot = UIWidget.Pivot.Left;
            }

            // 执行regin()重整滚动位置
            if (lines > FitScrollViewLineCount)
            {                
                // For example, a 10-line message exceeds the 7-line limit and gets its scroll
                // position reset, while a 7-line one keeps its current position.
                scrollView.ResetPosition();
            }

            // Static, so it stays true for the rest of the session once the notice has been shown.
            hasShow = true;
        }

        public override bool Hide()
        {
            // Cleared before base.Hide, so the flag is already false by the time the panel closes;
            // the result of base.Hide is passed through unchanged.
            ThirdPtfMgr.Instance.bShowLoginNotice = false;
            return base.Hide();
        }

        /// <summary>
        /// The flag is set at initialization and cleared again in Hide.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            UIHelper.CheckComponent(lbMsg);
            UIHelper.CheckComponent(objButtonOK);
            UIHelper.CheckComponent(scrollView);

            //ps 用于判断强制更新时要做的处理
            ThirdPtfMgr.Instance.bShowLoginNotice = true;

            // Runs after the flag is set. It finds the Facebook buttons and tip, then syncs their
            // visibility.
            InitButton();
        }

        /// <summary>
        /// 按钮初始化
        /// </summary>
        private void InitButton()
        {
            // OK only calls Hide, so closing the panel this way also clears bShowLoginNotice.
            UIEventListener.Get(objButtonOK).onClick = OnClickOK;
            Transform mytrans = this.transform;
            Transform trans = mytrans.Find("Position/ButtonFB");
            if (trans != null)
            {
                objButtonFB = trans.gameObject;
                // Both Facebook buttons share one handler, which decides between login and logout
                // from the current state, so whichever button is visible behaves correctly.
                UIEventListener.Get(trans.gameObject).onClick = OnClickLoginFB;
            }
            trans = mytrans.Find("Position/ButtonFBC");
            
            if (trans != null)
            {
                objButtonFBC = trans.gameObject;
                UIEventListener.Get(trans.gameObject).onClick = OnClickLoginFB;
            }

            trans = mytrans.Find("bgtip");
            if (trans != null)
            {
                objBgTip = trans.gameObject;
            }

            // Called last so visibility reflects the login state once the child objects have been
            // found.
            ResetFbButton();
        }

        /// <summary>
        /// 点击fb登陆按钮
        /// </summary>
        private void OnClickLoginFB(GameObject go)
        {
            // Only starts the login or logout; button visibility is not refreshed here, and
            // ResetFbButton has to be called for that.
            if (!ThirdPtfMgr.Instance.bLoginFaceBook)
            {
                ThirdPtf.FBLogin();
            }
            else
            {
                ThirdPtf.FBLogOut();
            } 
        }

        /// <summary>
        /// 重设fb按钮
        /// </summary>
        public void ResetFbButton()
        {
            // Both buttons must be found before either is toggled. The tip is handled separately
            // and is hidden while logged in.
            if(objButtonFB != null && objButtonFBC != null)
            {
                objButtonFB.SetActive(!ThirdPtfMgr.Instance.bLoginFaceBook);
                objButtonFBC.SetActive(ThirdPtfMgr.Instance.bLoginFaceBook);
            }
            if(objBgTip)
            {
                objBgTip.SetActive(!ThirdPtfMgr.Instance.bLoginFaceBook);
            }
        }

        private void OnClickOK(GameObject go)
        {
            Hide();
        }

        /// <summary>
        /// 设置花名册进度与奖章等级的信息
        /// </summary>
        private void _SetPlayerHonorInfo()
        {
            // The level record is chosen from the honour value; with no matching level nothing is
            // updated.
            PlayerHonorData honorData = PlayerHonorDataManager.GetInstance().GetLevelDataByHonorValue(UserData.GetInstance().charHonorValue);

            if (honorData != null)
            {
                // 奖章等级
                HonorInfoManager honorMgr = transform.GetComponent<HonorInfoManager>();
                // Looked up on this same GameObject and updated with the roster rank type; when
                // the component is absent, the medal update is skipped but the title and slider
                // still update.
                if (honorMgr != null)
                {
                    honorMgr.UpdateHonorInfo(honorData, PlayerRankTypeDefine.RosterRank);
                }
                if (lbHonor != null)
                {
                    lbHonor.text = honorData.Title;
                }

                // 花名册进度条
                if (Slider_Rank != null)
                {
                    UIStringData contentString = null;

                    // 当前花名册等级
                    int currentHonor = UserData.GetInstance().charHonorValue;
                    // 当然花名册等级总计
                    int totalHonor = honorData.MaxLimitation;

                    // Guards the division; e.g. 300 of 1200 gives 0.25 and a label like "title
                    // 300/1200".
                    if (totalHonor > 0)  // 上限大于0, 防止除数为0
                    {
                        // 已经花名册在此level的进度
                        Slider_Rank.value = currentHonor * 1.0f / totalHonor;

                        // When string entry 41 is missing, the slider value is still set but its
                        // label text is left as it was.
                        if (UIStringDataManager.GetInstance().GetData(41, ref contentString))
                        {
                            Slider_Rank.gameObject.GetComponent<UILabel>().text = string.Format("{0} {1}/{2}", contentString.Content, currentHonor, totalHonor);
                        }
                    }
                }
            }
        }
		
		/// <summary>
		/// Copies only the message, OK button, scroll view, slider and honour label; the Facebook
		/// buttons and tip are found by path in InitButton instead. enabled mirrors the data
		/// component's setting.
		/// </summary>
		protected override void Awake()
        {
            XDataLoginNoticePanel xData = GetComponent<XDataLoginNoticePanel>();
            if (xData != null)
            {
                enabled = xData.enabled;
                lbMsg = xData.lbMsg;
                objButtonOK = xData.objButtonOK;
                scrollView = xData.scrollView;
                Slider_Rank = xData.Slider_Rank;
                lbHonor = xData.lbHonor;
            }

            base.Awake();
        }
    }
}
