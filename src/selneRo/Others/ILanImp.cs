/*
 * Declares a local-network room contract: set up, host or remove a room, scan for rooms, join by
 * index or name, leave, set a link limit, and broadcast messages.
 */
using UnityEngine;

namespace selneRo.Others
{
    public interface ILanImp
    {
        void InitLan();
        string GetMyIP();
        void CreateRoom(bool is_hotspot);
        void RemoveRoom();
        void StartScanRoom();
        void StopScanRoom();
        void _JoinRoomImp(int index);
        void _JoinRoomImp1(string name);
        void LeaveRoom();
        void SetMaxLinkNum(int iMax);
        void Destroyed();
        void SendGroupMessage(string msg);
    }
}
