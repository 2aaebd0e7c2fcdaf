using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;

namespace selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState
{ 
    /// <summary>
    /// Flags for moving to a destination; the pool front below passes null when no mode is given.
    /// </summary>
    internal class CMoveMode
    {
        public bool m_bImm = false;//是否中断运动
        public bool m_bColDead = false;//杏彻到目标后不会死亡
        public bool m_destory = true; //自己销毁，否则自动销毁
    }
    internal class MoveDestPostionStatePool : xGameUtility.TPoolClass<MoveDestPostionState>
    {
        /// <summary>
        /// The summon move type that makes this state: a blink, which moves straight to the point
        /// (MoveType_MoveDestPos).
        /// </summary>
        public enum MoveType
        {
            BlinkType = (int)AICharactorControllerDefine.MoveType.MoveType_MoveDestPos,
        }

        public MoveDestPostionStatePool()
            :
            base()
        { }

        public static MoveDestPostionState AutoCreate(Vector3 postion, SummonInstAIAddToSceneParam AIParam = null,CMoveMode mode = null)
        {
            var tmpState = xGameUtility.TPoolClass<MoveDestPostionState>.AutoCreate();
            tmpState.Init(postion, AIParam,mode);
            return tmpState;
        }
    }
}
