/*
 * Receives a character's battle summary and most-used heroes, fills a reused CharBattleInfo
 * object, and passes it to the character info system. Read appends used-hero records to
 * listUsualHero. Invoke attaches that list to the info object, sends the notification, and then
 * clears the list. The same CharBattleInfo instance is refilled by every Read.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.CharactorInfoSystem;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace selneRo.RemoteScript.Struct.UserDataRev
{
    class CharBattleInfoReqRev : AutoIReceriver<CharBattleInfoReqRev>
    {
        private CharBattleInfo charBattleInfo = new CharBattleInfo();
        private List<UsedHeroData> listUsualHero = new List<UsedHeroData>();
        private int iUsedHeroNum;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                charBattleInfo.CharID = mRev.ReadInt();
                charBattleInfo.TotalTimes = mRev.ReadInt();
                charBattleInfo.WinTimes = mRev.ReadInt();
                charBattleInfo.KillHeroNum = mRev.ReadInt();
                charBattleInfo.KillSoldierNum = mRev.ReadInt();
                charBattleInfo.GameTime = mRev.ReadInt();

                // The hero count is a single byte, and each hero record after it is four ints: id,
                // use time, win times and sort rank. For example, three heroes mean twelve ints
                // come before the ladder fields.
                iUsedHeroNum = mRev.ReadByte();

                for (int i = 0; i < iUsedHeroNum; ++i)
                {
                    UsedHeroData usedHeroData = new UsedHeroData();
                    usedHeroData.HeroID = mRev.ReadInt();
                    usedHeroData.HeroUseTime = mRev.ReadInt();
                    usedHeroData.HeroWinTimes = mRev.ReadInt();
                    usedHeroData.SortRank = mRev.ReadInt();
                    listUsualHero.Add(usedHeroData);
                }
                // The ladder totals follow the hero records, so the loop above must consume
                // exactly the counted records for these reads to line up.
                charBattleInfo.ladderTotalNum = mRev.ReadInt();
                charBattleInfo.ladderWinNum = mRev.ReadInt();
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
            charBattleInfo.UpdateUsualHeroList(listUsualHero);

            TSingleton<CharInfoSystem>.GetInstance().OnServerNotifyBattleInfo(charBattleInfo);
            // Clearing comes after the notification, so the system receives the full list and the
            // next Read does not append onto this message's heroes.
            listUsualHero.Clear();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
