/*
 * Shows one hero's kill, minion-kill and death counts. On each battle state change, the player tag
 * is resolved to a hero instance and a HeroScoreListener is created for it. Each of the three
 * scores is wired to a callback that writes its label. The previous listener is cleared before a
 * new one replaces it.
 */
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.UILogic.BattleLogic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Project.UIScript
{
    public class HeroScoreDisplay : MonoBehaviour
    {


        public PlayerTag playerTag;
        public UILabel lbKillHeroNum;
        public UILabel lbKillSoldierNum;
        public UILabel lbDeadTimes;

        /// <summary>
        /// Only one listener is held at a time; a rebind clears and replaces it.
        /// </summary>
        private HeroScoreListener _curHeroListener;

        void Awake()
        {
            XDataHeroScoreDisplay data = GetComponent<XDataHeroScoreDisplay>();
            if (data != null)
            {
                enabled = data.enabled;
                playerTag = data.playerTag;

                lbKillHeroNum = data.lbKillHeroNum;
                lbKillSoldierNum = data.lbKillSoldierNum;
                lbDeadTimes = data.lbDeadTimes;
            }

            UIHelper.CheckComponent(lbKillHeroNum);
            UIHelper.CheckComponent(lbKillSoldierNum);
            UIHelper.CheckComponent(lbKillSoldierNum);
        }

        void Start()
        {
            // The listener stays until destroy, so every battle state change, not only the start,
            // binds the hero again.
            TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.AddListener(_OnBattleStartStateChanged);
        }

        void _OnBattleStartStateChanged(bool cur, bool last)
        {
            // The tag is resolved again on each change, so the binding follows whichever instance
            // the tag maps to at that moment.
            int parsedHeroInstanceId = TSingleton<LevelInfoManager>.GetInstance().GetPlayerInstanceIDByTag(playerTag);
            print("parsedHeroInstanceId" + parsedHeroInstanceId);
            _SetHero(parsedHeroInstanceId);
        }

        void OnDestroy()
        {
            TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.RemoveListener(_OnBattleStartStateChanged);
            _ClearListener();
        }

        private void _OnCombatStart(object raiser, System.EventArgs e)
        {
        }

        private bool _SetHero(int heroInstanceId)
        {
            // If creation fails, the old binding stays in place and false is returned.
            var heroDisplay = HeroScoreListener.Create(heroInstanceId);
            if(heroDisplay == null)
            {
                return false;
            }

            // The old listener is cleared before the new one is stored.
            _ClearListener();
            _curHeroListener = heroDisplay;

            // Each score type goes to its own label, and a missing label is skipped.
            _curHeroListener.InitScore(ScoreType.KILL_HERO_NUM, (score) =>
            {
                if (lbKillHeroNum != null)
                {
                    lbKillHeroNum.text = score.ToString();
                }
                
            });

            _curHeroListener.InitScore(ScoreType.KILL_SOLDIERE_NUM, (score) =>
            {
                if (lbKillSoldierNum != null)
                {
                    lbKillSoldierNum.text = score.ToString();
                }
                
            });

            _curHeroListener.InitScore(ScoreType.DEAD_NUM, (score) =>
            {
                if (lbDeadTimes != null)
                {
                    lbDeadTimes.text = score.ToString();
                }
                
            });

            return true;
        }

        void _ClearListener()
        {
            if (_curHeroListener != null)
            {
                // Set to null after ClearAll so that a later _SetHero or OnDestroy does not clear
                // the same listener again.
                _curHeroListener.ClearAll();
                _curHeroListener = null;
            }
        }
    }
}
