/*
 * Receives per-id battle statistics, each with a battle count and a win count, and forwards every
 * entry to UserData one at a time. Read builds a fresh list, and Invoke walks it and then drops it
 * by setting the field to null.
 */
using System;
using System.Collections.Generic;

using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev 
{
    class BattleInfoRev : AutoIReceriver<BattleInfoRev>
    {
        /// <summary>
        /// Mirrors one wire record: three ints in the order id, battle times, win times.
        /// </summary>
        struct STBattleInfo 
        {
            public int id;
            public int battleTimes;
            public int winTimes;
        };

        private List<STBattleInfo> mList;

        public bool Read(BaseStructRev mRev)
        {
            // A new list per Read means a failed read leaves only this message's partial entries,
            // never entries from an earlier message.
            mList = new List<STBattleInfo>();
            try
            {
                // This count is a full int, unlike the short counts in the talent messages. Three
                // entries mean nine ints follow.
                int battleInfoCount = mRev.ReadInt();
                for (int i = 0; i < battleInfoCount; ++i)
                {
                    STBattleInfo info;
                    info.id = mRev.ReadInt();
                    info.battleTimes = mRev.ReadInt();
                    info.winTimes = mRev.ReadInt();
                    mList.Add(info);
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
            for (int i = 0; i < mList.Count; ++i) 
            {
                TSingleton<UserData>.GetInstance().OnServerNotifyUpdateBattleInfo(mList[i].id, mList[i].battleTimes, mList[i].winTimes);
            }

            // Invoke must follow a successful Read, because the list stays null from here until
            // Read runs again.
            mList = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
