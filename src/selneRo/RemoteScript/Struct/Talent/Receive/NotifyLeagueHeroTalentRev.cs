/*
 * Receives the active league talents for several heroes and delivers each hero's list to the
 * league talent manager during Read itself, so Invoke does nothing. The wire holds a short hero
 * count, then for each hero an int id, a short talent count, and that many int talent ids.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.Others.TalentSystem;

namespace selneRo.RemoteScript.Struct.Talent.Receive
{
    class NotifyLeagueHeroTalentRev : IReceriver
    {
        private List<int> mActiveList = new List<int>();
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                //返回活动的天赋列表
                int LeagueHeroTalentCount = mRev.ReadShort();
                for (int i = 0; i < LeagueHeroTalentCount; ++i)
                {
                    // The same list instance is cleared and refilled for each hero and passed to
                    // the manager each time.
                    mActiveList.Clear();
                    int heroId = mRev.ReadInt();

                    int talentCount = mRev.ReadShort();
                    for (int j = 0; j < talentCount; ++j)
                    {
                        int talentId = mRev.ReadInt();
                        mActiveList.Add(talentId);
                    }

                    // Because dispatch happens here, heroes read before a read error have already
                    // been delivered when Read returns false.
                    TSingleton<TalentSystem>.GetInstance().leagueTalentMgr.OnServerNotifyHeroTalent(heroId, mActiveList);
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
            
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
