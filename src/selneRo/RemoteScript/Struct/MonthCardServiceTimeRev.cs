/*
 * Reads a month card service type as a short and its end time as an int, and pushes both to the
 * month card system when invoked.
 */
using System;
using selneRo.GameLogic.Others.MonthCardSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
	internal class MonthCardServiceTimeRev : AutoIReceriver<MonthCardServiceTimeRev>, IReceriver
	{
		private int mServiceType;

		private int mEndTime;

		public bool Read(BaseStructRev mRev)
		{
			try
			{
				// The type is read as a 16-bit short and kept as an int until Invoke casts it.
				this.mServiceType = (int)mRev.ReadShort();
				this.mEndTime = mRev.ReadInt();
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
			// The raw short is cast to the service type enum without a range check.
			TSingleton<MonthCardSystem>.GetInstance().OnServerNotifyUpdateMonthCardTime((MonthCardServiceType)this.mServiceType, this.mEndTime);
		}

		public bool ShouldInvoke()
		{
			return true;
		}
	}
}
