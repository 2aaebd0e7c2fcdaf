/*
 * Defines the base skill-effect command. Do checks and unwraps its two untyped arguments, asks the
 * _ShouldInvoker gate, and only then runs _CmplEffect, which subclasses override to apply the
 * effect. The generic subclass gives each concrete effect type one shared static instance.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    //////////////////////////////////////////////////////////////////////////
    // SkillEffectInvokerCmd
    //////////////////////////////////////////////////////////////////////////
    public class SkillEffectInvokerCmd : ICommand
    {
        public SkillEffectInvokerCmd() {}
        
        /// <summary>
        /// An argument of the wrong type fails the as cast just like null, so either case throws
        /// ArgumentException. A false gate returns false without applying anything.
        /// </summary>
        public bool Do (object param1, object param2)
        {
            var args = param1 as xGameData.SkillEffect.SkillEffectData;
            if (args == null)
            {
                throw new ArgumentException("Need SkillEffectData got null");
            }
            
            var param = param2 as DataManager.SkillParam;
            if (param == null)
            {
                throw new ArgumentException("Need SkillParam got null");
            }
            
            if (!_ShouldInvoker(args, param))
            {
                return false;
            }
            
            return _CmplEffect(args, param);
        }
        
        public void UnDo (object param1, object param2) {}
        
        protected virtual bool _CmplEffect (xGameData.SkillEffect.SkillEffectData data, SkillParam param) { return true; }
        
        /// <summary>
        /// In PVP combat, effects whose BuffType is BET_INVALID are blocked; in other modes every
        /// effect passes.
        /// </summary>
        protected virtual bool _ShouldInvoker (xGameData.SkillEffect.SkillEffectData data, SkillParam param)
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP &&
                data.BuffType == xGameData.SkillEffect.SkillEffectDataDefine.EBuffEffectType.BET_INVALID)
            {
                return false;
            }
            return true;
        }
    };

    //////////////////////////////////////////////////////////////////////////
    public class AutoSkillEffectInvokerCmd<T> : SkillEffectInvokerCmd where T : new()
    {
        /// <summary>
        /// Returns the same instance on every call, created once per T. Because of this, subclasses
        /// must keep no per-call state in fields.
        /// </summary>
        public static T AutoCreate () { return _instance; }

        private static T _instance = new T();
        
        public AutoSkillEffectInvokerCmd() {}
    };
}
