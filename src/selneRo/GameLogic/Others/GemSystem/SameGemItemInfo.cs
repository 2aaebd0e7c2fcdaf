/*
 * Groups the instance IDs of one gem item under a tag, keeping each ID once and in the order it
 * was added.
 */
using UnityEngine;
using System.Collections.Generic;

namespace selneRo.GameLogic.Others.GemSystem
{
	/// <summary>
	/// 内存中维护的同一种宝石的实例数据
	/// </summary>
	public class SameGemItemInfo
	{
        public enum ItemTag
        {
            Equip,
            Upgrade_Equipped,
            Upgrade_NoEquip
        }
		List<int> mSameList = new List<int>();
        public SameGemItemInfo(ItemTag tag, int itemId)
        {
            itemTag = tag;
            itemID = itemId;
        }
        public int itemID { get; private set; }
        public int itemCount
        {
            get
            {
                return mSameList.Count;
            }
        }
        public ItemTag itemTag { get; private set; }

        public void Add(int instanceId)
        {
			// Duplicates are ignored, so itemCount counts distinct instance IDs.
			if (!mSameList.Contains(instanceId))
			{
				mSameList.Add(instanceId);
            }
        }

        public void Clear()
        {
            mSameList.Clear();
        }

		/// <summary>
		/// Returns the first ID added, or 0 when the group is empty.
		/// </summary>
		public int GetDefaultInstanceItemID()
		{
			if (mSameList.Count > 0)
			{
				return mSameList[0];
			}
			return 0;
		}
	}
}
