/*
 * Builds a new-character request from six values. Init reads them from the argument array in a
 * fixed order, and Write serializes them in that same order. Until Init succeeds, Write sends
 * default values.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class ReqCreateNewComerSend:ISender
    {
        string charName;
        int charHeadId;
        byte networkType;
        string charDevice;
        byte languageType;
        int countryID;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // The name goes through WriteFixedString with length 32, while charDevice later
                // uses WriteBString.
                send.WriteFixedString(charName, 32);
                send.WriteInt(charHeadId);
                send.WriteByte(networkType);
                send.WriteBString(charDevice);
                send.WriteByte(languageType);
                send.WriteInt(countryID);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }

            return true;
        }

        public bool Init(object[] datas)
        {
            // Six entries are needed: name, head id, network type, device, language type and
            // country id. Both byte entries must be boxed as byte, since unboxing a boxed int to
            // byte throws InvalidCastException.
            if (datas.Length < 6)
                return false;

            charName = datas[0] as string;
            charHeadId = (int)datas[1];
            networkType = (byte)datas[2];
            charDevice = datas[3] as string;
            languageType = (byte)datas[4];
            countryID = (int)datas[5];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

    }
}
