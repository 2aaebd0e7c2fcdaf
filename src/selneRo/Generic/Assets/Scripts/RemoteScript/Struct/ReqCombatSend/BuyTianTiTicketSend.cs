/*
 * Builds the ladder ticket purchase request, which has an empty body. Write emits nothing, and
 * Init and ShouldSend accept any data, so the request carries no fields of its own.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ReqCombatSend
{
    class BuyTianTiTicketSend : ISender
    {
        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
    
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
           
            return true;
        }

        #endregion
    }
}
