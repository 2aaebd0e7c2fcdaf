using UnityEngine;
#if TOOL_BUILD

namespace selneRo.GameLogic.SelectTarget
{
    /// <summary>
    /// 可选择的对战角色类型。
    /// </summary>
    public enum SelectTargetRoleType
    {
        SelectTarget_Hero = 0,
        SelectTarget_Build,
        SelectTarget_Solider,
    }

    /// <summary>
    /// 拖动方向
    /// </summary>
    public enum DragDirection
    {
        Direction_Up = 0,
        Direction_Down,
        Direction_Right,
        Direction_Left,
        /// <summary>
        /// The spellings the attack button uses.
        /// </summary>
        Up = Direction_Up,
        Down = Direction_Down,
    }

    /// <summary>
    /// 排序规则
    /// </summary>
    public enum FristSelectRule
    {
        Frist_RoleBlood = 0,
        Frist_Distance,
    }
}
#endif
