/*
 * Shows the player's battle gold in a label that follows the value through FollowTargetValue. It
 * listens for gold changes only between battle start and the combat-end level event. A gain larger
 * than moneyChangeValue plays the light animation. Shop show and hide events play the same hide
 * clip forward or backward. The latest amount is also stored in a static for other code to read.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class BattleGoldDisplay : MonoBehaviour
    {
        #region Const

        private const string HideAnim = "HideGoldDisplay";
        private const string LightEffectAnim = "jinbiguang";

        private const int moneyChangeValue = 10;  //金钱变化超过此数值播放动画

        #endregion

        #region Fields

        public UILabel lbBattleGold;
        public Animation mainAnim;

        #endregion

        #region Private Member

        private FollowTargetValue _followTargetAction;

        /// <summary>
        /// Static, so it holds the value from the last gold change from any instance and keeps it
        /// after this object is destroyed.
        /// </summary>
        static int _curOwnedMoney;
        #endregion

        #region Properties

        public static int CurOwnedMoney
        {
            get { return _curOwnedMoney; }
        }
        #endregion

        private bool firstChange = true;

        #region MonoBehaviour Methods

        void Awake()
        {
            XDataBattleGoldDisplay xData = GetComponent<XDataBattleGoldDisplay>();
            if (xData != null)
            {
                enabled = xData.enabled;
                lbBattleGold = xData.lbBattleGold;
                mainAnim = xData.mainAnim;
            }
        }

        void Start()
        {
            // Runs in Start so the label from the XData component in Awake is already assigned.
            _followTargetAction = UILabelBaseAction.GetAction<FollowTargetValue>(lbBattleGold);
            InitListeners();
        }

        void OnDestroy()
        {
            RemoveListeners();
        }

        #endregion

        #region Methods

        private void InitListeners()
        {
            UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.BattleShop_ShowPanel, OnShowShopPanel);
            UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.BattleShop_HidePanel, OnHideShopPanel);
            TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.AddListener(_OnBattleStartStateChanged);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener("level_event_combat_end", OnBattleEnd);
        }

        private void RemoveListeners()
        {
            UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.BattleShop_ShowPanel, OnShowShopPanel);
            UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.BattleShop_HidePanel, OnHideShopPanel);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener("level_event_combat_end", OnBattleEnd);
            // Also removes the gold listener in case destroy happens before the combat-end event.
            TSingleton<LevelEventManager>.GetInstance().RemoveBattleGoldListener(OnBattleGoldChanged);
        }

        void _OnBattleStartStateChanged(bool cur, bool last)
        {
            if (cur)
            {
                TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.RemoveListener(_OnBattleStartStateChanged);

                // Gold updates are only received after the battle has started.
                TSingleton<LevelEventManager>.GetInstance().AddBattleGoldListener(OnBattleGoldChanged);
            }
            
        }

        private void OnBattleEnd(object raiser, System.EventArgs e)
        {
            TSingleton<LevelEventManager>.GetInstance().RemoveBattleGoldListener(OnBattleGoldChanged);
        }
        private void OnBattleGoldChanged(int cur, int last)
        {
            // 第一次进入改变时播放UI数字切换动画
            if (firstChange)
            {
                // On the first change, the follower is seeded with the same value it then targets.
                _followTargetAction.InitValue(cur);
                firstChange = false;
            }

            _followTargetAction.TargetValue = cur;

            _curOwnedMoney = cur;

            // 如果金钱盈余多余阀值，播放获得金钱动画
            if(cur-last>moneyChangeValue)
            {
                ShowLightEffect();
            }
        }

        private void OnShowShopPanel(object param)
        {
            if (mainAnim != null && mainAnim[HideAnim] != null)
            {
                // Plays forward from the start to hide the display while the shop is open.
                mainAnim[HideAnim].time = 0f;
                mainAnim[HideAnim].speed = 1f;
                mainAnim.Play(HideAnim);
            }
        }

        private void OnHideShopPanel(object param)
        {
            if (mainAnim != null && mainAnim[HideAnim] != null)
            {
                // Plays in reverse from the end to bring the display back.
                mainAnim[HideAnim].time = mainAnim[HideAnim].length;
                mainAnim[HideAnim].speed = -1f;
                mainAnim.Play(HideAnim);
            }
        }

        private void ShowLightEffect()
        {
            if (mainAnim != null && mainAnim[LightEffectAnim] != null)
            {
                // Skipped while any clip is playing, including the hide animation.
                if (mainAnim.isPlaying) return;
                mainAnim.Play(LightEffectAnim);
            }
        }

        #endregion
    }
}
