/*
 * Sends treasure free-time and raffle requests on the activity channel and turns the server's
 * replies into UI events. A raffle result is also reduced to its item ids, which are handed to
 * GainWarnManager. TreasureResultItemData holds one result item and takes its quality from the
 * passed value for hero items and from the item's prop data for all others.
 */
namespace selneRo.GameLogic.Others.TreasureSystem
{
	using System;
	using System.Collections.Generic;
	using selneRo;
	using selneRo.GameLogic.UILogic;
	using selneRo.Project.Assets.Scripts.RemoteScript;
	using xGameUtility;

	public class TreasureResultItemData
	{
		public int ItemID;
		public int ItemCount;
		public int Duration;
		public bool IsHeroExchange;
		public int Quality;

		/// <summary>
		/// The byte flag is true only when it equals 1. Quality stays 0 when BattlePropManager has
		/// no data for the item.
		/// </summary>
		public TreasureResultItemData(int itemId, int itemCount, int duration, byte isHeroExchange, int quality)
		{
			ItemID = itemId;
			ItemCount = itemCount;
			Duration = duration;
			IsHeroExchange = (isHeroExchange == 1);
			var data = TSingleton<selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp.BattlePropManager>.GetInstance().GetData(itemId);
			if (data != null)
			{
				if (data.ClassType == selneRo.Project.Assets.Scripts.Prop.GameProp.PropClassType.Hero)
				{
					Quality = quality;
				}else{
					Quality = data.Quality;
				}

			}
		}
	}

	public class TreasureSystem : TSingleton<TreasureSystem>, IDisposable
	{
		/// <summary>
		/// Reused buffer that is cleared and refilled for each raffle result.
		/// </summary>
		private List<int> mAwardItemIDList = new List<int>();

		public TreasureSystem()
		{

		}

		public void RequestTreasurteFreeTime()
		{
			TSingleton<NetManager>.GetInstance().SendToServerActivityProtcol(ClientProtocol.RequestTreasurteFreeTime, null);
		}

		public void RequestTreasureRaffle(CostType costType, RaffleType raffleType)
		{
			int _costType = (int)costType;
			// The cost type is sent as int and the raffle type as byte.
			byte _raffleType = (byte)(int)raffleType;
			TSingleton<NetManager>.GetInstance().SendToServerActivityProtcol(ClientProtocol.RequestTreasureRaffle, new object[] {
				_costType,
				_raffleType
			});
		}

		internal void OnServerNotifyFreeTime (int coinFreeTime, int diamondFreeTime)
		{
			FreeTime freeTime = new FreeTime ();
			freeTime.CoinTime = coinFreeTime;
			freeTime.DiamondTime = diamondFreeTime;
			TSingleton<UILogicManager>.GetInstance ().RaiseUIEvent (UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyTreasureFreeTime, freeTime);
		}

		internal void OnServerNotifyRaffleResult(List<TreasureResultItemData> itemList)
		{
			TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyTreasureRaffleResult, itemList);

			// The UI receives the full item list first; only the ids are passed on afterwards.
			GetAwardItemIDList(itemList);
		}

		/// <summary>
		/// A null list is ignored and keeps the previous ids; repeated item ids are kept, one per
		/// result item.
		/// </summary>
		public void GetAwardItemIDList(List<TreasureResultItemData> itemList)
		{
			if(itemList == null)
			{
				return;
			}

			mAwardItemIDList.Clear();
			for(int i=0, icount=itemList.Count; i<icount; i++)
			{
				int itemId = itemList[i].ItemID;
				mAwardItemIDList.Add(itemId);
			}

			TSingleton<GainWarnManager>.GetInstance().DealGainByTreasure(mAwardItemIDList);
		}

		public void Dispose()
		{
			mAwardItemIDList.Clear();
		}
	}
}
