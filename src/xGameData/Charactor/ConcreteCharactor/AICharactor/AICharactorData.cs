using System.Collections.Generic;
using xGameData.Charactor;

namespace xGameData.Charactor.ConcreteCharactor.AICharactor
{
    /// <summary>
    /// Static data of an AI object (configs/AIObject): a projectile, halo, trap or summoned object
    /// a skill creates. Its key extra data are the effects it invokes on a hit.
    /// </summary>
    public class AICharactorData : CharactorData
    {
        /// <summary>
        /// Which concrete AI object is built for the data.
        /// </summary>
        public enum AiobjectType
        {
            EOT_TRACE = 1,
            EOT_DAMAGEREFLECT_ = 2,
            EOT_DAMAGEREFLECT_LUACALLBACK = 3,
            EOT_ABSORBEFFECT = 4,
            EOT_RANDOMPOSITION = 5,
            EOT_HOOK = 6,
            EOT_SKILLOBJECT = 7,
            EOT_MEDUSA = 8,
            EOT_FIRE = 9,
            EOT_CONTROL = 10,
            AIOT_SUMMONED = 11,
            Restrict = 12,
        }

        /// <summary>
        /// What the object does to actors it reaches.
        /// </summary>
        public enum AIEffectType
        {
            AIEffect_Bump = 0,
            AIEffect_Halo = 1,
            AIEffect_Felted = 2,
            AIEffect_Destoryai = 3,
        }

        /// <summary>
        /// Move types that are not AICharactorControllerDefine.MoveType values.
        /// </summary>
        public static class AIMoveModel
        {
            public const int STATIC = 0;
        }

        public enum CollidRangeType
        {
            Range_Not = 0,
            Range_Circle = 1,
            Range_Rectangle = 2,
            CornerSector = 3,
        }

        /// <summary>
        /// Whose actors the object collides with (or targets).
        /// </summary>
        public enum CollidTeamType
        {
            CollidTeamType_All = 0,
            EnemyTeam = 1,
            SameTeam = 2,
            MasterSelf = 3,

            Enemy = EnemyTeam,
            TeamMate = SameTeam,
        }

        /// <summary>
        /// Who the destroy effects reach: the target alone, a circle or ring around the object,
        /// the nearest other target, or a line beyond the first target hit.
        /// </summary>
        public enum DestroyEffectRangeType
        {
            Solo = 0,
            Circle = 1,
            Ring = 2,
            SoloPriority = 3,
            LINELIMIT = 4,
        }

        public enum FristFindTargetRule
        {
            Target_Random = 0,
            Target_Soldier = 1,
            Target_Build = 2,
            Target_Hero = 3,
            Target_MasterTarget = 4,
            Target_NearMaster = 5,
            MasterChoose = 6,
            HeroTargetEnemyIndex = 7,
            MuaualIndex = 8,
        }

        public enum TeamRenderType
        {
            Render_visible = 0,
            Render_simple = 1,
        }

        /// <summary>
        /// Where the object is born.
        /// </summary>
        public enum WhereBrithModel
        {
            OnCaster = 0,
            OnSkilltranform = 1,
            OnTarget = 2,
            FrontOfTarget = 3,
            OnContextWithAngle = 4,
            OnContextRondomPostion = 5,
            OnSkilltranRondomPostion = 6,
            OnTargetRondomPostion = 7,
            OnTargetSkillPostion = 8,

            EWBM_RAISER = OnCaster,
            POINT_START = OnCaster,
            EWBM_SUMMON = OnSkilltranform,
            EWBM_TARGETPOSITION = OnTargetSkillPostion,
            POINT_SCENE = OnTargetSkillPostion,
            POINTTARGET_SCENE = OnTarget,
            POINT_SCENE_ANGLE = OnContextWithAngle,
        }

        /// <summary>
        /// How objects of the same class share the scene: several at once or one after another.
        /// </summary>
        public enum MutuallyAIType
        {
            EMAT_SAMETIME = 1,
            EMAT_DIFFTIME = 2,
        }

        public enum ShowEffectTeamType
        {
            EPT_HERO = 0,
            EPT_TEAM = 1,
            EPT_ENMY = 2,
        }

        public AICharactorData(int iRoleID)
            : base(iRoleID)
        {
            Model = string.Empty;
            LuaPath = string.Empty;
            ObjectDummy = string.Empty;
            SelfCollisionDummy = string.Empty;
            Scale = 1.0f;
            DestroySkillEffects = new List<int>();
            LoopSkillEffects = new List<int>();
        }

        public AiobjectType ObjectClass { get; set; }
        public int UniqueAIObjClass { get; set; }
        public string Model { get; set; }
        public string LuaPath { get; set; }
        public float Scale { get; set; }
        public bool UseGravity { get; set; }
        public bool IsOnShowMiniMap { get; set; }
        public float FogRange { get; set; }
        public ShowEffectTeamType ShowEffectType { get; set; }
        public bool IsCommon { get; set; }

        // Birth and life
        public WhereBrithModel BrithModel { get; set; }
        public string ObjectDummy { get; set; }
        public float Angle { get; set; }
        public float LifeTime { get; set; }
        public float ChangeStateTime { get; set; }
        public MutuallyAIType MutuAItype { get; set; }
        public int SameSceneMaxCounter { get; set; }

        // Movement
        public int MoveType { get; set; }
        public float Speed { get; set; }
        public float FlyingDistance { get; set; }
        public float MaxDistance { get; set; }

        // Targets and collision
        public AIEffectType IsHalo { get; set; }
        public FristFindTargetRule FristTargetRule { get; set; }
        public float FindTargetRadius { get; set; }
        public int TargetMasker { get; set; }
        public CollidTeamType TargetTeamType { get; set; }
        public int TargetMaxCounter { get; set; }
        public CollidRangeType CollidType { get; set; }
        public float Collsion { get; set; }
        public float CollidExtraRange { get; set; }
        public string SelfCollisionDummy { get; set; }
        public int CollisionMask { get; set; }
        public CollidTeamType CollidTeam { get; set; }
        public bool CollidSamePlayer { get; set; }
        public int MaxCollisionCount { get; set; }
        public int FeltedMaskType { get; set; }
        public float HaloLoopTime { get; set; }
        public bool HaloSamePlayer { get; set; }
        public bool UseNormalAttack { get; set; }

        // Effects
        public int StartFX { get; set; }
        public int LoopFX { get; set; }
        public int EndFX { get; set; }
        public float LoopEffectTime { get; set; }
        public List<int> LoopSkillEffects { get; set; }
        public DestroyEffectRangeType DestroyRangeType { get; set; }
        public float DestroyEffectRange { get; set; }
        public List<int> DestroySkillEffects { get; set; }
        public TeamRenderType DifferTeamRenderType { get; set; }
    }
}
