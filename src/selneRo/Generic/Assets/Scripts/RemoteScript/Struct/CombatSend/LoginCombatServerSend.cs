/*
 * Login payload for the combat server. Init copies the sign, combat ID, player mode, network type,
 * platform, version and game ID from seven array slots, and it computes a reconnect flag from
 * CombatDataRemoteManager. Write then sends them as int, int, byte, byte, flag byte, int, string
 * and int.
 */
using System;

using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend {
    public class LoginCombatServerSend : ISender

    {
        public struct LoginCombatServerData
        {
            public int sign;
            public int combatMode;
            public byte playerMod;
            public byte networkType;
            public int platform;
            public string version;
            public int gameid;
        }


        int sign;
        int combatId;
        byte playerMod;
        byte networkType;
        byte bback;

        int platform;
        string version;

        int gameid;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(sign);
                send.WriteInt(combatId);
                send.WriteByte(playerMod);
                send.WriteByte(networkType);

                // This flag sits between networkType and platform on the wire even though it never
                // appears in datas, so datas index 4 maps to platform and not to this byte.
                send.WriteByte(bback);

                send.WriteInt(platform);
                // Written with WriteBString. The version element must be a boxed string; a null
                // element passes the cast and reaches this call as null.
                send.WriteBString(version);

                send.WriteInt(gameid);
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
            if (datas.Length < 7)
                return false;

            sign = (int)datas[0];
            combatId = (int)datas[1];
            playerMod = (byte)datas[2];
            networkType = (byte)datas[3];

            // The flag is 1 when BReStartConnect is true at the moment Init runs, and 0 otherwise.
            // Later changes to that flag are not seen until Init runs again.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().BReStartConnect)
            {
                bback = 1;
            }
            else
            {
                bback = 0;
            }

            platform = (int)datas[4];
            version = (string)datas[5];

            gameid = (int)datas[6];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
