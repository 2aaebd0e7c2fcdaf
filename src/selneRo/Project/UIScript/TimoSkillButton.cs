/*
 * Extends the normal skill button to show how many uses remain and a short operation cooldown.
 * After the skill model is set, it listens to CurReleaseTime. Each change shows the count or hides
 * it, greys out the button and disables use when no uses remain on a learned skill, and decides
 * whether the cooldown slider shows text. The cooldown override shows the slider while time
 * remains, and when time runs out it un-greys the icon and re-enables use.
 */
using System.Collections;
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameUtility;
using xGameData.Skill;

namespace selneRo.Project.UIScript
{
    public class TimoSkillButton : NormalSkillButton
    {
        UILabel usableCount;
        SliderControl operationCD;

        protected override void Awake()
        {
            base.Awake();
            // Both children are looked up by fixed paths, and a missing child leaves its field
            // null, which the later code tolerates.
            Transform trans = transform.FindChild("TweenAlpha/HideNode/UsableCount");
            if(trans != null)
                usableCount = trans.GetComponent<UILabel>();

            trans = transform.FindChild("TweenAlpha/HideNode/OperationCD");
            if(trans != null)
                operationCD = trans.GetComponent<SliderControl>();

            UIHelper.CheckComponent(usableCount);
        }

        override protected void OnSetSkillModel()
        {
            InitEvent();
        }

        private void InitEvent()
        {
            // Subscribes to the bound model's remaining-use count; this runs from OnSetSkillModel,
            // so mCurSkillModel is already set.
            mCurSkillModel.CurReleaseTime.AddListener(OnUsableCountChange);
        }


        private void RemoveEvent()
        {
            mCurSkillModel.CurReleaseTime.RemoveListener(OnUsableCountChange);
        }

        /// <summary>
        /// A count above 0 shows the label with the number. At 0 or below on a learned skill, the
        /// icon is greyed and use is disabled until OnSkillCDTimeChange sees the cooldown end.
        /// </summary>
        private void OnUsableCountChange(int cur, int last)
        {
            if(usableCount != null)
            {
                if(cur > 0)
                {
                    usableCount.gameObject.SetActive(true);
                    usableCount.text = cur.ToString();
                }
                else
                    usableCount.gameObject.SetActive(false);
            }

            if(mCurSkillModel != null && mCurSkillModel.level.Value > 0)
            {
                if(cur <= 0)
                {
                    skillIcon.Gary = true;
                    TryChangeCanUseState(false);
                }
            }
            ChangeSliderPerformance();
        }

        void ShowOperationCDTime()
        {
            // Stopping by name first restarts the countdown, so overlapping calls never run two
            // countdowns at once.
            StopCoroutine("_ShowOperationCDTime");
            StartCoroutine("_ShowOperationCDTime");
        }

        IEnumerator _ShowOperationCDTime()
        {
            if(null == operationCD) yield break;
            // Counts 0.5 seconds down frame by frame, with use disabled meanwhile; at 60 fps,
            // subtracting about 0.0167 each frame takes roughly 30 frames.
            float cd = 0.5f;
            operationCD.Format = "{0}";
            operationCD.SetMaxPower(cd);
            operationCD.gameObject.SetActive(true);
            TryChangeCanUseState(false);
            while(cd > 0)
            {
                operationCD.Power = cd;
                yield return 0;
                cd -= Time.deltaTime;
            }
            TryChangeCanUseState(true);
            operationCD.gameObject.SetActive(false);
        }

        void ChangeSliderPerformance()
        {
            if(null == mCurSkillModel)
                return;
            //剩余次数如果大于0就显示使用次数
            if(mCurSkillModel.CurReleaseTime.Value > 0)
                skillCDSlider.DisplayText = false;
            else
                skillCDSlider.DisplayText = true;
        }

        /// <summary>
        /// Syncs the slider only when its values differ. When the cooldown reaches zero, the
        /// restore runs once, guarded by the slider still being active.
        /// </summary>
        protected override void OnSkillCDTimeChange(float curCDTime, float totalCDTime)
        {
            if(curCDTime > 0)
            {
                if(!skillCDSlider.gameObject.activeSelf)
                    skillCDSlider.gameObject.SetActive(true);

                if(curCDTime != skillCDSlider.Power)
                    skillCDSlider.Power = curCDTime;

                if(totalCDTime != skillCDSlider.MaxPower)
                    skillCDSlider.MaxPower = totalCDTime;
            }
            else
            {
                if(skillCDSlider.gameObject.activeSelf)
                {
                    skillCDSlider.gameObject.SetActive(false);
                    skillIcon.Gary = false;
                    TryChangeCanUseState(true);
                }
            }
        }
    }
}
