/*
 * Sends a character creation request in a fixed order, all copied from Init: the name in a fixed
 * 32-wide field, the head id, a network type byte, the device string, a language byte and the
 * country id.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.Utility;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class CreatCharSend : AutoISender<CreatCharSend>,ISender
    {
        String charName;
        int charHeadId = 0;
        byte networkType;
        string charDevice;
        byte languageType = 0;
        int countryID;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // The name is written with a fixed width of 32 whatever its length, so it always
                // occupies the same size in the message.
                send.WriteFixedString(charName, 32);
                send.WriteInt(charHeadId);
                send.WriteByte(networkType);
                // The device string goes through the other string writer, not the fixed-width one
                // used for the name.
                send.WriteBString(charDevice);
                send.WriteByte(languageType);
                send.WriteInt(countryID);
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
            if (datas.Length < 6)
            {
                // All six entries are needed; entries 2 and 4 must be boxed bytes and entries 1
                // and 5 boxed ints, or the unboxing casts below throw.
                return false;
            }

            // A non-string name or device becomes null here instead of failing Init.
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
