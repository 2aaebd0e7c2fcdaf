/*
 * Small enums for calculation method, comparison, skill state and target side. CompareMethod and
 * TargetType are marked serializable, while the other two are not.
 */
#region

using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;

#endregion

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
    public enum CalMothod
    {
        ADD,
        SUM,
        MUL,
        DIV,
    }

    [Serializable]
    public enum CompareMethod
    {
        Equal,
        Less,
        LessEqual,
        Greater,
        GreaterEqual,
    }

    /// <summary>
    /// SkillState has no access modifier, so it is internal to its assembly.
    /// </summary>
    enum SkillState
    {
        Skill_CDing,
        Skill_OKing,
        Skill_ISInvoke,
        Skill_NOLearn
    }

    [Serializable]
    public enum TargetType
    {
        /// <summary>
        /// Self is 0, the default, and Enemy shares 1 with CurTargetEnemy.
        /// </summary>
        Self = 0,
        CurTargetEnemy,
        /// <summary>
        /// The spelling the enemy-around check uses.
        /// </summary>
        Enemy = CurTargetEnemy,
    }

}
