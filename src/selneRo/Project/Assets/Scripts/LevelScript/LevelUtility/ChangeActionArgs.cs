using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Request to move an actor's action state machine to actionStatus.
    /// </summary>
    public class ChangeActionArgs : TEventArgs<ChangeActionArgs>, IClear
    {
        public int actionStatus;
        public RequestSource source = RequestSource.RS_CLIENT;
        public OperationTypeSource operationt_changesource = OperationTypeSource.OTS_NONE;
        public Vector3 vDesPos = Vector3.zero;

        public ChangeActionArgs() { }

        /// <summary>
        /// Sources as the action controllers name them: the actor's own AI is a client request.
        /// </summary>
        public static class ActionChangeSource
        {
            public const RequestSource BYSELFAICONTROLLED = RequestSource.RS_CLIENT;
        }

        public static class ChangeActionSource
        {
            public const RequestSource INTERNAL_ACTION = RequestSource.RS_CLIENT;
        }

        public static class EActionStatus
        {
            public const int Idle = 0;
        }

        public void Clear()
        {
            actionStatus = 0;
            source = RequestSource.RS_CLIENT;
            operationt_changesource = OperationTypeSource.OTS_NONE;
            vDesPos = Vector3.zero;
        }
    }
}
