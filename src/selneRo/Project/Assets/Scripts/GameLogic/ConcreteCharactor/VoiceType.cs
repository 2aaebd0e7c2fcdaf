#region


#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor
{
    /// <summary>
    /// Implicit values 0 to 2; Team_Self is the default.
    /// </summary>
    public enum TargetTeamType
    {
        /// <summary>
        /// 己方
        /// </summary>
        Team_Self,

        /// <summary>
        /// 敌方
        /// </summary>
        Team_Enemy,

        /// <summary>
        /// 对自己/对其他人
        /// </summary>
        Team_Other,
        /// <summary>
        /// The spelling the character manager uses for the own team.
        /// </summary>
        Team_Mate = Team_Self,
    }

    /// <summary>
    /// Implicit values 0 to 3.
    /// </summary>
    public enum VoiceType
    {
        // 英雄站立
        Stand,

        // 英雄移动
        Move,

        // 英雄击杀
        Kill,

        // 英雄出生
        Appear,
    }
}
