/*
 * Holds shared GM types: the log and command history records, the command index enum used for
 * dispatch, and a lazily built help text that lists every loaded command.
 */
using System.Collections.Generic;
using xGameUtility;

namespace selneRo.GameLogic.GM
{
    public class GMDefine
    {
        public struct LogParam
        {
            public int ID;
            public string log;
            public UnityEngine.LogType type;
        }

        public struct CommandParam
        {
            public int ID;
            public string cmd;
            public string result;
        }

        private static string mHelpDesc = string.Empty;

        internal static string helpDesc
        {
            get
            {
                // The text is built once from GMManager's command list and cached. If the list was
                // empty, the text stays empty and is rebuilt on the next read.
                if (mHelpDesc == string.Empty)
                {
                    List<GMCommondData> dataList = TSingleton<GMManager>.GetInstance().CMDDataMgr.dataList;
                    if (dataList != null)
                    {
                        for (int i = 0, iLength = dataList.Count; i < iLength; i++)
                        {
                            mHelpDesc += string.Format(DESC_FORMAT, dataList[i].cmd, dataList[i].desc); 
                        }
                    }
                }
                return mHelpDesc;
            }
        }

        public enum CMD : int
        {
            Help = 1,
            Cls = 2,
            Close = 3,
            Coin = 4,
            Diamond = 5,
            Honor = 6,
            Talent_Stone = 7,
            Corps_Score = 8,
            ShowFPS = 100,            //显示FPS
        }

        public enum UIOperation : int
        {
            Hide = 0,
        }

        /// <summary>
        /// Pads the command into a 25-character left-aligned column before its description, one
        /// command per line.
        /// </summary>
        private const string DESC_FORMAT = "{0,-25}{1}\n";
    }
}
