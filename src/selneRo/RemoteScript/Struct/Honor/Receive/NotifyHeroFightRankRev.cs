/*
 * Parses the fight ranking for one hero: a hero id, then up to 255 player entries. Each entry
 * holds identity, fight value, KDA, win count and rank. Invoke passes the hero id and the list
 * together to HeroFightSystem.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.Rank;

namespace selneRo.RemoteScript.Struct.Honor.Receive
{
    class NotifyHeroFightRankRev : IReceriver
    {
        int heroId;
        List<HeroFightInfo> list = new List<HeroFightInfo>();
        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Cleared before anything is read, so a failed read leaves an empty or partial
                // list rather than the previous message's entries.
                list.Clear();
                heroId = mRev.ReadInt();

                // A one-byte count allows 0 to 255 entries. The byte index stops when it equals
                // the count, so it never wraps.
                byte count = mRev.ReadByte();
                for (byte i = 0; i < count; i++)
                {
                    HeroFightInfo info = new HeroFightInfo();

                    info.charID = mRev.ReadInt();
                    // The server id is a short while its neighbours are ints, so it must be read
                    // with ReadShort to keep later fields aligned.
                    info.serverID = mRev.ReadShort();
                    info.charIconID = mRev.ReadInt();
                    info.charFrameID = mRev.ReadInt();
                    info.countryID = mRev.ReadInt();
                    info.charName = mRev.ReadBString();
                    info.fight = mRev.ReadInt();
                    info.KDA = mRev.ReadFloat();
                    info.winCount = mRev.ReadInt();                    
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
            TSingleton<HeroFightSystem>.GetInstance().OnServerNotifyHeroKingList(heroId, list);
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
