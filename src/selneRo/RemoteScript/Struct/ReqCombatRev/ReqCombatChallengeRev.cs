/*
 * Reads one int result code for a challenge request. Invoke only consults the error table for
 * nonzero codes and changes no game or UI state.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.UILogic;

namespace selneRo.RemoteScript.Struct.ReqCombatRev
{
    /// <summary>
    /// Reply to a challenge request. A nonzero result is looked up in the error table, but no
    /// message is shown.
    /// </summary>
    class ReqCombatChallengeRev:AutoIReceriver<ReqCombatChallengeRev>
    {
        /// <summary>
        /// Holds the code from the latest successful Read. Zero is treated as success and skipped
        /// in Invoke.
        /// </summary>
        int result;
        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
            }
            catch (Exception ex)
            {
                // A stream too short for an int makes ReadInt throw. The error is logged and Read
                // returns false.
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;

            }
            return true;
        }

        public void Invoke()
        {
            if (result != 0)
            {
                ErrorData errData = null;
                if (TSingleton<ErrorManager>.GetInstance().GetData(result, out errData))
                {
                }
            }

        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
