/*
 * Chooses between two skills by testing the raiser's HP, MP or stamina against a threshold from
 * the effect data, then requests the chosen skill at the level of the skill in a given slot.
 * _CmplEffect passes params 0, 1 and 3 (resource, comparison, threshold) to IsInvokerSkill. It
 * then calls RequestSkill with the slot index from param 2 and the skill id from param 4 when the
 * test passes, or from param 5 when it fails.
 */
using System;
using UnityEngine;
using xGameData.SkillEffect;
using xGameData.Skill;
using xGameData.Charactor.ConcreteCharactor.AICharactor;

using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class SelectSkillEffectCmd : AutoSkillEffectInvokerCmd<SelectSkillEffectCmd>
    {
        public SelectSkillEffectCmd()
        {
        }
        protected override bool _ShouldInvoker(SkillEffectData data, SkillParam param)
        {
            return true;
        }
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (null == param.raiser) { throw new System.ArgumentNullException(string.Format("Need raise DynamicActor got null")); }
            // A dead raiser returns false before any request; a live one reaches the base call
            // whichever branch runs.
            if (!param.raiser.Alive.Value) { return false; }
            if(IsInvokerSkill(param.raiser,data.GetParam(0), data.GetParam(1), data.GetParam(3)))
            {              
                RequestSkill(param.raiser.TeamID,data.GetParam(2), data.GetParam(4), param);
            }else
            {
                RequestSkill(param.raiser.TeamID, data.GetParam(2), data.GetParam(5), param);
            }
            return base._CmplEffect(data, param);
        }
        bool RequestSkill(int callerTeamID, int index, int skillID, SkillParam param)
        {
            // The slot index picks the skill whose level is copied; a missing slot skill or a
            // missing child skill returns false without a request.
            LevelScript.Actor.Actor.HeroSkillModel skillmodel = param.raiser.GetSkillModelByIndex(index);
            if (null == skillmodel) { return false; }
           
            LevelScript.Actor.Actor.HeroSkillModel childskillmodel = UseHeroSkillHelper.GetSkillModel(skillID, param.raiser);
            if (null == childskillmodel) { return false; }
            // The child skill takes the slot skill's current level before it is requested.
            childskillmodel.level.Value = skillmodel.level.Value;
            // The fresh parameter copies the raiser and the targets; with no targets the raiser
            // becomes the target.
            var skillParam = SkillParam.AutoCreate();
            skillParam.raiser = param.raiser;
            for (int i = 0; i < param.listTarget.Count; i++)
            {
                skillParam.listTarget.Add(param.listTarget[i]);
            }
            if (skillParam.listTarget.Count <= 0)
                skillParam.listTarget.Add(param.raiser);
            UseHeroSkillHelper.RequestUseSkill(callerTeamID, skillID, skillParam);
            return true;
        }

        bool IsInvokerSkill(DynamicCharactor actor, int method, int compare, int value)
        {
            // Method 1 reads stamina, 2 reads HP and 3 reads MP; any other method makes the test
            // false.
            switch(method)
            {
                case 2:
                    {
                        int curHp = 0; int maxHp = 0;
                        // A failed property read makes the test false.
                        if(!actor.DynamicData.GetValue((int)ePropID.HP,out curHp)) { return false; }
                        if(!actor.DynamicData.GetValue((int)ePropID.MaxHP,out maxHp)) { return false; }
                        // Compare codes above Equal's value test a whole percentage: curHp 450 and
                        // maxHp 1200 give (int)37.5 = 37, and the float division keeps it from
                        // truncating to 0. Other codes test the raw value.
                        if(compare>(int)eNumCompareType.Equal)
                        {
                            return CompareValue(compare, (int)((float)curHp/(float)maxHp*100f), value);
                        }
                        return CompareValue(compare, curHp,  value);
                    }
                case 3:
                    {
                        int curMP = 0; int maxMP = 0;
                        if (!actor.DynamicData.GetValue((int)ePropID.MP, out curMP)) { return false; }
                        if (!actor.DynamicData.GetValue((int)ePropID.MaxMP, out maxMP)) { return false; }
                        if (compare > (int)eNumCompareType.Equal)
                        {
                            return CompareValue(compare, (int)((float)curMP / (float)maxMP * 100f),  value);
                        }
                        return CompareValue(compare, curMP, value);
                    }
                case 1:
                    {
                        int CurSTa = 0; int LostSTa = 0;
                        if (!actor.DynamicData.GetValue((int)ePropID.STA, out CurSTa)) { return false; }
                        if (!actor.DynamicData.GetValue((int)ePropID.LostSTA, out LostSTa)) { return false; }
                        if (compare > (int)eNumCompareType.Equal)
                        {
                            // The stamina percentage divides the STA value by the LostSTA value.
                            return CompareValue(compare, (int)((float)CurSTa / (float)LostSTa * 100f),  value);
                        }
                        return CompareValue(compare, CurSTa, value);
                    }
            }
            return false;
        }

        bool CompareValue(int compare, int restvalue, int value)
        {           
            // Compare codes not listed here return false.
            switch (compare)
            {
                case (int)eNumCompareType.LargeThan:
                    {
                        return (restvalue > value);
                    }
                case (int)eNumCompareType.Equal:
                    {
                        return  restvalue==value;
                    }
                case (int)eNumCompareType.LessThan:
                    {
                        return restvalue<value;
                    }
                case (int)eNumCompareType.NotGreaterOrEqual:
                    {                       
                        return restvalue > value;
                    }
                case (int)eNumCompareType.NotEqual:
                    {
                       return restvalue == value;
                    }
                case (int)eNumCompareType.NotLessOrEqual:
                    {                    
                        return restvalue < value;
                    }
            }
            return false;
        }
    }

}
