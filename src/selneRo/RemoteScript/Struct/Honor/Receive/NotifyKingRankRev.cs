/*
 * Parses a king ranking reply: a one-byte type, then a short-counted list of player honor entries.
 * Each entry gets its honor level from PlayerHonorDataManager and a loss count derived from a
 * total. Invoke casts the type to HonorTypeDefine and hands it, with the list, to the king manager
 * of PlayerHonorSystem.
 */
using System;
using System.Collections.Generic;
using xGameUtility;

using selneRo.DataManager.HonorData;
using selneRo.GameLogic.Others.HonorSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Honor.Receive
{
    class NotifyKingRankRev : IReceriver
    {
        byte type;
        List<PlayerHonorInfo> mKingList = new List<PlayerHonorInfo>();

        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Cleared first, so entries from an earlier message never carry over.
                mKingList.Clear();
                // The type precedes the count and is kept until Invoke.
                type = mRev.ReadByte();
                // A negative or zero count leaves the list empty.
                short cnt = mRev.ReadShort();
                for (int i = 0; i < cnt; i++)
                {
                    PlayerHonorInfo info = new PlayerHonorInfo();
                    info.PlayerID = mRev.ReadInt();
                    info.Honor = mRev.ReadInt();

                    info.HonorLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelByHonorValue(info.Honor);

                    info.HonorRank = mRev.ReadInt();
                    info.WinTimes = mRev.ReadInt();
                    int totalTimes = mRev.ReadInt();
                    // For example, a total of 20 with 8 wins records 12 losses.
                    info.LoseTimes = totalTimes - info.WinTimes;
                    info.HonorRandChangedValue = mRev.ReadInt();
                    info.PlayerName = mRev.ReadBString();
                    info.HeadFrameID = mRev.ReadInt();
                    // Unlike the friend honor message, this layout carries icon and server ids,
                    // read as ints.
                    info.IconID = mRev.ReadInt();
                    info.ServerID = mRev.ReadInt();
                    info.CountryID = mRev.ReadInt();

                    mKingList.Add(info);
                }
            }
            catch(Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<PlayerHonorSystem>.GetInstance().kingMgr.OnServerNotifyKingList((HonorTypeDefine)type, mKingList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
