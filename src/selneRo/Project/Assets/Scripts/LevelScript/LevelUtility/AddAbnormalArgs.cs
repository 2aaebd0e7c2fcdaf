/*
 * Describes one abnormal action request: its kind, the effect that caused it, attacker, target,
 * destination, motion limits, animation and skill parameters. Clone copies every field into a
 * fresh instance, and Clear puts each field back to the value a new instance starts with, so
 * clearing and constructing give the same state.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using xGameData.SkillEffect;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Request to start an abnormal action (knock back, pull, fear ...) on an actor.
    /// </summary>
    public class AddAbnormalArgs : TEventArgs<AddAbnormalArgs>, IClear
    {
        internal AbnormalActionDefine.AbnormalType Abnormal = default(AbnormalActionDefine.AbnormalType);
        public SkillEffectDataDefine.EInstEffectType instEffect = default(SkillEffectDataDefine.EInstEffectType);
        public SkillEffectDataDefine.EBuffEffectType buffEffect = default(SkillEffectDataDefine.EBuffEffectType);
        public int AttackID;
        public int targetintance;
        public Vector3 targetLoc = Vector3.zero;
        public float Speed;
        public float MaxDistance;
        public float fMaxTime;
        public int Value1;
        public int Value2;
        /// <summary>
        /// Starts as an empty string rather than null, and Clear keeps it that way, so readers get
        /// a string even when no animation is set.
        /// </summary>
        public string animName = string.Empty;
        public SkillParam skillparam;

        public AddAbnormalArgs() { }

        /// <summary>
        /// A copy the abnormal action keeps, so the pooled request can be reused.
        /// </summary>
        public AddAbnormalArgs Clone()
        {
            AddAbnormalArgs args = new AddAbnormalArgs();
            args.Abnormal = Abnormal;
            args.instEffect = instEffect;
            args.buffEffect = buffEffect;
            args.AttackID = AttackID;
            args.targetintance = targetintance;
            // Vector3 is a struct, so the clone gets its own copy of the location; later changes
            // to this request's targetLoc do not reach it.
            args.targetLoc = targetLoc;
            args.Speed = Speed;
            args.MaxDistance = MaxDistance;
            args.fMaxTime = fMaxTime;
            args.Value1 = Value1;
            args.Value2 = Value2;
            args.animName = animName;
            // SkillParam is a reference type (Clear assigns it null), so the clone shares the same
            // SkillParam object rather than a copy of it.
            args.skillparam = skillparam;
            return args;
        }

        public void Clear()
        {
            Abnormal = default(AbnormalActionDefine.AbnormalType);
            instEffect = default(SkillEffectDataDefine.EInstEffectType);
            buffEffect = default(SkillEffectDataDefine.EBuffEffectType);
            AttackID = 0;
            targetintance = 0;
            targetLoc = Vector3.zero;
            Speed = 0f;
            MaxDistance = 0f;
            fMaxTime = 0f;
            Value1 = 0;
            Value2 = 0;
            animName = string.Empty;
            skillparam = null;
        }
    }
}
