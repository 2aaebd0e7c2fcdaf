/*
 * Carries an InstanceID, a target pos, a curPos and two switches. Clear restores each field to its
 * initial value.
 */
using UnityEngine;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Request to move an actor to pos.
    /// </summary>
    public class SetMoveTargetEvent : TEventArgs<SetMoveTargetEvent>, IClear
    {
        public int InstanceID;
        public Vector3 pos = Vector3.zero;
        public Vector3 curPos = Vector3.zero;
        public bool EnableMove = true;
        public bool AStar;

        public SetMoveTargetEvent() { }

        public void Clear()
        {
            InstanceID = 0;
            pos = Vector3.zero;
            curPos = Vector3.zero;
            // This resets to true, not false, because that is its initializer, so a cleared event
            // has movement enabled while AStar is off.
            EnableMove = true;
            AStar = false;
        }
    }
}
