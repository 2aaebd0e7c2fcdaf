/*
 * Request with no fields: Write adds nothing and returns true, Init ignores datas, and ShouldSend
 * always allows sending.
 */
using System;

using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpByReliveSend : AutoISender<PvpByReliveSend>
    {
        #region ISender 成员

        /// <summary>
        /// With its empty try block, the method returns true without touching send.
        /// </summary>
        public bool Write(BaseStructSend send)
        {
            try
            {

            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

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
