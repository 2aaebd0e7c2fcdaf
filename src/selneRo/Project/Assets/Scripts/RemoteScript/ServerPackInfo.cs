/*
 * Captures raw messages with a timestamp and writes each to a file stream as a 10-byte header
 * followed by the payload. It also defines per-command packet statistics records and comparers
 * that rank them. MsgRaw_t copies the payload in setParam, so later changes to the caller's buffer
 * don't affect what toFs writes. ServerPackInfo holds size and count fields plus lists of SendInfo
 * and RevInfo. SendComparer and RevComparer sort such records by one chosen counter, largest
 * first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using xGameData;
using System.IO;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Holds one message as a type byte, a tag byte, a timestamp and its own payload copy; mTag is
    /// never assigned here, so it is written as 0.
    /// </summary>
    class MsgRaw_t
    {
        /// <summary>
        /// Ticks of 1970-01-01 00:00, set once by the static constructor and subtracted from
        /// UtcNow.Ticks to count from the Unix epoch.
        /// </summary>
        public static long time1970_Ticks;
        byte mtype;
        byte mTag;
        long tNowMs;
        byte[] mRev;
        /// <summary>
        /// Leaves mRev null, so setParam must run before getMsgSize or toFs, which both dereference
        /// it.
        /// </summary>
        public MsgRaw_t() 
        {
        }
        public MsgRaw_t(byte type,byte[] p,int length)
        { 
            setParam(type,p,length);
        }
        public MsgRaw_t(byte type, string str)
        {
            // Encoding.Default depends on the platform, so the same string can yield different
            // bytes and lengths on different machines.
            byte[] p = System.Text.Encoding.Default.GetBytes(str);
            setParam(type, p, p.Length);
        }
        static MsgRaw_t()
        {
            System.DateTime start = new System.DateTime(1970, 1, 1);
            time1970_Ticks = start.Ticks;
        }
        public static string CurTimeHHMMSS()
        {
            // The "T" format is the current culture's long time pattern in local time, so the
            // result is not fixed to an HH:mm:ss layout.
            System.DateTime nowtime=DateTime.Now;
            return nowtime.ToString("T");
        }
        public long getTime()
        {
            return tNowMs;
        }
        public long getMsgSize()
        {
            return mRev.Length;
        }
        public void setParam(byte type, byte[] p, int length)
        {
            mtype = type;
            // Copies exactly length bytes; Array.Copy throws if length is negative or larger than
            // p.Length, and 0 gives an empty payload.
            mRev = new byte[length];
            System.Array.Copy(p, mRev, length);
           
            // Ticks are 100 ns each, so dividing by 1,000,000 counts tenths of a second:
            // 25,000,000 ticks since the epoch gives 25.
            tNowMs = (System.DateTime.UtcNow.Ticks-time1970_Ticks)/1000000;
           
        }
        public void toFs(System.IO.FileStream fs)
        {
            // Header layout: type at 0, tag at 1, payload length plus 4 at 2..5, then the first
            // four bytes of the 8-byte timestamp at 6..9, all in machine byte order; a 6-byte
            // payload writes 10 at offset 2 and 16 bytes in all.
            byte[] buff = new byte[10];
            buff[0] = mtype;
            buff[1] = mTag;
            int iStart =2;
            int iLength = mRev.Length+4;
            System.Array.Copy(System.BitConverter.GetBytes(iLength), 0, buff, iStart,4);
            System.Array.Copy(System.BitConverter.GetBytes(tNowMs), 0, buff,4+iStart,4);
            
            fs.Write(buff, 0, 10);
            
            // The payload follows the header directly, with no padding or terminator.
            fs.Write(mRev, 0, mRev.Length);
        }
    }
    public class ServerPackInfo : TSingleton<ServerPackInfo>, IDisposable
    {
        private const float countDuring = 30.0f;
        private int totleSendSize = 0;
        private int totleRevSize = 0;
        private int lastCountSendSize = 0;
        private int lastCountRevSize = 0;
        private int totleSendCount = 0;
        private int totleRevCount = 0;
        private int lastCoutSendCount = 0;
        private int lastCountRevCount = 0;
        float countTimes = 0.0f;
        List<SendInfo> mSend = new List<SendInfo>();
        List<RevInfo> mRev = new List<RevInfo>();
        public ServerPackInfo()
        {
           
        }
        public float getLastPackRate()
        {
            float tempf = 0.0f;
          
            return 0.0f;
        }
        public long getPackMsgSize(long second)
        {
            long msg = 0;
           
            return msg;
        }
        public void AddString(byte type,string s)
        {
            
        }
        public void AddMsgRaw(byte type, byte[] p, int length)
        {
            
        }
        public void SaveMsgRaw()
        {
           
        }
        public void Dispose()
        {
            
        }
       
        public void Update(float fElpaseTime)
        {
            
        }
        public void WritePack(string str)
        {
           
        }
        void WriteInfo()
        {
           
        }
        public void AddPackage(BaseStructRev mPackage)
        {
            
        }
        public void AddPackage(BaseStructSend mPackage)
        {
            
        }
    }
    /// <summary>
    /// Statistics for one command and subcommand pair; the four int fields are the values
    /// SendComparer and RevComparer can rank by.
    /// </summary>
    public class PackInfo
    {
        public short mCommand;
        public short mSubCommand;
        public int totleLength=0;
        public int totleCount=0;
        public int mCountLenth=0;
        public int mCountCount=0;
    }
    public class SendInfo:PackInfo
    {
        public List<BaseStructSend> mList=new List<BaseStructSend>();
    }
    public class RevInfo : PackInfo
    {
        public List<BaseStructRev> mList = new List<BaseStructRev>();
    }
    
    /// <summary>
    /// Orders SendInfo records by the field that matches the chosen ComparerType, largest first,
    /// for use with List.Sort.
    /// </summary>
    public class SendComparer : IComparer<SendInfo>
    {
        public enum ComparerType : int
        {
            mCountLenth,
            mCountCount,
            totleCount,
            totleLength
        }  
        ComparerType comparerType;
        public SendComparer(ComparerType type)
        {
            comparerType = type;
        }
        public int Compare(SendInfo x, SendInfo y)
        {
            // Null entries throw instead of sorting to one end, so a list passed to Sort must hold
            // no nulls.
            if (x == null)
            {
                throw new ArgumentNullException("x");
            }

            if (y == null)
            {
                throw new ArgumentNullException("y");
            }
            switch (comparerType)
            {
                case ComparerType.mCountCount:
                    // Negating CompareTo reverses the order: x.mCountCount 5 and y.mCountCount 3
                    // give -1, so x sorts first.
                    return -x.mCountCount.CompareTo(y.mCountCount);
                case ComparerType.mCountLenth:
                    return -x.mCountLenth.CompareTo(y.mCountLenth);
                case ComparerType.totleCount:
                    return -x.totleCount.CompareTo(y.totleCount);
                case ComparerType.totleLength:
                    return -x.totleLength.CompareTo(y.totleLength);
            }
            // Reached only for a ComparerType value outside the four named members, such as one
            // cast from an int.
            throw new ArgumentException("Invalid Compare Type");
        }
    }
    /// <summary>
    /// Works like SendComparer but for RevInfo, with the same descending order and the same
    /// exceptions.
    /// </summary>
    public class RevComparer : IComparer<RevInfo>
    {
        public enum ComparerType : int
        {
            mCountLenth,
            mCountCount,
            totleCount,
            totleLength
        }  
        ComparerType comparerType;
        public RevComparer(ComparerType type)
        {
            comparerType = type;
        }
        public int Compare(RevInfo x, RevInfo y)
        {
            if (x == null)
            {
                throw new ArgumentNullException("x");
            }

            if (y == null)
            {
                throw new ArgumentNullException("y");
            }
            switch (comparerType)
            {
                case ComparerType.mCountCount:
                    return -x.mCountCount.CompareTo(y.mCountCount);
                case ComparerType.mCountLenth:
                    return -x.mCountLenth.CompareTo(y.mCountLenth);
                case ComparerType.totleCount:
                    return -x.totleCount.CompareTo(y.totleCount);
                case ComparerType.totleLength:
                    return -x.totleLength.CompareTo(y.totleLength);
            }
            throw new ArgumentException("Invalid Compare Type");
        }
    }
}
