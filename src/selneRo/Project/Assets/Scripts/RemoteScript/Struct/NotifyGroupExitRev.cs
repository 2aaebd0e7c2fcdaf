/*
 * Reads one member id from a team-exit notice and raises the exit-result event with it. There is
 * no result code, and Invoke has no failure branch.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    using System;
    using selneRo.GameLogic.UILogic;
    using static selneRo.GameLogic.UILogic.UILogicEventDefine;
    using xGameUtility;

    /// <summary>
    /// Tells the interface that a team member left; the id is passed on unchanged.
    /// </summary>
    public class NotifyGroupExitRev : AutoIReceriver<NotifyGroupExitRev>
    {
        private int _exitId;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                _exitId = mRev.ReadInt();
            }
            catch (Exception exception)
            {
                // A short or broken packet ends here: the exception goes to the protocol helper
                // and Read returns false.
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyExitGroupResult, _exitId);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
