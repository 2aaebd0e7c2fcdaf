/*
 * Decodes a full snapshot of the ban-and-pick phase and passes it unchanged to the ban-select
 * system. For each team it carries every member's pick and the team's banned heroes. After the
 * teams come the current step, the characters now acting, and a time value.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
	internal class RefreshBanRev : AutoIReceriver<RefreshBanRev>, IReceriver
	{
		private int banStep;

		private Dictionary<int, List<SelectInfo>> mCharSelDict;

		private Dictionary<int, List<int>> mBanedHeroDict;

		private List<int> mOpCharList;

		private int lastTime;

		public bool Read(BaseStructRev mRev)
		{
			try
			{
				int count = (int)mRev.ReadShort();
				this.mCharSelDict = new Dictionary<int, List<SelectInfo>>();
				this.mBanedHeroDict = new Dictionary<int, List<int>>();
				for (int i = 0; i < count; i++)
				{
					int teamId = (int)mRev.ReadShort();
					// Teams are keyed by ID, so a repeated team ID replaces the earlier team's
					// picks and bans.
					this.mCharSelDict[teamId] = new List<SelectInfo>();
					int entryCount = (int)mRev.ReadShort();
					for (int j = 0; j < entryCount; j++)
					{
						SelectInfo item = default(SelectInfo);
						item.charId = mRev.ReadInt();
						item.heroId = (int)mRev.ReadShort();
						// Any nonzero byte counts as checked.
						item.bCheck = (mRev.ReadByte() != 0);
						this.mCharSelDict[teamId].Add(item);
					}
					this.mBanedHeroDict[teamId] = new List<int>();
					entryCount = (int)mRev.ReadShort();
					for (int k = 0; k < entryCount; k++)
					{
						int banedHeroId = (int)mRev.ReadShort();
						this.mBanedHeroDict[teamId].Add(banedHeroId);
					}
				}
				// Read as a byte and cast to BanGlobalState later, in Invoke.
				this.banStep = (int)mRev.ReadByte();
				count = (int)mRev.ReadShort();
				this.mOpCharList = new List<int>();
				for (int l = 0; l < count; l++)
				{
					int opCharId = mRev.ReadInt();
					this.mOpCharList.Add(opCharId);
				}
				// The time value arrives as a short, so it can be no larger than 32767.
				this.lastTime = (int)mRev.ReadShort();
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
			TSingleton<BanSelHeroSystem>.GetInstance().NotifyRefresh((BanGlobalState)this.banStep, this.mCharSelDict, this.mBanedHeroDict, this.mOpCharList, this.lastTime);
		}

		public bool ShouldInvoke()
		{
			return true;
		}
	}
}
