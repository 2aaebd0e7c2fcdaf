/*
 * A singleton that tracks near-field peer connections. It counts as connected while connectedPeers
 * holds any peer id. It counts as the server when it is also connected and the NearFieldServer
 * singleton's proxy character id equals the local user's charId. Incoming raw bytes pass from
 * receivedRawBytes through on_DataReceived to SplitPackage. Disconnect notifies the diconnet
 * callback, then disposes this manager and the NearFieldServer singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameData;
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    public class NearFieldManager : TSingleton<NearFieldManager>, IDisposable
    {
        public bool needSavePack;
        private const int HEAD_LENGTH = 4;

        public NearFieldManager() {
        }

        public void Dispose() {
        }

        public void AddEventListener(LevelScript.LevelUtility.LevelEventDefine eEventID, EventHandler<EventArgs> function) {
        }

        public void RemoveEventListener(LevelScript.LevelUtility.LevelEventDefine eEventID, EventHandler<EventArgs> function) {
        }

        public void RaiseEvent(LevelScript.LevelUtility.LevelEventDefine eEventID, object sender, EventArgs param) {
        }

        public bool IsConnected() {
            if (connectedPeers.Count > 0) {
                return true;
            }
            return false;
        }

        public bool IsServer() {
            if (IsConnected()) {
                // A connection is checked first, so a matching charId alone never makes this
                // client the server.
                if (TSingleton<NearFieldServer>.GetInstance().GetProxyCharId() == TSingleton<UserData>.GetInstance().charId) {
                    return true;
                }
                return false;
            }
            return false;
        }

        public string PeerId() {
            // The local character name serves as this peer's id.
            return TSingleton<UserData>.GetInstance().charName;
        }

        public void SendMessage(BaseStructSend mSend) {
        }

        public void InvalidateSession() {
        }

        public void UpdateMessage(float fElpaseTime) {
        }

        private List<string> connectedPeers = new List<string>();
        public void on_PeerConnect(string peerId) {
        }

        public void on_PeerDisconnect(string peerId) {
        }

        public UnityAction<byte[]> peerDataSend;
        public UnityAction diconnet;
        public void Disconnect() {
            // The callback is optional and runs before either Dispose call, while neither
            // singleton has been disposed yet.
            if (diconnet != null) {
                diconnet();
            }
            Dispose();
            TSingleton<NearFieldServer>.GetInstance().Dispose();
        }

        public void receivedRawBytes(byte[] bytes) {
            on_DataReceived(bytes);
        }

        private void on_DataReceived(byte[] bytes) {
            SplitPackage(bytes);
        }

        void SplitPackage(byte[] bytes) {
        }
    }
}
