/*
 * Reads a byte-counted list of per-match records into CharBattleData objects, and Invoke passes
 * the whole list to CharInfoSystem. Each record is a fixed run of fields: hero id, result and mode
 * bytes, kill, death and assist ints, six equipment ids, then nine more ints ending with the
 * creation time. Nothing marks where one record ends, so one wrong field width shifts every
 * following record.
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
    /// <summary>
    /// Decodes recent match records per character, with a one-byte count, so at most 255 records.
    /// </summary>
    class CharBattleDataReqRev : AutoIReceriver<CharBattleDataReqRev>
    {
        public List<CharBattleData> m_CharBattleDatas = new List<CharBattleData>();

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Cleared per read; the same list instance is handed to CharInfoSystem on each
                // Invoke.
                m_CharBattleDatas.Clear();
                // A zero count skips the loop, so Invoke passes an empty list.
                byte battleDataCount = mRev.ReadByte();
                for (int i = 0; i < battleDataCount; i++)
                {
                    // With four-byte ints each record is 78 bytes: 4 for the hero id, 1 and 1 for
                    // result and mode, 12 for the three counts, 24 for equipment and 36 for the
                    // nine trailing ints; two records plus the count byte make 157.
                    CharBattleData charBattleData = new CharBattleData();
                    charBattleData.UseHeroId = mRev.ReadInt();
                    // Result and mode are single bytes between int fields; reading either as an
                    // int would misalign the rest of the record.
                    charBattleData.BattleResult = mRev.ReadByte();
                    charBattleData.GameMode = mRev.ReadByte();
                    charBattleData.KillHeroCount = mRev.ReadInt();
                    charBattleData.HeroDeadCount = mRev.ReadInt();
                    charBattleData.AssistCount = mRev.ReadInt();

                    // Exactly six equipment ids follow per record; this count must match the
                    // server layout.
                    int equipId = 0;
                    equipId = mRev.ReadInt();
                    charBattleData.Equments.Add(equipId);
                    equipId = mRev.ReadInt();
                    charBattleData.Equments.Add(equipId);
                    equipId = mRev.ReadInt();
                    charBattleData.Equments.Add(equipId);
                    equipId = mRev.ReadInt();
                    charBattleData.Equments.Add(equipId);
                    equipId = mRev.ReadInt();
                    charBattleData.Equments.Add(equipId);
                    equipId = mRev.ReadInt();
                    charBattleData.Equments.Add(equipId);

                    charBattleData.OutPutHurt = mRev.ReadInt();
                    charBattleData.BearHurt = mRev.ReadInt();
                    charBattleData.Money = mRev.ReadInt();
                    charBattleData.DestroyTowerCount = mRev.ReadInt();
                    charBattleData.KillSoliderCount = mRev.ReadInt();
                    charBattleData.KillMonsterCount = mRev.ReadInt();
                    charBattleData.BattleSurverId = mRev.ReadInt();
                    charBattleData.CombatId = mRev.ReadInt();
                    // The creation time is a 32-bit int field in the layout.
                    charBattleData.CombatCreateTime = mRev.ReadInt();

                    // A record is added only after its last field is read, so a failure mid-record
                    // leaves it out while earlier records stay in the list.
                    m_CharBattleDatas.Add(charBattleData);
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
            TSingleton<CharInfoSystem>.GetInstance().OnServerNotifyBattleData(m_CharBattleDatas);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
