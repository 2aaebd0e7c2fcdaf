/*
 * A request with no payload: Write adds no bytes, and Init and ShouldSend accept any input and
 * always return true.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class CharBattleDataReqSend : AutoISender<CharBattleDataReqSend>, ISender
    {
        /// <summary>
        /// Returns true without touching send, so a null send is also accepted.
        /// </summary>
        public bool Write(BaseStructSend send)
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
    }
}
