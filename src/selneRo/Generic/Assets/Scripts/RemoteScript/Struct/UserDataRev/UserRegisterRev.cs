/*
 * Reads a single int result code for account registration. In Invoke, a 0 raises the success
 * event; any other code is looked up in the error table, and its description is shown as a
 * message.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct;
using selneRo.GameLogic.UILogic;
using UnityEngine;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    /// <summary>
    /// Receives the registration result. 0 means success; any other code is shown only if the error
    /// table knows it.
    /// </summary>
    class UserRegisterRev : selneRo.Project.Assets.Scripts.RemoteScript.AutoIReceriver<UserRegisterRev>
    {
        /// <summary>
        /// Set by Read and used by Invoke. A failed Read leaves the previous value in place.
        /// </summary>
        private int mResult;

        public UserRegisterRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try 
            {
                this.mResult = mRev.ReadInt();
            }
            //异常处理
            catch (Exception ex)
            {
                 // A read failure is reported and Read returns false.
                 selneRo.Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if (mResult == 0)
            {
                // Success carries no payload. The error path uses a different event,
                // NotifyMessage, with the description text.
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyRegSuccess, null);
            }
            else
            {
                ErrorData data;
                // An unknown error code produces no UI message at all.
                if (TSingleton<ErrorManager>.GetInstance().GetData(mResult, out data))
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
            }
        }

        /// <summary>
        /// Returns true unconditionally, with no condition that skips Invoke.
        /// </summary>
        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
