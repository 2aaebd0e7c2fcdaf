#region

using System;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Implicit values 0 to 2.
    /// </summary>
    public enum AttackType
    {
        Normal_Attack,
        Use_Skill,
        Euqip_Skill,
        /// <summary>
        /// The spelling the creators use for the normal attack.
        /// </summary>
        General = Normal_Attack,
    }

    /// <summary>
    /// Team_All is 2, a value of its own, not a flag combination of the other two.
    /// </summary>
    public enum TeamType
    {
        Team_Self = 0,
        Team_Enemy = 1,
        Team_All = 2,
    }
}
