using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct.CombatSend;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Hero;
using selneRo.GameLogic.Util;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct.PkgCombat;

namespace selneRo.RemoteScript.Struct.ReqCombatSend
{
    /// <summary>
    /// PVE quit request with an empty body.
    /// </summary>
    class PveQuitpveSend : AutoISender<PveQuitpveSend>
    {
        #region ISender 成员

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
