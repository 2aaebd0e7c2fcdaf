/*
 * Write, Init and ShouldSend each return true without touching their arguments, so this request
 * needs no data and never fails to build.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.GameStrategy;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend;

namespace selneRo.RemoteScript.Struct.ReqCombatSend
{
    /// <summary>
    /// Hero selection request with an empty body.
    /// </summary>
    class PveConfigHeroSelectSend : AutoISender<PveConfigHeroSelectSend>
    {
        #region ISender 成员

        /// <summary>
        /// Nothing goes on the stream. No try block is needed, because no write happens that could
        /// throw.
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
