/*
 * Sends a hero's chosen equipment setup: a byte type, an int id and six slot ints. Init copies
 * them from an eight-element argument array, and Write then writes them out.
 */
using System;
using System.Linq;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.UILogic;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerSend
{
    class PrepareBattleSettingEquitListSend : ISender
    {
        private byte type;

        private int id;

        private int pos1;
        private int pos2;
        private int pos3;
        private int pos4;
        private int pos5;
        private int pos6;
        

        public PrepareBattleSettingEquitListSend()
        { }

        public bool Write(BaseStructSend send)
        {
            // The order of these calls is the message layout: type, id, then pos1 through pos6.
            // Reordering them changes what is sent.
            send.WriteByte(type);
            send.WriteInt(id);
            send.WriteInt(pos1);
            send.WriteInt(pos2);
            send.WriteInt(pos3);
            send.WriteInt(pos4);
            send.WriteInt(pos5);
            send.WriteInt(pos6);
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // Fewer than eight arguments rejects the call before any field changes, so the
            // previous values stay. Elements beyond the eighth are ignored. A null array throws
            // from Count() rather than returning false.
            if (datas.Count()<8)
                return false;
            // Element 0 must be a boxed byte and elements 1 to 7 boxed ints. For example, a boxed
            // int in slot 0 throws InvalidCastException.
            type = (byte)datas[0];
            id = (int)datas[1];
            pos1 = (int)datas[2];
            pos2 = (int)datas[3];
            pos3 = (int)datas[4];
            pos4 = (int)datas[5];
            pos5 = (int)datas[6];
            pos6 = (int)datas[7];
            

            return true;
        }
    }
}
