/*
 * Turns a socket-connected notification into a UI event. Read captures the socket object from the
 * received structure. Invoke compares it by reference with RemoteManager's publish, game and
 * combat sockets and raises a different connect-success event for each. A socket matching none of
 * them raises nothing.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ConnectRev
{
    /// <summary>
    /// Socket连接成功消息
    /// </summary>
    internal class SocketConnectedRev : AutoIReceriver<SocketConnectedRev>, IReceriver
    {
        private SocketManager mSocket = null;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.mSocket = mRev.mSocket;
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            // The branches are tested in order, so if two RemoteManager fields referred to the
            // same socket only the first would fire.
            if (mSocket == RemoteManager.GetInstance().publishSocket)
            {
                // 发行服连接成功
                xGameUtility.TSingleton<selneRo.GameLogic.UILogic.UILogicManager>.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_ConnectSuccess, null);
            }
            else if (mSocket == RemoteManager.GetInstance().gameSocket)
            {
                // 游戏服连接成功
                xGameUtility.TSingleton<selneRo.GameLogic.UILogic.UILogicManager>.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_ConnectGameSuccess, null);
            }
            else if (mSocket == RemoteManager.GetInstance().combatSocket)
            {
                // 战斗服连接成功
                xGameUtility.TSingleton<selneRo.GameLogic.UILogic.UILogicManager>.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_ConnectCombatSuccess, null);
            }

            // Dropping the reference after dispatch keeps this receiver from holding on to the
            // socket.
            this.mSocket = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
