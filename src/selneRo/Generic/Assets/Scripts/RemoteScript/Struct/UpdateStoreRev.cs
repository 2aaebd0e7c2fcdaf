/*
 * Handles a server message whose single byte selects a store refresh: Read decodes the byte and
 * Invoke acts on it. A value of 0 flags the store data as stale and, outside battle, asks the
 * server for the store configuration; a value of 1 asks the recommendation manager to request
 * recommended goods; any other value does nothing.
 */
using System;
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    class UpdateStoreRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<UpdateStoreRev>
    {
        /// <summary>
        /// Set by Read and consulted by Invoke, so Read must succeed for each message before Invoke
        /// runs.
        /// </summary>
        byte updateType;

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                updateType = mRev.ReadByte();
            }
            catch(Exception ex)
            {
                // A failed read is reported through the protocol helper and false is returned,
                // with updateType keeping its previous value.
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if (updateType == 0)
            {
                // Set before the state check so the stale flag is recorded in every state,
                // including battle where no request is sent.
                UserData.GetInstance().NeedUpdateStore = true;

                //更新商店逻辑是为了能就地购买时能获取到正确的价格，所以如果战斗中直接丢弃该协议，等退出战斗再更新
                if (TSingleton<GameStateMgr>.GetInstance().CurrentState != GameState.GameState_Battle)
                {
                    // Sends the USER_STORE_CONFIG sub-protocol as a request with a null payload.
                    TSingleton<Project.Assets.Scripts.RemoteScript.NetManager>.GetInstance().SendToSeverMainProtcol((short)Project.Assets.Scripts.RemoteScript.EPlayerSubProtcol.USER_STORE_CONFIG, null);
                }
            }
            else if (updateType == 1)
            {
                //请求推荐商品
                TSingleton<StoreSystem>.GetInstance().recommendStoreMgr.RequestRecommendStore();
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
