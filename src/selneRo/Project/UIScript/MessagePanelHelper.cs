/*
 * Lazily created singleton that maps a mail item type to a UI prefab loaded from the CharInfo UI
 * folder. It caches each load in a dictionary, so each handled type is loaded at most once until
 * Dispose clears the cache.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.GameLogic.Others;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class MessagePanelHelper : System.IDisposable
    {
        public static MessagePanelHelper Instance
        {
            get
            {
                // Created on first access; Dispose clears only the cache and leaves this instance
                // in place.
                if (MessagePanelHelper._instance == null)
                {
                    MessagePanelHelper._instance = new MessagePanelHelper();
                }
                return MessagePanelHelper._instance;
            }
        }

        public GameObject GetRewardPrefab(MailItemType type)
        {
            // A cached entry is returned even when its stored prefab is null, so that type is not
            // loaded again until Dispose.
            if (this.m_dicReward.ContainsKey(type))
            {
                return this.m_dicReward[type];
            }
            switch (type)
            {
                // coin
                case MailItemType.MailItem_Coin: { GameObject prefab = _InstanceRewardPrefab("RewardCoin"); m_dicReward[type] = prefab; return prefab; }
                
                // diamond
                case MailItemType.MailItem_Diamond: { GameObject prefab = _InstanceRewardPrefab("RewardDiamond"); m_dicReward[type] = prefab; return prefab; }
                           
                // gem
                case MailItemType.MailItem_Gem: { GameObject prefab = _InstanceRewardPrefab("RewardGem"); m_dicReward[type] = prefab; return prefab; }

                // other
                case MailItemType.PrizeDesc: { GameObject prefab = _InstanceRewardPrefab("RewardOther"); m_dicReward[type] = prefab; return prefab; }

                // 天赋石碎片
                case MailItemType.MailItem_TalentStone: { GameObject prefab = _InstanceRewardPrefab("RewardTalentStone"); m_dicReward[type] = prefab; return prefab; }

                case MailItemType.BattleAdd_Stone: { GameObject prefab = _InstanceRewardPrefab("RewardGoldStone"); m_dicReward[type] = prefab; return prefab; }

                case MailItemType.BattleAdd_Power: { GameObject prefab = _InstanceRewardPrefab("RewardGoldPower"); m_dicReward[type] = prefab; return prefab; }
            }
            // Types without a case get null and are not cached.
            return null;
        }

        private GameObject _InstanceRewardPrefab(string strName)
        {
            string text = "UIPrefab/MainInterface/CharInfo/";
            // The name is appended to the folder path; for example, "RewardCoin" loads
            // "UIPrefab/MainInterface/CharInfo/RewardCoin".
            return FS.LoadUI(text + strName);
        }

        public void Dispose()
        {
            this.m_dicReward.Clear();
        }

        private static MessagePanelHelper _instance;

        private Dictionary<MailItemType, GameObject> m_dicReward = new Dictionary<MailItemType, GameObject>();
    }
}
