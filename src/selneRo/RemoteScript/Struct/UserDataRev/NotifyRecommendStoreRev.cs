/*
 * Builds the recommended store list from a short-counted stream of entries, each an item ID, a
 * tag, a sort value and start and end time strings. Entries that share an item ID merge into one
 * RecommendStoreItem that collects every tag. Invoke passes the list to the store system's
 * recommend manager.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.RemoteScript.Struct.UserDataRev
{
	internal class NotifyRecommendStoreRev : IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.list.Clear();
				int entryCount = (int)mRev.ReadShort();
				for (int i = 0; i < entryCount; i++)
				{
					int itemId = mRev.ReadInt();
					// A repeated ID reuses the existing item. For example, two entries for item
					// 500 give one item with two tag infos, and the later entry's sort value
					// overwrites the earlier one.
					RecommendStoreItem recommendStoreItem = this.GetStoreItem(itemId);
					if (recommendStoreItem == null)
					{
						recommendStoreItem = new RecommendStoreItem(itemId);
						this.list.Add(recommendStoreItem);
					}
					// The tag is read before the sort value but converted after it. The order of
					// reads must match the wire layout, not the order objects are built.
					int rawTag = mRev.ReadInt();
					recommendStoreItem.sort = mRev.ReadInt();
					StoreItemTagInfo storeItemTagInfo = new StoreItemTagInfo((BaseStoreItem.Tag)rawTag);
					storeItemTagInfo.strStartTime = mRev.ReadBString();
					storeItemTagInfo.strEndTime = mRev.ReadBString();
					recommendStoreItem.AddTagInfo(storeItemTagInfo);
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
			TSingleton<StoreSystem>.GetInstance().recommendStoreMgr.OnServerNotifyRecommendStore(this.list);
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private RecommendStoreItem GetStoreItem(int itemId)
		{
			return this.list.Find((RecommendStoreItem item) => item.itemID == itemId);
		}

		private List<RecommendStoreItem> list = new List<RecommendStoreItem>();
	}
}
