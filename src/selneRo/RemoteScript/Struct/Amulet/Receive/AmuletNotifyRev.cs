/*
 * Decodes two amulet notifications from the server. NotifyCharAmuletRev reads a character ID and a
 * short-prefixed list of ints, then passes both to AmuletSystemMgr. NotifyUpdateAmuletRev reads an
 * update type, instance ID, item ID and position, then forwards them to the client owner's
 * AmuletPackage when there is one. Read failures go to ConnectProtocoolHelper.ReadError and return
 * false.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.AmuletSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.Amulet.Receive
{
    class NotifyCharAmuletRev : AutoIReceriver<NotifyCharAmuletRev>, IReceriver
    {
        private int m_iCharID;
        private int m_byteCount;
        /// <summary>
        /// Shared between Read and Invoke. It is cleared at the start of Read and again after
        /// Invoke hands it to AmuletSystemMgr, so a callee that keeps the reference sees it
        /// emptied.
        /// </summary>
        private List<int> m_list = new List<int>();










        public NotifyCharAmuletRev() { }

        public bool Read(BaseStructRev mRev)
        {
            m_list.Clear();

            try
            {
                m_iCharID = mRev.ReadInt();

                m_byteCount = mRev.ReadShort();

                // Reads one int per entry, using the count taken from the short just read.
                for (byte i = 0; i < m_byteCount; ++i)
                {
                    m_list.Add(mRev.ReadInt());
                }


            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            TSingleton<AmuletSystemMgr>.GetInstance().OnServerNotifyCharactorAmulet(m_iCharID, m_list);

            m_list.Clear();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }

    class NotifyUpdateAmuletRev : AutoIReceriver<NotifyUpdateAmuletRev>, IReceriver
    {
        private int m_iInstanceID;
        private int m_iItemID;
        private byte m_bytePos;
        private AmuletUpdateType m_eUpdateType;





        public NotifyUpdateAmuletRev() { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Wire order is byte type, int instance, int item, byte position. The type byte is
                // cast directly to AmuletUpdateType, so a value with no named member passes
                // through unchanged.
                m_eUpdateType = (AmuletUpdateType)mRev.ReadByte();

                m_iInstanceID = mRev.ReadInt();

                m_iItemID = mRev.ReadInt();

                m_bytePos = mRev.ReadByte();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            AmuletPackage pAmuletPackage = TSingleton<AmuletSystemMgr>.GetInstance().GetClientOwnerPackage();

            // When there is no owner package, the update is dropped without notice.
            if (pAmuletPackage != null)
            {
                pAmuletPackage.OnServerNotifyUpdateAmulet(this.m_eUpdateType, m_iInstanceID, m_iItemID, m_bytePos);
            }
            else
            {
                return;
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
