/*
 * Defines a request with an empty body. All three members return true without reading their
 * arguments, so nothing here stops it from being sent and it adds no payload bytes.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    /// <summary>
    /// A request with no body.
    /// </summary>
    class GetBattleInfoSend : AutoISender<GetBattleInfoSend>,ISender
    {
        /// <summary>
        /// Leaves the stream untouched and still reports success, even when send is null.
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
