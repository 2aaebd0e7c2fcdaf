/*
 * Sends a weapon upgrade request. Init takes a pay type, a weapon mode id and a weapon attribute
 * id from three arguments, and Write writes them as one byte followed by two ints. A write failure
 * is reported and returns false.
 */
using UnityEngine;
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.DataManager;
using System.Linq;

namespace selneRo.RemoteScript.Struct.MailAndNoticeSend
{
    class WeaponUpLvReqSend : AutoISender<WeaponUpLvReqSend>, ISender
    {
        private byte payType;
        private int weaponModeId;
        private int weaponAttributeId;

        public WeaponUpLvReqSend()
        {
        }

        public Boolean Write(BaseStructSend send)
        {

            try
            {
                send.WriteByte(payType);
                send.WriteInt(weaponModeId);
                send.WriteInt(weaponAttributeId);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }



        public bool Init(params object[] datas)
        {
            // Count() is the LINQ extension over the array, equal to Length here; fewer than three
            // arguments returns false.
            if (datas.Count() < 3)
                return false;
            // Argument 0 must be a boxed byte and the other two must be boxed ints; a boxed int in
            // slot 0 throws on unboxing.
            payType = (byte)datas[0];
            weaponModeId = (int)datas[1];
            weaponAttributeId = (int)datas[2];
            return true;
        }
        public bool ShouldSend(object[] datas) { return true; }

    }
}
