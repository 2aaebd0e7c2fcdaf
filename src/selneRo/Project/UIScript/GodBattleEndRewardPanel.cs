/********************************************************************
	created:	2013/12/26
	file base:	GodBattleEndRewardPanel
	file ext:	cs
	
	purpose:	河神挑战战斗结束界面
*********************************************************************/
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using selneRo.Project.UIScript;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameEngine.Audio;
using xGameEngine.Charactor;
using selneRo.GameLogic.Others.PowerSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;

namespace selneRo.Project.UIScript
{
	/// <summary>
	/// Battle-end result screen showing honor, stone and power rewards along with attack, defend
	/// and time stats. Show reads this fight's results from the level's combat reporter data and
	/// displays them. It also warns when the gained power would reach the player's cap. The
	/// continue button requests the battle award, and when the award event arrives the hero is
	/// hidden, the info animation plays and the BattleEndPanel on the same object is shown.
	/// </summary>
	public class GodBattleEndRewardPanel : MonoBehaviour
	{
        //////////////////////////////////////////////////////////////////////////
        #region 变量
        #region 组件
        private UILabel mGodHonorLabel;
        private UILabel mGodStoneLabel;
        private UILabel mGodPowerLabel;
        private UILabel mAttackLabel;
        private UILabel mDefendLabel;
        private UILabel mTimeLabel;

        private GameObject mGodStoneObj;
        private GameObject mGodPowerObj;
        private GameObject mWinObj;
        private GameObject mLoseObj;
        private GameObject mActorObj;
        private LoadingGrayPanel mLoadingPanel;
        private BattleEndPanel mBattleEndPanel;
        private UILabel mReportLabel;
        private UIGrid mGrid;
        private UILabel mWarnLabel;
        private Animation mAnimation;
        private Animation mReportAnimation;
		#endregion

        #region 数值
        private int mWinAudioID;
        private int mLoseAudioID;

        private int mGodHonorValue;
        private int mGodStone;
        private int mGodPower;
        private int mAttack;
        private int mDefend;
        private int mTime;

        /// <summary>
        /// Only a default: Initialize always overwrites it with the player's charGodPowerMax.
        /// </summary>
        private int mMaxGodPowerLimit = 9000;
		#endregion

        #region 逻辑状态
        private Combat_Result mResult;
        /// <summary>
        /// Toggled by the report button. It starts true, so the first click flips it to false.
        /// </summary>
        private bool mIsAddFriend = true;
		#endregion

        #region Animation
        private string mShowRewardAnim = "GodResultAnimation";
        private string mShowInfoAnim = "GodResultAnimation2";
		private string mReportAnimName = "ReportAnimation";
        #endregion
        #endregion

        #region 函数
        private void Awake()
		{
            // Labels and audio ids come from the XData component. Initialize runs even without it,
            // so the child lookups and the event listener are always set up.
            XDataGodBattleEndRewardPanel xdata = GetComponent<XDataGodBattleEndRewardPanel>();
			if(xdata!=null)
			{
				this.enabled = xdata.enabled;
				
				mGodHonorLabel = xdata.godHonor;
				mGodStoneLabel = xdata.godStone;
				mGodPowerLabel = xdata.godPower;
				mAttackLabel = xdata.attack;
				mDefendLabel = xdata.defend;
				mTimeLabel = xdata.time;

				mWinAudioID = xdata.winAudioID;
				mLoseAudioID = xdata.loseAudioID;
			}
			
			Initialize();
		}
        #region 设置显示字段
        public void Show()
        {
            // Both joystick instances are disabled so the hero can't be moved while the result
            // screen is up.
            EasyJoystickNGUI.Instance("0").enabled = false;
            EasyJoystickNGUI.Instance("1").enabled = false;

            // InitReport must run first, because ShowReportInfo, Reposition and WarnGodPower all
            // read the fields it fills.
            InitReport();

            ShowReportInfo(mResult, mGodHonorValue, mGodStone, mGodPower, mAttack, mDefend, mTime);

            // Runs after ShowReportInfo has toggled the stone and power entries that sit inside
            // the grid.
            Reposition();

            WarnGodPower();

			CombatDataRemoteManager datamgr = TSingleton<CombatDataRemoteManager>.GetInstance();
			// The guide flag is written only in this map mode.
			if (datamgr.MapMode == CombatMapMode.COMBAT_MAPMODE_GODTRIAL)
			{
				SetGodGuideOpen();
			}
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

		private void OnDestroy()
		{
			// Pairs with InitListener from Awake, so the award event no longer calls into a
			// destroyed panel.
			RemoveListener();
		}
		#endregion
		
		#region 初始化
		private void Initialize()
		{
			InitComponent();
			
			InitListener();
			
			// Replaces the 9000 default with the player's own cap, read once during Awake.
			mMaxGodPowerLimit = TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charGodPowerMax;
		}
		
		private void InitComponent()
		{
	
			#region 获得组件
			Transform trans = this.transform;
			// The root animation plays the info clip once the award arrives. The Center animation
			// stored in mReportAnimation is separate and drives the report toggle.
			mAnimation = trans.animation;
            
			//继续
			Transform tNext = trans.Find("Bottom/Button_Next");
			if (tNext != null)
			{
				UIEventListener.Get(tNext.gameObject).onClick = this.OnClickGoOn;
			}
			
			//胜利标识
			Transform tVic = trans.Find("Center/Victory");
			if (tVic != null)
			{
				mWinObj = tVic.gameObject;
			}
			
			//失败标识
			Transform tFail = trans.Find("Center/Failure");
			if (tFail != null)
			{
				mLoseObj = tFail.gameObject;
			}
			
			//举报
			Transform tReport = trans.Find("Bottom/Report");
			if (tReport)
			{
				mReportLabel = tReport.Find("Label").GetComponent<UILabel>();
				UIEventListener.Get (tReport.gameObject).onClick = this.OnClickReport;
			}
            Transform tCenter = trans.Find("Center");
            if (tCenter)
            {
                mReportAnimation = tCenter.animation;
            }

            Transform tGrid = trans.Find("Center/Reward/Grid");
            if (tGrid)
            {
                mGrid = tGrid.GetComponent<UIGrid>();
            }
			
			Transform tCoin = trans.Find("Center/Reward/Grid/Coin");
			if (tCoin)
			{
				mGodStoneObj = tCoin.gameObject;
			}
			
			Transform tPower = trans.Find("Center/Reward/Grid/Power");
			if (tPower)
			{
				mGodPowerObj = tPower.gameObject;
			}

			Transform tWarn = trans.Find("Center/Warn");
			if (tWarn != null)
			{
                mWarnLabel = tWarn.GetComponent<UILabel>();
			}
			#endregion

			// BattleEndPanel is looked up on the same GameObject; it is shown after the award
			// result arrives.
			if (mBattleEndPanel == null)
			{
				mBattleEndPanel = this.GetComponent<BattleEndPanel>();
			}
		}
		
		private void InitListener()
		{
			// Award results come back through UILogicManager events rather than as a return value
			// of RequestGetBattleAward.
			TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_WealthSystem_GetAward_Battle, this.OnNotifyGetAwardResult);
		}
		
		private void RemoveListener()
		{
			TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_WealthSystem_GetAward_Battle, this.OnNotifyGetAwardResult);
		}
		#endregion

		#region 设置回顾信息
		private void InitReport()
		{
			CombatReporterData reportData = TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData;
			if (reportData != null)
			{
				// Every stat comes from the reporter data. When that data is null, the fields keep
				// their previous values (0 on first use).
				int levelResult = reportData.GetValue((int)CombatReporterDataKey.REPORTER_DATA_COMBAT_LEVEL_RESULT);
				// The stored int is cast straight to Combat_Result.
				mResult = (Combat_Result)levelResult;
				mGodHonorValue = reportData.GetValue((int)CombatReporterDataKey.REPORTER_DATA_COMBAT_GOD_HONOR_VALUE);
				mGodStone = reportData.GetValue((int)CombatReporterDataKey.REPORTER_DATA_COMBAT_GOD_STONE);
				mGodPower = reportData.GetValue((int)CombatReporterDataKey.REPORTER_DATA_COMBAT_GOD_POWER);
				mAttack = reportData.GetValue((int)CombatReporterDataKey.REPORTER_DATA_ATTACK);
				mDefend = reportData.GetValue((int)CombatReporterDataKey.REPORTER_DATA_DEFEND);
                mTime = reportData.GetValue((int)CombatReporterDataKey.REPORTER_DATA_TIME);
			}
		}
		
		//设置奖励回顾信息
		private void ShowReportInfo(Combat_Result result, int godValue, int godStone, int godPower, int attack, int defend, int time)
		{
			// Any result other than win or lost leaves both markers as they are and plays no
			// sound.
			if (result == Combat_Result.COMBAT_WIN)
			{
				mWinObj.SetActive(true);
				mLoseObj.SetActive(false);
				
				TSingleton<AudioController>.GetInstance().PlayAudio(mWinAudioID);
			}
			else if (result == Combat_Result.COMBAT_LOST)
			{
				mWinObj.SetActive(false);
				mLoseObj.SetActive(true);
				
				TSingleton<AudioController>.GetInstance().PlayAudio(mLoseAudioID);
			}
			
			if (mGodHonorLabel)
			{
				// Negative honor already carries its sign, so only zero or positive values get a
				// +; for example, 15 shows +15 and -15 shows -15.
				if (godValue >= 0)
				{
					mGodHonorLabel.text = string.Format("+{0}", godValue);
				}
				else
				{
					mGodHonorLabel.text = string.Format("{0}", godValue);
				}
			}

			// Tests the field while printing the godStone parameter. Show passes the field, so
			// both hold the same value. A zero reward hides the entry.
			if (mGodStone != 0)
			{
				if (mGodStoneObj)
				{
					mGodStoneObj.SetActive(true);
				}
				if (mGodStoneLabel)
				{
					mGodStoneLabel.text = string.Format("+{0}", godStone);
				}
			}
			else
			{
				if (mGodStoneObj)
				{
					mGodStoneObj.SetActive(false);
				}
			}

			if (mGodPower != 0)
			{
				if (mGodPowerObj)
				{
					mGodPowerObj.SetActive(true);
				}
				if (mGodPowerLabel)
				{
					mGodPowerLabel.text = string.Format("+{0}", mGodPower);
				}
			}
			else
			{
				if (mGodPowerObj)
				{
					mGodPowerObj.SetActive(false);
				}
			}
			
			if (mAttackLabel)
			{
				mAttackLabel.text = attack.ToString();
			}

            if (mDefendLabel != null)
            {
                mDefendLabel.text = defend.ToString();
            }

            if (mTimeLabel != null)
            {
                // time is multiplied by 1000 before TimerFun.getStopwatchString formats it.
                mTimeLabel.text = TimerFun.getStopwatchString(time * 1000);
            }
		}
		#endregion

        /// <summary>
        /// 警报，仙气过高将丢失
        /// </summary>
        private void WarnGodPower()
        {
            // Example: gaining 500 while holding 8600 against a 9000 cap gives 9100, so UI string
            // 3106 is shown. Otherwise the label is cleared.
            if ((mGodPower + TSingleton<UserData>.GetInstance().charGodPower) >= mMaxGodPowerLimit)
            {
                if (mWarnLabel)
                {
                    mWarnLabel.text = UIStringHelper.GetUIStringInfo(3106);
                }
            }
            else
            {
                if (mWarnLabel)
                {
                    mWarnLabel.text = string.Empty;
                }
            }
        }

		private void Reposition()
		{
			if (mGrid)
			{
				mGrid.Reposition();
			}
		}

        #region UI事件
		private void SetCharactorState(bool bActive)
		{
			// The hero GameObject is looked up by master id on the first call and cached. If the
			// hero can't be found, nothing is toggled and the lookup repeats on the next call.
			if (mActorObj == null)
			{
                DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID());
				if(actor != null)
				{
					mActorObj = actor.gameObject;
				}
			}
			
			if (mActorObj!=null)
			{
				mActorObj.SetActive(bActive);
			}
		}
		
		private void OnClickGoOn(GameObject go)
		{
            if (mLoadingPanel == null)
            {
                mLoadingPanel = PlayerUIManager.UIManager.Instance.GetPanel<LoadingGrayPanel>(selneRo.Project.UIScript.UIDefine.LoadingGrayPanel);
            }
            if (mLoadingPanel != null)
            {
                mLoadingPanel.Show();
                // The overlay is hidden after 10 seconds even if no award event arrives;
                // OnNotifyGetAwardResult hides it sooner when a reply comes.
                StartCoroutine(DelayHideLoading(10f));
            }

            // The screen advances only when UILogicEvent_WealthSystem_GetAward_Battle fires back
            // into OnNotifyGetAwardResult.
            TSingleton<selneRo.GameLogic.Others.PowerSystem.PowerSystem>.GetInstance().RequestGetBattleAward();
        }
		
		private void OnClickReport(GameObject go)
		{
			mIsAddFriend = !mIsAddFriend;
			
			if (mReportLabel != null)
			{
				// The label shows UI string 1057 while the flag is false and 1051 while it is
				// true.
				mReportLabel.text = (!mIsAddFriend) ? UIStringHelper.GetUIStringInfo(1057) : UIStringHelper.GetUIStringInfo(1051);
			}

			if (mReportAnimation != null)
			{
				// Stops a running clip first, then plays it with the flag, which alternates on
				// each click.
				if (mReportAnimation.isPlaying)
				{
					mReportAnimation.Stop();
				}

				UIAnimationHelper.Instance.PlayAnimation(mReportAnimation, mReportAnimName, !mIsAddFriend);
			}
		}

		private IEnumerator DelayHideLoading(float t)
		{
            yield return new WaitForSeconds(t);
			if (mLoadingPanel != null)
			{
				mLoadingPanel.Hide();
			}
		}
		#endregion

		#region 领取奖励
		private void OnNotifyGetAwardResult(object param)
		{
			// The event parameter must be a boxed int, or this cast throws InvalidCastException.
			int awardResult = (int)param;
			
			if (mLoadingPanel != null)
			{
				mLoadingPanel.Hide();
			}
			
			// Shows the final screen whatever value awardResult holds.
			ShowBattleEndInfo();
		}
		#endregion

		#region 显示结算信息
		private void ShowBattleEndInfo()
		{
			// Hides the hero model before the info animation and BattleEndPanel appear.
			SetCharactorState(false);
			
			//animation
			if (mAnimation != null)
			{
				UIAnimationHelper.Instance.PlayAnimation(mAnimation, mShowInfoAnim, true);
			}
			
			if (mBattleEndPanel != null)
			{
				mBattleEndPanel.Show();
			}
		}


        /// <summary>
        /// 新手引导提示河神挑战已经打开
        /// </summary>
        void SetGodGuideOpen()
        {
            // Stores the flag in PlayerPrefs under the key IsGodGuide, so it persists between
            // sessions.
            PlayerPrefs.SetInt("IsGodGuide", 1);
        }
		#endregion

        #endregion
	}
}
