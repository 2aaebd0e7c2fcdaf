/*
 * Processes heartbeat replies from both the game connection and the combat connection. Read stores
 * the server timestamp and notes which socket the packet came from. Invoke estimates latency from
 * the Unity time held in UserData.mTime and publishes it to RemoteManager. It then records the
 * server time in UserData and clears the matching wait flag.
 */
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    using System;
    using UnityEngine;
    using selneRo.GameLogic.GameStrategy;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.GameStates;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class HeartRev : AutoIReceriver<HeartRev>
    {
        private long mServiceTime;
        private bool bCombat;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.mServiceTime = mRev.ReadInt64();
                // The socket type picks the branch in Invoke: combat heartbeats update
                // mCombatServerTime and BWaitCHeart, and all others update mServerTime and
                // BWaitHeart.
                if (mRev.mSocket.mType == SocketManagerType.COMBAT_SOCKET)
                {
                    this.bCombat = true;
                }
                else
                {
                    this.bCombat = false;
                }
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            float now = Time.time;
            float past = TSingleton<UserData>.GetInstance().mTime;
            // Half the elapsed seconds, in milliseconds: with mTime 10.0 and Time.time 10.4 this
            // gives 0.4 * 0.5 * 1000 = 200 ms.
            int deltaDelay = (int)((now - past) * 0.5f * 1000f);

            if(bCombat)
            {
                TSingleton<UserData>.GetInstance().mCombatServerTime = this.mServiceTime;
                TSingleton<RemoteManager>.GetInstance().ServerDelay.Value = deltaDelay;
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_RevCombatHeart, null);
                TSingleton<RemoteManager>.GetInstance().BWaitCHeart = false;
            }
            else
            {
                // During a battle that is not PVE, the game-socket heartbeat leaves ServerDelay
                // untouched, so the value set by the combat socket stands.
                if (TSingleton<GameStateMgr>.GetInstance().CurrentState != GameState.GameState_Battle || TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                {
                    TSingleton<RemoteManager>.GetInstance().ServerDelay.Value = deltaDelay;                    
                }
                
                TSingleton<UserData>.GetInstance().mServerTime = mServiceTime;
                TSingleton<RemoteManager>.GetInstance().BWaitHeart = false;

                //Every 60 seconds try to sync server time once.
                if ((this.mServiceTime - ServerTime.LastSyncTime) > (60 * 1000))
                    ServerTime.OnServerNotifyUpdateBaseTime((int)(this.mServiceTime / 1000));
            }
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
