/*
 * Init and ShouldSend ignore the data array and always return true, so neither step can block this
 * request.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ReqCombatSend
{
    /// <summary>
    /// Start-check request. The body is empty and Write only logs.
    /// </summary>
    class ReqCombatCheckStartSend:AutoISender<ReqCombatCheckStartSend>
    {
        #region ISender 成员

        public bool Write(BaseStructSend send)
        {

            try
            {
                // Only a log line runs here. Nothing is written to the stream, so the body stays
                // zero bytes long.
                DevDebug.Log("ReqCombatCheckStartSend......");
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The data array is never read, so a null or empty array is accepted.
        /// </summary>
        public bool Init(object[] datas)
        {
            
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
