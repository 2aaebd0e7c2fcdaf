/*
 * Receives a purchase count update for one charge item and, on invoke, forwards the config id and
 * count to the charge system.
 */
using System;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
	internal class UpdateChargeBuyCountRev : AutoIReceriver<UpdateChargeBuyCountRev>, IReceriver
	{
		private int mConfigID;

		private int mBuyCount;

		/// <summary>
		/// One item's purchase count, keyed by config id.
		/// </summary>
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.mConfigID = mRev.ReadInt();
				// Both fields are ints read in this order, and a throw here leaves mConfigID
				// already set to the new value.
				this.mBuyCount = mRev.ReadInt();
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
			TSingleton<ChargeSystem>.GetInstance().OnServerNotifyUpdateBuyCount(this.mConfigID, this.mBuyCount);
		}

		public bool ShouldInvoke()
		{
			return true;
		}
	}
}
