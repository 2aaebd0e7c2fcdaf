/*
 * Parses the end-of-match battle report packet and, when the client is in the battle state, copies
 * it into the current combat report held by LevelInfoManager. Read consumes fields in a fixed wire
 * order, filling scalar fields and two per-character dictionaries, and returns false if any read
 * throws. Invoke relies on a successful Read. It publishes the values into the report, updates
 * ladder counters and promotion flags on other singletons, raises
 * ELE_SERVER_NOTIFY_COMBAT_REPORTER and sends main protocol 78. Outside the battle state it only
 * sends protocol 78.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.OB;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.GameLogic.GameHallLogic.SelectHero;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    //战报
    class PvpCombatResultRev : AutoIReceriver<PvpCombatResultRev>
    {
        private int _combatId;
        private int _get_exp;
        private int _get_gold;
        private int _get_FWExp;
        private int _gLevel;
        private int _iResult;
        private byte _byteWinReason;
        private int _iNum;	//战斗状态
        private int _iOurTeamKillHeroNum;

        private int _iEnemyTeamKillHeroNum;
        private int _iHonorValue;
        private int _iCostPower;
        private int iNoPowerCoin;
        private int iFirstWinCoin;
        private int byteIdle;
        private int byteDouble;
        private int iPromiseFirstWinCoin;
        private int _iPlayerCount;
        private int mGodHonor;
        private int mGodStone;
        private int mGodPower;
        private int mAttack;
        private int mDamage;
        private int mBattleTime;
        private bool mIsCorpsTeam = false;
        private int mCorpsScore;
        private float mCoinTimes = 0f;
        private bool mIsActivateLadderPromotion;//未来数据
        /// <summary>
        /// mActivityAwardTimes starts at 1 and mCoinTimes at 0, but both are read unconditionally
        /// in Read, so these defaults only hold before the first Read.
        /// </summary>
        private float mActivityAwardTimes = 1f;
        private int mFirstCharID;
        private int mMoneyAS;
        private int mMvpCharId;
        private int mMvpCoinAward;
        private int mLoseMvpId;
        private int mHeroExp;
        private int mNextTime;//datatype=50 表示下场比赛开始时间
        /// <summary>
        /// Per-player end stats keyed by charID; Invoke hands this same instance to the report
        /// rather than a copy.
        /// </summary>
        Dictionary<int, BattleEndData> m_dicBattleEndData = new Dictionary<int, BattleEndData>();
        Dictionary<int, int> mDropTalentStoneDic = new Dictionary<int, int>();//key: CharId    value: DropRewardDataId
        public bool Read(BaseStructRev mRev)
        {
            // Both dictionaries are cleared before parsing. Invoke gives the report these same
            // instances, so clearing them on a later Read of this object also empties the report's
            // dictionaries.
            mDropTalentStoneDic.Clear();
            m_dicBattleEndData.Clear();
            try
            {
                mFirstCharID = 0;
                _combatId = mRev.ReadInt();
                _get_exp = mRev.ReadInt();
                _get_gold = mRev.ReadInt();
                _get_FWExp = mRev.ReadInt();
                // _gLevel is not on the wire; it is reset to 0 here, so Invoke always writes 0 to
                // G_LEVEL.
                _gLevel = 0;
                _iResult = mRev.ReadInt();

                _byteWinReason = mRev.ReadByte();
                _iNum = mRev.ReadShort();
                _iOurTeamKillHeroNum = mRev.ReadInt();
                _iEnemyTeamKillHeroNum = mRev.ReadInt();
                _iHonorValue = mRev.ReadInt();
                _iCostPower = mRev.ReadInt();
                iNoPowerCoin = mRev.ReadInt();
                iFirstWinCoin = mRev.ReadInt();
                // The drop list is a 16-bit count followed by that many pairs of an int charId and
                // a short reward id, 6 bytes each; for example, a count of 2 consumes 12 bytes. A
                // repeated charId makes Dictionary.Add throw, and the catch turns that into a
                // false return.
                int nLength=mRev.ReadShort();
                for (int i = 0; i < nLength; i++)
                {
                    int charId = mRev.ReadInt();
                    int dropRewardDataId = mRev.ReadShort();
                    mDropTalentStoneDic.Add(charId, dropRewardDataId);
                }
                // The player count is unsigned 16-bit, so 0 to 65535. Each player record is an int
                // charID, an int battleMoney and four shorts, 16 bytes in all, so 10 players
                // consume 160 bytes.
                _iPlayerCount = mRev.ReadUnShort();
                for (int i = 0; i < _iPlayerCount; i++)
                {
                    int charID = mRev.ReadInt();
                    // In observer mode only the first record decides WinTeam, by mapping its
                    // charID to a team through CombatDataRemoteManager.
                    if (TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode && i == 0)
                    {
                        //因为发送过来的charID实际上是一个普通的ID
                        TSingleton<LevelInfoManager>.GetInstance().WinTeam.Value = TSingleton<CombatDataRemoteManager>.GetInstance().GetTeamIDByCharID(charID);
                    }
                    BattleEndData bed = new BattleEndData();
                    bed.battleMoney = mRev.ReadInt();
                    bed.killHeroNum = mRev.ReadShort();
                    bed.deadNum = mRev.ReadShort();
                    bed.assistNum = mRev.ReadShort();
                    bed.killSoldierNum = mRev.ReadShort();
                    // Add throws on a duplicate charID, which aborts the whole Read through the
                    // catch.
                    m_dicBattleEndData.Add(charID, bed);
                }
                byteIdle = mRev.ReadByte();
                byteDouble = mRev.ReadByte();
                iPromiseFirstWinCoin = mRev.ReadInt();
                mGodHonor = mRev.ReadInt();
                mGodStone = mRev.ReadInt();
                mAttack = mRev.ReadInt();
                mDamage = mRev.ReadInt();
                mBattleTime = mRev.ReadInt();
                mGodPower = mRev.ReadInt();
                // Only a byte value of 1 counts as true; 0, 2 or any other value gives false.
                mIsCorpsTeam = mRev.ReadByte() == 1 ? true : false;
                mCorpsScore = mRev.ReadInt();
                mCoinTimes = mRev.ReadFloat();
                mIsActivateLadderPromotion = mRev.ReadByte() == 1 ? true : false;
                mActivityAwardTimes = mRev.ReadFloat();
                // In replay playback the five trailing ints depend on the recorded version; in
                // live play they are read unconditionally.
                if (TSingleton<OBRecordSystem>.GetInstance().CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Play))
                {
					int version = TSingleton<OBRecordSystem>.GetInstance().CurrentRecordVersion();
					// Records whose version does not compare greater than 2000200 skip all five
					// reads, and those fields keep whatever values this object held before.
					if (OBRecordSystem.VersionCompare(version, 2000200) > 0)
					{
						//moneyas
						if (mRev.CheckEnded(mRev.Position()))
						{
							mMoneyAS = mRev.ReadInt();
						}
						//mvpid
						if (mRev.CheckEnded(mRev.Position()))
						{
							mMvpCharId = mRev.ReadInt();
						}
						//mvpaward
						if (mRev.CheckEnded(mRev.Position()))
						{
							mMvpCoinAward = mRev.ReadInt();
						}
						//losemvp
						if (mRev.CheckEnded(mRev.Position()))
						{
							mLoseMvpId = mRev.ReadInt();
						}
						//exp
						if (mRev.CheckEnded(mRev.Position()))
						{
							mHeroExp = mRev.ReadInt();
						}
					}
                }
                else
                {
                    mMoneyAS = mRev.ReadInt();
                    mMvpCharId = mRev.ReadInt();
                    mMvpCoinAward = mRev.ReadInt();
                    mLoseMvpId = mRev.ReadInt();
                    mHeroExp = mRev.ReadInt();
                }
                // The next-match byte is optional. When CheckEnded(1) is false, mNextTime is
                // forced to 0 instead of keeping a prior value; when present it ranges from 0 to
                // 255.
                if (mRev.CheckEnded(1))
                {
                    mNextTime = mRev.ReadByte();
                }
                else
                {
                    mNextTime = 0;
                }
            }
            catch (Exception ex)
            {
                // Any exception from a read or a duplicate key is reported through ReadError, and
                // Read returns false. Fields assigned before the failure keep their new values.
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // Outside GameState_Battle the parsed report is not applied, and only protocol 78 is
            // sent.
            if (TSingleton<GameStateMgr>.GetInstance().CurrentState != GameState.GameState_Battle)
            {
                //局外，直接回取服务器成就，
                TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(78, null);
                return;
            }
            Debug.Log("..........................." + mNextTime + "/" + Time.time);
            // NextGameTime gets the raw byte, paired with the realtimeSinceStartup stamp taken
            // when this report is applied.
            TSingleton<LevelInfoManager>.GetInstance().NextGameTime = mNextTime;
            TSingleton<LevelInfoManager>.GetInstance().NextGameBeginTime = Time.realtimeSinceStartup;

            // The report object is looked up by the combat id read from the packet and stored as
            // the current report; every following line writes into that object.
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData = TSingleton<CombatReporterDataManager>.GetInstance().GetCombatReporterData(_combatId);
            // The dictionaries are assigned by reference, not copied.
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.DicBattleEndData = m_dicBattleEndData;
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.DropRewardDataDic = mDropTalentStoneDic;
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.NoPowerCoinCount = iNoPowerCoin;
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.FirstWinCoinCount = iFirstWinCoin;
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.PromiseFirstWinCoinCount = iPromiseFirstWinCoin;
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.IsIdle = byteIdle==1;
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.IsDouble = byteDouble == 1;


            // Each ModifyValue delegate ignores the current value and returns the packet's value,
            // so these entries are overwritten rather than accumulated.
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.EXP_GET, delegate(int current) { return _get_exp; });
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.GOLD_GET, delegate(int current) { return _get_gold; });//功勋
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.SCORE_GET, delegate(int current) { return _get_FWExp; });
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.G_LEVEL, delegate(int current) { return _gLevel; });
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.COMBAT_RESULT, delegate(int current) { return _iResult; });
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.COMBAT_END_REASON, delegate(int current) { return _byteWinReason; });
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.COMBAT_KILL_NUM, delegate(int current) { return _iNum; });
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.COMBAT_HORNO_CHANGE, delegate(int current) { return _iHonorValue; });   //荣誉
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.OUR_TEAM_KILL_HERO_NUM, delegate(int current) { return _iOurTeamKillHeroNum; });
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.ENEMY_TEAM_KILL_HERO_NUM, delegate(int current) { return _iEnemyTeamKillHeroNum; });
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.USER_POWER_CHANGE, delegate(int current) { return _iCostPower; });//体力
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.USER_GOD_HONOR_CHANGE, delegate(int current) { return mGodHonor; });//神域荣誉
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.USER_GOD_STONE_CHANGE, delegate(int current) { return mGodStone; });
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.TOTAL_ATTACK, delegate(int current) { return mAttack; });
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.TOTAL_DAMAGE, delegate(int current) { return mDamage; });
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.BATTLE_TIME, delegate(int current) { return mBattleTime; });
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.USER_GOD_POWER_CHANGE, delegate(int current) { return mGodPower; });
            // In one-versus-one mode, the local battle count is raised by exactly one through the
            // user-property update path.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode == CombatTeamMode.CTM_OneVsOne)//战胜奖励
            {
                TSingleton<UserData>.GetInstance().OnServerNotifyUpdateUserProperty((int)UserData.USERDATETYPE.CHAR_BATTLE_TIME, TSingleton<UserData>.GetInstance().charBattleTimes + 1);
            }
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.isCorpsTeam = mIsCorpsTeam;
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)COMBAT_REPORTER_DATA_ENM.USER_CORPS_SCORE_CHANGE, delegate(int current) { return mCorpsScore; });
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.coinTimes = mCoinTimes;
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.activityAwardTimes = mActivityAwardTimes;
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.MVPCharID = mMvpCharId;
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.LoseMVPCharID = mLoseMvpId;
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.MVPCoinAward = mMvpCoinAward;

            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.HeroExp = mHeroExp;
            // The promotion flag goes to the ladder flag or the 5v5 flag depending on map mode; in
            // any other map mode it is dropped.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_LADDER) //未来数据
            {
                TSingleton<BattleModeManager>.GetInstance().isNextActivateLadderPromotion = mIsActivateLadderPromotion;
            }
            //全民讨伐 未来数据
            else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_LADDER_5V5)
            {
                TSingleton<BattleModeManager>.GetInstance().isNextActivate5v5LadderPromotion = mIsActivateLadderPromotion;
            }
            //发送进阶赛 更新背景框数据
            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_LADDER && TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode != CombatTeamMode.CTM_Custom && TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode < CombatTeamMode.CTM_AdvancedMatch_3V3)
            {
                TSingleton<UserData>.GetInstance().ladderTotalNum += 1;
            }

            //发送进阶赛 更新背景框数据
            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_LADDER_5V5 && TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode != CombatTeamMode.CTM_Custom && TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode < CombatTeamMode.CTM_AdvancedMatch_3V3)
            {
                TSingleton<UserData>.GetInstance().ladder5v5TotalCount += 1;
            }

            //3v3重赛开关新加逻辑
            if (TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode >= CombatTeamMode.CTM_AdvancedMatch_3V3)
            {
                TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.isShowInLeague = true;
            }

            // The event carries the filled report, so every write above must happen before it.
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_SERVER_NOTIFY_COMBAT_REPORTER, null, TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData);

            // Protocol 78 is sent on this path too, after the event.
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(78, null);

        }
        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
