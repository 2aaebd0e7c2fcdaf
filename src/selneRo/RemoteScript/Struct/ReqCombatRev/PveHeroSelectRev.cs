/*
 * Accepts a message whose Read and ShouldInvoke always return true while Invoke does nothing, so
 * its arrival changes no state.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.ReqCombatRev
{
    /// <summary>
    /// Receiver with no payload and no action.
    /// </summary>
    class PveHeroSelectRev:AutoIReceriver<PveHeroSelectRev>
    {
        #region IReceriver 成员

        /// <summary>
        /// No bytes are consumed from the stream.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            return true;
        }

        public void Invoke()
        {
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
