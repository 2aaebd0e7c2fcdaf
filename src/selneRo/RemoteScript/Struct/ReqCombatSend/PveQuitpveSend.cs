/*
 * Holds no fields. Write, Init and ShouldSend all return true without using their arguments, so a
 * quit request can be built from any data, even null.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.RemoteScript.Struct.ReqCombatSend
{
    /// <summary>
    /// PVE quit request with an empty body.
    /// </summary>
    class PveQuitpveSend : AutoISender<PveQuitpveSend>
    {
        #region ISender 成员

        /// <summary>
        /// No bytes are written.
        /// </summary>
        public bool Write(global::selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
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
