/*
 * Decodes the banned heroes for up to two teams and passes each team's ID and list to
 * BanSelHeroSystem. The first block on the wire fills team1 and mBanHeroList1, and every later
 * block goes to team2 and mBanHeroList2. Both lists are rebuilt on each Read.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using xGameUtility;
using System.Collections.Generic;

namespace selneRo.RemoteScript.Struct
{
    class NotifyBanHeroListRev : AutoIReceriver<NotifyBanHeroListRev>, IReceriver
    {
        private List<int> mBanHeroList1;
        private List<int> mBanHeroList2;
        private int team1;
        private int team2;








        public NotifyBanHeroListRev() { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mBanHeroList1 = new List<int>();
                mBanHeroList2 = new List<int>();
                // The block count is a byte. Each block is a byte team ID, a short hero count and
                // that many int hero IDs.
                byte count = mRev.ReadByte();
                for (int i = 0; i < count; i++)
                {
                    byte bTeamId = mRev.ReadByte();
                    int banHeroCount = mRev.ReadShort();
                    int id = 0;
                    for (int j = 0; j < banHeroCount; j++)
                    {
                        id = mRev.ReadInt();
                        // The block index, not the team ID, chooses the target: block 0 goes to
                        // team1, blocks 1 and later to team2. The team ID is stored only inside
                        // this loop, so a block with zero heroes leaves its team field at the
                        // value it had before.
                        if (i == 0)
                        {
                            team1 = bTeamId;
                            mBanHeroList1.Add(id);
                        }
                        else
                        {
                            team2 = bTeamId;
                            mBanHeroList2.Add(id);
                        }
                    }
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
            // Both teams are notified even when fewer than two blocks arrived. In that case the
            // second list is empty.
            TSingleton<BanSelHeroSystem>.GetInstance().NotifyTeamBanList(team1, mBanHeroList1);
            TSingleton<BanSelHeroSystem>.GetInstance().NotifyTeamBanList(team2, mBanHeroList2);
            return;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
