/*
 * Parses the overall player fight ranking: a one-byte count of entries. Each entry holds identity,
 * fight value, three hero ids and rank. Invoke hands the list to PlayerFightSystem.
 */
using System;
using System.Collections.Generic;
using xGameUtility;

using selneRo.DataManager.HonorData;
using selneRo.GameLogic.Others.HonorSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.Rank;

namespace selneRo.RemoteScript.Struct.Honor.Receive
{
    class NotifyPlayerFightRankRev : IReceriver
    {
        List<PlayerFightInfo> list = new List<PlayerFightInfo>();
        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Cleared first so a new message never extends the previous list.
                list.Clear();

                // One byte, so 0 to 255 entries; the byte index stops at the count without
                // wrapping.
                byte count = mRev.ReadByte();
                for (byte i = 0; i < count; i++)
                {
                    PlayerFightInfo info = new PlayerFightInfo();

                    info.charID = mRev.ReadInt();
                    info.serverID = mRev.ReadShort();
                    info.charIconID = mRev.ReadInt();
                    info.charFrameID = mRev.ReadInt();
                    info.countryID = mRev.ReadInt();
                    info.charName = mRev.ReadBString();
                    info.fight = mRev.ReadInt();
                    // Exactly three ids follow the fight value. C# evaluates array initializer
                    // elements left to right, so the array keeps the wire order.
                    int[] heros = new[] { mRev.ReadInt(), mRev.ReadInt(), mRev.ReadInt() };
                    info.kingHeros = heros;
                    info.rank = mRev.ReadInt();

                    list.Add(info);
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
            TSingleton<PlayerFightSystem>.GetInstance().OnServerNotifyPlayerFightList(list);
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
