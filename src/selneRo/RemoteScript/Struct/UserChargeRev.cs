/*
 * Reads the details of a finished charge order and reports them to the charge system, updating the
 * spent cash first when the order succeeded.
 */
using System;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
	internal class UserChargeRev : AutoIReceriver<UserChargeRev>, IReceriver
	{
		private ChargeResult mResult;

		public bool Read(BaseStructRev mRev)
		{
			this.mResult.resultCode = -1;
			try
			{
				// This leading short is read and discarded so that the fields after it line up.
				int unusedLeadingShort = (int)mRev.ReadShort();
				this.mResult.orderID = mRev.ReadBString();
				this.mResult.configId = mRev.ReadInt();
				this.mResult.resultCode = mRev.ReadInt();
				this.mResult.gotDiamond = mRev.ReadInt();
				this.mResult.gotDiamondAdd = mRev.ReadInt();
				this.mResult.keepTime = mRev.ReadInt();
				this.mResult.spendCash = mRev.ReadInt();
				this.mResult.endTime = mRev.ReadBString();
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
			// Only result code 0 updates the spent cash, but the result is reported to the charge
			// system for every code.
			if (this.mResult.resultCode == 0)
			{
				TSingleton<ChargeSystem>.GetInstance().OnServerNotifyUpdateChargeMoney(this.mResult.spendCash);
			}
			TSingleton<ChargeSystem>.GetInstance().OnServerNotifyChargeResult(this.mResult);
		}

		public bool ShouldInvoke()
		{
			return true;
		}
	}
}
