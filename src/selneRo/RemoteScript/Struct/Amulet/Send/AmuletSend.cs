/*
 * Serializes three amulet requests: dispose, equip and level up. Each Init checks the argument
 * count and unboxes values from the object array. Write emits those values in order to
 * BaseStructSend and reports exceptions through ConnectProtocoolHelper.WriteError. Dispose and
 * level up send only an int instance ID, while equip also sends a byte position.
 */
using System;
using selneRo.GameLogic.Others.AmuletSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Amulet.Send
{
    class ReqDisposeAmuletSend : AutoISender<ReqDisposeAmuletSend>, ISender
    {
        private int m_iInstanceID;




        public ReqDisposeAmuletSend() { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(m_iInstanceID);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // Needs at least one entry, and datas[0] must be a boxed int.
            if (datas.Length < 1)
            {
                return false;
            }

            m_iInstanceID = (int)datas[0];

            return true;
        }
    }
    class ReqEquipAmuletSend : AutoISender<ReqEquipAmuletSend>, ISender
    {
        private int m_iInstanceID;
        private byte m_bytePos;




        public ReqEquipAmuletSend() { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(m_iInstanceID);
                send.WriteByte(m_bytePos);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // Needs the instance ID as a boxed int and the position as a boxed byte.
            if (datas.Length < 2)
            {
                return false;
            }

            m_iInstanceID = (int)datas[0];

            // The caller passes a zero-based position, which is incremented before sending. For
            // example, a caller's position 0 goes out as 1 and position 3 as 4.
            m_bytePos = (byte)datas[1];

            //归0前移
            ++m_bytePos;

            return true;
        }
    }
    /// <summary>
    /// Uses the same layout as the dispose request: a single int instance ID.
    /// </summary>
    class ReqLevelUpAmuletSend : AutoISender<ReqLevelUpAmuletSend>, ISender
    {
        private int m_iInstanceID;





        public ReqLevelUpAmuletSend() { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(m_iInstanceID);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            if (datas.Length < 1)
            {
                return false;
            }

            m_iInstanceID = (int)datas[0];

            return true;
        }
    }
}
