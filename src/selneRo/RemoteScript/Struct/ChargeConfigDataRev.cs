/*
 * Reads the list of charge offers from the server and resolves each offer's icon and effect names
 * through the UI string table. It then stores the list and tells the charge system that the
 * configuration changed.
 */
using System;
using System.Collections.Generic;
using selneRo.DataManager;
using selneRo.DataManager.UIString;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
	internal class ChargeConfigDataRev : AutoIReceriver<ChargeConfigDataRev>, IReceriver
	{
		private List<ChargeItemData> mDataList;

		public bool Read(BaseStructRev mRev)
		{
			try
			{
				int chargeItemCount = (int)mRev.ReadShort();
				// The list is only created for a positive count; with zero or fewer items the
				// field keeps whatever list it already held, and that value reaches Invoke.
				if (chargeItemCount > 0)
				{
					this.mDataList = new List<ChargeItemData>();
				}
				for (int i = 0; i < chargeItemCount; i++)
				{
					ChargeItemData item;
					item.ID = mRev.ReadInt();
					item.ProductID = mRev.ReadBString();
					item.NameId = mRev.ReadInt();
					item.ShortDescId = mRev.ReadInt();
					item.DescriptionId = mRev.ReadInt();
					item.Sort = (int)mRev.ReadShort();
					item.chargeType = (ChargeType)mRev.ReadShort();
					item.PriceType = (ChargePriceType)mRev.ReadShort();
					// This int is a UI string ID, not the icon itself; the icon text comes from
					// the string manager, and so does the effect name below.
					int id = mRev.ReadInt();
					item.Icon = TSingleton<UIStringDataManager>.GetInstance().GetString(id);
					item.RmbPrice = mRev.ReadInt();
					item.DiamondPrice = mRev.ReadInt();
					item.GoldPrice = mRev.ReadInt();
					item.NormalCredit = mRev.ReadInt();
					item.AddCredit = mRev.ReadInt();
					item.LimitTime = mRev.ReadInt();
					// Only a byte of exactly 1 marks the item as recommended; 2 or any other value
					// reads as false.
					item.Recommendation = (1 == (int)mRev.ReadByte());
					item.RmbLimit = mRev.ReadInt();
					id = mRev.ReadInt();
					item.EffectName = TSingleton<UIStringDataManager>.GetInstance().GetString(id);
					this.mDataList.Add(item);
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
			TSingleton<ChargeDataManager>.GetInstance().OnServerNotifyUpdateChargeData(this.mDataList);
			TSingleton<ChargeSystem>.GetInstance().OnNotifyConfigDataChanged();
		}

		public bool ShouldInvoke()
		{
			return true;
		}
	}
}
