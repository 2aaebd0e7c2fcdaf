/*
 * Forwards a hero skill's cooldown changes to a callback, together with the skill's total cooldown
 * recomputed on every change. The constructor registers with the skill model, and Dispose
 * unregisters and drops the references.
 */
using UnityEngine;
using System;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using xGameData;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.UILogic.BattleLogic
{
    public class SkillCDListener : IDisposable
    {
        public delegate void OnSkillCDChanged(float curCDTime, float totalCDTime);

        private float curCDTime;

        private DynamicCharactor _relatedHero;
        private HeroSkillModel _curSkillModel;
        private OnSkillCDChanged _onSkillCDChange;

        public SkillCDListener(DynamicCharactor relatedHero, HeroSkillModel heroSkillModel, OnSkillCDChanged onSkillCDChange)
        {
            // If any argument is null, the object is left empty and registers nothing. Calling
            // Dispose on it is then harmless, because removal checks for a null model.
            if (relatedHero == null || heroSkillModel == null || onSkillCDChange == null)
                return;

            _relatedHero = relatedHero;
            _curSkillModel = heroSkillModel;
            _onSkillCDChange = onSkillCDChange;

            _RegisterCDEvent();

        }

        public void Dispose()
        {
            // Unregistering must happen before the fields are cleared, since removal uses the
            // model reference.
            _RemoveCDEvent();

            _relatedHero = null;
            _curSkillModel = null;
            _onSkillCDChange = null;
        }

        private void _RegisterCDEvent()
        {
            if (_curSkillModel != null)
            {
                _curSkillModel.AddCDChangedListener(OnCurCDTimeChange);
            }

        }



        private void _RemoveCDEvent()
        {
            if (_curSkillModel != null)
            {
                _curSkillModel.RemoveCDChangedListener(OnCurCDTimeChange);
            }
        }

        /// <summary>
        /// The previous value is ignored. The total is recomputed here, so a change to the cooldown
        /// stat or the map mode shows up on the next cooldown change.
        /// </summary>
        private void OnCurCDTimeChange(float cur, float last)
        {
            curCDTime = cur;
            if (_onSkillCDChange != null)
            {
                var totalCDTime = GetCurrentTotalCDTime(_relatedHero, _curSkillModel);
                _onSkillCDChange(curCDTime, totalCDTime);
            }
        }

        /// <summary>
        /// 获得当前状态下的技能CD时间
        /// </summary>
        /// <param name="skillModel"></param>
        /// <returns>技能的CD时间，单位：秒</returns>
        private static float GetCurrentTotalCDTime(DynamicCharactor relatedHero, HeroSkillModel skillModel)
        {
            // Returns 1 second when the hero data or the skill's level model is missing.
            if (relatedHero == null || relatedHero.DynamicData == null || null == skillModel || null == skillModel.LevelModel)
                return 1f;

            int igoreValue = 0;
            relatedHero.DynamicData.GetValue((int)HERO_STATUS.CHG_CD_EFFECT, out igoreValue);
            // The status value is read as a percentage, so 20 gives 0.2.
            float igoreLevel = ((float)igoreValue) / 100;

            // The fourth skill uses a fixed cooldown chosen by map mode, with no reduction
            // applied; map modes not named here use the standard 5v5 value.
            if (skillModel.index == (uint)HeroSkillContext.eSkill4)
            {
                if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.MapMode_5v5DLD)
                {
                    return TSingleton<LevelInfoManager>.GetInstance().Transmission5V5DLD_CD;
                }
                else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CombatMapMode_5v5RELAX)
                {
                    return TSingleton<LevelInfoManager>.GetInstance().Transmission5V5RELAX_CD;
                }

                return TSingleton<LevelInfoManager>.GetInstance().Transmission5V5_CD;
            }

            // Level cooldown is stored in milliseconds: 8000 with a reduction value of 20 gives 8
            // × 0.8 = 6.4 seconds.
            return (((float)skillModel.LevelModel.CDTime) / 1000.0f) * (1 - igoreLevel);
        }

    }
}
