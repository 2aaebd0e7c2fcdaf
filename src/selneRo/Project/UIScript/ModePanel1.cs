/*
 * Mode-selection panel that sends the player to 1v1, 2v2, 3v3 or custom matching, the room list,
 * operation or teaching scenes, or back to the main UI. Each click handler first rejects input
 * while the exit animation runs or within 0.3 seconds of an accepted click. It then writes the
 * chosen modes into the CombatDataRemoteManager singleton and raises a ModeMatch event or changes
 * game state. Setup is deferred to the first Show, which finds child textures, wires button
 * callbacks and subscribes to combat request results. Hiding has two phases: Hide starts the exit
 * animation, and Update calls base.Hide once it stops.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using selneRo.Project.UIScript;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using AbMgr;
using cmd_combat = selneRoCommand.BattleCmd.cmd_combat;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.GameLogic;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using selneRoCommand.BattleCmd;
using selneRo.DataManager.HonorData;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.RemoteScript;
using selneRo;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// 选择模式面板
    /// </summary>
    public class ModePanel1: NGUIBasePanel
    {
        #region 成员变量
        public const int ROOM_COMBAT = 20;
        /// <summary>
        /// Set by _Init so that components, button callbacks and the listener are set up once, on
        /// the first Show rather than in Awake.
        /// </summary>
        private bool b_init = false;

        /// <summary>
        /// Battle count read once in _InitComponent; _SetModeState compares it with each mode's
        /// unlock requirement.
        /// </summary>
        int iBattleTime;
        /// <summary>
        /// Battles still needed per mode; a value above 0 marks the mode as locked and greys its
        /// texture.
        /// </summary>
        int iNeedBattleTimeForPVE;
        int iNeedBattleTimeFor1V1;
        int iNeedBattleTimeFor2V2;
        int iNeedBattleTimeFor3V3;
        int iNeedBattleTimeForTianTi;

        UITexture texPVE;
        UITexture tex1V1;
        UITexture tex2V2;
        UITexture tex3V3;
        UITexture texTianTi;

        #region 动画部分
        Animation anim;
        public string EnterAnimation;
        public string ExitAnimation;
        /// <summary>
        /// 打开英雄界面
        /// </summary>
        private bool bOpenHero = false;
        /// <summary>
        /// True from Hide until Update sees the exit animation stop; while it is true, every click
        /// handler ignores input.
        /// </summary>
        private bool bExit = false;

        /// <summary>
        /// Time.time of the last accepted click, used by _CheckCanClick for the 0.3 second
        /// debounce.
        /// </summary>
        float _lastClickTime = 0.0f;
        public override void Show()
        {
            // Nothing happens while the match wait panel is visible, so the panel neither
            // initializes nor animates in at that time.
            if (PlayerUIManager.UIManager.Instance.GetPanelWithType<MatchWaitPanel>() != null && PlayerUIManager.UIManager.Instance.GetPanelWithType<MatchWaitPanel>().IsShow)
            {
                return;
            }

            if (!b_init)
            {
                _Init();
            }

            if(anim != null)
            {
                // Resetting the time to 0 at 1.5x speed replays the enter animation from the
                // start, even if it has run before.
                anim[EnterAnimation].time = 0;
                anim[EnterAnimation].speed = 1.5f;
                anim.Play(EnterAnimation);
            }
            base.Show();
        }

        public override bool Hide()
        {
            // Only plays the exit animation and sets bExit. base.Hide is left to _AnimFinish, so
            // IsShow stays true and Update keeps polling until the animation stops. The method
            // returns true in every case.
            if(IsShow && anim != null)
            {
                anim[ExitAnimation].speed = 1.5f;
                anim[ExitAnimation].time =0;
                anim.Play(ExitAnimation);
                bExit = true;
            }

            return true;
        }

        void Update()
        {
            if(IsShow && anim != null)
            {
                // Acts only once per Hide: bExit is cleared right after _AnimFinish, so later
                // frames with no exit animation do nothing.
                if (!anim.IsPlaying(ExitAnimation))
                {
                    if (bExit)
                    {
                        _AnimFinish();
                        bExit = false;
                    }
                }
            }
        }
        private void _AnimFinish()
        {
            base.Hide();

            // bOpenHero is set by _OnClickHero. The hero panel opens only after this panel has
            // fully hidden, and the flag is cleared so it opens once.
            if(bOpenHero)
            {
                bOpenHero = false;

                PlayerUIManager.UIManager.Instance.GetPanel<CharInfoHeroPanel>(UIDefine.HeroPanelPrefab).Show();
            }
        }
        #endregion
        #endregion


        #region Mono
        protected override void Awake()
        {
            XDataModePanel1 data = this.GetComponent<XDataModePanel1>();

            // Values from an XDataModePanel1 override the inspector's animation names before
            // base.Awake runs.
            if (data != null)
            {
                this.enabled = data.enabled;

                EnterAnimation = data.EnterAnimation;
                ExitAnimation = data.ExitAnimation;
            }

            base.Awake();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribes the combat result handler added in _InitListener.
            _RemoveListener();
        }
   
        private void _Init()
        {
            b_init = true;

            _InitComponent();
            _InitButtonEvent();
            _InitListener();
        }
        private void _InitComponent()
        {
            Transform root = this.transform;
            // Children are found by fixed paths under the panel's own transform; these five
            // background textures are the ones _SetModeState greys.
            anim = this.animation;
        
            texPVE = root.Find("Center/Button_Custom/Background").GetComponent<UITexture>();
            tex1V1 = root.Find("Center/Button_1v1/Background").GetComponent<UITexture>();
            tex2V2 = root.Find("Center/Button_2v2/Background").GetComponent<UITexture>();
            tex3V3 = root.Find("Center/Button_3v3/Background").GetComponent<UITexture>();
            texTianTi = root.Find("Center/Button_Rank/Background").GetComponent<UITexture>();

            iBattleTime = TSingleton<UserData>.GetInstance().charBattleTimes;

            if (tex3V3 != null)
            {
                string path = string.Format("UpdateUITexture/ModePanel/img_3v3");
                // With asset bundles on, the texture is set inside the LoadCacheAb callback once
                // the bundle named by the path's folder is available; a null bundle leaves it
                // unchanged. Otherwise the same path is loaded with no bundle.
                if (FS.IS_AB == true)
                {
                    string abName = "UpdateUITexture/ModePanel";
                    AbResMgr.Instance().LoadCacheAb(abName, delegate(AssetBundle ab)
                    {
                        if (ab != null)
                        {
                            var tex = FS.LoadFromAssetBundle(ab, (path)) as Texture2D;
                            tex3V3.mainTexture = tex;//加载图片
                        }
                    });

                }
                else
                {
                    var tex = FS.LoadFromAssetBundle(null, (path)) as Texture2D;
                    tex3V3.mainTexture = tex;//加载图片
                }
            }
        }
        private void _InitButtonEvent()
        {
            // Assigning onClick replaces any earlier handler, so each button has exactly one
            // callback from this panel.
            UIEventListener.Get(GetObj("Center/Button_1v1")).onClick = _OnClick_1v1_Normal;
            UIEventListener.Get(GetObj("Center/Button_2v2")).onClick = _OnClick_2v2_Normal;
            UIEventListener.Get(GetObj("Center/Button_3v3")).onClick = _OnClick_3v3_Normal;
            UIEventListener.Get(GetObj("Center/Button_Custom")).onClick = _OnClick_Custom;
            UIEventListener.Get(GetObj("Center/Button_OprShow")).onClick = OnClickOperationShow;
            UIEventListener.Get(GetObj("Center/Button_OprShow2")).onClick = OnClickTeach;

            UIEventListener.Get(GetObj("Center/Button_Rank")).onClick = _OnClickTianTi;
            UIEventListener.Get(GetObj("Center/Button_Room")).onClick = _OnClickRoom;

            UIEventListener.Get(GetObj("TopRight/Button_Return")).onClick = _OnClickReturn;

        }
        private void _InitListener()
        {
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.RequestCombatResult, _OnNotifyRequestCombatResult);
        }
        private void _RemoveListener()
        {
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.RequestCombatResult, _OnNotifyRequestCombatResult);
        }
        #endregion

        #region 界面表现相关
        private void _SetModeState()
        {
            // Each mode makes the same BattleTimesForUnLockMode call with its mode id, 0 and the
            // battle count. For example, a result of 2 sets Gary to true, and a result of 0 leaves
            // the texture normal.
            iNeedBattleTimeForPVE = TSingleton<UILuaManager>.GetInstance().BattleTimesForUnLockMode((int)CombatMapMode.Defend, 0, iBattleTime);
            if(texPVE != null)
            {
                texPVE.Gary = iNeedBattleTimeForPVE > 0;
            }
            iNeedBattleTimeFor1V1 = TSingleton<UILuaManager>.GetInstance().BattleTimesForUnLockMode((int)CombatTeamMode.ModePVP_1V1_PVE, 0, iBattleTime);
            if(tex1V1 != null)
            {
                tex1V1.Gary = iNeedBattleTimeFor1V1 > 0;
            }
            iNeedBattleTimeFor2V2 = TSingleton<UILuaManager>.GetInstance().BattleTimesForUnLockMode((int)CombatTeamMode.ModePVP_2V2_PVE, 0, iBattleTime);
            if(tex2V2 != null)
            {
                tex2V2.Gary = iNeedBattleTimeFor2V2 > 0;
            }
            iNeedBattleTimeFor3V3 = TSingleton<UILuaManager>.GetInstance().BattleTimesForUnLockMode((int)CombatTeamMode.ModePVP_3V3, 0, iBattleTime);
            if(tex3V3 != null)
            {
                tex3V3.Gary = iNeedBattleTimeFor3V3 > 0;
            }
            iNeedBattleTimeForTianTi = TSingleton<UILuaManager>.GetInstance().BattleTimesForUnLockMode((int)CombatMapMode.Ranking, 0, iBattleTime);
            if(texTianTi != null)
            {
                texTianTi.Gary = iNeedBattleTimeForTianTi > 0;

            }
        }

        private void _ShowWarnMessage(int needTimes)
        {
            // Text 1020 is used as a format string with the needed count as argument {0}; nothing
            // is shown for 0 or fewer.
            if(needTimes > 0)
            {
                string showMessage = UIStringHelper.GetUIStringInfo(1020);
                showMessage = string.Format(showMessage, needTimes);

                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(showMessage, MessageTipType.Long);
            }
        }
        #endregion

      #region 按钮事件
        /// <summary>
        /// 1v1
        /// </summary>
        /// <param name="go"></param>
        private void _OnClick_1v1_Normal(GameObject go)
        {
            // The bExit check comes before _CheckCanClick, so clicks during the exit animation do
            // not reset the debounce time.
            if (bExit == true)
            {
                return;
            }

            //是否能够点击按键
            if (!_CheckCanClick())
            {
                return;

            }

            //这个需要指定特定的MapMode
            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.Arena;
    
            TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode = CombatTeamMode.ModePVP_1V1;

            TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPNM_ONE;

            TSingleton<GroupInviteDataMgr>.GetInstance().IsStartGroup2v2 = false;

            // The event carries no argument; the choice is left in the CombatDataRemoteManager and
            // GroupInviteDataMgr fields set above.
            xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.ModeMatch, null);
        }
        private void _OnClick_2v2_Normal(GameObject go)
        {
            if (bExit == true)
            {
                return;
            }
            if (!_CheckCanClick())
            {
                return;
            }
            // Puts the player on team 1, then requests Match maps for two players; 3v3 follows the
            // same pattern with Victory and three players.
            TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID = 1;

            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.Match;

            TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode = CombatTeamMode.ModePVP_1V1;

            TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPNM_TWO;

            TSingleton<GroupInviteDataMgr>.GetInstance().IsStartGroup2v2 = false;

            TSingleton<GroupInviteDataMgr>.GetInstance().IsStartGroup2v2 = false;

            xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.ModeMatch, null);
        }

        /// <summary>
        /// 3v3
        /// </summary>
        /// <param name="go"></param>
        private void _OnClick_3v3_Normal(GameObject go)
        {
            if (bExit == true)
            {
                return;
            }
            if (!_CheckCanClick())
            {
                return;
            }
            Debug.Log("3v3");
            TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID = 1;

            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.Victory;

            TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode = CombatTeamMode.ModePVP_1V1;

            TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPNM_THREE;

            TSingleton<GroupInviteDataMgr>.GetInstance().IsStartGroup2v2 = false;

            xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.ModeMatch, null);
        }

        /// <summary>
        /// 打开自定义对战面板
        /// </summary>
        /// <param name="go"></param>
        private void _OnClick_Custom(GameObject go)
        {
            if (bExit == true)
            {
                return;
            }
            if (!_CheckCanClick())
            {
                return;
            }
            // Only the map and player count are set; TeamMode keeps whatever an earlier selection
            // left.
            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.FirstTime;


            TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPNM_ONE;
            xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.ModeMatch, null);
		}

        private void _OnClickRoom(GameObject go)
        {
            if (bExit == true)
            {
                return;
            }

            if (!_CheckCanClick())
            {
                return;
            }

            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.RoomList);
        }

        private void _OnClickTianTi(GameObject go)
        {
            if (bExit == true)
            {
                return;
            }

            if (!_CheckCanClick())
            {
                return;
            }

            Debug.Log("Click Tian Ti");

            // Shows text 30 in a long message tip and changes no mode or state.
            string message = UIStringHelper.GetUIStringInfo(30);
            PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(message, MessageTipType.Long);
            return;
        }

        private void OnClickOperationShow(GameObject go)
        {
            if (bExit == true)
            {
                return;
            }

            if (!_CheckCanClick())
            {
                return;
            }

            // Clears the map mode and stores GameState.Requirement in LoadingLevelConfig.to_view
            // before switching to LoadAssets. base.Hide then closes the panel at once, skipping
            // the exit animation.
            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.None;

            LoadingLevelConfig.to_view = GameState.Requirement;
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.LoadAssets);

            base.Hide();
        }

        private void OnClickTeach(GameObject go)
        {
            if (bExit == true)
            {
                return;
            }

            if (!_CheckCanClick())
            {
                return;
            }

            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.None;

            // Same flow as OnClickOperationShow, with TeachMainChoose as the target view.
            LoadingLevelConfig.to_view = GameState.TeachMainChoose;
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.LoadAssets);


            base.Hide();
        }

        /// <summary>
        /// 返回大厅
        /// </summary>
        /// <param name="go"></param>
        private void _OnClickReturn(GameObject go)
        {
            if (bExit == true)
            {
                return;
            }

            if (!_CheckCanClick())
            {
                return;
            }
            // Also refuses while any animation, including the enter animation, is still playing.
            if (anim != null && anim.isPlaying)
            {
                return;
            }
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.MainUI);
        }
        /// <summary>
        /// 打开英雄界面
        /// </summary>
        /// <param name="go"></param>
        private void _OnClickHero(GameObject go)
        {
            if (bExit == true)
            {
                return;
            }

            if (!_CheckCanClick())
            {
                return;
            }

            if (anim != null && anim.isPlaying)
            {
                return;
            }
            // _AnimFinish reads this flag and opens the hero panel after the exit animation of a
            // later Hide finishes.
            bOpenHero = true;
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.MainUI);
        }

        bool _CheckCanClick()
        {
            float time = Time.time;

            // A click is accepted only when more than 0.3 seconds have passed since the last
            // accepted one, and rejected clicks do not move _lastClickTime. For example, after a
            // click accepted at 10.0, a click at 10.2 is refused and one at 10.35 is accepted.
            if ((time - _lastClickTime) > 0.3f)
            {
                _lastClickTime = time;

                return true;
            }
            return false;
        }
        #endregion 

      #region 收到消息处理
        private void _OnNotifyRequestCombatResult(object param)
        {
            string requestResult = (string)param;

            // param is cast to string. When it contains a comma the panel runs Hide, which starts
            // its exit animation; otherwise nothing changes.
            int loc = requestResult.IndexOf(",");

            if(loc != -1)
            {
                this.Hide();
            }
        }
        #endregion

    }
}
