/*
 * Holds one gem page as a fixed row of ten slots, each bound to a gem instance ID, and answers
 * lookups for equipping, building the character gem list and choosing the aura effect. Slot
 * positions are grouped by gem type in runs of three starting at index 0, and GetCanEquipIndex
 * combines that layout with the equip manager's temporary array. GetCharGemList and MinLevel read
 * a cached ID array that only slotInstanceIDArray refreshes, so read that property first to get
 * current results.
 */
using UnityEngine;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.GameLogic.Others.GemSystem
{
	// 单个页签宝石信息
	public class GemPageInfo
	{
		public const int SLOT_COUT = 10;
		/// <summary>
		/// Entries stay null until the page manager fills all ten when a page is created, and the
		/// getters below index them without null checks.
		/// </summary>
		private GemPageSlotInfo[] _SlotArray = new GemPageSlotInfo[SLOT_COUT];
		private int[] _slotInsIDArray = new int[SLOT_COUT];
		private List<CharInscription> mCharGemList = new List<CharInscription>();

		public GemPageInfo(int page)
		{
			pageID = page;
		}

		public int pageID { get; private set; }
		public string name { get; private set; }

		public GemPageSlotInfo[] slotArray
		{
			get
			{
				return _SlotArray;
			}
		}

		public int[] slotInstanceIDArray
		{
			get
			{
				// Copies each slot's instance ID into the reused array and returns that same
				// array, so a caller's copy changes on the next read.
				for (int i = 0; i < slotArray.Length; i++)
				{
					_slotInsIDArray[i] = slotArray[i].equipInstanceID;
				}
				return _slotInsIDArray;
			}
		}

		internal void ModifyName(string newName)
		{
			name = newName;
		}

		/// <summary>
		/// 获取对应类型的可装备槽位
		/// 返回槽位索引slotArray[i]
		/// </summary>
		/// <param name="type"></param>
		/// <returns>如果不存在返回-1</returns>
		public int GetCanEquipIndex(GemItemInfo.GemType type)
		{
			int index = -1;
			int startIdx = StartSlotIndex(type);
			int count = SlotCount(type);
            int[] tempArray = TSingleton<GemSystem>.GetInstance().equipMgr.tempEquipArray;

            // Scans the type's run of slots; for example, type value 2 starts at 3 and checks 3 to
            // 5. The length check cuts a run that starts at 9 down to slot 9 alone.
            for (int i = startIdx; i < startIdx + count; i++ )
			{
                if (i < slotArray.Length && slotArray[i].canEquipType == type && slotArray[i].slotState.state != GemPageSlotStateInfo.SlotState.Lock)
                {
                    // A nonzero temporary entry marks the slot as already taken, and a null array
                    // skips no slot.
                    if (tempArray == null || tempArray[i] == 0)
                    {
                        index = i;
                        break;
                    }
				}
			}

			return index;
		}

		public int StartSlotIndex(GemItemInfo.GemType type)
		{
			return ((int)type - 1) * 3;
		}

		public int SlotCount(GemItemInfo.GemType type)
		{
			switch (type)
			{
			case GemItemInfo.GemType.Purple:
				return 1;
			}
			return 3;
		}

		public List<CharInscription> GetCharGemList()
		{
			// The same list instance is cleared and returned on each call, so earlier results are
			// overwritten.
			mCharGemList.Clear();
			for (int i = 0; i < _slotInsIDArray.Length; i++)
			{
                int instanceId = _slotInsIDArray[i];
                if (instanceId > 0)
                {
					GemInstanceItemInfo insItem = TSingleton<GemSystem>.GetInstance().itemMgr.GetInstanceItemInfo(instanceId);
					if (insItem != null)
					{
						CharInscription gem = new CharInscription();
						gem.ItemID = insItem.itemID;
						gem.Duration = 100;
						mCharGemList.Add(gem);
					}
				}
			}

            return mCharGemList;
		}

		/// <summary>
		/// 获取光环效果id
		/// </summary>
		/// <param name="headFrame"></param>
		/// <returns></returns>
		public int GetEffectID(int headFrame)
		{
            return TSingleton<GemSystem>.GetInstance().luaMgr.GetEffectID(ValidGemCount(), MinLevel(), headFrame);
		}

		/// <summary>
		/// 有效宝石数量
		/// </summary>
		/// <returns></returns>
		public int ValidGemCount()
		{
			int count = 0;
			for (int i = 0; i < slotArray.Length; i++)
			{
				if(slotArray[i].equipInstanceID > 0)
				{
					count++;
				}
			}
			return count;
		}

		public int MinLevel()
		{
			// Starting at 5 means the result is never above 5, and it stays 5 when no equipped gem
			// resolves to item info.
			int minLevel = 5;
			for (int i = 0; i < _slotInsIDArray.Length; i++)
			{
                if (_slotInsIDArray[i] > 0)
                {
					GemInstanceItemInfo insItem = TSingleton<GemSystem>.GetInstance().itemMgr.GetInstanceItemInfo(_slotInsIDArray[i]);
					if (insItem != null)
					{
						GemItemInfo itemInfo = insItem.GetItemInfo();
						if (itemInfo != null && minLevel > itemInfo.level)
						{
							minLevel = itemInfo.level;
						}
					}
				}
			}
			return minLevel;
		}
	}
}
