/*
 * Holds the client side of a free-equipment offer during a battle: the server pushes the offer,
 * the candidate items and the price, and the UI is told through UILogicManager events. Player
 * actions, switching or taking the item, are sent as requests without data, and the server's
 * replies come back through the OnServerNotify methods.
 */
using System;
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.GameLogic.Others
{
    public class BattleFreeEquipSystem : TSingleton<BattleFreeEquipSystem>, IDisposable
    {
        /// <summary>
        /// Copy of the server's candidate item ids; it stays null until the first non-empty list
        /// arrives.
        /// </summary>
        private int[] mEquipIDs = null;

        public bool couldGetFreeEquip { get; private set; }
        public int costMoney { get; private set; }
        public int equipItemID { get; private set; }
        public int getTime { get; private set; }

        /// <summary>
        /// Returns the stored array itself, not a copy.
        /// </summary>
        public int[] GetRandonmEquipArray()
        {
            return mEquipIDs;
        }

        /**
         * 龙王部分改为服务器计算
         * 服务器发送给客户端随机装备
         */
        internal void OnServerNotifyCouldEquips(int getFreeTime, int equipId, int[] equips, int cost)
        {
            // The flag and the values are set even when equips is null, but the UI event is raised
            // only when an array is present. An empty array keeps the previous candidates.
            couldGetFreeEquip = true;
            getTime = getFreeTime;
            costMoney = cost;
            this.equipItemID = equipId;

            if (equips != null)
            {
                int arrLength = equips.Length;
                if (arrLength > 0)
                {
                    mEquipIDs = null;
                    mEquipIDs = new int[arrLength];
                    Array.Copy(equips, mEquipIDs, arrLength);
                }

                //激活按钮
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyActiveFreeEquip, null);
            }
        }

        public void RequestChangedEquip()
        {
            NetManager.GetInstance().SendToServerCombatProtcol((short)ClientMessage.MESSAGE_REQ_SWITCH_EQUIP, null);
        }

        internal void OnServerNotifyEquipChanged(int itemId, int nextCost)
        {
            if (itemId > 0)
            {
                // Only the price is updated; equipItemID keeps the value from the original offer.
                costMoney = nextCost;
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyChangeFreeEquip, itemId);
            }
        }

        /// <summary>
        /// 设置使用套装,服务器向客户端同步
        /// </summary>
        public void RequestGetEquip()
        {
            NetManager.GetInstance().SendToServerCombatProtcol((short)ClientMessage.MESSAGE_REQ_GET_EQUIP, null);
        }

        internal void OnServerNotifyGetEquip(int result)
        {
            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyGetFreeEquip, result);
        }

        /// <summary>
        /// 重置领取免费装备状态,在切换场景时重置该状态，该状态通过服务器发送的信息时为true
        /// </summary>
        public void ResetGetFreeEquipState()
        {
            // Only the flag is cleared; the price, the item and the candidate list stay as they
            // were.
            couldGetFreeEquip = false;
        }

        public void Dispose()
        {
        }
    }
}
