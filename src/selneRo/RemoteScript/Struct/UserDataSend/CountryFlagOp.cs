/*
 * Holds two small senders. One sends a language type as a single byte; the other sends a country
 * id int followed by an operation byte. Each copies its values from Init's argument array and
 * writes them in that order.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class LanguageTypeSend : AutoISender<LanguageTypeSend>, ISender
    {
        byte languageType = 0;
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(languageType);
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
            // No length check here: an empty array throws IndexOutOfRangeException, a null one
            // NullReferenceException, and the first entry must be a boxed byte.
            languageType = (byte)datas[0];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }

    class CountryFlagSend : AutoISender<CountryFlagSend>,ISender
    {
        int countryId = 0;
        byte byOpType = 0;
        public bool Write(BaseStructSend send)
        {
            try
            {
                // Country id first as 4 bytes, then the operation byte.
                send.WriteInt(countryId);
                send.WriteByte(byOpType);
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
            if (datas.Length < 2)
            {
                return false;
            }
            countryId = (int)datas[0];
            // Must be a boxed byte; a boxed int throws InvalidCastException.
            byOpType = (byte)datas[1];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }

}
