/*
 * Returns reward item textures by item id. Each icon name comes from the battle prop table, the
 * texture is loaded synchronously from the reward image folder, and it is cached in a dictionary
 * on the shared instance until Dispose clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.UIDataManager
{
    /// <summary>
    /// 奖励图片管理器
    /// </summary>
    public class RewardPictureManager
    {
        private static RewardPictureManager _instance; // 静态变量
        private Dictionary<int, Texture2D> m_dicRewardPic = new Dictionary<int, Texture2D>(); // 物品ID相对物品图片
        /// <summary>
        /// Prefix joined directly with the item's Icon field, so icon "gold" loads
        /// "res/Image/Reward/gold".
        /// </summary>
        private string m_strPath = "res/Image/Reward/"; // 图片资源目录
        public static RewardPictureManager Instance // 事件管理类型的实例
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RewardPictureManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 返回物品图片根据物品ID
        /// </summary>
        /// <param name="iItemID">物品ID</param>
        /// <returns></returns>
        public Texture2D GetRewardPicture(int iItemID)
        {
            if (m_dicRewardPic.ContainsKey(iItemID))
            {
                return m_dicRewardPic[iItemID];
            }
            // 先去找静态表
            BattleProp iteminfo = TSingleton<BattlePropManager>.GetInstance().GetData(iItemID);
            // Items missing from the prop table are logged and give null. Nothing is cached for
            // them, so each later request logs again.
            if (iteminfo == null)
            {
                DevDebug.LogError(string.Format("Can not get the Item Icon of {0}", iItemID));
                return null;
            }


            // 读取图片对象
            Texture2D texture = (Texture2D)FS.Load(m_strPath + iteminfo.Icon, typeof(Texture2D));
            // A failed load returns null without caching, so the next request tries the load
            // again.
            if (texture == null)
            {
                return null;
            }
            m_dicRewardPic.Add(iItemID, texture);
            return texture;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Clears the cache, but the shared instance stays in place and fills again on later
            // requests.
            m_dicRewardPic.Clear();
        }
    }
}
