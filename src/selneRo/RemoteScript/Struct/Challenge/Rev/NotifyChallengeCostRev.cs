/*
 * Reads two ints, the search cost and then the challenge cost, and on invoke forwards both
 * together to the challenge system singleton.
 */
using System;
using selneRo.GameLogic.Others.ChallengeSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.RemoteScript.Struct.Challenge.Rev
{
	/// <summary>
	/// Search cost and challenge cost arrive together and are passed on as one update.
	/// </summary>
	internal class NotifyChallengeCostRev : AutoIReceriver<NotifyChallengeCostRev>, IReceriver
	{
		private int m_iSearchCost;

		private int m_iChallengeCost;
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.m_iSearchCost = mRev.ReadInt();
				// The read order matters: the second int is the challenge cost, and if this read
				// throws, m_iSearchCost already holds the new value.
				this.m_iChallengeCost = mRev.ReadInt();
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
			TSingleton<ChallengeSystem>.GetInstance().OnServerNotifyChanllengeCost(this.m_iSearchCost, this.m_iChallengeCost);
		}
		public bool ShouldInvoke()
		{
			return true;
		}
	}
}
