namespace xGameUtility.TFSM
{
    /// <summary>
    /// One state of a TFStateMachine, known there by its Index. TryChange may refuse entering it;
    /// CanInterrupt / CanForceInterrupt may refuse leaving it for the target index.
    /// </summary>
    public interface TState<T> : IDisposable2
    {
        int Index { get; set; }

        void SetContext(T context);

        bool TryChange();
        bool CanInterrupt(int iTargetIndex);
        bool CanForceInterrupt(int iTargetIndex);

        bool OnEnter();
        bool OnExit();

        int Update(float fElapseTime);
        void FixedUpdate(float fElapseTime);
    }
}
