/*
 * Plain data for one recommended gem: the item ID fixed at construction, whether to buy or upgrade
 * it, which owned instance can be upgraded, and how many are owned. Fields other than itemID can
 * be set only within the assembly.
 */
using UnityEngine;

namespace selneRo.GameLogic.Others.GemSystem
{
	public class GemRecommendItemInfo
	{
        public enum RecommendType
        {
            Buy,
            Upgrade
        }

        public GemRecommendItemInfo(int itemId)
        {
            itemID = itemId;
        }

        /// <summary>
        /// 宝石ID
        /// </summary>
        public int itemID { get; private set; }
        /// <summary>
        /// 推荐类型
        /// </summary>
        public RecommendType recommendType { get; internal set; }
        /// <summary>
        /// 可升级宝石实例ID
        /// </summary>
        public int upgradeItemInstanceID { get; internal set; }
        /// <summary>
        /// 背包该属性数量
        /// </summary>
        public int ownCount { get; internal set; }
	}
}
