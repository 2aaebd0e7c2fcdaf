/*
 * Starts the ban-and-pick phase from a server message that describes the match: the combat mode,
 * the map, every team with its characters, corps badges, and each team's banned heroes. Read
 * builds the team list and the ban dictionary. Invoke then pushes the match data to the remote
 * combat manager and switches the game into hero selection. Next it feeds the ban lists to the
 * ban-select system, and only after that starts the ban state and requests a refresh.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
	internal class ResetBanRev : AutoIReceriver<ResetBanRev>, IReceriver
	{
		private Dictionary<int, List<int>> mBanHeroDic = new Dictionary<int, List<int>>();

		private byte combatMode;

		private byte playerMod;

		private int mCombatid;

		private int mapid;

		private int teamCount;

		private int charCount;

		private int mainTeamId;

		private List<CombatTeamInfo> mTeamList;

		private List<int> mBanHeroList;

		public bool Read(BaseStructRev mRev)
		{
			try
			{
				// The dictionary is a reused field, so it is cleared first to drop bans left from
				// an earlier message.
				this.mBanHeroDic.Clear();
				this.combatMode = mRev.ReadByte();
				this.playerMod = mRev.ReadByte();
				this.mCombatid = mRev.ReadInt();
				this.mapid = mRev.ReadInt();
				this.teamCount = (int)mRev.ReadByte();
				this.mTeamList = new List<CombatTeamInfo>();
				for (int teamIndex = 0; teamIndex < this.teamCount; teamIndex++)
				{
					CombatTeamInfo item = new CombatTeamInfo();
					this.mTeamList.Add(item);
					item.teamid = mRev.ReadByte();
					item.Mainteamid = mRev.ReadInt();
					// The character count is overwritten for each team, so after reading it holds
					// only the last team's count.
					this.charCount = (int)mRev.ReadByte();
					for (int i = 0; i < this.charCount; i++)
					{
						CombatCharInfo combatCharInfo = new CombatCharInfo();
						// The ID and the name are read on either side of the other fields and are
						// applied together through setCharInfo once the 32-byte name has been
						// read.
						int charId = mRev.ReadInt();
						combatCharInfo.ServerID = mRev.ReadShort();
                        combatCharInfo.CharIcon = mRev.ReadInt();
						combatCharInfo.HeadFrame = mRev.ReadInt();
						combatCharInfo.LoadingFrame = mRev.ReadInt();
						string charName = mRev.ReadFixedString(32);
						combatCharInfo.setCharInfo(charId, charName);
						combatCharInfo.CharRank = mRev.ReadInt();
						item.setCharInfo(combatCharInfo);
					}
				}
				this.mainTeamId = mRev.ReadInt();
				int corpsInfoCount = (int)mRev.ReadShort();
				for (int j = 0; j < corpsInfoCount; j++)
				{
					int corpsCharId = mRev.ReadInt();
					int corpsIconID = mRev.ReadInt();
					int corpsServerID = (int)mRev.ReadShort();
					// Corps entries refer to characters by ID across all teams; an ID with no
					// matching character is read and then dropped.
					CombatCharInfo combatCharInfoByCharID = this.GetCombatCharInfoByCharID(this.mTeamList, corpsCharId);
					if (combatCharInfoByCharID != null)
					{
						combatCharInfoByCharID.corpsIconID = corpsIconID;
						combatCharInfoByCharID.corpsServerID = corpsServerID;
					}
				}
				byte banListCount = mRev.ReadByte();
				for (int k = 0; k < (int)banListCount; k++)
				{
					// A fresh list per team keeps each dictionary value separate; a repeated team
					// ID replaces the earlier list.
					this.mBanHeroList = new List<int>();
					byte banTeamId = mRev.ReadByte();
					int banCount = (int)mRev.ReadShort();
					int banHeroId = 0;
					for (int l = 0; l < banCount; l++)
					{
						// Banned hero IDs are ints here, unlike the shorts used for bans in the
						// refresh message.
						banHeroId = mRev.ReadInt();
						this.mBanHeroList.Add(banHeroId);
					}
					if (this.mBanHeroDic.ContainsKey((int)banTeamId))
					{
						this.mBanHeroDic[(int)banTeamId] = this.mBanHeroList;
					}
					else
					{
						this.mBanHeroDic.Add((int)banTeamId, this.mBanHeroList);
					}
				}
			}
			catch (Exception ex)
			{
				ConnectProtocoolHelper.ReadError(this, ex);
				return false;
			}
			return true;
		}

		public void Invoke()
		{
			TSingleton<CombatDataRemoteManager>.GetInstance().SetRemoteMode((RemoteCombatMode)this.combatMode);
			TSingleton<CombatDataRemoteManager>.GetInstance().UpdatePvpInitMsg(this.mCombatid, this.mapid, this.mainTeamId);
			TSingleton<CombatDataRemoteManager>.GetInstance().UpdatePvpTeamMsg(this.mTeamList);
			TSingleton<UserData>.GetInstance().char_status = 8;
			TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_SeleteHero);
			// Team ban lists are pushed after the change to hero selection and before
			// BeginBanState and RequestRefresh.
			foreach (int current in this.mBanHeroDic.Keys)
			{
				TSingleton<BanSelHeroSystem>.GetInstance().NotifyTeamBanList(current, this.mBanHeroDic[current]);
			}
			TSingleton<BanSelHeroSystem>.GetInstance().BeginBanState();
			TSingleton<BanSelHeroSystem>.GetInstance().RequestRefresh();
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		/// <summary>
		/// Returns the first character with the given ID, searching the teams in list order. It
		/// returns null for a null list, for an ID of zero or less, or when nothing matches.
		/// </summary>
		public CombatCharInfo GetCombatCharInfoByCharID(List<CombatTeamInfo> teamList, int charId)
		{
			CombatCharInfo result = null;
			if (teamList != null && charId > 0)
			{
				for (int i = 0; i < teamList.Count; i++)
				{
					CombatTeamInfo combatTeamInfo = teamList[i];
					if (combatTeamInfo != null)
					{
						result = combatTeamInfo.GetCombatChar(charId);
						if (result != null)
						{
							return result;
						}
					}
				}
			}
			return result;
		}
	}
}
