/*
 * Changes one character attribute on up to MaxCounter targets, then plays the effect's hit visuals
 * on each. Param 0 names the attribute, param 1 picks how the amount is derived, and param 2 is
 * the value or percentage. The three maximum attributes change their base value; all others change
 * their current value. A successful change to the kill-money attribute also credits the player's
 * battle-money statistic and may raise an earn-money level event. _PlayEffect fills a pooled FX
 * parameter set from the target and hands it to the FXController.
 */
using System;
using System.Linq;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameData.SkillEffect;
using xGameEngine.FX;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using LevelConfig = selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class ModifyHeroAttrInstEffectCmd : AutoSkillEffectInvokerCmd<ModifyHeroAttrInstEffectCmd>
    {
       /// <summary>
        /// 是否要调用
        /// </summary>
        /// <param name="data"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        protected override bool _ShouldInvoker(xGameData.SkillEffect.SkillEffectData data, DataManager.SkillParam param)
        {
            // The effect always runs; targets and parameters are checked in _CmplEffect.
            return true;
        }


        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, DataManager.SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                // With no targets nothing changes, and false is returned without calling the base.
                return false;
            }
            CharactorDataDefine.EACTORDATA enumDataType = (CharactorDataDefine.EACTORDATA)data.GetParam(0);
            int nType = data.GetParam(1);
            int nValue = data.GetParam(2);

            int maxcount = Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int i = 0; i < maxcount; i++)
            {
                int addValue = 0;

                // Type 1 adds param 2 unchanged.
                if (nType == 1)
                {
                    //固定数值
                    addValue = nValue;
                }
                else if (nType == 2)
                {
                    //只能影响基础值
                    int baseValue = 0;
                    // Type 2 scales the base value. If the base value cannot be read, the error is
                    // logged and the whole effect stops with false. Later targets stay untouched,
                    // while earlier ones keep their change.
                    if (!param.listTarget[i].DynamicData.GetBaseValue((int)enumDataType, ref baseValue))
                    {
                        DevDebug.LogError(string.Format("Can not find base value : {0}", enumDataType));
                        return false;
                    }
                    addValue = baseValue * nValue / 100;
                }
                else if (nType == 3)
                {
                    //相对自身当前属性
                    int curValue = 0;
                    param.listTarget[i].DynamicData.GetValue((int)enumDataType, out curValue);
                    // Integer division truncates toward zero: a current value of 250 at 10 gives
                    // 25, and at -10 gives -25.
                    addValue = curValue * nValue / 100;
                }
                else if (nType == 4)
                {
                    //相对自身最大值属性
                    CharactorDataDefine.EACTORDATA enumMaxType = enumDataType;

                    if ( enumDataType == CharactorDataDefine.EACTORDATA.HP)//对最大hp做修正
                    {
                        enumMaxType = CharactorDataDefine.EACTORDATA.PUR_MAX_HP;
                    }
                    else if( enumDataType == CharactorDataDefine.EACTORDATA.AP  )
                    {
                        enumMaxType = CharactorDataDefine.EACTORDATA.PUR_MAX_AP;
                    }
                    else if (enumDataType == CharactorDataDefine.EACTORDATA.ATOM )
                    {
                        enumMaxType = CharactorDataDefine.EACTORDATA.PUR_MAX_ATOM;
                    }
                    else
                    {
                        DevDebug.LogError("invoke  role attribute error  :" + enumDataType);
                    }
                    int curValue = 0;

                    param.listTarget[i].DynamicData.GetValue((int)enumMaxType, out curValue);
                    addValue = curValue * nValue / 100;
                }
                else
                {
                    // A type outside 1 to 4 stops the effect with false at the first target.
                    return false;
                }

                // The follow-up money steps below run only when the current-value change reports
                // success.
                if(enumDataType == CharactorDataDefine.EACTORDATA.PUR_MAX_HP || enumDataType == CharactorDataDefine.EACTORDATA.PUR_MAX_AP || enumDataType == CharactorDataDefine.EACTORDATA.PUR_MAX_ATOM )
                {
                      param.listTarget[i].DynamicData.ModifyBaseValue((int)enumDataType, cur => cur + addValue);
                }
                else
                {
                    if (param.listTarget[i].DynamicData.ModifyCurrentValue((int)enumDataType, cur => cur + addValue))
                    {
                        if (enumDataType == CharactorDataDefine.EACTORDATA.MONEY_KILL_NUM)
                        {

                            // Battle money grows by the computed amount. A target with no player
                            // statistics entry skips this step but still reaches the event step.
                            LevelConfig.PlayerStatics statics = TSingleton<LevelInfoManager>.GetInstance().GetPlayerStatics(param.listTarget[i].InstanceID);
                            if (statics != null)
                            {
                                statics.BattleMoney.Value += addValue;
                            }
                            


                            LevelUtility.AddMoneyEvent ev = xGameUtility.TEventArgs<LevelUtility.AddMoneyEvent>.AutoCreate();
                            // The event is raised only for a non-neutral target that is the main
                            // hero, and only when param 2 is positive. It carries param 2, not the
                            // computed amount.
                            if (param.listTarget[i].staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_AI_NEUTRAL)
                            {
                                ev.Add_num = nValue;
                                if (ev.Add_num > 0)
                                {
                                    if (param.listTarget[i].InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                                    {
                                        ev.Add_source = param.listTarget[i].InstanceID;
                                        TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_EARN_MONEY_FROM_ENEMY, param.listTarget[i], ev);
                                    }
                                }
                            }
                        }
                    }
                }

                //播放效果
                if (data.AttackedEffects.Count > 0)
                {
                    // Visuals play for every target that got past the amount step, whether or not
                    // the attribute change succeeded.
                    for (int j = 0; j < data.AttackedEffects.Count; j++)
                    {
                        _PlayEffect(data.AttackedEffects[j], param.listTarget[i]);
                    }
                }
            }

        
            return base._CmplEffect(data, param);
        }


        protected void _PlayEffect(int effectID, DynamicCharactor Context)
        {
            // Position, audio, scale, role type, team, skin and quality all come from the target.
            // IsMian records whether the target's owner is the main hero's master.
            FXParam fxparam = TPoolClass<FXParam>.AutoCreate();
            fxparam.targetTrans = Context.transform;
            fxparam.loc = Context.transform.position;
            fxparam.iPlayerInstID = Context.InstanceID;
            fxparam.audioSource = Context.audio;
            fxparam.iScale = Context.staticData.EffectScale;
            fxparam.TargetType = (int)Context.staticData.RoleType;
            fxparam.iQuality = (int)xGameUtility.TSingleton<xGameEngine.FX.QualityManager>.GetInstance().QualitySetter;
            fxparam.onAttachToParent = Context.GetAttachSfxHandler();
            fxparam.teamId = Context.TeamID;
            fxparam.skinId = Context.SkinID;
            fxparam.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == Context.OwnerID;

            float loopTime;
            FXActor loopaidx = TSingleton<FXController>.GetInstance().PlayEffect(effectID, fxparam, out loopTime);
            // When PlayEffect returns an actor together with a loopTime of -1, it is logged as an
            // invalid loop effect and removed at once through RemoveLoopEffect.
            if (null != loopaidx && loopTime == -1.0f)
            {
                DevDebug.LogError("Invalid loop blood effect");
                TSingleton<FXController>.GetInstance().RemoveLoopEffect(loopaidx);
            }
        }
    }
}
