/*
 * Holds the lock state and opening requirements of one slot index, shared by every gem page. The
 * page manager sets the requirements and openType, and IsHonorToOpen compares this slot's honor
 * requirement with the manager's current lowest unmet one.
 */
using UnityEngine;
using xGameUtility;

namespace selneRo.GameLogic.Others.GemSystem
{
	// 槽位状态信息
	public class GemPageSlotStateInfo
	{
		public enum SlotState
		{
			Lock,	// <--未解锁
			Open,	// <--已解锁
		}

		public enum OpenType
		{
			NoOpen,			// <--不需要解锁
			HonorToOpen,	// <--可以用荣誉值解锁
			MoneyToOpen,	// <--可以用钻石解锁
            Open            // <--已解锁
		}

		private SlotState _state;

		public GemPageSlotStateInfo(int idx)
		{
			index = idx;
		}

		/// <summary>
		/// 槽位索引
		/// </summary>
		public int index { get; private set; }

        /// <summary>
        /// 状态
        /// </summary>
        public SlotState state {
            get
            {
                return _state;
            }
            internal set
            {
                // Changing to Open forces openType to Open, while changing back to Lock leaves
                // openType as it was until UpdateSlotOpenType sets it again.
                if (_state != value)
                {
                    _state = value;
                    if (_state == SlotState.Open)
                    {
                        openType = OpenType.Open;
                    }
                }
			}
		}
		/// <summary>
		/// 解锁类型
		/// </summary>
		public OpenType openType { get; internal set; }
		/// <summary>
		/// 荣誉值解锁需求
		/// </summary>
		public int honorToOpen { get; internal set; }
        /// <summary>
        /// 钻石解锁需求
        /// </summary>
        public int moneyToOpen { get; internal set; }
        /// <summary>
        /// 货币类型
        /// </summary>
        public Project.Assets.Scripts.DataManager.UserData.USERDATETYPE moneyType { get; internal set; }
		/// <summary>
		/// 该解锁需求最低的荣誉值
		/// </summary>
		/// <returns></returns>
		public bool IsHonorToOpen()
		{
			// True when this slot's requirement is the next honor threshold above the player's
			// honor. When no such slot exists the minimum is 0, so a slot requiring 0 also
			// matches.
			return TSingleton<GemSystem>.GetInstance().pageMgr.MinHonorToOpen() == honorToOpen;
		}
	}
}
