namespace xGameData.SkillEffect
{
    /// <summary>
    /// Definitions of the skill effect data: effect and buff kinds, target masks, blend and
    /// interrupt rules, and the meaning of some effect parameters.
    /// </summary>
    public class SkillEffectDataDefine
    {
        /// <summary>
        /// Instant effect kinds. The e* names are the kinds the effect invoker builds a command for;
        /// the other names are spellings of these used by the commands, the abnormal actions and
        /// the combat rules.
        /// </summary>
        public enum EInstEffectType
        {
            eNone = 0,
            eSwitchHeroRandom = 1,
            eAwakeGodBeast = 2,
            eAttrAD = 3,
            eAttrAP = 4,
            eAttrRealDam = 5,
            eAttrAttribute = 6,
            eAttrHPPercent = 7,
            eSprint = 8,
            eHitBack = 9,
            eHitFly = 10,
            eHitDown = 11,
            eCatch = 12,
            eTransfer = 13,
            eSuck = 14,
            eSummon = 15,
            ePercenAttak = 16,
            ePercenAttakNew = 17,
            eDamageTransmit = 18,
            eDispel = 19,
            eTeleport = 20,
            eTowSkill = 21,
            eExchangePos = 22,
            eAttriAgainst = 23,
            eTagAttach = 24,
            eStateAttach = 25,
            eAddMoney = 26,
            eAbnormalSkillTime = 27,
            eRotateDamage = 21103,
            eModifyHeroSkillEffect = 28,
            eAttributeSkillDamage = 29,
            eModifiyHeroSkillCdTime = 30,
            eModifiySkillIcon = 31,
            eThinkingHeal = 32,
            eSelectSkill = 33,
            eYiAngerInsEffect = 34,
            eYiBaojunInsEffect = 35,
            eTriggerTagModifier = 36,
            eTriggerEventHandler = 37,
            eExchangeAttribueIns = 38,
            eContrllObjectInstEffect = 39,
            eTeleAttackEffect = 21202,
            eRequestUseSkill = 40,
            eShoesInstEffect = 41,
            eInvkeLuaInstEffect = 42,
            eNormalAttackCD = 43,
            eHuangZiSprint = 44,

            EIET_BUFF = 100,
            EIET_TYPE_TAUNT = 101,
            CTRL_DAMAGE = 102,
            CTRL_DAMAGY_NO_MISS = 103,
            CTRL_BATTLE_RESULT = 104,
            EF_DAMAGE_SHIELD = 105,
            INST_ADD_POSBOUNCE = 106,
            Effect_38 = 107,

            NONE = eNone,
            EIET_None = eNone,
            InsEf_None = eNone,
            EIET_PHYDAMAGE = eAttrAD,
            EIET_ATTACK = eAttrAD,
            EIET_SPLDAMAGE = eAttrAP,
            EIET_REALDAMAGE = eAttrRealDam,
            EIET_REDUCE_HP = eAttrHPPercent,
            EIET_HEAL = eAttrHPPercent,
            EIET_TYPE_SPRIT = eSprint,
            ST_SPRITE = eSprint,
            ium_ActionSprite = eSprint,
            EINST_CLONE = eSprint,
            ST_HITBACK = eHitBack,
            BackNodeMove = eHitBack,
            EBUFF_INST_HITBACK = eHitBack,
            ST_HITDOWN = eHitDown,
            BottomDead = eHitDown,
            EBUFF_INST_HITDOWN = eHitDown,
            ST_HITFLY = eHitFly,
            InstEffect_HitFly = eHitFly,
            EBUFF_INST_HITFLY = eHitFly,
            ENUM_INSTEFFECT_CATCH = eCatch,
            TargetLocMove = eCatch,
            EINST_CATCHHERO = eCatch,
            EINST_TRANS = eTransfer,
            eEffecType_GotoXYZ_Rush = eTransfer,
            EIET_ADSORBLOSS = eSuck,
            EIT_SUCK_HP = eSuck,
            SUMMON = eSummon,
            EIET_RATIO_DAMAGE_PER_LAYER = ePercenAttak,
            EIET_DAMAGE_TRANSMIT = eDamageTransmit,
            SE_NEWTELEPORT = eTeleport,
            INST_EFFECT_TELEPORT = eTeleport,
            EINST_STIFFTELEPORT = eTeleport,
            ST_EXCHANGEPOS = eExchangePos,
            ExchangePos = eExchangePos,
            EINST_EXCHANGEPOSTION = eExchangePos,
            EET_CHANGEPOS = eExchangePos,
            EIET_DAMAGE_ATTRIBUTE_AGAINST = eAttriAgainst,
            INSTEFF_ABNORMALSKILL = eAbnormalSkillTime,
            ESKILL_USEDIASKILL = eAbnormalSkillTime,
            EIET_ROTATEDAMAGE = eRotateDamage,
            EIET_PHYSICS = eRotateDamage,
            InstEffect_RotationDamage = eRotateDamage,
            EIET_ATTRIBUTEDAMAGE = eAttributeSkillDamage,
            INST_EFFECT_THINKINGHEAL = eThinkingHeal,
            EIET_EYUBAOJUN = eYiBaojunInsEffect,
            EET_SKILL_TRIGGER_CHECK = eTriggerEventHandler,
            EIET_ADD_EVENT_TRIGGER = eTriggerEventHandler,
            ADD_EFFECT_FROM_OTHER_TIRGGER_ID = eTriggerEventHandler,
            EIET_TELEATTACKINST = eTeleAttackEffect,
            SE_TELE_DAMAGE = eTeleAttackEffect,
            INST_EFFECT_TELEATTACK = eTeleAttackEffect,
            EIET_SKILL = eRequestUseSkill,
        }

        /// <summary>
        /// Buff kinds. EBEF_* is numbered like the buff action class it builds (EBEF_ANGER is
        /// BuffBaseAction15); the e* kinds the effect invoker knows share those numbers where they
        /// add the same buff.
        /// </summary>
        public enum EBuffEffectType
        {
            eNone = 0,
            EBEF_AP_DAMAE = 1,
            EBEF_AD_DAMAE = 2,
            EBEF_DEAD_RELIVE = 3,
            EBEF_CONTROL_LUA = 5,
            EBEF_INVISIBLE = 6,
            EBEF_MOVE_SPEED = 7,
            EBEF_ATTR_INCREASE = 9,
            EBEF_REPEL = 11,
            EBEF_TREASUREBOX = 12,
            EBEF_SWEEP_LUA = 14,
            EBEF_ANGER = 15,
            EBEF_DELAY_BUFF = 17,
            EBEF_SELF_TREASUREBOX = 18,
            EBEF_LUA_SCRIPT = 19,
            EBEF_ARROW_FLY = 20,
            EBEF_MAGIC_SHIELD = 21,
            EBEF_CHANGE_TERRAIN = 23,
            EBEF_ADVAMCE_ATTACK = 24,
            EBEF_DYNAMIC_ANIMTOR = 25,
            EBEF_AGGRO = 26,
            EBEF_INVINCIBLE = 27,
            EBEF_BACK_FLY = 29,
            EBEF_JUMP_FLOOR = 33,
            EBEF_CHANGE_ACTION = 37,
            EBEF_BOUNCE_CHAIN = 38,
            EBEF_REMOVE_BUFF = 40,
            EBEF_EFFECT_DIRECTTRIGGER = 42,
            EBEF_ACCELERATION_WALK = 43,
            EBEF_CHANGNG_ACTIONNAME = 45,
            EBEF_GROUNDING_BIND = 46,
            EBEF_CHANGE_TEMPLATE = 47,
            EBEF_REVERT_CONTROL = 48,
            EBEF_CRISIS_CONTROL = 49,
            EBEF_INHERIT_ANGER = 50,
            EBEF_NOTOUCH_CONTROL = 51,
            EBEF_MOVEENDBUFF = 52,
            EBEF_JUMPFLOAT = 53,
            EBEF_FLOATWITHAOE = 54,
            EBEF_REVERTINVINCIBLE = 55,
            EBEF_ATTRIBUTE_HALO = 56,
            EBEF_HIGHLAND_HALO = 57,
            EBEF_DOUBLE_ATTACK = 58,
            EBEF_MASKER = 59,
            EBEF_SWITCH_SKILL = 60,
            EBEF_PLAY_GE = 1000,
            EBEF_COMBAT_TEXT = 1001,
            EBEF_PLAY_CMERA = 1002,
            EBEF_CHAIN_GRAD = 1003,
            EBEF_ADDITIONAL_ATK = 1004,
            EBEF_SET_CONCENTRATE = 1005,
            EBEF_ACCELERATION_BEAT = 1006,
            EBEF_UNIFORM_DRAG = 1007,
            EBEF_HIT_VIRTUAL = 1008,
            EBEF_PROTECT = 20401,
            EBEF_ACCELERATION_WALK_V2 = 21101,
            EBEF_TAOLU = 21102,
            EBEF_ATTENTION = 21401,
            EBEF_DROP = 21603,
            EBEF_TIAN_YI = 21604,
            EBEF_DOUBLEHIT = 21703,
            EBEF_DEATH_GUARD = 21801,
            EBEF_STONEWALL = 22102,
            EBEF_TEST = 30101,
            EBEF_SET_GRAVITY = 30103,
            EBEF_LIETOU = 30401,
            EBEF_XUNJI = 30701,
            EBEF_DEATH_SPECIAL = 40301,
            EBEF_SGSCORPIONS = 41001,
            EBEF_CANONBALL = 43701,
            EBEF_ATTACKINTIMES = 44504,
            EBEF_BEHEMOTH = 2000111,

            eAlterUnitAttr = EBEF_AD_DAMAE,
            eModifyMagicDamage = EBEF_AP_DAMAE,
            eModifyTrueDamage = 101,
            eAlterHeroAttribute = EBEF_CONTROL_LUA,
            eGiddyHero = 102,
            eTerrifyHero = 103,
            eTrigger = 104,
            eTriggerSkill = 105,
            eModifyHeal = 106,
            eModifyDamageRebound = 107,
            eShield = EBEF_MAGIC_SHIELD,
            eDamageAbsorb = 108,
            eTanunt = 109,
            eImmune = 110,
            eUseSkillTime = 111,
            eGod = EBEF_INVINCIBLE,
            eGodDeath = 112,
            eHalo = EBEF_ATTRIBUTE_HALO,
            eMiss = 113,
            eResolve = 114,
            eSilent = 115,
            eSelfAttributeHalo = 116,
            eTargetPointEffect = EBEF_HIGHLAND_HALO,
            eTwoAttack = EBEF_DOUBLE_ATTACK,
            eUnMoveable = EBEF_GROUNDING_BIND,
            eInvisible = EBEF_INVISIBLE,
            ePoison = 117,
            eBuffEffecCommon1006 = EBEF_ACCELERATION_BEAT,
            eBuffEffecCommon1007 = EBEF_UNIFORM_DRAG,
            eBuffEffecYi21101 = EBEF_ACCELERATION_WALK_V2,
            eEyuShengJia21102 = EBEF_TAOLU,
            eYiReturnLife21603 = EBEF_DROP,
            eYiReturnLift21604 = EBEF_TIAN_YI,
            eEyuJuzhong21401 = EBEF_ATTENTION,
            eBuffEffecYi2000111 = EBEF_BEHEMOTH,
            eBuffEffecEyu21703 = EBEF_DOUBLEHIT,
            eBuffEffecEyu21801 = EBEF_DEATH_GUARD,

            CONTROL = 120,
            CONFUSE = 121,
            FREEZE = 122,
            STATIC = 123,
            ATTRACTION = 124,
            CANNON_ATTRACT = 125,
            BUFF = 126,
            EBET_CACHE_DAMAGE = 127,
            EBET_EFFECT_ONE = 128,
            EBET_HPPERCENT_DMG = 129,
            EBET_OnGround = 130,
            EBET_SPEEDDOWN = 131,
            EBET_SPEEDUP = 132,
            EBET_YINGZHAODAN = 133,

            NONE = eNone,
            EBET_NULL = eNone,
            EBET_None = eNone,
            Buf_None = eNone,
            EBE_NONE = eNone,
            BET_INVALID = eNone,
            EBRT_INVAILD = eNone,
            STUN = eGiddyHero,
            EBT_GIDDY = eGiddyHero,
            EBUFF_TYPE_GRIDDY = eGiddyHero,
            EBUFF_GRIDDY_HERO = eGiddyHero,
            BUFF_TERRIFY = eTerrifyHero,
            EBUFF_TYPE_TERRIFY = eTerrifyHero,
            BUFF_EFFECT_TERRIFY = eTerrifyHero,
            EBUFF_TYPE_LETHARGY = eUseSkillTime,
            BuffEffect_Lethargy = eUseSkillTime,
            DAMAGESHIELD = eShield,
            EBUFF_TYPE_MRESISTDAMAGE = eImmune,
            EBET_REALDAMAGE = eModifyTrueDamage,
            EBET_PHYDAMAGE = eAlterUnitAttr,
            EBET_SPLDAMAGE = eModifyMagicDamage,
            EBET_BACKWARD_DAMAGE = eModifyDamageRebound,
            EBET_POISIONSEX = ePoison,
            REPEL = EBEF_REPEL,
            EBET_ChangeModel = EBEF_CHANGE_TEMPLATE,
            Buf_Special_ChangeModel = EBEF_CHANGE_TEMPLATE,
            EBET_APPEAR_PROTECT = EBEF_PROTECT,
        }

        /// <summary>
        /// Bits of a team target mask; bit 1 is the releaser itself.
        /// </summary>
        public enum ETeamTargetMask
        {
            ETTM_SELF = 1,
        }

        /// <summary>
        /// Who a halo buff reaches (param 1 of the halo buff).
        /// </summary>
        public enum EEffectTarget
        {
            EET_INVALID_SELF = 1,
            EET_INVALID_ENEMY = 2,
            EET_INVALID_FRIEND = 3,
            EET_INVALID_SELF_NEAR_ENEMY = 4,
        }

        /// <summary>
        /// What an effect that steals life gives back, and from which damage.
        /// </summary>
        public enum EEffectVampireType
        {
            NONE = 0,
            HP = 1,
            MP = 2,
            BOTH = 3,

            EEVT_NONE = NONE,
            EEFFECT_VAMPIRE_NONE = NONE,
            VAMPIRE_NONE = NONE,
            EEVT_VAMPIRE = HP,
            EEVT_HP_VAMPIRIC = HP,
            EEFFECT_VAMPIRE_PHYSICS = 4,
            EEVT_SUCK_BLOOD_AD = EEFFECT_VAMPIRE_PHYSICS,
            EEVT_AD_VAMPIRIC = EEFFECT_VAMPIRE_PHYSICS,
            VAMPIRE_ATTACK = EEFFECT_VAMPIRE_PHYSICS,
            ATM_DAMAGE_VAL = EEFFECT_VAMPIRE_PHYSICS,
            EEFFECT_VAMPIRE_MAGIC = 5,
            EEVT_SUCK_BLOOD_AP = EEFFECT_VAMPIRE_MAGIC,
            VAMPIRE_MAGIC = EEFFECT_VAMPIRE_MAGIC,
            AP_DAMAGE_VAL = EEFFECT_VAMPIRE_MAGIC,
            EEFFECT_VAMPIRE_ALL = 6,
            AD_AP_DAMAGE_VAL = EEFFECT_VAMPIRE_ALL,
            EEVT_SPECIAL = 7,
            EEVT_STIFF = 8,
        }

        /// <summary>
        /// Which damage counts for a life-steal effect: the skill's own or the area's.
        /// </summary>
        public enum EEffectVamNumType
        {
            EVNT_SKILL = 1,
            EVNT_AREA = 2,
        }

        /// <summary>
        /// Extra condition an effect needs to apply.
        /// </summary>
        public enum EEffectExtraCondition
        {
            EEEC_NONE_CONDITION = 0,
            EBackward = 1,
            Disple = 2,
        }

        /// <summary>
        /// What a controlled-object effect acts on.
        /// </summary>
        public enum EArgType
        {
            AGS_AIOBJECT = 1,
            AGS_HCSELF = 2,
        }

        /// <summary>
        /// What happens when a buff lands on an actor that already has it: stack, replace the old
        /// one, or drop the new one.
        /// </summary>
        public enum EBuffBlendType
        {
            EBBT_ADDOVERLAY = 1,
            EBBT_REPLACE = 2,
            EBBT_ABANDON = 3,
        }

        /// <summary>
        /// How a buff counts for dispel: one the actor suffers (a debuff).
        /// </summary>
        public enum EBuffType
        {
            EBT_SUFFER = 1,
        }

        /// <summary>
        /// Parameter slots of an effect, for GetParam.
        /// </summary>
        public enum EInstanceEffectParam
        {
            PART_0 = 0,
            PART_1 = 1,
            PART_2 = 2,
            PART_3 = 3,
            PART_4 = 4,
            PART_5 = 5,
            PART_6 = 6,
            PART_7 = 7,
            PART_8 = 8,
        }

        /// <summary>
        /// The value an absorb effect moves between actors.
        /// </summary>
        public enum EInstanceEffectAttributeType
        {
            HP = 1,
            MP = 2,
            XP = 3,
        }

        /// <summary>
        /// How an absorb effect turns its parameter into an amount: a constant, a percent of the
        /// value, or a number scaled by the effect.
        /// </summary>
        public enum EInstanceEffectAttributeCovertType
        {
            CONSTANT = 1,
            PERCENT = 2,
            NUMBER = 3,
        }

        /// <summary>
        /// Bits of an effect's InterruptFlag: what ends the effect (or, for the *ENABLED bits,
        /// what it needs).
        /// </summary>
        public enum EInterruptType
        {
            HIT = 0,
            HITSTOP = 1,
            MOVEMENT = 2,
            NORMALATTACK = 3,
            ACTIVEENABLED = 4,
            ACTIVEDISABLED = 5,
            ALIVEENABLED = 6,
            ALIVEDISABLED = 7,
            ADDBUFFCONTROL = 8,
            ADDBUFFCONFUSE = 9,
            ADDBUFFSTUN = 10,
            ADDBUFFFREEZE = 11,
            ADDBUFFSTATIC = 12,
            ADDBUFFREPEL = 13,
            ADDBUFFATTRACTION = 14,
            ADDBUFFCANNONATTRACT = 15,
        }

        /// <summary>
        /// Whether the bit of type is set in an InterruptFlag.
        /// </summary>
        public static bool GetSpecificTriggerType(int iFlag, EInterruptType type)
        {
            return (iFlag & (1 << (int)type)) != 0;
        }
    }
}
