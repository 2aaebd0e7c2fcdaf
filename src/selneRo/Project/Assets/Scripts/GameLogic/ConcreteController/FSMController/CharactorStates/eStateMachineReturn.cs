namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    /// <summary>
    /// What a state's update returns: nothing to do, or a change of state.
    /// </summary>
    public enum eStateMachineReturn
    {
        eStateMachineReturn_None = 0,
        eStateMachineReturn_Transform = 1,
    }
}
