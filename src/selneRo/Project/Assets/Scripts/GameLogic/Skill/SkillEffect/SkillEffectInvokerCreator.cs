/*
 * Turns a skill effect data record into a command object by mapping its instant-effect or
 * buff-effect enum value to one concrete command class. CreateCommand is the only public entry for
 * creation: it checks the instant type first and routes to CreateInstanceInvoker, otherwise it
 * uses the buff type and routes to CreateBuffInvoker. Both branches obtain the instance through
 * AutoSkillEffectInvokerCmd<T>.AutoCreate(), where only the generic argument decides the class.
 * The two branches treat unknown values differently: an unlisted instant type yields null, while
 * an unlisted buff type falls back to BuffInvokeCmd. A separate static registration method stores
 * int-to-string pairs in a dictionary that lives for the whole process and is shared by every
 * caller.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.GameLogic.Skill.SkillEffect.Invokers;
using xGameUtility;
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect {
    internal class SkillEffectInvokerCreator {
        /// <summary>
        /// Static, so one table is shared by all callers for the life of the process. Keys must be
        /// unique, because entries go in through Dictionary.Add, which throws ArgumentException on
        /// a repeated key.
        /// </summary>
        static Dictionary<Int32, string> m_dicSkillEffectInvokerTypeLua = new Dictionary<int, string>();

        /// <summary>
        /// Returns null when both InstantType and BuffType are eNone, so callers must check the
        /// result before using it. If data itself is null, reading InstantType throws
        /// NullReferenceException.
        /// </summary>
        public static ICommand CreateCommand(SkillEffectData data) {
            // The instant type takes priority. A record with InstantType eHitFly and BuffType
            // eShield yields HitflyInstEffectCmd, and its buff type is never looked at.
            if (data.InstantType != SkillEffectDataDefine.EInstEffectType.eNone) {
                return CreateInstanceInvoker(data.InstantType);
            }
            else if (data.BuffType != SkillEffectDataDefine.EBuffEffectType.eNone) {
                // This branch is reached only when the instant type is eNone. As a result,
                // CreateBuffInvoker never sees eNone from this call path and always returns a
                // non-null command here.
                return CreateBuffInvoker(data.BuffType);
            }
            // This return is reached only when both types are eNone. It is the sole null result on
            // the buff side.
            return null;
        }

        /// <summary>
        /// Each key can be registered only once. A second call with the same iKeyType throws
        /// ArgumentException from Add, and the first string stays in place. The return value is
        /// always 1, so success is signalled only by the absence of an exception.
        /// </summary>
        public static int RegBuffTypeLua(int iKeyType, string s) {
            m_dicSkillEffectInvokerTypeLua.Add(iKeyType, s);
            return 1;
        }

        /// <summary>
        /// Maps each instant effect type to its own command class. A type with no matching case
        /// drops through to the default and produces null rather than a fallback command.
        /// </summary>
        private static ICommand CreateInstanceInvoker(SkillEffectDataDefine.EInstEffectType type) {
            string types = null;
            switch (type)
            {
                case SkillEffectDataDefine.EInstEffectType.eSwitchHeroRandom://切换英雄
                    // Every case returns immediately, so there is no fall-through between cases.
                    // The generic argument alone chooses the command class, and AutoCreate
                    // supplies the instance.
                    return AutoSkillEffectInvokerCmd<SwitchHeroInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eAwakeGodBeast://唤醒灵兽
                    return AutoSkillEffectInvokerCmd<AwakeInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eAttrAD://直接伤害-物理伤害百分比
                    return AutoSkillEffectInvokerCmd<DirectADInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eAttrAP://直接伤害-魔法伤害百分比
                    return AutoSkillEffectInvokerCmd<DirectAPInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eAttrRealDam://真实伤害
                    return AutoSkillEffectInvokerCmd<RealDamageInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eAttrAttribute://改变属性
                    return AutoSkillEffectInvokerCmd<ModifyHeroAttrInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eAttrHPPercent://加/减血百分比
                    return AutoSkillEffectInvokerCmd<HealInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eSprint://冲刺
                    return AutoSkillEffectInvokerCmd<SprintInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eHitBack:
                    return AutoSkillEffectInvokerCmd<HitBackInsCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eHitFly://击飞
                    return AutoSkillEffectInvokerCmd<HitflyInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eHitDown://击倒
                    return AutoSkillEffectInvokerCmd<HitDownInsEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eCatch:
                    return AutoSkillEffectInvokerCmd<CatchHeroInsEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eTransfer://位移
                    return AutoSkillEffectInvokerCmd<TransInsEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eSuck:
                    return AutoSkillEffectInvokerCmd<AbsorbInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eSummon://召唤
                    return AutoSkillEffectInvokerCmd<SummonInstEffectCmd>.AutoCreate();
                // ePercenAttak and ePercenAttakNew map to two distinct classes. Records using the
                // two values therefore run different command code even though the names are close.
                case SkillEffectDataDefine.EInstEffectType.ePercenAttak:
                    return AutoSkillEffectInvokerCmd<PercentDamageInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.ePercenAttakNew:
                    return AutoSkillEffectInvokerCmd<PercentDamageNewInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eDamageTransmit:
                    return AutoSkillEffectInvokerCmd<DamageTransmitInstCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eDispel://驱散
                    return AutoSkillEffectInvokerCmd<DispelInseffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eTeleport:
                    return AutoSkillEffectInvokerCmd<TelePortInseffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eTowSkill://2连击技能
                    return AutoSkillEffectInvokerCmd<TowSkillEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eExchangePos:
                    return AutoSkillEffectInvokerCmd<ExchangePosInsEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eAttriAgainst://属性相克
                    return AutoSkillEffectInvokerCmd<AttributeAgainstInstCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eTagAttach:
                    return AutoSkillEffectInvokerCmd<TagAttachInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eStateAttach:
                    return AutoSkillEffectInvokerCmd<StateAttachInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eAddMoney:
                    return AutoSkillEffectInvokerCmd<AddMoneyInsEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eAbnormalSkillTime://变更技能使用时间
                    return AutoSkillEffectInvokerCmd<AbnormalSkillInsEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eRotateDamage://旋转伤害
                    return AutoSkillEffectInvokerCmd<RotateDamageEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eModifyHeroSkillEffect:
                    return AutoSkillEffectInvokerCmd<ModifyHeroSkillEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eAttributeSkillDamage:
                    return AutoSkillEffectInvokerCmd<AttributeDamageCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eModifiyHeroSkillCdTime:
                    return AutoSkillEffectInvokerCmd<ModifiySkillCdTimeCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eModifiySkillIcon:
                    return AutoSkillEffectInvokerCmd<ModifySkillIconCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eThinkingHeal:
                    return AutoSkillEffectInvokerCmd<ThinkingHealInsEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eSelectSkill:
                    return AutoSkillEffectInvokerCmd<SelectSkillEffectCmd>.AutoCreate();
                // The enum member names and the command class names do not share a prefix here.
                // The pairing exists only in these case lines, so renaming either side must keep
                // the pair matched.
                case SkillEffectDataDefine.EInstEffectType.eYiAngerInsEffect:
                    return AutoSkillEffectInvokerCmd<EyuAngerSkillEffectCmd21601>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eYiBaojunInsEffect:
                    return AutoSkillEffectInvokerCmd<EyuBaojunInsEffectCmd21602>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eTriggerTagModifier:
                    return AutoSkillEffectInvokerCmd<TriggerTagModifierInstCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eTriggerEventHandler:
                    return AutoSkillEffectInvokerCmd<TriggerEventHandlerInstCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eExchangeAttribueIns:
                    return AutoSkillEffectInvokerCmd<ExchangeAttribueInsCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eContrllObjectInstEffect:
                    return AutoSkillEffectInvokerCmd<ContrllObjectInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eTeleAttackEffect:
                    return AutoSkillEffectInvokerCmd<TeleAttackEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eRequestUseSkill:
                    return AutoSkillEffectInvokerCmd<RequestUseSkillCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eShoesInstEffect:
                    return AutoSkillEffectInvokerCmd<ShoesInstEffectCmd>.AutoCreate();
                // Enum member and class names are spelled as they are declared. Case labels and
                // generic arguments must match those declarations exactly, or the file will not
                // compile.
                case SkillEffectDataDefine.EInstEffectType.eInvkeLuaInstEffect:
                    return AutoSkillEffectInvokerCmd<InvkeLuaInstEffectCmd44>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eNormalAttackCD:
                    return AutoSkillEffectInvokerCmd<NormalAttackCDInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EInstEffectType.eHuangZiSprint:
                    return AutoSkillEffectInvokerCmd<HuangZiSprintEffectCmd>.AutoCreate();



                // Any instant type without a case, including members added to the enum later,
                // reaches this branch. The method then returns null, so a new instant effect needs
                // its own case here to produce a command.
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Unlike the instant branch, this switch never yields null: every path returns a command.
        /// A buff type with no specific case still gets the generic BuffInvokeCmd from the default
        /// branch.
        /// </summary>
        private static ICommand CreateBuffInvoker(SkillEffectDataDefine.EBuffEffectType type) {
            switch (type) {
                case SkillEffectDataDefine.EBuffEffectType.eAlterUnitAttr:
                    // The enum value and the class name do not follow one naming pattern; for
                    // example, eAlterUnitAttr maps to BuffADEffectCmd. When tracing a buff type,
                    // look up its case rather than guessing the class from the name.
                    return AutoSkillEffectInvokerCmd<BuffADEffectCmd>.AutoCreate(); 
                case SkillEffectDataDefine.EBuffEffectType.eModifyMagicDamage:
                    return AutoSkillEffectInvokerCmd<BuffAPEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eModifyTrueDamage:
                    return AutoSkillEffectInvokerCmd<BuffRealDamageCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eAlterHeroAttribute:
                    return AutoSkillEffectInvokerCmd<BuffAlterHeroAttributeCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eGiddyHero:
                    return AutoSkillEffectInvokerCmd<BuffGiddyHeroEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eTerrifyHero:
                    return AutoSkillEffectInvokerCmd<BuffTerrifyEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eTrigger:
                    return AutoSkillEffectInvokerCmd<BuffTriggerEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eTriggerSkill:
                    return AutoSkillEffectInvokerCmd<BuffTriggerSkillCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eModifyHeal:
                    return AutoSkillEffectInvokerCmd<BuffHealEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eModifyDamageRebound:
                    return AutoSkillEffectInvokerCmd<BuffReboundEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eShield:
                    return AutoSkillEffectInvokerCmd<BuffShieldEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eDamageAbsorb:
                    return AutoSkillEffectInvokerCmd<BuffAbsorbEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eTanunt:
                    return AutoSkillEffectInvokerCmd<BuffTanuntCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eImmune:
                    return AutoSkillEffectInvokerCmd<BuffImmuneEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eUseSkillTime:
                    // eUseSkillTime is handled by BuffLethargyEffectCmd. The class name gives no
                    // hint of this link, so search by the enum value when following this effect.
                    return AutoSkillEffectInvokerCmd<BuffLethargyEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eGod:
                    return AutoSkillEffectInvokerCmd<BuffGodEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eGodDeath:
                    return AutoSkillEffectInvokerCmd<BuffGodDeathEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eHalo:
                    return AutoSkillEffectInvokerCmd<BuffHaloEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eMiss:
                    return AutoSkillEffectInvokerCmd<BuffMissEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eResolve:
                    // eResolve maps to BuffInvokeCmd, the same class the default branch returns.
                    // This case therefore gives the same result as leaving it out.
                    return AutoSkillEffectInvokerCmd<BuffInvokeCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eSilent:
                    return AutoSkillEffectInvokerCmd<BuffSilentInstEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eSelfAttributeHalo:
                    return AutoSkillEffectInvokerCmd<BuffAttributeHaloCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eTargetPointEffect:
                    return AutoSkillEffectInvokerCmd<BuffHighLandEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eTwoAttack:
                    return AutoSkillEffectInvokerCmd<BuffYiDoubleAttackCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eUnMoveable://不可移动
                    return AutoSkillEffectInvokerCmd<BuffUnmoveAbleEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eInvisible://不可见
                    return AutoSkillEffectInvokerCmd<BuffInvisibleSkillEffctCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.ePoison:
                    return AutoSkillEffectInvokerCmd<BuffPoisioneffectCmd>.AutoCreate();
                
                


                // buff类型
                case SkillEffectDataDefine.EBuffEffectType.eBuffEffecCommon1006:
                case SkillEffectDataDefine.EBuffEffectType.eBuffEffecCommon1007:
                    return AutoSkillEffectInvokerCmd<BuffInvokeCmd>.AutoCreate();
                // The numbered buff types from here down each map to a dedicated class. Removing
                // any of these cases would not raise an error; it would silently switch that type
                // to the generic BuffInvokeCmd.
                case SkillEffectDataDefine.EBuffEffectType.eBuffEffecYi21101:
                    return AutoSkillEffectInvokerCmd<BuffAction21101Cmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eEyuShengJia21102:
                    return AutoSkillEffectInvokerCmd<BuffAction21102Cmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eYiReturnLife21603:
                    return AutoSkillEffectInvokerCmd<BuffEffectCmd21603>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eYiReturnLift21604:
                    return AutoSkillEffectInvokerCmd<BuffEffectCmd21604>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eEyuJuzhong21401:
                    return AutoSkillEffectInvokerCmd<BuffConcentrateEffectCmd>.AutoCreate();
                // The enum member name and the class name carry no shared token, so this case is
                // the only place that links eBuffEffecYi2000111 to BuffKillBloodEffectCmd.
                case SkillEffectDataDefine.EBuffEffectType.eBuffEffecYi2000111:
                    return AutoSkillEffectInvokerCmd<BuffKillBloodEffectCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eBuffEffecEyu21703:
                    return AutoSkillEffectInvokerCmd<BuffTimDownHpCmd>.AutoCreate();
                case SkillEffectDataDefine.EBuffEffectType.eBuffEffecEyu21801:
                    return AutoSkillEffectInvokerCmd<BuffEffectCmd21801>.AutoCreate();

                // This is the catch-all for buff types: any value without a case, eNone included
                // if it were ever passed in, produces BuffInvokeCmd. A missing case therefore
                // shows up as generic buff behaviour rather than as a null command or an
                // exception.
                default:
                    return AutoSkillEffectInvokerCmd<BuffInvokeCmd>.AutoCreate();
            }
        }
    }
}
