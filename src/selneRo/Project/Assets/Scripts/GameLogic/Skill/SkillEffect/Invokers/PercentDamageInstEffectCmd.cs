/*
 * Deals skill damage built from attribute percentages and buff or tag layer counts, and offers two
 * static helpers used around that damage. _CmplEffect builds one DamageInfo per target and hands
 * it to the CombatStrategy singleton. Its inputs are a base amount, a percentage of a raiser
 * attribute, an optional extra percentage of a raiser or target attribute, and a bonus per layer.
 * Process routes a DamageInfo by param 0 to the physical, magic or true damage handler.
 * NotifyProcess heals the attacker for a share of the damage dealt, chosen by the effect's vampire
 * type. The layer count and base tag ID live in instance fields that each target's pass rewrites
 * before use.
 */
using System;
using System.Linq;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameData.SkillEffect;
using xGameEngine.FX;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.GameLogic.CharactorTriggerTag;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class PercentDamageInstEffectCmd : AutoSkillEffectInvokerCmd<PercentDamageInstEffectCmd>
    {
        /// <summary>
        /// A single heal parameter object shared by every instance and every NotifyProcess call.
        /// Each use overwrites the fields it needs before sending it.
        /// </summary>
        private static HealParam m_healParam = new HealParam();
        /// <summary>
        /// Layer count read from the chosen buff or tag for the current target; 0 when none is
        /// found.
        /// </summary>
        private int m_BufforTaglayer;
        /// <summary>
        /// First ID of a run of up to five buff or tag IDs to search, taken from param 8.
        /// </summary>
        private int m_TagBuffID;


        public PercentDamageInstEffectCmd()
        {
            // Every construction resets the type and method of the shared heal object;
            // NotifyProcess sets them again before each heal anyway.
            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
        }

        public static void NotifyProcess(selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.DamageInfo info)
        {
            // The call ends without healing when info is null, the attacker or defender is not
            // found, the defender is a wall or structure, or the attacker is dead.
            if (info == null)
            {
                return;
            }
            DynamicCharactor ac = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (ac == null)
            {
                return;
            }

            DynamicCharactor sc = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (sc == null)
            {
                return;
            }
            if (sc.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_WALL || sc.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_CONSTRUCTURE)
            {
                return;
            }
            if (!ac.Alive.Value)
            {
                return;
            }
            xGameData.SkillEffect.SkillEffectData data;
            // The effect data is looked up by the damage's source ID. A missing entry only logs a
            // warning and returns.
            if (!TSingleton<DataManager.SkillEffect.SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                DevDebug.LogWarning(string.Format("Process PercentDamageInstEffectCmd heal failed {0}, fail to find data", info.iSourceID));
                return;
            }
            //计算治疗值并触发治疗
            int iValue = 0;
            int stype = data.GetParam(0);

            // The vampire type selects which of the attacker's ratios is read; NONE heals nothing.
            if (data.VampireType == xGameData.SkillEffect.SkillEffectDataDefine.EEffectVampireType.NONE)
            {
                return;
            }
            else if (data.VampireType == xGameData.SkillEffect.SkillEffectDataDefine.EEffectVampireType.AP_DAMAGE_VAL)
            {
                ac.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.LF_AP_SUCK_MAGIC_RATIO, out iValue);
            }
            else if (data.VampireType == xGameData.SkillEffect.SkillEffectDataDefine.EEffectVampireType.ATM_DAMAGE_VAL)
            {
                ac.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.LF_AD_SUCK_MAGIC_RATIO, out iValue);
            }
            else if (data.VampireType == xGameData.SkillEffect.SkillEffectDataDefine.EEffectVampireType.AD_AP_DAMAGE_VAL)
            {
                // For the mixed type, param 0 (the same damage-type switch Process uses) picks the
                // AD ratio for 1 and the AP ratio for 2. Other values heal nothing.
                if (stype == 1)
                {
                    ac.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.LF_AD_SUCK_MAGIC_RATIO, out iValue);
                }
                else if (stype == 2)
                {
                    ac.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.LF_AP_SUCK_MAGIC_RATIO, out iValue);
                }
                else { return; }
            }

            // The ratio is a percentage of the damage, truncated: a ratio of 15 on 400 damage
            // heals 60. A ratio that could not be read stays 0, and a heal of 0 is still
            // requested.
            float fValue = (iValue / 100.0f) * ((float)info.iDamage);
            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
            m_healParam.healValue = (int)fValue;
            // The cap equals the amount, so the heal is limited to the computed value.
            m_healParam.healMaxValue = m_healParam.healValue;
            m_healParam.raiser = ac;
            m_healParam.healTarget = ac;
            m_healParam.skillEffectId = info.iSourceID;
            // The defender's role type travels with the heal as its source type.
            m_healParam.sourcetype = sc.staticData.RoleType;
            TSingleton<CombatStrategy>.GetInstance().RequestHeal(m_healParam);

        }

        /// <summary>
        /// Param 0 decides the damage type written into info and the handler that receives the raw
        /// damage: 1 physical, 2 magic, 3 true. A missing effect entry logs an error and returns
        /// false.
        /// </summary>
        public static bool Process(DamageInfo info)
        {
            SkillEffectData data;

            /// 根据伤害类型确定用哪个伤害值
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                DevDebug.LogError(string.Format("Skill effect {0} : fail to find data", info.iSourceID));
                return false;
            }

            int et = data.GetParam(0);
            if (et == 1)
            {
                /// 物理伤害
                info.eSourceIDType = LevelUtility.EDamageType.AD_DAMAGE;
                return DirectADInstEffectCmd.ProcessAD(info, 0, info.iDamage, 0, 0);
            }
            else if (et == 2)
            {
                /// 魔法伤害
                info.eSourceIDType = LevelUtility.EDamageType.AP_DAMAGE;
                return DirectAPInstEffectCmd.ProcessAP(info, 0, info.iDamage, 0, 0);
            }
            else if (et == 3)
            {
                /// 真实伤害
                info.eSourceIDType = LevelUtility.EDamageType.REAL_DAMAGE;
                return RealDamageInstEffectCmd.ProcessRealDamage(info, info.iDamage);
            }

            // Any other param 0 value logs an error and returns false without dealing damage.
            DevDebug.LogError(string.Format("Skill effect {0} : parameter is incorrect", info.iSourceID));
            return false;

        }

        /// <summary>
        /// Clears the layer count and tag ID so a new cast starts from zero.
        /// </summary>
        protected void Reset()
        {
            m_BufforTaglayer = 0;
            m_TagBuffID = 0;
        }

        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, DataManager.SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }

            // Reset runs before the empty-target check, so the fields are cleared even when
            // nothing is hit.
            Reset();

            if (param.listTarget.Count <= 0)
            {
                return false;
            }

            int maxcount = Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int i = 0; i < maxcount; i++)
            {

                // Null targets, targets without dynamic data, and invalid raiser or target pairs
                // are skipped. Skipped slots still count toward MaxCounter, because the loop bound
                // is fixed before the loop starts.
                if (param.listTarget[i] == null || param.listTarget[i].DynamicData == null)
                {
                    continue;
                }

                /// 根据规则 计算伤害
                m_BufforTaglayer = 0;
                int damage = 0;
                int baseDamage = data.GetParam(1);
                int condition = data.GetParam(2);
                int bagPercent = data.GetParam(3);
                int mastPersent = data.GetParam(4);
                m_TagBuffID = data.GetParam(8);
                DynamicCharactor ac = param.raiser;
                DynamicCharactor sc = param.listTarget[i];
                if (!CharactorHelper.IsValid(ac) || !CharactorHelper.IsValid(sc))
                {
                    continue;
                }

                // Param 2 chooses the raiser attribute that param 3 percent scales: 1 is MAX_HP, 2
                // is MAX_AP, 3 is MAX_HP minus AD and 4 is MAX_AP minus AP, both differences
                // floored at 0. Above 100, param 2 is used directly as the attribute ID. Example:
                // base 100 with MAX_HP 2000 at 5 gives 100 + 100 = 200.
                if (condition == 1)
                {
                    int curHp = 0;
                    ac.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.MAX_HP, out curHp);
                    damage = baseDamage + (curHp * bagPercent / 100);
                }
                else if (condition == 2)
                {
                    int curHp = 0;
                    ac.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.MAX_AP, out curHp);
                    damage = baseDamage + (curHp * bagPercent / 100);
                }
                else if (condition == 3)
                {
                    int curHp = 0;
                    ac.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.MAX_HP, out curHp);
                    curHp = Math.Max(0, curHp - ac.CombateData.AD);
                    damage = baseDamage + (curHp * bagPercent / 100);
                }
                else if (condition == 4)
                {
                    int curAP = 0;
                    ac.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.MAX_AP, out curAP);
                    curAP = Math.Max(0, curAP-ac.CombateData.AP);
                    damage = baseDamage + (curAP * bagPercent / 100);
                }
                else if (condition > 100)
                {
                    int curValue = 0;
                    ac.DynamicData.GetValue(condition, out curValue);
                    damage = baseDamage + (curValue * bagPercent / 100);
                }
                else
                {
                    // Conditions of 0 or below, and from 5 to 100, use the base amount alone.
                    damage = baseDamage;
                }

                // Param 4 adds param 5 percent of another attribute. Values 1 to 3 read
                // PUR_MAX_HP, PUR_MAX_AP or AP from the raiser, and 4 to 6 read the same
                // attributes from the target. Other values add nothing.
                if (mastPersent == 1)
                {
                    int curSuperAd;
                    ac.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.PUR_MAX_HP, out curSuperAd);
                    damage += curSuperAd * data.GetParam(5) / 100;
                }
                else if (mastPersent == 2)
                {
                    int curSuperAp;
                    ac.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.PUR_MAX_AP, out curSuperAp);
                    damage += curSuperAp * data.GetParam(5) / 100;
                }
                else if (mastPersent == 3)
                {
                    int curHp;
                    ac.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.AP, out curHp);
                    damage += curHp * data.GetParam(5) / 100;
                }
                else if (mastPersent == 4)
                {
                    int curSuperAd;
                    sc.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.PUR_MAX_HP, out curSuperAd);
                    damage += curSuperAd * data.GetParam(5) / 100;
                }
                else if (mastPersent == 5)
                {
                    int curSuperAp;
                    sc.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.PUR_MAX_AP, out curSuperAp);
                    damage += curSuperAp * data.GetParam(5) / 100;
                }
                else if (mastPersent == 6)
                {
                    int curHp;
                    sc.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.AP, out curHp);
                    damage += curHp * data.GetParam(5) / 100;
                }
                else if (mastPersent == 7)
                {
                    int maxHp = 0;
                    int curHp = 0;
                    int subValue = 0;
                    int per = data.GetParam(5);

                    sc.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.AP, out maxHp);
                    sc.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.PUR_MAX_AP, out curHp);
                    // Mode 7 takes the target's PUR_MAX_AP minus its AP, so 1000 and 600 at 10
                    // percent add 40.
                    subValue = curHp - maxHp;

                    damage += subValue * per / 100;
                }

                // Param 7 picks where layers are read from: 1 is a buff on the target, 2 a tag on
                // the target, 3 a buff on the raiser, 4 a tag on the raiser. Anything else leaves
                // the layer count at 0.
                if(data.GetParam(7) ==1)
                 {
                      _SetBuffLayer(param.listTarget[i]);                     
                 }
                 else if(data.GetParam(7) ==2)
                 {
                       _SetTagLayer(param.listTarget[i]);
                 }
                  else if(data.GetParam(7) ==3)
                 {
                      _SetBuffLayer(param.raiser);
                 }
                 else if(data.GetParam(7) ==4)
                 {                    
                       _SetTagLayer(param.raiser);
                 }
                 
                 // Each layer adds param 9 percent: 200 damage with 3 layers at 10 gives (int)(200
                 // * 1.3) = 260.
                 damage = (int)((float)damage * (1.0f + ((float)m_BufforTaglayer) * (float)data.GetParam(9) / 100.0f ));
                 // A fresh DamageInfo per target records attacker and defender IDs, teams and role
                 // types, the skill source, and this effect's ID as the source ID.
                 LevelUtility.DamageInfo info = new LevelUtility.DamageInfo();
                 info.iAttackID = param.raiser.InstanceID;
                 int valign = 1;
                 param.raiser.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.ALLIANCE_ID, out valign);//force side
                 info.iAttackTeamID = param.raiser.TeamID;
                 info.eAttackerType = (int)param.raiser.staticData.RoleType;
                 info.iDefencerID = sc.InstanceID;
                 valign = 1;
                 sc.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.ALLIANCE_ID, out valign);
                 info.iDefencerTeamID = sc.TeamID;
                 info.eDefencerType = (int)sc.staticData.RoleType;
                 info.eSourceType = LevelUtility.EDamageSourceType.EDST_SKILL;
                 info.iSourceSkillID = param.SkillSourceType;
                info.iSourceID = data.ID;
                 info.iDamage = damage;                
                 // The damage request goes to CombatStrategy; its outcome is not checked here.
                 TSingleton<CombatStrategy>.GetInstance().RequestDamage(info);


            }
            return base._CmplEffect(data, param);
        }

        protected void _SetTagLayer(DynamicCharactor actor)
        {
           if (actor == null)
            {
                  return ;
            }
            
            // Checks tag IDs m_TagBuffID to m_TagBuffID + 4 in order, and takes the overlap count
            // of the first tag the actor has.
            for (int i = 0; i < 5; ++i)
            {
                    CharactorTagActor tmpcurtag = TSingleton<CharactorTagManager>.GetInstance().GetActorTagByFilter(actor.InstanceID, (tag) => {
                        return tag.Data.ID ==m_TagBuffID+i ;
                    });
                    if (tmpcurtag != null)
                    {
                        m_BufforTaglayer =tmpcurtag.CurrentOverlap ;
                        break;
                    }
            }
        }

       protected void _SetBuffLayer(DynamicCharactor actor)
       {
           if (actor == null)
           {
               return;
           }

           // Checks buff IDs m_TagBuffID to m_TagBuffID + 4 in order, and takes the Overlay of the
           // first effect the enumerator yields, cast to DynamicActorBuff.
           for (int i = 0; i < 5; ++i)
           {
               // buff status
               var cr = TSingleton<CharactorBuffActionMgr>.GetInstance().GetCharactorEffectByID(actor.InstanceID, m_TagBuffID+i);
                if (cr != null &&  cr.MoveNext() )
                {
                   m_BufforTaglayer = ((DynamicActorBuff)cr.Current).Overlay;
                   break;
                }
                // With a buff ID of 0, only ID 0 is tried.
                if ( m_TagBuffID ==0)
                {
                    break;
                }
           }
       }

    }
}
