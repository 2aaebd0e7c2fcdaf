using System.Collections.Generic;
using UnityEngine;
using selneRo.GameLogic.Others;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    // Token: 0x02000FEE RID: 4078
    public class MessagePanelHelper : System.IDisposable
    {
        // Token: 0x17001111 RID: 4369
        // (get) Token: 0x060152C1 RID: 86721 RVA: 0x006EB400 File Offset: 0x006E9600
        public static MessagePanelHelper Instance
        {
            // Created on first access and never thread-guarded; Dispose clears the cache but keeps
            // this instance alive.
            get
            {
                if (MessagePanelHelper._instance == null)
                {
                    MessagePanelHelper._instance = new MessagePanelHelper();
                }
                return MessagePanelHelper._instance;
            }
        }

        // Token: 0x060152C3 RID: 86723 RVA: 0x006EB484 File Offset: 0x006E9684
        public GameObject GetRewardPrefab(MailItemType type)
        {
            // Each type is loaded at most once; later calls return the cached object, even when
            // the first load gave null.
            if (this.m_dicReward.ContainsKey(type))
            {
                return this.m_dicReward[type];
            }
            // Only these seven types have a prefab; every other type returns null and is not
            // cached.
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
            return null;
        }

        // Token: 0x060152C4 RID: 86724 RVA: 0x006EB704 File Offset: 0x006E9904
        private GameObject _InstanceRewardPrefab(string strName)
        {
            // All reward prefabs sit under one folder, so a name like "RewardCoin" loads
            // "UIPrefab/MainInterface/CharInfo/RewardCoin".
            string text = "UIPrefab/MainInterface/CharInfo/";
            return FS.LoadUI(text + strName);
        }

        // Token: 0x060152C5 RID: 86725 RVA: 0x006EB72B File Offset: 0x006E992B
        public void Dispose()
        {
            // Only drops the references; the loaded objects are not destroyed here.
            this.m_dicReward.Clear();
        }

        // Token: 0x040104ED RID: 66797
        private static MessagePanelHelper _instance;

        // Token: 0x040104EE RID: 66798
        private Dictionary<MailItemType, GameObject> m_dicReward = new Dictionary<MailItemType, GameObject>();
    }
}
