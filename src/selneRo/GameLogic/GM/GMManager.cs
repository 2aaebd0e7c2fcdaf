/*
 * Singleton entry point that owns the GM command, command data and log managers. The constructor
 * creates and starts the log manager, so messages are captured from the first GetInstance call.
 * The other two managers are created on first property access, and the data manager loads its XML
 * at that moment.
 */
using System;
using xGameUtility;

namespace selneRo.GameLogic.GM
{
    public class GMManager : TSingleton<GMManager>, IDisposable
    {
        private GMCommandMgr mCMDMgr;
        private GMCommandDataMgr mCMDDataMgr;
        private GMLogMgr mLogMgr;

        public GMManager()
        {
            if(mLogMgr == null)
            {
                mLogMgr = new GMLogMgr();
                mLogMgr.Init();
            }
        }

        public GMCommandMgr CMDMgr 
        { 
            get 
            {
                if (mCMDMgr == null)
                {
                    mCMDMgr = new GMCommandMgr();
                }
                return mCMDMgr;
            } 
        }

        public GMCommandDataMgr CMDDataMgr 
        {
            get
            {
                if (mCMDDataMgr == null)
                {
                    mCMDDataMgr = new GMCommandDataMgr();
                    mCMDDataMgr.Init();
                }
                return mCMDDataMgr;
            } 
        }

        public GMLogMgr logMgr
        {
            get
            {
                if (mLogMgr == null)
                {
                    mLogMgr = new GMLogMgr();
                    mLogMgr.Init();
                }
                return mLogMgr;
            }
        }

        public void Dispose()
        {
            // These two checks go through the properties, which create a manager if none existed
            // yet and load the data config for the data manager. As a result, Dispose always
            // disposes all three managers.
            if (CMDMgr != null)
            {
                mCMDMgr.Dispose();
            }

            if (CMDDataMgr != null)
            {
                mCMDDataMgr.Dispose();
            }

            if (mLogMgr != null)
            {
                mLogMgr.Dispose();
            }
        }
    }
}
