/*
 * Subscribes UI callbacks to one hero's battle statistics held by LevelInfoManager, at most one
 * callback per score type. InitScore wraps the caller's one-argument callback in a two-argument
 * wrapper, attaches it to the matching statistic and keeps it in a dictionary. ClearScore uses
 * that stored wrapper to detach it. Instances come only from Create, which first checks that the
 * hero exists.
 */
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
using UnityEngine;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;

namespace selneRo.Project.Assets.Scripts.GameLogic.UILogic.BattleLogic
{
    public class HeroScoreListener
    {
        private int _heroInstanceId;

        /// <summary>
        /// Keeps each wrapper so the same delegate instance can be removed later; a new lambda
        /// would not match.
        /// </summary>
        private Dictionary<ScoreType, UnityAction<int,int>> _scoreDelegates = new Dictionary<ScoreType, UnityAction<int,int>>();

        private HeroScoreListener(int heroInstanceId)
        {
            _heroInstanceId = heroInstanceId;
        }

        public void InitScore(ScoreType scoreType, UnityAction<int> OnChanged)
        {
            // A second InitScore for an already registered type is ignored, and the first callback
            // stays.
            if (_scoreDelegates.ContainsKey(scoreType))
                return;

            // Adapts the statistic's (current, last) event to the caller's callback by passing on
            // only the current value.
            var temp = new UnityAction<int, int>((cur, last) => 
            {
                OnChanged(cur); 
            });

            // Default maps to the hero kill count. Types other than these four attach nothing but
            // are still stored.
            if (scoreType == ScoreType.Default)
            {
                TSingleton<LevelInfoManager>.GetInstance()
                                            .GetPlayerStatics(_heroInstanceId)
                                            .KillHeroNum.AddListener(temp);
            }
            else if (scoreType == ScoreType.KillSoldierNum)
            {
                TSingleton<LevelInfoManager>.GetInstance()
                                            .GetPlayerStatics(_heroInstanceId)
                                            .KillSoldierNum.AddListener(temp);
            }
            else if (scoreType == ScoreType.DeadTimes)
            {
                TSingleton<LevelInfoManager>.GetInstance()
                                            .GetPlayerStatics(_heroInstanceId)
                                            .DeadTimes.AddListener(temp);
            }
            else if (scoreType == ScoreType.AssistNum)
            {
                TSingleton<LevelInfoManager>.GetInstance()
                                            .GetPlayerStatics(_heroInstanceId)
                                            .AssistNum.AddListener(temp);
            }

            _scoreDelegates.Add(scoreType, temp);
        }

        public void ClearScore(ScoreType scoreType)
        {
            if (!_scoreDelegates.ContainsKey(scoreType))
                return;

            var temp = _scoreDelegates[scoreType];

            // The statistics object is looked up again by hero id rather than kept from InitScore.
            if (scoreType == ScoreType.Default)
            {
                TSingleton<LevelInfoManager>.GetInstance()
                                            .GetPlayerStatics(_heroInstanceId)
                                            .KillHeroNum.RemoveListener(temp);
            }
            else if (scoreType == ScoreType.KillSoldierNum)
            {
                TSingleton<LevelInfoManager>.GetInstance()
                                            .GetPlayerStatics(_heroInstanceId)
                                            .KillSoldierNum.RemoveListener(temp);
            }
            else if (scoreType == ScoreType.DeadTimes)
            {
                TSingleton<LevelInfoManager>.GetInstance()
                                            .GetPlayerStatics(_heroInstanceId)
                                            .DeadTimes.RemoveListener(temp);
            }
            else if (scoreType == ScoreType.AssistNum)
            {
                TSingleton<LevelInfoManager>.GetInstance()
                                            .GetPlayerStatics(_heroInstanceId)
                                            .AssistNum.RemoveListener(temp);
            }

            // Dropping the entry lets InitScore register this type again afterwards.
            _scoreDelegates.Remove(scoreType);
        }

        public void ClearAll()
        {
            // Walks every ScoreType value numerically from Default through AssistNum. Types that
            // were never registered are skipped by the early return in ClearScore.
            for (var score = ScoreType.Default; score <= ScoreType.AssistNum; ++score)
            {
                ClearScore(score);
            }
        }

        public static HeroScoreListener Create(int heroInstanceId)
        {
            // Returns null when no character has this id, so callers must check the result before
            // use.
            var charactor = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().FindCharactor(heroInstanceId);
            if (charactor != null)
            {
                return new HeroScoreListener(heroInstanceId);
            }
            return null;
        }
    }
}
