namespace xGameData.Skill
{
    /// <summary>
    /// Definitions of the skill data: how a skill is aimed, released and shown, and what it costs.
    /// </summary>
    public class SkillModelDefine
    {
        /// <summary>
        /// How the player aims a skill.
        /// </summary>
        public enum ESkillOperationType
        {
            // released at once, facing as it is
            ACTIVE = 0,
            // aimed at a target
            LockTarget = 1,
            // aimed in a direction
            DIRECTION = 2,
            // aimed at a point or area
            DRAGABLE = 3,
            // used while moving
            EOPT_PORTABLE = 4,
            ESkillOperationType_Effect = 5,
            SkillOp_Homing = 6,
            SkillOp_Radiation = 7,
            SkillOp_locKeep_CancelHoming = 8,

            RawUp = ACTIVE,
            ESOT_Force = ACTIVE,
            FORCE_FACETO = ACTIVE,
            CLICK_ATTACK = LockTarget,
            ESOT_ClickTarget = LockTarget,
            COT_TARGETING = LockTarget,
            TargetJoyValue = LockTarget,
            RELEASE_ADJUST_TARGET = LockTarget,
            ESkillOperationType_Dir = DIRECTION,
            FireOnDirection = DIRECTION,
            ESOT_PICK_DIRECTION = DIRECTION,
            RELEASE_ADJUST_DIRECTION = DIRECTION,
            RawSelectAngle = DIRECTION,
            SOT_SELECT = DRAGABLE,
            RawSelectAreaUp = DRAGABLE,
            ETouch = DRAGABLE,
            RELEASE_ADJUST_LIGHT = DRAGABLE,
            ESOT_Move = EOPT_PORTABLE,
        }

        /// <summary>
        /// How a skill is released.
        /// </summary>
        public enum ESkillReleaseType
        {
            Immediately = 0,
            TARGET = 1,
            ASSASSIN = 2,
            AroundTarget = 3,
            AssistSkill = 4,
            BUFF = 5,
            CST_RELEASE_SELECT = 6,
            ChargeToRelease = 7,
            CurCancle = 8,
            ESkillReleaseType_Direction = 9,
            EW_SUMMON_SIMPLE = 10,
            HoldFinish = 11,
            KeepRunning = 12,
            Movement = 13,
            PASSIVE_NOTICE = 14,
            RAGE = 15,
            SOMERSAULT = 16,
            eAutoRelease = 17,

            Start = Immediately,
        }

        /// <summary>
        /// The range a skill shows and searches: a circle of RangeParam1, a rectangle RangeParam1
        /// long and twice RangeParam2 wide, or a sector of radius RangeParam1 and angle RangeParam2.
        /// </summary>
        public enum ESkillShowType
        {
            ESST_None = 0,
            RANGE_LOCATION = 1,
            RANGE_RECTANGLE = 2,
            RANGE_SECTOR = 3,

            ESST_CircleSelf = RANGE_LOCATION,
            ESST_Rectangle = RANGE_RECTANGLE,
            ESST_Sector = RANGE_SECTOR,
        }

        /// <summary>
        /// Where the shown range is centred.
        /// </summary>
        public enum ESkillShowCenterType
        {
            RELEASER_CENTER = 0,
            TARGET_CENTER = 1,
            TARGET_LOCATION_CENTER = 2,
        }

        /// <summary>
        /// Who a skill is released on.
        /// </summary>
        public enum ESkillTargetSelectType
        {
            RELEASER = 0,
            CUR_TARGET = 1,
            POSITION_TARGET = 2,
            RANGE_TARGET = 3,
        }

        /// <summary>
        /// What a skill costs: nothing, a value of the actor (ConsumType), energy, or a cool down.
        /// </summary>
        public enum ConsumClassType
        {
            NO_CONSUM = 0,
            PROPERTY = 1,
            ENERGY = 2,
            COOL_DOWN = 3,
        }

        /// <summary>
        /// How a cool down change spreads: to the one skill or shared by all.
        /// </summary>
        public enum EMSkillCDType
        {
            SHARE = 1,
        }

        /// <summary>
        /// Which state a skill needs to be usable.
        /// </summary>
        public enum StateCheckerType
        {
            STATE_SHOULD_TRUE = 1,
            STATE_SHOULD_FALSE = 2,
        }
    }
}
