using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic
{
    /// <summary>
    /// A state id as the input and move controllers pass it: Idle is the idle action status, and
    /// a state flag cast to this type goes to GetState as the flag's id.
    /// </summary>
    public struct FSMType
    {
        public static readonly FSMType Idle = new FSMType((int)ActorActionStatus.AS_IDLE);

        private readonly int m_iValue;

        private FSMType(int value)
        {
            m_iValue = value;
        }

        public static explicit operator FSMType(FSMStateType state)
        {
            return new FSMType((int)state);
        }

        public static implicit operator int(FSMType type)
        {
            return type.m_iValue;
        }
    }
}
