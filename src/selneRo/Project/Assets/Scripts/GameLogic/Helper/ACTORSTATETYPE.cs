namespace selneRo.Project.Assets.Scripts.GameLogic.Helper
{
    /// <summary>
    /// A state id as a hero change passes it: a state mask cast to this type goes to SetState as
    /// the mask's value.
    /// </summary>
    public struct ACTORSTATETYPE
    {
        private readonly int m_iValue;

        private ACTORSTATETYPE(int value)
        {
            m_iValue = value;
        }

        public static explicit operator ACTORSTATETYPE(ACTORSTATE_Masks mask)
        {
            return new ACTORSTATETYPE((int)mask);
        }

        public static implicit operator int(ACTORSTATETYPE state)
        {
            return state.m_iValue;
        }
    }
}
