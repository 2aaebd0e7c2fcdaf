/*
 * Stores one timestamped, typed chunk of replay data as a byte array and moves it between live
 * game state, a replay file and replayed messages. Writing uses one static MemoryStream shared by
 * every instance: BeginWrite clears it, the Write methods append a message or a snapshot of game
 * managers, and EndWrite copies the bytes into m_data. A record must therefore reach EndWrite
 * before another BeginWrite. The Read methods parse m_data back, either restoring manager state or
 * building BaseStructRev messages, while Save and Load move time, type and data through a file
 * stream, with Load turning absolute times into offsets.
 */
namespace selneRo.Project.Assets.Scripts.OB
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using selneRo.Project.Assets.Scripts;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.GameLogic;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
    using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
    using selneRo.Project.Assets.Scripts.GameStates;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    public class OBRecord
    {
        public long m_iTime;
        public byte[] m_data;
        public int m_iMsgStart;
        public eOBRecordType m_eType;
        /// <summary>
        /// Socket manager passed to SplitPackage when m_data is split into combat packets.
        /// </summary>
        private SocketManager m_combatSkmgr = new SocketManager(string.Empty, 0, SocketManagerType.COMBAT_SOCKET, false);
        /// <summary>
        /// Shared by all instances, so writing two records at the same time would mix their bytes.
        /// </summary>
        private static MemoryStream m_sDataStream = new MemoryStream();
        private static BinaryWriter m_sWDataStream = new BinaryWriter(m_sDataStream);

        /// <summary>
        /// Clears the shared buffer and sets the record's time and type; call this before any Write
        /// method.
        /// </summary>
        public void BeginWrite(eOBRecordType e, long iTime)
        {
            this.m_iTime = iTime;
            this.m_eType = e;
            m_sDataStream.SetLength(0L);
            m_sDataStream.Seek(0L, SeekOrigin.Begin);
        }

        /// <summary>
        /// Appends the command, the sub-command and the socket type, then only the unread part of
        /// the payload, from the reader's current position to the end.
        /// </summary>
        public void WriteMsg(BaseStructRev bs)
        {
            m_sWDataStream.Write(bs.mCommand);
            m_sWDataStream.Write(bs.mSubCommand);
            m_sWDataStream.Write((char) bs.mSocket.mType);
            if (bs.data == null)
            {
                m_sWDataStream.Write(0);
            }
            else
            {
                short payloadLength = (short) (bs.data.Length - bs.Position());
                m_sWDataStream.Write(payloadLength);
                m_sWDataStream.Write(bs.data, bs.Position(), payloadLength);
            }
        }

        /// <summary>
        /// Hands all of m_data to SplitPackage, which appends any messages it finds to lstbs.
        /// </summary>
        public void ReadMsg(List<BaseStructRev> lstbs)
        {
            RemoteManager.SplitPackage(this.m_data, 0, this.m_data.Length, this.m_combatSkmgr, lstbs);
        }

        /// <summary>
        /// Rebuilds one message from m_data in the layout WriteMsg produces; a payload length of
        /// zero or less leaves bs.data unset. On any exception, bs is null, the error is logged and
        /// false is returned.
        /// </summary>
        public bool ReadMsg(out BaseStructRev bs)
        {
            MemoryStream input = new MemoryStream(this.m_data);
            BinaryReader reader = new BinaryReader(input);
            try
            {
                short mainCommand = reader.ReadInt16();
                short subCommand = reader.ReadInt16();
                char ch = reader.ReadChar();
                bs = new BaseStructRev(mainCommand, subCommand, new SocketManager(string.Empty, 0, (SocketManagerType) ch, false));
                short payloadLength = reader.ReadInt16();
                if (payloadLength > 0)
                {
                    byte[] buffer = new byte[payloadLength];
                    reader.Read(buffer, 0, payloadLength);
                    bs.data = buffer;
                }
                return true;
            }
            catch (Exception exception)
            {
                bs = null;
                DevDebug.LogError(string.Format("OBRecord ReadMsg {0}", exception.ToString()));
                return false;
            }
        }

        public void WriteStateSnap()
        {
            m_sWDataStream.Write((short) TSingleton<GameStateMgr>.GetInstance().CurrentState);
        }

        public bool ReadStateSnap()
        {
            MemoryStream input = new MemoryStream(this.m_data);
            BinaryReader reader = new BinaryReader(input);
            try
            {
                return true;
            }
            catch (Exception exception)
            {
                DevDebug.LogError(string.Format("OBRecord ReadStateSnap {0}", exception.ToString()));
                return false;
            }
        }

        /// <summary>
        /// Managers are saved in a fixed order, and ReadGameSnap loads them from one reader in the
        /// same order, so both lists must change together.
        /// </summary>
        public void WriteGameSnap()
        {
            DynamicCharactorMgr.GetInstance().Save(m_sWDataStream);
            TSingleton<LevelInfoManager>.GetInstance().Save(m_sWDataStream);
            TSingleton<BattlePlayerBagManager>.GetInstance().Save(m_sWDataStream);
            TSingleton<AbnormalManager>.GetInstance().Save(m_sWDataStream);
        }

        /// <summary>
        /// Stops at the first manager whose Load returns false; the managers before it stay
        /// restored.
        /// </summary>
        public bool ReadGameSnap()
        {
            MemoryStream input = new MemoryStream(this.m_data);
            BinaryReader reader = new BinaryReader(input);
            try
            {
                if (!DynamicCharactorMgr.GetInstance().Load(reader))
                {
                    return false;
                }
                if (!TSingleton<LevelInfoManager>.GetInstance().Load(reader))
                {
                    return false;
                }
                if (!TSingleton<BattlePlayerBagManager>.GetInstance().Load(reader))
                {
                    return false;
                }
                if (!TSingleton<AbnormalManager>.GetInstance().Load(reader))
                {
                    return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                DevDebug.LogError(string.Format("OBRecord ReadCharSnap {0}", exception.ToString()));
                return false;
            }
        }

        /// <summary>
        /// Three enum values as 32-bit ints, which ReadInitSnap reads back in the same order.
        /// </summary>
        public void WriteInitSnap()
        {
            m_sWDataStream.Write((int) TSingleton<CombatDataRemoteManager>.GetInstance().MapMode);
            m_sWDataStream.Write((int) TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode);
            m_sWDataStream.Write((int) TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode);
        }

        public bool ReadInitSnap()
        {
            MemoryStream input = new MemoryStream(this.m_data);
            BinaryReader reader = new BinaryReader(input);
            try
            {
                TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = (CombatMapMode) reader.ReadInt32();
                TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode = (CombatTeamMode) reader.ReadInt32();
                TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = (CombatPlayerNumberMode) reader.ReadInt32();
                return true;
            }
            catch (Exception exception)
            {
                DevDebug.LogError(string.Format("OBRecord ReadInitSnap {0}", exception.ToString()));
                return false;
            }
        }

        /// <summary>
        /// Copies the shared buffer, so later writes to it leave this record unchanged.
        /// </summary>
        public void EndWrite()
        {
            this.m_data = m_sDataStream.ToArray();
        }

        /// <summary>
        /// Writes the time, then the type as a char, which takes one byte because every
        /// eOBRecordType value is below 128, then the data length as 16 bits, then the data.
        /// </summary>
        public void Save(BinaryWriter w)
        {
            w.Write(this.m_iTime);
            w.Write((char) this.m_eType);
            w.Write((short) this.m_data.Length);
            w.Write(this.m_data);
        }

        /// <summary>
        /// Turns absolute record times into offsets from the first record. Pass iBaseTime below
        /// zero for the first record, which stores its own time as the base and gets time 0. With a
        /// base of 1000, a later record at 1060 gets 60.
        /// </summary>
        public bool Load(BinaryReader r, ref long iBaseTime)
        {
            try
            {
                this.m_iTime = r.ReadUInt32();
                if (iBaseTime >= 0L)
                {
                    this.m_iTime -= iBaseTime;
                }
                else
                {
                    iBaseTime = this.m_iTime;
                    this.m_iTime = 0L;
                }
                this.m_eType = (eOBRecordType) r.ReadChar();
                bool keepsLengthPrefix = false;
                if (this.m_eType == eOBRecordType.eOBRecordType_Msg)
                {
                    keepsLengthPrefix = false;
                }
                else if (this.m_eType == eOBRecordType.eOBRecordType_LocalMsg)
                {
                    keepsLengthPrefix = false;
                }
                short recordSize = r.ReadInt16();
                // Sizes above 0x5000 (20480) bytes, or not positive, are rejected before any
                // buffer is allocated.
                if ((recordSize > 0x5000) || (recordSize <= 0))
                {
                    DevDebug.LogError(string.Format("OBRecord size error {0}", recordSize));
                    return false;
                }
                if (!keepsLengthPrefix)
                {
                    if (recordSize > 0)
                    {
                        this.m_data = new byte[recordSize];
                        r.Read(this.m_data, 0, this.m_data.Length);
                    }
                }
                else if (recordSize > 2)
                {
                    this.m_data = new byte[recordSize];
                    this.m_data[1] = (byte) ((recordSize >> 8) & 0xff);
                    this.m_data[0] = (byte) (recordSize & 0xff);
                    r.Read(this.m_data, 2, this.m_data.Length - 2);
                }
                return true;
            }
            catch (Exception exception)
            {
                DevDebug.LogError(string.Format("OBRecord Read {0}", exception.ToString()));
                return false;
            }
        }

        public enum eOBLocalMsg
        {
            eOBLocalMsg_None,
            eOBLocalMsg_BattleOpened
        }

        /// <summary>
        /// Save writes these numeric values into replay files, so existing values must stay as they
        /// are.
        /// </summary>
        public enum eOBRecordType
        {
            eOBRecordType_Msg = 0,
            eOBRecordType_LocalMsg = 1,
            eOBRecordType_InitSnap = 10,
            eOBRecordType_StateSnap = 20,
            eOBRecordType_SelHeroSnap = 30,
            eOBRecordType_GameSnap = 40
        }
    }
}
