/*
 * Shows the team surrender vote popup. A vote notification opens it through Show or, if it is
 * already open, updates it. Show picks the 2v2 or 3v3 light row, lights the slot for the incoming
 * vote, and shows proposer or waiting text. The panel closes once every teammate has voted or as
 * soon as anyone refuses. Closing waits, plays the hide animation, resets the lights, choice
 * buttons and proposer flag, and only then hides the base panel.
 */
using System.Collections;

using UnityEngine;

using xGameUtility;

using selneRo.GameLogic.Others;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

using selneRo.Project.Helper;

using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;


namespace selneRo.Project.UIScript
{
    public class CapitulatePanel : global::NGUIBasePanel
    {
        public enum CapitulateState
        {
            Launch = 0, /// 发起
            Vote,       /// 投票
            Waite,      /// 等待
        }

        /// <summary>
        /// Clip played with the flag true on show and with the flag false on hide.
        /// </summary>
        private string mAnimName = "BattleTeachAnimation";
        private GameObject mTwoVote;
        private GameObject mThreeVote;
        /// <summary>
        /// Number of votes that close the round; set by SetVoteType.
        /// </summary>
        private int mTeamerCount;                   // 队员个数
        private UILabel mContent;
        private CapitulateVoteType mVoteType;

        private GameObject mChoiceBtns;             // 选择按钮
        
        private Animation mAnimation;


        protected override void Awake()
        {
            XDataCapitulatePanel data = GetComponent<XDataCapitulatePanel>();
            if (data != null)
            {
                enabled = data.enabled;
                mTwoVote   = data.twoVote;
                mThreeVote = data.threeVote;
            }

            base.Awake();

            Init();
        }

        protected override void OnDestroy()
        {
            RemoveListener();

            TSingleton<CapitulateSystem>.GetInstance().Dispose();
            base.OnDestroy();
        }

        public void Show(CapitulateVoteParam param)
        {
            // SetVoteType must run before UpdateShowPanel, which lights a slot on mVoteType and
            // compares its index with mTeamerCount.
            base.Show();

            if (mAnimation != null) 
            {
                // A running clip is stopped so the show animation restarts from its beginning.
                if (mAnimation.isPlaying) {
                    mAnimation.Stop();
                }
                UIAnimationHelper.Instance.PlayAnimation(mAnimation, mAnimName, true, 1f);
            }

            SetVoteType();

            UpdateShowPanel(param);

            ShowContents(TSingleton<CapitulateSystem>.GetInstance().isProposer);
        }

        public override bool Hide()
        {
            // Hiding is deferred: the coroutine waits 1 s before playing the hide clip. True is
            // returned at once while the panel is still visible, and nothing happens if the object
            // is inactive.
            if (gameObject.activeSelf)
            {
                StartCoroutine("PlayHideAnimation", 1.0f);
            }

            return true;
        }
        
        #region 初始化

        private void Init()
        {
            InitComponent();
            InitListener();
        }

        private void InitComponent()
        {
            Transform trans = transform;

            mAnimation = trans.Find("Animation").animation;

            Transform tran = trans.Find("Animation/Choice");
            if (tran != null)
            {
                mChoiceBtns = tran.gameObject;

                Transform agreeTran = tran.Find("Yes_Button");
                if (agreeTran != null) {
                    // Each button only sends the local vote to the surrender system; the panel
                    // changes when the vote notification comes back.
                    UIEventListener.Get(agreeTran.gameObject).onClick = OnClickAgree;
                }

                agreeTran = tran.Find("No_Button");
                if (agreeTran != null) {
                    UIEventListener.Get(agreeTran.gameObject).onClick = OnClickRefuse;
                }
            }

            tran = trans.Find("Animation/Label");
            if (tran != null) {
                mContent = tran.GetComponent<UILabel>();
            }
        }

        private void InitListener()
        {
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.EVENT_CAPITULATE_VOTE, OnNotifyCapitulateVote);
        }

        private void RemoveListener()
        {
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.EVENT_CAPITULATE_VOTE, OnNotifyCapitulateVote);
        }
        #endregion

        #region 投票结果表现处理
        
        private void SetVoteType()
        {
            // 2v2 and 3v3 each have their own light row, and the vote component is added if it is
            // missing. Any other mode sets mTeamerCount to 1 and leaves mVoteType as it was, so
            // the first counted vote closes the panel.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.COMBAT_RESULT_2v2)
            {
                mTwoVote.SetActive(true);
                mThreeVote.SetActive(false);

                mVoteType = mTwoVote.GetComponent<CapitulateVoteType>();
                if (mVoteType == null) {
                    mVoteType = mTwoVote.AddComponent<CapitulateVoteType>();
                }
                mTeamerCount = 2;
            }
            else if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.COMBAT_RESULT_3v3)
            {
                mTwoVote.SetActive(false);
                mThreeVote.SetActive(true);

                mVoteType = mThreeVote.GetComponent<CapitulateVoteType>();

                if (mVoteType == null) {
                    mVoteType = mThreeVote.AddComponent<CapitulateVoteType>();
                }
                mTeamerCount = 3;
            }
            else
            {
                mTeamerCount = 1;
            }
        }

        
        /// <summary>
        /// Runs at the end of the hide coroutine so that a later Show starts with dark lights and
        /// visible choice buttons.
        /// </summary>
        private void ResetVoteTypeSate() {
            if (mVoteType != null) {
                mVoteType.Reset();
            }

            if (mChoiceBtns != null) {
                mChoiceBtns.SetActive(true);
            }
        }
        
        /// <summary>
        /// 刷新界面显示
        /// </summary>
        private void UpdateShowPanel(CapitulateVoteParam param)
        {
            int instanceID = param.charInstanceID;
            // An ID of 0 or below carries no vote, so nothing is lit.
            if (instanceID > 0)
            {
                // Once the local hero's own vote arrives, its choice buttons are hidden for the
                // rest of the round; ResetVoteTypeSate shows them again.
                if (instanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() && mChoiceBtns != null)
                {
                    mChoiceBtns.SetActive(false);
                }          

                if (mVoteType != null)
                {
                    CapitulateVoteResultDefine result = CapitulateVoteResultDefine.Capitulate_Vote_Agree;
                    if (!param.isAgree) {
                        result = CapitulateVoteResultDefine.Capitulate_Vote_Disagree;
                    }

                    mVoteType.ShowVoteResult(result);
                    
                    // voteIndex counts from 0, so in 3v3 the third vote (index 2, which is at
                    // least 2) closes the panel. A refusal closes it at once, whatever the count.
                    if(mVoteType.voteIndex >= (mTeamerCount - 1)  ||  !param.isAgree)
                    {
                        Hide();
                    }
                }
            }

        }

        private void ShowContents(bool bProposer)
        {
            if (mContent != null)
            {
                // The proposer sees the starter text and everyone else sees the waiting text.
                mContent.text = bProposer ? 
                    UIStringHelper.GetUIStringInfo(UI_STRING.COMBAT_CAPITULATE_STARTER_CONTENT) : 
                    UIStringHelper.GetUIStringInfo(UI_STRING.COMBAT_CAPITULATE_WAITING_CONTENT);
            }       
        }
        #endregion

        #region 事件处理

        private void OnClickAgree(GameObject go)
        {
            TSingleton<CapitulateSystem>.GetInstance().ReqSendCapitulateVote(CapitulateVoteResultDefine.Capitulate_Vote_Agree);
        }

        private void OnClickRefuse(GameObject go)
        {
            TSingleton<CapitulateSystem>.GetInstance().ReqSendCapitulateVote(CapitulateVoteResultDefine.Capitulate_Vote_Disagree);
        }
        
        /// <summary>
        /// 认输投票
        /// </summary>
        private void OnNotifyCapitulateVote(object param)
        {
            // The payload must be a CapitulateVoteParam. A vote that arrives while the panel is
            // hidden opens it through Show; later votes only light more slots.
            CapitulateVoteParam _param = (CapitulateVoteParam)param;
            if (IsShow)
            {
                UpdateShowPanel(_param);
            }
            else
            {
                Show(_param);
            }
        }
        #endregion

        private IEnumerator PlayHideAnimation(float time)
        {
            yield return new WaitForSeconds(time);

            if (mAnimation != null)
            {
                UIAnimationHelper.Instance.PlayAnimation(mAnimation, mAnimName, false, 1f);
                // Waiting for the clip length delays the reset and base.Hide until the hide
                // animation ends; without an Animation they follow the 1 s delay directly.
                float length = mAnimation.animation[mAnimName].length;
                yield return new WaitForSeconds(length);
            }
            
            ResetVoteTypeSate();

            // Clears the proposer flag so that the next round's ShowContents reads it afresh.
            TSingleton<CapitulateSystem>.GetInstance().ResetProposer();

            base.Hide();
        }
    }
}
