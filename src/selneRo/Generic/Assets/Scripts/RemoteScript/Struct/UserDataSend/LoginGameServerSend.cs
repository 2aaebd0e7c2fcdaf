/*
 * Builds the login request for the game server. Init copies the account id, signature, network
 * type, version strings, device data and a trailing name from a positional argument array. It also
 * sets two values from global state: bback from a static first-call flag and isSimple from
 * ServerInfoManager. Write lays the fields out in a fixed order and computes a flag byte from the
 * current reconnect state, the pad marker and the simulator marker. The final string is written
 * only when a manager singleton's enabled flag is set, so the message length depends on that
 * switch.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.CorpsSystem;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    public class LoginGameServerSend : ISender
    {
        /// <summary>
        /// Groups the same login fields as the private fields below.
        /// </summary>
        public struct LoginGameServerData
        {
            public Int32 accountId;
            public string sign;
            public byte bback;
            public byte networkType;
            public string version;
            public string deviceId;
            public UInt16 resVer;
            public string deviceToken;
            public byte isPad;
            public Int32 deviceScore;
            public string deviceType;
            public string BJName;
        }
        Int32 accountId;
        string sign;
        byte bback = 0;
        byte networkType;
        string version;
        string deviceId;
        UInt16 resVer = 0;
        string deviceToken;
        string deviceType;
        byte isPad = 0;
        Int32 deviceScore = 0;
        string bjName;

        private byte isSimple;

        /// <summary>
        /// Static, so every instance shares it for the life of the process: only the first Init
        /// ever sees it false.
        /// </summary>
        private static bool bFirst = false;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(accountId);
                // The signature goes in a fixed 8-wide field; Init turns a missing signature into
                // an empty string first.
                send.WriteFixedString(sign, 8);
                send.WriteByte(bback);
                send.WriteByte(networkType);
                send.WriteBString(version);
                send.WriteBString(deviceId);

                //bit 0 - 断线重连(0 登陆，1 重连) bit 1 - isPad（0 手机，1是pad）bit2 - 模拟器标记
                byte loginFlags = 0;
                // Reconnect state is read when Write runs, not when Init runs, so it reflects the
                // connection at send time.
                if (TSingleton<RemoteManager>.GetInstance().BReConnected)
                {
                    // Example: a reconnect from a pad, not simulated, yields 0x01 | 0x02 = 0x03; a
                    // first login from a phone on a simulator yields 0x04.
                    loginFlags = (byte)(loginFlags | 0x01);
                }
                if (isPad == 1)
                {
                    loginFlags = (byte)(loginFlags | 0x02);
                }

                if (isSimple == 1)
                {
                    loginFlags = (byte)(loginFlags | 0x04);
                }

                send.WriteByte(loginFlags);
                send.WriteUnshort(resVer);
                send.WriteBString(deviceToken);
                send.WriteInt(deviceScore);
                send.WriteBString(deviceType);
                // When this flag is off, the message ends after the device type string.
                if (TSingleton<AfreecaMgr>.GetInstance().enabled)
                {
                    send.WriteBString(bjName);
                }
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }
        public bool Init(object[] datas)
        {
            //先检测数据是否有效
            if (datas.Length < 8)
            {
                return false;
            }

            // Entries 0 and 9 must be boxed ints, 3 and 8 boxed bytes and 6 a boxed ushort, or the
            // unboxing casts throw InvalidCastException out of Init; string entries that are not
            // strings become null through as.
            accountId = (int)datas[0];
            sign = datas[1] as string;
            if (sign == null)
                sign = string.Empty;

            // bback is 0 for the first Init in the process and 1 for every later one.
            if (!bFirst)
            {
                bFirst = true;
                bback = (byte)0;
            }
            else
                bback = (byte)1;

            networkType = (byte)datas[3];
            version = datas[4] as string;
            deviceId = datas[5] as string;
            resVer = (ushort)datas[6];
            deviceToken = datas[7] as string;
            isPad = (byte)datas[8];
            deviceScore = (int)datas[9];
            deviceType = datas[10] as string;


            // isSimple is fixed at Init time, unlike the reconnect bit that Write reads live.
            if (TSingleton<ServerInfoManager>.GetInstance().Simple)
            {
                isSimple = 1;
            }
            else
            {
                isSimple = 0;
            }


            bjName = datas[11] as string;


            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
