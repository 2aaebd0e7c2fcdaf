/*
 * Holds both sides of a money charge: the sender writes a config ID and a price type, and the
 * receiver reads a single result code and hands it to the charge system.
 */
using System;
using selneRo.DataManager;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
	internal class ChargeByMoneyRev : AutoIReceriver<ChargeByMoneyRev>, IReceriver
	{
		private ChargeResult mResult;

		public bool Read(BaseStructRev mRev)
		{
			// Preset to -1 so that the result shows failure when the int cannot be read.
			this.mResult.resultCode = -1;
			try
			{
				this.mResult.resultCode = mRev.ReadInt();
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
			TSingleton<ChargeSystem>.GetInstance().OnServerNotifyChargeResult(this.mResult);
		}

		public bool ShouldInvoke()
		{
			return true;
		}
	}

	internal class ChargeByMoneySend : AutoISender<ChargeByMoneySend>, ISender
	{
		private int mConfigId;

		private ChargePriceType mChargePriceType;

		public bool Write(BaseStructSend send)
		{
			try
			{
				send.WriteInt(this.mConfigId);
				// The price type goes on the wire as its int value, written after the config ID.
				send.WriteInt((int)this.mChargePriceType);
			}
			catch (Exception ex)
			{
				ConnectProtocoolHelper.WriteError(this, ex);
				return false;
			}
			return true;
		}

		public bool ShouldSend(object[] datas)
		{
			return true;
		}

		public bool Init(object[] datas)
		{
			// Needs at least two items: a boxed int config ID, then a price type.
			if (datas == null || datas.Length < 2)
			{
				return false;
			}
			this.mConfigId = (int)datas[0];
			this.mChargePriceType = (ChargePriceType)datas[1];
			return true;
		}
	}
}
