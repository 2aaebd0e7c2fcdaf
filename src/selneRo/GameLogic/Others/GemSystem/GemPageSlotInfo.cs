/*
 * Describes one slot of one gem page: which gem instance sits in it and which gem type it accepts,
 * with its lock state looked up by index in the page manager's shared array. Setting
 * equipInstanceID keeps each gem instance's list of equipped pages in step with the slots.
 */
using UnityEngine;
using xGameUtility;

namespace selneRo.GameLogic.Others.GemSystem
{
	/// <summary>
	/// 页单个槽位信息
	/// </summary>
	public class GemPageSlotInfo
	{
        private int _equipInsID;
        private GemPageSlotStateInfo _slotState;

		public GemPageSlotInfo(int pageId, int idx)
		{
			pageID = pageId;
			index = idx;
			Init();
		}

		// 构造函数参数
        /// <summary>
        /// 宝石页签Id
        /// </summary>
		public int pageID { get; private set; }
		/// <summary>
		/// 索引
		/// </summary>
        public int index { get; private set; }

        /// <summary>
        /// 装备宝石Id
        /// </summary>
        public int equipInstanceID
        {
            get
            {
                return _equipInsID;
            }
            internal set
            {
                // A value of 0 or less means empty, and an unchanged value does nothing. Otherwise
                // the old instance drops this page and the new one adds it; for example, going
                // from 12 to 0 only removes the page from instance 12.
                if (_equipInsID != value)
                {
                    if (_equipInsID > 0)
                    {
						GemInstanceItemInfo instance = TSingleton<GemSystem>.GetInstance().itemMgr.GetInstanceItemInfo(_equipInsID);
						if (instance != null)
						{
							instance.RemoveEquipPage(pageID);
						}
                    }
                    _equipInsID = value;
                    if (_equipInsID > 0)
                    {
						GemInstanceItemInfo instance = TSingleton<GemSystem>.GetInstance().itemMgr.GetInstanceItemInfo(_equipInsID);
						if (instance != null)
						{
							instance.AddEquipPage(pageID);
						} 
                    }
                }
            }
        }

        /// <summary>
        /// 装备类型
        /// </summary>
        public GemItemInfo.GemType canEquipType { get; private set; }
		/// <summary>
		/// 槽位状态
		/// </summary>
        public GemPageSlotStateInfo slotState
        {
            get
            {
                //如果状态发生了变化，则重新刷新
                _slotState = TSingleton<GemSystem>.GetInstance().pageMgr.GetSlotStateInfo(index);
                return _slotState;
            }
        }

		void Init()
		{
			// Three slots per type, counting from type 1: indexes 0 to 2 give type 1, index 7
			// gives 3, and index 9 gives 4.
			canEquipType = (GemItemInfo.GemType)((index / 3) + 1);
			_slotState = TSingleton<GemSystem>.GetInstance().pageMgr.GetSlotStateInfo(index);
		}

        void NotifySlotChanged()
        {
        }
	}
}
