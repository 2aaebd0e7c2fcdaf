/*
 * Drives the battle end screen. On Show it switches off both virtual joysticks and destroys the
 * loading screen object. It then runs one-time setup of labels and buttons, fills in kill counts
 * and the battle time, hides the sibling panels and sets whether the report button is visible. For
 * PVP, results come from the current CombatReporterData; for any other model, kill counts come
 * from the LevelInfoManager team statistics. The return button tears down the sibling panels, the
 * camera root and the combat server link, then changes the game state to loading. A ReportPanel
 * attached through InitReportEvent calls back with a character id, and OnDestroy removes that
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using UnityEngine;
using xGameUtility;
using PlayerUIManager;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.CharactorInfoSystem;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;
using TeamStatics = selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.TeamStatics;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Helper;
using selneRo.Project.Assets.Scripts.UIDataManager;

namespace selneRo.Project.UIScript
{
    public class BattleEndPanel : NGUIBasePanel 
    {
        // -- UI 数据绑定字段 .. --

        private BattleEndItem_UI[] BattleEndItems;
        private UnityEngine.GameObject btnShare;
        private UILabel lbBattleTime;
        private UnityEngine.GameObject mReportBtn;
        /// <summary>
        /// Battle length in seconds, set only in PVP by _GetBattleReporter; _SetBattleTime reads it
        /// for every model other than CM_PVE.
        /// </summary>
        private int mTime;

        private bool b_init = false;

        // -- 属性字段 .. --
        private int pvpOurTeamKillHeroNum; // pvp 我方击杀英雄数
        private int pvpEnemyTeamKillHeroNum; // pvp 敌方击杀英雄数
        // 举报按钮上的文字.
        private UILabel mReportLabel;

        // 我方击杀数
        private UILabel _lbOurTotalKillNum;
        // 敌方击杀数
        private UILabel _lbEnemyTotalKillNum;

        // 举报面板
        private ReportPanel mReportPanel;

        /// <summary>
        /// Per-character end data keyed by character id and filled only in PVP; _SetPVPResult looks
        /// up each row's CurrentCharID in it.
        /// </summary>
        IDictionary<int, BattleEndData> m_dicBattleEndData;

        // 当前是否是添加好友.
        private bool mIsAddFriend = true;

        Animation mAnimation;

        /// <summary>
        /// Name of the clip played on mAnimation each time the report button toggles.
        /// </summary>
        private string mReportAnim = "ReportAnimation"; 

        public BattleEndPanel()
        {
        }

        protected override void Awake()
        {
            XDataBattleEndPanel xBattleDataBattleEndPanel = this.GetComponent<XDataBattleEndPanel>();
            if (xBattleDataBattleEndPanel != null)
            {
                enabled = xBattleDataBattleEndPanel.enabled ;

                    // The array keeps the serialized length, so a null source slot stays null
                    // here, and a row that lacks BattleEndItem_UI gets one added.
                    this.BattleEndItems = new BattleEndItem_UI[xBattleDataBattleEndPanel.BattleEndItems.Length];
                    for(int i = 0; i < xBattleDataBattleEndPanel.BattleEndItems.Length; i++)
                    {
                        if (xBattleDataBattleEndPanel.BattleEndItems[i] != null)
                        {
                            this.BattleEndItems[i] = xBattleDataBattleEndPanel.BattleEndItems[i].gameObject.GetComponent<BattleEndItem_UI>();
                            if (this.BattleEndItems[i] == null)
                            {
                                this.BattleEndItems[i] = xBattleDataBattleEndPanel.BattleEndItems[i].gameObject.AddComponent<BattleEndItem_UI>();
                            }
                        }
                    }
                    this.btnShare = xBattleDataBattleEndPanel.ShareButton;
                    this.lbBattleTime = xBattleDataBattleEndPanel.BattleTime;
                    this.mReportBtn = xBattleDataBattleEndPanel.reportButton;
                
                
            }

            base.Awake();
        }

        public override void Show()
        {
            base.Show();

            // Switches off the joystick components with ids "0" and "1" while the results are
            // showing.
            EasyJoystickNGUI.Instance("0").enabled = false;
            EasyJoystickNGUI.Instance("1").enabled = false;

            if (BattleLoading.ObjInstance != null)
                UnityEngine.Object.Destroy(BattleLoading.ObjInstance);

            // Setup runs on the first Show only; every Show after that refreshes only the results
            // and visibility.
            if (!b_init)
            {
                this._Init();
            }

            // HideOther runs after the results are filled, leaving this panel as the only active
            // child of its parent.
            this._ShowBattleResult();
            this.HideOther();
        }
		
		#region Page Control

        //页面隐藏
        public override bool Hide()
        {
            return base.Hide();
        }

        #endregion

        protected override void OnDestroy()
        {
            // Unsubscribes from the panel stored by InitReportEvent, so it stops calling back into
            // a destroyed panel.
            _RemoveListener();

            base.OnDestroy();
        }

        private void _Init()
        {
            _InitComponent();
            _InitListener();

            b_init = true;
        }

        private void _InitComponent()
        {
            Transform trans = transform;

            // Legacy Animation component, which may be null; OnClickReport checks for that before
            // playing.
            mAnimation = trans.animation;
            _lbOurTotalKillNum = GetComponent<UILabel>("Center/Num/OurTotalKillNum");
            _lbEnemyTotalKillNum = GetComponent<UILabel>("Center/Num/EnemyTotalKillNum");

            UIEventListener.Get(GetObj("Bottom/Button_Return")).onClick = _OnClickReturn;

            if (this.btnShare != null)
            {
                UIEventListener.Get(this.btnShare).onClick = _OnClickShare;
            }

            // 举报按钮
            if(mReportBtn != null)
            {
                // The label starts with string 1051, which matches mIsAddFriend starting as true.
                mReportLabel = mReportBtn.transform.Find("Label").GetComponent<UILabel>();
                mReportLabel.text = UIStringHelper.GetUIStringInfo(1051);
                UIEventListener.Get(mReportBtn).onClick = OnClickReport;
            }
        }

        private void _InitListener()
        {
        }

        private void _RemoveListener()
        {
            if (mReportPanel != null)
            {
                mReportPanel.OnReportCallback -= OnReportCallback;
            }
        }

        public void InitReportEvent(ReportPanel panel)
        {
            // Keeps the panel so _RemoveListener can unsubscribe from the same instance later.
            mReportPanel = panel;
            if (mReportPanel != null)
            {
                mReportPanel.OnReportCallback += OnReportCallback;
            }
        }

        /// <summary>
        /// 点击了返回战斗大厅.
        /// </summary>
        /// <param name="go"></param>
        private void _OnClickReturn(GameObject go)
        {
            // The sibling panels are destroyed first, then the touch events are cleared and
            // camera_root is removed, all before the state change.
            DestroyOther();
            EasyTouch.ClearEvent();
            // 释放本地摄像机.
            GameObject go_camera_root = GameObject.Find("camera_root");
            GameObject.DestroyImmediate(go_camera_root);

            // Sets the view to enter after loading before switching to the loading state.
            LoadingLevelConfig.to_view = GameState.STATE_UIMainInterfaceState;
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.STATE_LOADING_LEVEL);

            RemoteManager remoteMgr = TSingleton<RemoteManager>.GetInstance();
            remoteMgr.DisposeCombatServer();

            remoteMgr.PingCombatServer();
            // The hotspot is removed only when connected and this device is the host; the as cast
            // gives null if Instance is not a SummonerManager.
            if (ZapyaAndroid.Instance.Conneted && (ZapyaAndroid.Instance as SummonerManager).bHost)
            {
                ZapyaAndroid.Instance.RemoveHotspot();
            }
            CharInfoSystem charInfoSys = TSingleton<CharInfoSystem>.GetInstance();
            charInfoSys.RequestCharBaseInfo();
        }

        private void _OnClickShare(GameObject go)
        {
            // 展示微信
            UIManager.Instance.GetPanel<WeChatPanel>("UIPrefab/MainInterface/WeChatShare/WeChatPanel").Show();
        }
        /// <summary>
        /// 点击了举报
        /// </summary>
        /// <param name="go"></param>
        private void OnClickReport(GameObject go)
        {
            // Each click flips mIsAddFriend. Starting from true, the first click shows string 1057
            // and plays the clip with true as its third argument, and a second click restores 1051
            // and passes false.
            mIsAddFriend = !mIsAddFriend;

            if(mReportLabel != null)
            {
                mReportLabel.text = mIsAddFriend ? UIStringHelper.GetUIStringInfo(1051) : UIStringHelper.GetUIStringInfo(1057);
            }

            if(mAnimation != null)
            {
                // A clip that is still running is stopped, so a quick second click starts its own
                // play.
                if (mAnimation.isPlaying)
                {
                    mAnimation.Stop();
                }
                UIAnimationHelper.Instance.PlayAnimation(mAnimation, mReportAnim, !mIsAddFriend, 1f);
            }
        }

        /// <summary>
        /// 操作的回调.
        /// </summary>
        /// <param name="charId"></param>
        private void OnReportCallback(int charId)
        {
            // Stops at the first row whose CurrentCharID matches; the rows after it keep their
            // report button.
            for (int i = 0; i < BattleEndItems.Length;i++ )
            {
                if(BattleEndItems[i].CurrentCharID == charId)
                {
                    BattleEndItems[i].CloseReportButton();
                    break;
                }
            }
        }

        private void _ShowBattleResult()
        {
            _GetBattleReporter();

            // Any model other than CM_PVP is treated as PVE and uses the team statistics.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.CM_PVP)
            {
                this._SetPVPResult();
            }
            else
            {
                this._SetPVEResult();
            }
            this._SetBattleTime();
        }

        /// <summary>
        /// PVE 模式或好友组队的 PVP 模式下，隐藏举报按钮.
        /// </summary>
        private void HideReportButton()
        {
            // The button is hidden for PVE, or for a PVP map played by a friend team; in every
            // other case it is shown.
            if((TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.CM_PVE) ||
               ((TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_PVP) &&
                (TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode == CombatTeamMode.CTM_Friend)))
            {
                if(mReportBtn != null)
                {
                    mReportBtn.SetActive(false);
                }
            }
            else if(mReportBtn != null)
            {
                mReportBtn.SetActive(true);
            }
        }

        private void _GetBattleReporter()
        {
            // Outside PVP this leaves the kill fields, m_dicBattleEndData and mTime at their
            // previous values.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.CM_PVP)
            {
                CombatReporterData data = TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData;
                pvpOurTeamKillHeroNum = data.GetValue(7);
                pvpEnemyTeamKillHeroNum = data.GetValue(8);

                // Must be set before _SetPVPResult, which indexes it for every row.
                m_dicBattleEndData = data.DicBattleEndData;
                mTime = data.GetValue(11);
            }
        }

        private void _SetPVEResult()
        {
            TeamStatics team;
            // GetTeamStatics reports failure through its bool; on false, the label keeps its
            // previous text.
            bool bRet = TSingleton<LevelInfoManager>.GetInstance().GetTeamStatics(TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID, out team);
            if (bRet && _lbOurTotalKillNum != null)
            {
                // Shows the hero entry of the team's kill counts, keyed by role type.
                _lbOurTotalKillNum.text = string.Format("{0}", team.m_KillRoles[xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_HERO].Value);
            }

            TeamStatics enemyTeam;
            bRet = TSingleton<LevelInfoManager>.GetInstance().GetTeamStatics(TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID, out enemyTeam);
            if (bRet && _lbEnemyTotalKillNum != null)
            {
                _lbEnemyTotalKillNum.text = string.Format("{0}", enemyTeam.m_KillRoles[xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_HERO].Value);
            }
        }

        private void _SetPVPResult()
        {
            if (_lbOurTotalKillNum != null)
            {
                _lbOurTotalKillNum.text = string.Format("{0}", pvpOurTeamKillHeroNum);
            }

            if (_lbEnemyTotalKillNum != null)
            {
                _lbEnemyTotalKillNum.text = string.Format("{0}", pvpEnemyTeamKillHeroNum);
            }

            // A row whose character id has no entry in the dictionary keeps its earlier content.
            for(int i = 0; i < BattleEndItems.Length;i++)
            {
                int id = BattleEndItems[i].CurrentCharID;
                if (m_dicBattleEndData.ContainsKey(id))
                {
                    BattleEndData data = m_dicBattleEndData[id];
                    BattleEndItems[i].UpdateItemInfo(data);
                }
            }
        }

        private void _SetBattleTime()
        {
            if (lbBattleTime != null)
            {
                int totalSeconds = 0;
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.CM_PVE)
                {
                    // BattleTimer is cut to whole seconds, so 125.8 becomes 125.
                    totalSeconds = (int)TSingleton<LevelInfoManager>.GetInstance().BattleTimer;
                }
                else
                {
                    totalSeconds = mTime;
                }
                // Converted to milliseconds for getStopwatchString: 125 seconds is passed as
                // 125000.
                lbBattleTime.text = TimerFun.getStopwatchString(totalSeconds * 1000);
            }

        }

        /// <summary>
        /// 隐藏别的界面
        /// </summary>
        private void HideOther()
        {
            // Every child of the same parent is deactivated except this panel, which is skipped by
            // comparing transforms.
            if (transform.parent != null)
            {
                for (int i = 0; i < transform.parent.childCount; i++)
                {
                    if (transform.parent.GetChild(i) != transform)
                    {
                        transform.parent.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }

            // 隐藏举报按钮
            HideReportButton();
        }

        /// <summary>
        /// 销毁别的界面
        /// </summary>
        private void DestroyOther()
        {
            if (transform.parent != null)
            {
                for (int i = 0; i < transform.parent.childCount; i++)
                {
                    if (transform.parent.GetChild(i) != transform)
                    {
                        // DestroyImmediate removes the sibling at once rather than at the end of
                        // the frame, before _OnClickReturn changes the state.
                        GameObject.DestroyImmediate(transform.parent.GetChild(i).gameObject);
                    }
                }
            }
        }
    }
}
