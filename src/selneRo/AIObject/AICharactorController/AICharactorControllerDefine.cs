/*
 * Shared enumerations for the AI character controllers. They cover the movement kinds that static
 * data stores as integers, the move and move-step states, and the running/finished result that
 * controller updates hand back as an int.
 */
namespace selneRo.AIObject.AICharactorController
{
    public class AICharactorControllerDefine
    {
        /// <summary>
        /// Static data keeps MoveType as an int, so these values are cast before comparison; the
        /// controller manager adds no move controller for MoveType_None (0) or MoveType_KeepCollide
        /// (7).
        /// </summary>
        public enum MoveType
        {
            MoveType_None,                  //不移动,
            MoveType_MasterDirection,       //朝向主人方向移动#
            MoveType_TargetCharactor,       //朝向目标移动#
            MoveType_Round,
            MoveType_KeepMasterAndTarget,
            MoveType_FlySky,
            MoveType_MoveDestPos,           //直接移动到目标位置
            MoveType_KeepCollide,           //保持碰撞
            MoveType_MoveParaDestPos,       //移动到主人之前的移动参考点
            MoveType_MoveCurve,             //曲线#
            MoveType_MasterDir_Follow,
            MoveType_FirstTarget,           // 朝向第一个目标
            MoveType_Round_Home,
            MoveType_Reflect_Self,          // 反射（自己对 构筑物做反弹）
            MoveType_MasterDireMaxDistance, // 朝向主人方向移动一个最大距离
            MoveType_MoveDestPos_Reflectself,// 直线移动, 到达目标位置时碰撞自己
            /// <summary>
            /// The explicit 17 leaves 16 unassigned after MoveType_MoveDestPos_Reflectself (15),
            /// and MoveType_MasterDir_Angle becomes 18; inserting or reordering members above
            /// changes what stored ints mean.
            /// </summary>
            MoveType_RandomTarget_Round = 17,    // 在出生点和目标之间随机取点移动
            MoveType_MasterDir_Angle,       // 朝向主人方向加角度移动
        }

        /// <summary>
        /// Move-state changes reach the collision controller as ints, and any value other than
        /// MoveState_Stop (0) clears its list of already-hit characters.
        /// </summary>
        public enum MoveState
        {
            MoveState_Stop = 0,
            MoveState_Moving = 1,
            /// <summary>
            /// The spelling the move controller uses for moving.
            /// </summary>
            MoveState_Run = MoveState_Moving,
        }

        public enum MoveStepState
        {
            MoveStep_Direction = 0,
            MoveStep_TargetCharactor = 1,
            MoveStep_KeepDistance=2,       
        }

        /// <summary>
        /// Updates return these as ints: 0 keeps running and 1 is finished; the collision
        /// controller compares its base update result against (int)Update_Finished.
        /// </summary>
        public enum UpdateState
        {
            Update_Running = 0,
            Update_Finished = 1,
        }
    
    }
}
